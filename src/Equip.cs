/*
 * Holds one equipment item's stats as public fields. The six *_Pre fields are stored as strings,
 * and each matching read-only property converts its string to a double every time it is read. No
 * parsed value is cached.
 */
using UnityEngine;

public class Equip
{
    public string id ;
    public int tid ;
    public int strength ;
    public int shoot ;
    public int through ;
    public int pass ;
    public int defen ;
    public int save ;
    public string pos ;
    public string shoot_Pre ;
    public string pass_Pre ;
    public string through_Pre ;
    public string tackle_Pre ;
    public string headOff_Pre ;
    public string save_Pre ;
    public int quality ;
    /// <summary>
    /// A new item starts at level 1 unless a caller sets another level.
    /// </summary>
    public int level = 1;

    public double shootPre
    {
        get
        {
            return System.Convert.ToDouble(shoot_Pre);
        }
    }
    public double passPre
    {
        get
        {
            return System.Convert.ToDouble(pass_Pre);
        }
    }
    public double throughPre
    {
        get
        {
            return System.Convert.ToDouble(through_Pre);
        }
    }
    public double tacklePre
    {
        get
        {
            return System.Convert.ToDouble(tackle_Pre);
        }
    }
    public double headOffPre
    {
        get
        {
            return System.Convert.ToDouble(headOff_Pre);
        }
    }
    public double savePre
    {
        get
        {
            return System.Convert.ToDouble(save_Pre);
        }
    }
}

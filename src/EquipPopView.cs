/*
 * Shows a popup that compares two Equip records side by side and reports the player's choice
 * through a callback. Awake attaches the back and OK buttons once. setData must be called next: it
 * opens the popup, stores the callback, and fills each side's icon and name from the Equips
 * config. It then writes the left stats as plain numbers and the right stats with a signed
 * difference against the left. Both buttons hide the popup and call the stored callback, back with
 * false and OK with true.
 */
using System;
using UnityEngine;

public class EquipPopView : MonoBehaviour
{
    /// <summary>
    /// Set by setData and invoked by both button handlers, so setData must run before either button
    /// can be clicked.
    /// </summary>
    public Action<bool> ac;
    void Awake()
    {
        // Listeners are attached once here, so later setData calls only replace the callback and
        // never stack handlers.
        GameObject back = transform.FindChild("dynamic/back").gameObject;
        UIEventListener.Get(back).onClick = backHandle;
        GameObject okBtn = transform.FindChild("dynamic/okBtn").gameObject;
        UIEventListener.Get(okBtn).onClick = okBtnHandle;
    }

    void OnEnable()
    {
        
    }

    public void setData(Equip lsf, Equip rsf, Action<bool> backAction)
    {
        // OnEnable is empty, so activating here lets a caller open the popup just by calling
        // setData, and all content comes from this method.
        NGUITools.SetActive(gameObject, true);
        ac = backAction;


        GameObject lObj = transform.FindChild("dynamic/equipL").gameObject;
        GameObject lItem = lObj.transform.FindChild("item").gameObject;
        NGUITools.SetActive(lItem, true);
        UISprite lIcom = lItem.gameObject.GetComponent<UISprite>();
        // The config key is the tid as a string, e.g. tid 1203 looks up "1203", so each equip's
        // tid must be present in the Equips config.
        EquipConf lEquipConf = PlayerData.dataConfig.Equips[lsf.tid + ""];

        UILabel lNameTxt = lItem.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
        lIcom.spriteName = lEquipConf.resID;
        lNameTxt.text = lEquipConf.name;


        GameObject rObj = transform.FindChild("dynamic/equipR").gameObject;
        GameObject rItem = rObj.transform.FindChild("item").gameObject;
        NGUITools.SetActive(rItem, true);
        UISprite rIcom = rItem.gameObject.GetComponent<UISprite>();
        EquipConf rEquipConf = PlayerData.dataConfig.Equips[rsf.tid + ""];

        UILabel rNameTxt = rItem.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
        rIcom.spriteName = rEquipConf.resID;
        rNameTxt.text = rEquipConf.name;


        Transform leftTrans = transform.FindChild("dynamic/playerDataL");
        UILabel strengthTxt = leftTrans.FindChild("strengthTxt").GetComponent<UILabel>();
        UILabel shootTxt = leftTrans.FindChild("shootTxt").GetComponent<UILabel>();
        UILabel throughTxt = leftTrans.FindChild("throughTxt").GetComponent<UILabel>();
        UILabel passTxt = leftTrans.FindChild("passTxt").GetComponent<UILabel>();
        UILabel defenTxt = leftTrans.FindChild("defenTxt").GetComponent<UILabel>();
        UILabel saveTxt = leftTrans.FindChild("saveTxt").GetComponent<UILabel>();
        UILabel preTxt = leftTrans.FindChild("preTxt").GetComponent<UILabel>();
        // The left column shows raw values only; differences appear only on the right, which is
        // computed at the end of this method.
        strengthTxt.text = lsf.strength + "";
        shootTxt.text = lsf.shoot + "";
        throughTxt.text = lsf.through + "";
        passTxt.text = lsf.pass + "";
        defenTxt.text = lsf.defen + "";
        saveTxt.text = lsf.save + "";

        Equip equipData = lsf;
        // Only the first nonzero rate is shown, checked in this order: shoot, pass, through,
        // tackle, headOff, save. Rates are fractions scaled by 100, e.g. passPre 0.05 and savePre
        // 0.1 shows only the pass line with "5%". The bracketed hex codes are NGUI color markup,
        // and "无" is shown when all six rates are zero.
        if (equipData.shootPre != 0)
        {
            preTxt.text = "[853cff]射门成功率[-]  [fecb00]" + equipData.shootPre * 100 + "%[-]";
        }
        else if (equipData.passPre != 0)
        {
            preTxt.text = "[853cff]传球成功率[-]  [fecb00]" + equipData.passPre * 100 + "%[-]";
        }
        else if (equipData.throughPre != 0)
        {
            preTxt.text = "[853cff]突破成功率[-]  [fecb00]" + equipData.throughPre * 100 + "%[-]";
        }
        else if (equipData.tacklePre != 0)
        {
            preTxt.text = "[853cff]铲球成功率[-]  [fecb00]" + equipData.tacklePre * 100 + "%[-]";
        }
        else if (equipData.headOffPre != 0)
        {
            preTxt.text = "[853cff]拦截成功率[-]  [fecb00]" + equipData.headOffPre * 100 + "%[-]";
        }
        else if (equipData.savePre != 0)
        {
            preTxt.text = "[853cff]扑救成功率[-]  [fecb00]" + equipData.savePre * 100 + "%[-]";
        }
        else
        {
            preTxt.text = "无";
        }

        GameObject pos1 = leftTrans.FindChild("pos1").gameObject;
        // Only the first ';'-separated entry of pos is displayed, e.g. "A;B" shows "A"; a null or
        // empty pos hides the pos1 marker instead.
        if (equipData.pos != null && equipData.pos != string.Empty)
        {
            string[] posStr = ExtString.Split(equipData.pos, ";");
            NGUITools.SetActive(pos1, true);
            pos1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(posStr[0]);
            pos1.transform.FindChild("Content").GetComponent<UILabel>().text = posStr[0];
        }
        else
        {
            NGUITools.SetActive(pos1, false);
        }

        Transform rightTrans = transform.FindChild("dynamic/playerDataR");
        UILabel rstrengthTxt = rightTrans.FindChild("strengthTxt").GetComponent<UILabel>();
        UILabel rshootTxt = rightTrans.FindChild("shootTxt").GetComponent<UILabel>();
        UILabel rthroughTxt = rightTrans.FindChild("throughTxt").GetComponent<UILabel>();
        UILabel rpassTxt = rightTrans.FindChild("passTxt").GetComponent<UILabel>();
        UILabel rdefenTxt = rightTrans.FindChild("defenTxt").GetComponent<UILabel>();
        UILabel rsaveTxt = rightTrans.FindChild("saveTxt").GetComponent<UILabel>();
        UILabel rpreTxt = rightTrans.FindChild("preTxt").GetComponent<UILabel>();

        // Reusing equipData lets the same rate and pos logic below run for the right equip.
        equipData = rsf;
        if (equipData.shootPre != 0)
        {
            rpreTxt.text = "[853cff]射门成功率[-]  [ffff00]" + equipData.shootPre * 100 + "%[-]";
        }
        else if (equipData.passPre != 0)
        {
            rpreTxt.text = "[853cff]传球成功率[-]  [ffff00]" + equipData.passPre * 100 + "%[-]";
        }
        else if (equipData.throughPre != 0)
        {
            rpreTxt.text = "[853cff]突破成功率[-]  [ffff00]" + equipData.throughPre * 100 + "%[-]";
        }
        else if (equipData.tacklePre != 0)
        {
            rpreTxt.text = "[853cff]铲球成功率[-]  [ffff00]" + equipData.tacklePre * 100 + "%[-]";
        }
        else if (equipData.headOffPre != 0)
        {
            rpreTxt.text = "[853cff]拦截成功率[-]  [ffff00]" + equipData.headOffPre * 100 + "%[-]";
        }
        else if (equipData.savePre != 0)
        {
            rpreTxt.text = "[853cff]扑救成功率[-]  [ffff00]" + equipData.savePre * 100 + "%[-]";
        }
        else
        {
            rpreTxt.text = "无";
        }

        GameObject rpos1 = rightTrans.FindChild("pos1").gameObject;
        if (equipData.pos != null && equipData.pos != string.Empty)
        {
            string[] posStr = ExtString.Split(equipData.pos, ";");
            NGUITools.SetActive(rpos1, true);
            rpos1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(posStr[0]);
            rpos1.transform.FindChild("Content").GetComponent<UILabel>().text = posStr[0];
        }
        else
        {
            NGUITools.SetActive(rpos1, false);
        }

        // Each difference is right minus left, so a positive value means the right equip is
        // higher.
        int strength = 0, shoot = 0, through = 0, pass = 0, defen = 0, save = 0;

        strength = rsf.strength - lsf.strength;
        // For example, left strength 30 and right 45 displays "45" followed by a colored "+15";
        // equal values display just "45".
        rstrengthTxt.text = rsf.strength + getSV(strength);

        shoot = rsf.shoot - lsf.shoot;
        rshootTxt.text = "" + rsf.shoot + getSV(shoot);

        through = rsf.through - lsf.through;
        rthroughTxt.text ="" + rsf.through + getSV(through);

        pass = rsf.pass - lsf.pass;
        rpassTxt.text = "" + rsf.pass + getSV(pass);

        defen = rsf.defen - lsf.defen;
        rdefenTxt.text = "" + rsf.defen + getSV(defen);

        save = rsf.save - lsf.save;
        rsaveTxt.text = "" + rsf.save + getSV(save);
    }

    /// <summary>
    /// Turns a signed difference into an NGUI-colored suffix: a positive v becomes " +v" inside the
    /// 00ff00 tag, and a negative v becomes " -|v|" inside the other tag. Zero returns an empty
    /// string, so no suffix is shown.
    /// </summary>
    string getSV(int v)
    {
        string s = string.Empty;
        if (v > 0)
        {
            s = "[00ff00] +" + v+"[-]";
        }
        else if (v < 0)
        {
            s = "[7b32ae] -" + Mathf.Abs(v) + "[-]";
        }

        return s;
    }
    void backHandle(GameObject obj)
    {
        // The popup is hidden before the callback runs, so the callback can reopen it with
        // setData.
        NGUITools.SetActive(gameObject, false);
        ac(false);
    }

    void okBtnHandle(GameObject obj)
    {
        NGUITools.SetActive(gameObject, false);
        // Same as backHandle, except that true tells the caller the right equip was accepted.
        ac(true);
    }

}

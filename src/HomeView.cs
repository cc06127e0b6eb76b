/*
 * On Awake, sets the fight button's label from text data and shows a welcome toast with the
 * player's name.
 */
using UnityEngine;

public class HomeView : MonoBehaviour 
{
    public GameObject ButtonFight;
    public GameObject ButtonTeam;
    public GameObject ButtonCup;

    void Awake()
    {

        ButtonFight.GetComponentInChildren<UILabel>().text = MyData.UIText("enterFight");

        Toast.Show("欢迎回来[ff0000]" + PlayerData.roleInfo.name + "[-]!",1f);

    }
}

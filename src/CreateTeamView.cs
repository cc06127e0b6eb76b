/*
 * Runs the team-creation step: choosing a kit with left and right arrows that stop at the ends,
 * choosing one of ten logos, and rolling a random team name with the dice. OnEnable places the
 * shared model, finds and wires the buttons by scene name, applies the current kit and greys an
 * arrow at either end. It then selects the first logo and rolls a starting name. Next sends
 * _CreateRoleCtor.req and prev calls _CreateRoleCtor.prev, while sportsGarment, teamName and
 * logoId hold the choices.
 */
using System;
using UnityEngine;
using LitJson;

public class CreateTeamView : MonoBehaviour
{
    //球服数组
    string[] sportsGarmentArray;

    UILabel sportsGarmentTxt;
    UILabel nameTxt;

    //所有球队队标
    [HideInInspector]
    public string[] logos = new string[] { "100001", "100002", "100003", "100004", "100005", "100006", 
                                          "100007", "100008", "100009", "100010",};

    [HideInInspector]
    public string sportsGarment;//球服组合
    [HideInInspector]
    public string teamName;//球队名称
    [HideInInspector]
    public int logoId;//球队logo
    public GameObject personModel;
    public GameObject person;
    private PersonLooks personLooks;
    public CreateRoleCtor _CreateRoleCtor;//回调函数

    private GameObject curEffect;
    public UIInput name;

    Color noClickColor = new Color(191 / 255f, 98 / 255f, 98 / 255f);
    Color clickColor = new Color(255, 255, 255);
    int sportsGarmentNum = 0;

    UISprite leftLMc;
    UISprite rightLMc;
    UISprite teamLogoMc;

    void Awake()
    {
        Umeng.Analytics.Event("newplayer03");
    }

    //更换人物模型  背景特效之类
    void OnEnable()
    {
        personModel.transform.localPosition = new Vector3(-391, -147, -121);
        personModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
        personLooks = person.GetComponent<PersonLooks>();
        GameObject leftL = GameObject.Find("leftL");
        GameObject rightL = GameObject.Find("rightL");
        GameObject teamLogo = GameObject.Find("teamLogo");
        GameObject dice = GameObject.Find("dice");
        GameObject next = GameObject.Find("next");
        GameObject prev = GameObject.Find("prev");

        UIEventListener.Get(dice).onClick = diceHandle;

        //左右箭头  换球服
        UIEventListener.Get(leftL).onClick = leftLHandle;
        UIEventListener.Get(rightL).onClick = rightLHandle;

        //修改logo的点击 事件注册
        for (int i = 0; i < 10; i++)
        {
            // The ten buttons CT_btn0 to CT_btn9 match the ten entries in logos, and every click
            // goes to logoHandle with the clicked object.
            GameObject ct_btn = GameObject.Find("CT_btn" + i);
            UIEventListener.Get(ct_btn).onClick = logoHandle;
        }

        UIEventListener.Get(next).onClick = _CreateRoleCtor.req;//下一步
        UIEventListener.Get(prev).onClick = _CreateRoleCtor.prev;//上一步


        sportsGarmentTxt = GameObject.Find("sportsGarment").GetComponent<UILabel>();
        nameTxt = GameObject.Find("teamName").GetComponent<UILabel>();

        sportsGarmentArray = PlayerData.dataConfig.sportsGarmentArray;

        setSportsGarment();

        leftLMc = leftL.GetComponent<UISprite>();
        rightLMc = rightL.GetComponent<UISprite>();
        teamLogoMc = teamLogo.GetComponent<UISprite>();

        setSportsGarmentLRBtn();

        //默认选中第一个队标
        logoHandle(GameObject.Find("CT_btn0"));

        teamName = Tools.randomArray<string>(PlayerData.createRole.nameList);
        nameTxt.text = teamName;
    }

    //点击改变logo
    void logoHandle(GameObject b)
    {
        //当前点击的logo编号
        logoId = int.Parse(ExtString.Split(b.name, "CT_btn")[0]);

        // logoId comes from the button's name and is used directly as an index into logos, so it
        // must lie between 0 and 9.
        teamLogoMc.spriteName = logos[logoId];

        // Only one "bgE" highlight shows at a time. The previous one is hidden before the clicked
        // button's highlight is shown.
        if (curEffect != null)
        {
            curEffect.SetActive(false);
        }
        //logo 编号 1号为0
        curEffect = b.transform.Find("bgE").gameObject;
        curEffect.SetActive(true);
    }

    //骰子
    void diceHandle(GameObject b)
    {
        teamName = Tools.randomArray<string>(PlayerData.createRole.nameList);
        name.value = string.Empty;
        nameTxt.text = teamName;
    }

    //更换球服的左右按钮
    void setSportsGarmentLRBtn()
    {
        // Both arrows are first reset to the clickable colour, then the one at a limit is tinted.
        // With only one kit, just the left arrow is tinted, because the first check returns.
        leftLMc.color = clickColor;
        rightLMc.color = clickColor;

        //0为最左边
        if (sportsGarmentNum == 0)
        {
            leftLMc.color = noClickColor;
            return;
        }

        if (sportsGarmentNum == (sportsGarmentArray.Length - 1))
        {
            rightLMc.color = noClickColor;
            return;
        }
    }

    //左边
    void leftLHandle(GameObject b)
    {
        // These arrows stop at the ends instead of wrapping, and they refresh the kit and arrow
        // colours only when the index actually moves.
        if (sportsGarmentNum > 0)
        {
            sportsGarmentNum--;
            setSportsGarment();

            setSportsGarmentLRBtn();
        }
    }

    void rightLHandle(GameObject b)
    {
        if (sportsGarmentNum < (sportsGarmentArray.Length - 1))
        {
            sportsGarmentNum++;
            setSportsGarment();

            setSportsGarmentLRBtn();
        }
    }

    //换球服
    void setSportsGarment()
    {
        sportsGarment = sportsGarmentArray[sportsGarmentNum];
        personLooks.SetStyle(sportsGarment);
        // The label is one-based: index 0 shows as kit number 1.
        sportsGarmentTxt.text = (sportsGarmentNum + 1) + "号球服";
    }
}

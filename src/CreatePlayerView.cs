/*
 * Runs the character-creation step. The player cycles head, hair, skin/colour and position with
 * left and right arrows, and each choice goes straight to the PersonLooks model and to a label.
 * OnEnable wires every button, loads the option arrays from PlayerData.dataConfig, picks a random
 * starting position and applies all four current choices. The public head, hair, skin, color and
 * position fields hold the current selections. The next button is bound to _CreateRoleCtor.next,
 * so that field must be set before the view is enabled.
 */
using System;
using UnityEngine;

public class CreatePlayerView : MonoBehaviour
{
    UILabel nameTxt;
    UILabel headTxt;
    UILabel hairTxt;
    UILabel positionTxt;
    UILabel skinColorTxt;

    string[] headArray;
    string[] hairArray;
    string[] skinColorArray;
    string[] positionArray;

    [HideInInspector]
    public string head;
    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public string color;
    [HideInInspector]
    public string skin;
    [HideInInspector]
    public string position;
    [HideInInspector]
    public string hair;

    public GameObject personModel;
    public GameObject person;
    private PersonLooks personLooks;
    int headNum = 0;
    int hairNum = 0;
    int skinColorNum = 0;
    int positionNum = 0;

    public CreateRoleCtor _CreateRoleCtor;//回调函数

    public UIInput name;

    void Awake()
    {
        // Awake runs before the first OnEnable, so personLooks is already set when OnEnable
        // applies the starting look. The kit style is set only once, here.
        personLooks = person.GetComponent<PersonLooks>();
        personLooks.SetStyle("RealMadrid");

        // Sends an analytics event when the view first loads.
        Umeng.Analytics.Event("newplayer02");
    }

    //更换人物模型  背景特效之类
    void OnEnable()
    {
        personModel.SetActive(true);
        // The model's position and its 180-degree turn are set again on every enable, so this view
        // always gets the same placement.
        personModel.transform.localPosition = new Vector3(-310, -155, -121);
        personModel.transform.localRotation = Quaternion.Euler(0, 180, 0);

        // These objects are found by name across the whole scene, not under this view. Each must
        // exist and be active when the view is enabled.
        GameObject headGo = GameObject.Find("head");
        GameObject hairGo = GameObject.Find("hair");
        GameObject roleGo = GameObject.Find("position");
        GameObject skinGo = GameObject.Find("skinColor");
        GameObject next = GameObject.Find("next");

        //下一步按钮监听
        UIEventListener.Get(next).onClick = _CreateRoleCtor.next;
        //翻页 点击监听
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/headL").gameObject).onClick = headLHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/headR").gameObject).onClick = headRHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/hairR").gameObject).onClick = hairRHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/hairL").gameObject).onClick = hairLHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/skinColorL").gameObject).onClick = skinColorLHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/skinColorR").gameObject).onClick = skinColorRHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/positionR").gameObject).onClick = positionRHandle;
        UIEventListener.Get(transform.FindChild("Sprite/Buttons/positionL").gameObject).onClick = positionLHandle;

        headTxt = headGo.GetComponent<UILabel>();
        hairTxt = hairGo.GetComponent<UILabel>();
        positionTxt = roleGo.GetComponent<UILabel>();
        skinColorTxt = skinGo.GetComponent<UILabel>();

        // The arrays are read again on every enable. headNum, hairNum and skinColorNum keep their
        // values between visits, and only positionNum is set fresh.
        headArray = PlayerData.dataConfig.headArray;
        hairArray = PlayerData.dataConfig.hairArray;
        skinColorArray = PlayerData.dataConfig.skinColorArray;
        positionArray = PlayerData.dataConfig.positionArray;
        //初始值
        positionNum = UnityEngine.Random.Range(0, positionArray.Length - 1);
        setPosition();
        setHead();
        setHair();
        setSkinColor();
    }

    /// <summary>
    /// The left arrows wrap below zero to the last entry. For example, with 5 heads, index 0 goes
    /// to 4.
    /// </summary>
    void headLHandle(GameObject b)
    {
        headNum--;
        if (headNum < 0)
        {
            headNum = headArray.Length - 1;
        }
        setHead();
    }
    void headRHandle(GameObject b)
    {
        // The right arrows wrap past the end back to 0. For example, with 5 heads, index 4 goes to
        // 0.
        headNum++;
        if (headNum >= headArray.Length)
        {
            headNum = 0;
        }
        setHead();
    }
    void hairLHandle(GameObject b)
    {
        hairNum--;
        if (hairNum < 0)
        {
            hairNum = hairArray.Length - 1;
        }

        setHair();
    }
    void hairRHandle(GameObject b)
    {
        hairNum++;
        if (hairNum >= hairArray.Length)
        {
            hairNum = 0;
        }

        setHair();
    }

    //肤色的左右箭头修改
    void skinColorLHandle(GameObject b)
    {
        skinColorNum--;
        if (skinColorNum < 0)
        {
            skinColorNum = skinColorArray.Length - 1;
        }

        setSkinColor();
    }
    void skinColorRHandle(GameObject b)
    {
        skinColorNum++;
        if (skinColorNum >= skinColorArray.Length)
        {
            skinColorNum = 0;
        }

        setSkinColor();
    }

    //位置的左右箭头修改
    void positionLHandle(GameObject b)
    {
        positionNum--;
        if (positionNum < 0)
        {
            positionNum = positionArray.Length - 1;
        }

        setPosition();
    }
    void positionRHandle(GameObject b)
    {
        positionNum++;
        if (positionNum >= positionArray.Length)
        {
            positionNum = 0;
        }

        setPosition();
    }

    //设置当前位置
    void setPosition()
    {
        // position stores the array string as it is, and the label shows the same string.
        position = positionArray[positionNum];
        positionTxt.text = positionArray[positionNum];
    }

    //修改头型编号
    void setHead()
    {
        head = headArray[headNum];
        personLooks.SetFace(head);
        // The label shows the zero-based index after a fixed prefix, not the name of the chosen
        // asset.
        headTxt.text = "头型" + headNum;
    }

    void setHair()
    {
        hair = hairArray[hairNum];
        personLooks.SetHair(hair);
        hairTxt.text = "发型" + hairNum;
    }

    //修改肤色
    void setSkinColor()
    {
        Debug.Log(skinColorNum);
        // Each skin entry has the form "skin_color". Part 0 goes to SetSkin and part 1 to
        // SetColor, so "a_b" gives skin "a" and color "b".
        string a = skinColorArray[skinColorNum];
        string[] tempStr = ExtString.Split(a, "_");
        skin = tempStr[0];
        color = tempStr[1];
        personLooks.SetSkin(skin);
        personLooks.SetColor(color);
        skinColorTxt.text = "肤色" + skinColorNum;
    }

    //骰子
    void diceHandle(GameObject b)
    {
        // Picks a random name from the role name list and clears the typed input, so the random
        // name replaces anything typed.
        playerName = Tools.randomArray<string>(PlayerData.createRole.nameList);
        name.value = string.Empty;
        nameTxt.text = playerName;
    }
		
}

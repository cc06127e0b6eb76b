/*
 * Shows a finished cup match between two teams and lets the player replay it. OnEnable fills the
 * score and each side's logo, name, level, win rate, power and formation from leftCupTeam,
 * rightCupTeam and socre, which must be set before the view is enabled, and binds the back and
 * replay buttons. Replay sends an autoFight request for fightId. Once the reply callback runs, it
 * loads the Fight scene with the cup page set to open on return. Back hides this view and shows
 * the cup result panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupCheckView : MonoBehaviour
{
    public CupTeamInfo leftCupTeam;
    public CupTeamInfo rightCupTeam;
    [HideInInspector]
    public string socre;
    [HideInInspector]
    public string fightId;
    void Awake()
    {

    }
    void OnEnable()
    {
        Transform dynamicTrans = transform.FindChild("dynamic");
        UISprite myLogo = dynamicTrans.FindChild("myLogo").gameObject.GetComponent<UISprite>();
        UISprite rivalLogo = dynamicTrans.FindChild("rivalLogo").gameObject.GetComponent<UISprite>();
        UILabel socreTxt = dynamicTrans.FindChild("socre").gameObject.GetComponent<UILabel>();
        UILabel myNameText = dynamicTrans.FindChild("myNameText").gameObject.GetComponent<UILabel>();
        UILabel myLevelText = dynamicTrans.FindChild("myLevelText").gameObject.GetComponent<UILabel>();
        UILabel mySucPreText = dynamicTrans.FindChild("mySucPreText").gameObject.GetComponent<UILabel>();
        UILabel myFightPointText = dynamicTrans.FindChild("myFightPointText").gameObject.GetComponent<UILabel>();
        UILabel myFmText = dynamicTrans.FindChild("myFmText").gameObject.GetComponent<UILabel>();
        UILabel rivalNameText = dynamicTrans.FindChild("rivalNameText").gameObject.GetComponent<UILabel>();
        UILabel rivalLevelText = dynamicTrans.FindChild("rivalLevelText").gameObject.GetComponent<UILabel>();
        UILabel rivalSucPreText = dynamicTrans.FindChild("rivalSucPreText").gameObject.GetComponent<UILabel>();
        UILabel rivalFightPointText = dynamicTrans.FindChild("rivalFightPointText").gameObject.GetComponent<UILabel>();
        UILabel rivalFmText = dynamicTrans.FindChild("rivalFmText").gameObject.GetComponent<UILabel>();

        // The score string is shown as given, with no formatting applied.
        socreTxt.text = socre;

        myLogo.spriteName = leftCupTeam.teamLogo.ToString();
        myNameText.text = leftCupTeam.teamName;
        myLevelText.text = "LV." + leftCupTeam.level;
        // sucRate is shown with a percent sign appended, so 65 becomes "65%".
        mySucPreText.text = leftCupTeam.sucRate + "%";
        myFightPointText.text = leftCupTeam.fightPoint.ToString();
        myFmText.text = leftCupTeam.fmName;

        rivalLogo.spriteName = rightCupTeam.teamLogo.ToString();
        rivalNameText.text = rightCupTeam.teamName;
        rivalLevelText.text = "LV." + rightCupTeam.level;
        rivalSucPreText.text = rightCupTeam.sucRate + "%";
        rivalFightPointText.text = rightCupTeam.fightPoint.ToString();
        rivalFmText.text = rightCupTeam.fmName;

        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle;

        GameObject playbackBtn = GameObject.Find("playback_btn");
        UIEventListener.Get(playbackBtn).onClick = playbackHandle;
    }
    void playbackHandle(GameObject btn)
    {
        Debug.Log("进入战斗");
        #region 设置数据
        // Match state is stored before the request so the Fight scene can read it once loaded.
        PlayerData.tempData.module = 11;
        PlayerData.tempData.matchNum = "11";
        PlayerData.autoFlag = true;//标记自动战斗
        AutoFightReq auto = new AutoFightReq();
        auto.name = "autoFight";
        auto.module = 1;
        auto.fightId = fightId;
        #endregion

        List<object> send;
        List<object> data = new List<object>();
        data.Add(auto);
        send = data;

        NetWorkBase.NetWorkFunc.Req(send, (Response data1) =>
        {
            // Tells the home scene to open the cup page when the player comes back from the fight.
            HomeCtor.openPage = "Cup";
            Application.LoadLevel("Fight");
        });
    }
    void backHandle(GameObject btn)
    {
        // Back swaps this view for the sibling "Result" panel under Main/Cup rather than
        // destroying anything.
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Cup").FindChild("Result").gameObject, true);
    }
}

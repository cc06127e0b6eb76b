/*
 * Entry screen for three cup tiers. On enable it swaps the lobby music for the cup theme, and
 * OnDisable swaps it back. It fills the panels cup0 to cup2 from the first history entry and wires
 * the history, cup and back buttons. A pending HomeCtor.openPage value sends the player straight
 * to the result or join view and is then cleared. Clicking a panel stores its index in
 * selectCupId, which CupResultView reads for its title. The cup button acts on the cup state: it
 * requests results, shows a message, or opens the join view after a fight power check.
 */
using System.Collections.Generic;
using UnityEngine;

public class CupMainView : MonoBehaviour
{
    public CupHistoryView _CupHistoryView;
    public CupResultView _CupResultView;
    public CupJoinView _CupJoinView;
    /// <summary>
    /// Index 0 to 2 of the last clicked panel, parsed from its parent name such as "cup1".
    /// </summary>
    public int selectCupId;

    private GameObject goPa;
    void Awake()
    {
        this.goPa = GameObject.Find("Main").transform.FindChild("Cup").gameObject;
    }

    void OnEnable()
    {
        SoundDrive.RemoveSound("大厅背景音乐截取");
        SoundDrive.Play("music_cup_theme", -1, 0.6f, true);
        CupHistory history;
        if (PlayerData.cupData.cupMain.history != null && PlayerData.cupData.cupMain.history.Count > 0)
        {
            // A null or empty list falls back to an empty history.
            history = PlayerData.cupData.cupMain.history[0];
        }
        else
        {
            history = new CupHistory();
        }
        for (int i = 0; i < 3; i++)
        {
            GameObject goi = GameObject.Find("cup" + i);
            GameObject btnHistory = goi.transform.FindChild("historyBtn").gameObject;
            GameObject btnCup = goi.transform.FindChild("cupBtn").gameObject;
            // For a missing entry the logo, name and power fields are hidden and the history
            // button gets no handler; the cup button is wired in both cases.
            if (history.cupData != null && history.cupData.Count > i)
            {
                CupData data = history.cupData[i];
                UISprite teamLogo = goi.transform.FindChild("teamLogo").gameObject.GetComponent<UISprite>();
                UILabel teamNameTxt = goi.transform.FindChild("teamNameTxt").gameObject.GetComponent<UILabel>();
                UILabel fightPointTxt = goi.transform.FindChild("fightPointTxt").gameObject.GetComponent<UILabel>();

                teamLogo.spriteName = data.teamLogo.ToString();
                teamNameTxt.text = data.teamName;
                fightPointTxt.text = data.fightPoint.ToString();
                UIEventListener.Get(btnHistory).onClick = historyHandle;
            }
            else
            {
                NGUITools.SetActive(goi.transform.FindChild("teamLogo").gameObject, false);
                NGUITools.SetActive(goi.transform.FindChild("teamNameTxt").gameObject, false);
                NGUITools.SetActive(goi.transform.FindChild("fightPointTxt").gameObject, false);
            }

            UIEventListener.Get(btnCup).onClick = cupHandle;
        }

        GameObject goBack = GameObject.Find("back");
        UIEventListener.Get(goBack).onClick = backHandle;

        // openPage lets another screen return the player to a sub-view; clearing it keeps the next
        // enable on this main view.
        if (HomeCtor.openPage == "Cup")
        {
            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(_CupResultView.gameObject, true);
            HomeCtor.openPage = string.Empty;
        }
        else if (HomeCtor.openPage == "CupJoin")
        {
            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(_CupJoinView.gameObject, true);
            HomeCtor.openPage = string.Empty;
        }
    }

    private void backHandle(GameObject go)
    {
        NGUITools.SetActive(this.goPa, false);
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
    }

    private void historyHandle(GameObject go)
    {
        this.selectCupId = int.Parse(go.transform.parent.name.Substring(3));
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(_CupHistoryView.gameObject, true);
    }

    private void cupHandle(GameObject go)
    {
        // The clicked button's parent is named "cupN", so "cup2" gives 2.
        this.selectCupId = int.Parse(go.transform.parent.name.Substring(3));
        CupMainResp cupMainResp = PlayerData.cupData.cupMain;

        // In state "3" results exist for the first history entry. A tier whose entry has isFight
        // false is reported as cancelled, and no request is made.
        if (cupMainResp.state == "3")
        {
            if (cupMainResp.history[0].cupData[this.selectCupId].isFight == false) { Toast.Show("比赛人数不够 此届杯赛取消!"); return; }
            
            CupResultReq cupResultReq = new CupResultReq();
            cupResultReq.name = "cupResult";
            // Cup ids in the request start at 1, one above the panel index.
            cupResultReq.id = this.selectCupId+1;

            var requestR = new System.Collections.Generic.List<object>() { cupResultReq };
            NetWorkBase.NetWorkFunc.Req(requestR, (Response data) =>
            {
                // The view switch happens only inside the response callback.
                NGUITools.SetActive(this.gameObject, false);
                NGUITools.SetActive(_CupResultView.gameObject, true);
            }, false, true);
        }
        else if (cupMainResp.state == "4")//比赛已开始
        {
            Toast.Show("杯赛正在比赛中!");
        }
        else if (cupMainResp.state == "0")//准备阶段
        {
            Toast.Show("杯赛还未开启!");
        }
        else
        {
            // Power comes from the entered team when there is one, otherwise from formation key
            // "11".
            int fightPoint = 0;
            if (PlayerData.cupData.cupMain.joinTeam!=null)
            {
                fightPoint = PlayerData.cupData.cupMain.joinTeam.fightPoint;
            }
            else
            {
                fightPoint = PlayerData.playersFormation["11"].fightPoint;
            }
            // These are the same bands as in CupJoinView.joinBtnHandle: panel 0 below 3000, panel
            // 1 from 3000 to 6000, panel 2 above 6000. When power falls outside the band and a
            // team is already entered, the message reports the entry instead of pointing to
            // another tier. Inside the band the join view opens whether or not a team is entered.
            switch (this.selectCupId)
            {
                case 0:
                    if (fightPoint >= 3000)
                    {
                        if (PlayerData.cupData.cupMain.joinTeam != null)
                        {
                            Toast.Show("已经参加杯赛!"); return;
                        }
                        Toast.Show("您的战斗力太高了 请参加高级杯赛吧！");
                        return;
                    }
                    break;
                case 1:
                    if (fightPoint < 3000)
                    {
                        if (PlayerData.cupData.cupMain.joinTeam != null)
                        {
                            Toast.Show("已经参加杯赛!"); return;
                        }
                        Toast.Show("您的战斗力太低了 请参加低级杯赛吧！");
                        return;
                    }
                    if (fightPoint > 6000)
                    {
                        if (PlayerData.cupData.cupMain.joinTeam != null)
                        {
                            Toast.Show("已经参加杯赛!"); return;
                        }
                        Toast.Show("您的战斗力太高了 请参加高级杯赛吧！");
                        return;
                    }
                     
                   
                    break;
                case 2:
                    if (fightPoint <= 6000)
                    {
                        if (PlayerData.cupData.cupMain.joinTeam != null)
                        {
                            Toast.Show("已经参加杯赛!"); return;
                        }
                        Toast.Show("您的战斗力太低了 请参加低级杯赛吧！");
                        return;
                    }
                    break;
            }
            // cupType must be set before activation, because CupJoinView.OnEnable reads it as soon
            // as the object turns active.
            _CupJoinView.cupType = this.selectCupId + 1;
            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(_CupJoinView.gameObject, true);
        }
    }

    void OnDisable()
    {
        SoundDrive.RemoveSound("music_cup_theme");
        SoundDrive.Play("大厅背景音乐截取", -1, 0.4f, true);
    }
}

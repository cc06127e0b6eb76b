/*
 * Sign-up screen for one of three cup tiers, chosen by cupType, which the caller sets before
 * enabling the view. On enable it shows the team already entered when joinTeam is set, and
 * otherwise the formation stored under key "11". It also shows that team's fight power and
 * formation name, the tier title and logo, and a forenoon or night label picked from the response
 * type. showBtn switches the buttons between a joined state with no handlers and an open state
 * wired to adjustBtnHandle and joinBtnHandle. A successful join request records the formation on
 * the cup response and redraws the buttons.
 */
using UnityEngine;

public class CupJoinView : MonoBehaviour
{
    public CupMainResp _CupMainResp;
    private FightFormationCom _FightFormationCom;

    [HideInInspector]
    public int cupType; //1 2 3

    private GameObject goPa;
    private GameObject adjustBtn;
    private GameObject joinBtn;
    private GameObject isJoin;
    /// <summary>
    /// GameObject.Find returns only active objects, so the buttons and marker are looked up once
    /// here and kept. This lets showBtn reactivate isJoin after it has been hidden.
    /// </summary>
    void Awake()
    {
        this.goPa = GameObject.Find("Main").transform.FindChild("Cup").gameObject;

        this.adjustBtn = GameObject.Find("adjustBtn");
        this.joinBtn = GameObject.Find("joinBtn");
        this.isJoin = GameObject.Find("isJoin");
    }

    private void OnEnable()
    {
        GameObject goBack = GameObject.Find("back");
        UIEventListener.Get(goBack).onClick = backHandle;

        UILabel cupNameTxt = transform.FindChild("dynamic").FindChild("cupNameTxt").gameObject.GetComponent<UILabel>();
        UISprite cupLogo = transform.FindChild("dynamic").FindChild("cupLogo").gameObject.GetComponent<UISprite>();
        _FightFormationCom = transform.FindChild("players").gameObject.GetComponent<FightFormationCom>();
        _CupMainResp = PlayerData.cupData.cupMain;

        Transform transformLeft = transform.FindChild("dynamic/leftInfo");
        UISprite logo = transformLeft.FindChild("logo").GetComponent<UISprite>();
        UILabel fpTxt = transformLeft.FindChild("fpTxt").GetComponent<UILabel>();
        UILabel fmTxt = transformLeft.FindChild("fmTxt").GetComponent<UILabel>();
        logo.spriteName = PlayerData.roleInfo.teamLogo.ToString();

        if (_CupMainResp.joinTeam != null)
        {
            fpTxt.text = "战斗力 " + _CupMainResp.joinTeam.fightPoint;
            fmTxt.text = "当前阵型 " + _CupMainResp.fmName;
            _FightFormationCom.setData(_CupMainResp.fmName, _CupMainResp.joinTeam.players);
        }
        else
        {
            fpTxt.text = "战斗力 " + PlayerData.playersFormation["11"].fightPoint;
            fmTxt.text = "当前阵型 " + PlayerData.playersFormation["11"].formationName;
            _FightFormationCom.setData(PlayerData.playersFormation["11"].formationName, PlayerData.playersFormation["11"].players);
        }

        switch (this.cupType)
        {
            case 1:
                cupNameTxt.text = "大众杯";
                break;
            case 2:
                cupNameTxt.text = "精英杯";
                break;
            case 3:
                cupNameTxt.text = "帝王杯";
                break;
        }
        // The logo sprite index is one less than cupType: tier 2 uses "bs1".
        cupLogo.spriteName = "bs" + (cupType - 1);
        showBtn();

        if (_CupMainResp.type=="1")
        {
            transform.FindChild("dynamic/ForenoonTxt").gameObject.SetActive(true);
            transform.FindChild("dynamic/NightTxt").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("dynamic/ForenoonTxt").gameObject.SetActive(false);
            transform.FindChild("dynamic/NightTxt").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Two states keyed on joinTeam. When entered, both buttons share one sprite, lose their click
    /// handlers, the join label changes and the isJoin marker shows. When not entered, the handlers
    /// are attached and the marker is hidden.
    /// </summary>
    void showBtn()
    {
        if (_CupMainResp.joinTeam != null)
        {
            this.adjustBtn.GetComponent<UISprite>().spriteName = "rwl6";
            this.joinBtn.GetComponent<UISprite>().spriteName = "rwl6";

            UIEventListener.Get(this.adjustBtn).onClick = null;
            UIEventListener.Get(this.joinBtn).onClick = null;

            this.joinBtn.transform.FindChild("text").GetComponent<UILabel>().text = "已参与";

            NGUITools.SetActive(this.isJoin, true);
        }
        else
        {
            this.adjustBtn.GetComponent<UISprite>().spriteName = "xx1";
            this.joinBtn.GetComponent<UISprite>().spriteName = "xx1";

            UIEventListener.Get(this.adjustBtn).onClick = adjustBtnHandle;
            UIEventListener.Get(this.joinBtn).onClick = joinBtnHandle;

            this.joinBtn.transform.FindChild("text").GetComponent<UILabel>().text = "报名参与";

            NGUITools.SetActive(this.isJoin, false);
        }
    }

    private void adjustBtnHandle(GameObject go)
    {
        if (_CupMainResp.joinTeam != null)
        {
            Toast.Show("已经参加杯赛!"); return;
        }
        // Setting openPage to "CupJoin" makes CupMainView.OnEnable reopen this join view when the
        // cup screen is shown again after the player-change screen.
        HomeCtor.openPage = "CupJoin";
        NGUITools.SetActive(this.goPa, false);
        Tools.UISwitch(this.gameObject, "ChangePlayer", "Main");
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: already joined, full bag, level below 15,
    /// fight power outside the tier band, then leased players short of matches. Only when all pass
    /// is the join request sent.
    /// </summary>
    private void joinBtnHandle(GameObject go)
    {
        if (_CupMainResp.joinTeam != null)
        {
            Toast.Show("已经参加杯赛!"); return;
        }
        if (Limit.BagFull())
        {
            // With a full bag a dialog is shown; confirming it hides the whole Cup root object.
            DialogLimit.Show(this.gameObject, delegate (bool v)
            {
                if (v)
                {
                    NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Cup").gameObject, false);
                }
            });
            return;
        }
        if (PlayerData.roleInfo.level < 15)
        {
            Toast.Show("您级别需要15级才能参与哦！"); return;
        }
        int fightPoint = PlayerData.playersFormation["11"].fightPoint;
        // Fight power bands: tier 1 below 3000, tier 2 from 3000 to 6000 inclusive, tier 3 above
        // 6000. So 6000 qualifies only for tier 2 and 6001 only for tier 3.
        switch (this.cupType)
        {
            case 1:
                if (fightPoint >= 3000)
                {
                    Toast.Show("您的战斗力太高了 请参加高级杯赛吧！"); return;
                }
                break;
            case 2:
                if (fightPoint < 3000)
                {
                    Toast.Show("您的战斗力太低了 请参加低级杯赛吧！"); return;
                }
                if (fightPoint > 6000)
                {
                    Toast.Show("您的战斗力太高了 请参加高级杯赛吧！"); return;
                }
                break;
            case 3:
                if (fightPoint <= 6000)
                {
                    Toast.Show("您的战斗力太低了 请参加低级杯赛吧！"); return;
                }
                break;
        }
        //租借球员不足5场提示
        string checkLease = Limit.isRegistCup;
        // A non-empty result from the lease check is put into the message and blocks the sign-up.
        if (checkLease != string.Empty) { Toast.Show("场上租借球员[ff0000]" + checkLease + "[-]剩余场次不足5场，无法报名杯赛，请替换后报名！"); return; }
		
        JoinCupReq joinData = new JoinCupReq();
        joinData.name = "joinCup";
        joinData.cupId = this.cupType;

        var request = new System.Collections.Generic.List<object>() { joinData };
        NetWorkBase.NetWorkFunc.Req(request, (Response data) =>
        {
            Toast.Show("参与成功!");
            // Storing the formation as joinTeam before calling showBtn puts the buttons into the
            // entered state.
            _CupMainResp.fmName = PlayerData.playersFormation["11"].formationName;
            _CupMainResp.joinTeam = PlayerData.playersFormation["11"];
            showBtn();
            PlayerData.leaseUpdate();
        }, false, true);

    }
    private void backHandle(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Cup").FindChild("Main").gameObject, true);
    }
}

/*
 * Draws the knockout bracket for the selected cup from PlayerData.cupData.cupResult. For the
 * rounds of 16, 8, 4 and 2 teams it fills the scores, team slots and match buttons of the matching
 * "groupN" object. The champion is the team whose result is 1. A match button passes that match's
 * two teams, score and fight id to CupCheckView and opens it; back returns to the main cup view.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CupResultView : MonoBehaviour
{
    public CupMainView _CupMainView;
    public CupCheckView _CupCheckView;
    public CupResultResp dataR;

    void OnEnable()
    {
        GameObject goBack = GameObject.Find("back");
        UIEventListener.Get(goBack).onClick = backHandle;
        // The check view is looked up again on each enable rather than relying on the field.
        _CupCheckView = GameObject.Find("Main").transform.FindChild("Cup").FindChild("Check").gameObject.GetComponent<CupCheckView>();

        dataR = PlayerData.cupData.cupResult;
        UILabel infoTxt = GameObject.Find("infoTxt").GetComponent<UILabel>();
        
        infoTxt.text = getCupName(_CupMainView.selectCupId)+" " + dataR.time +" "+ dataR.type + " 晋级形势图";

        this.showTeamSocre(16);
        this.showTeamSocre(8);
        this.showTeamSocre(4);
        UILabel championTxt = GameObject.Find("championTxt").GetComponent<UILabel>();
        var champion = dataR.cupTeams.Where(n => n.result == 1).First();
        championTxt.text = champion.teamName;

        UISprite championLogo = transform.FindChild("rightItem/Scroll View/UIGrid/content/teamLogo").GetComponent<UISprite>();
        championLogo.spriteName = champion.teamLogo.ToString();
        this.showTeamSocre(2);
    }

    /// <summary>
    /// A round of num teams has num/2 matches. For num 8 this fills socre0 to socre3, wires btn0 to
    /// btn3 and fills team0 to team7 from the first eight filtered teams.
    /// </summary>
    private void showTeamSocre(int num)
    {
        // A team is kept when its result is at most num, in list order, so the team with result 1
        // appears in every round.
        List<CupTeamInfo> teamN = dataR.cupTeams.Where(n => n.result <= num).ToList();
        List<string> sorceData = new List<string>();
        switch (num)
        {
            case 16:
                sorceData = dataR.sorce16Data;
                break;
            case 8:
                sorceData = dataR.sorce8Data;
                break;
            case 4:
                sorceData = dataR.sorce4Data;
                break;
            case 2:
                sorceData = dataR.sorce2Data;
                break;
        }

        GameObject goi = GameObject.Find("group" + num);
        GameObject socres = goi.transform.FindChild("socre").gameObject;
        GameObject btns = goi.transform.FindChild("btn").gameObject;
        GameObject teams = goi.transform.FindChild("team").gameObject;

        int btnNum = num / 2;

        for (int i = 0; i < btnNum; i++)
        {
            UILabel socre = socres.transform.FindChild("socre" + i).GetComponent<UILabel>();
            socre.text = sorceData[i];
        }

        for (int i = 0; i < btnNum; i++)
        {
            GameObject btn = btns.transform.FindChild("btn" + i).gameObject;
            UIEventListener.Get(btn).onClick = checkHandle;
        }

        for (int i = 0; i < num; i++)
        {
            Transform tr = teams.transform.FindChild("team" + i);
            UISprite teamLogo = tr.transform.FindChild("teamLogo").GetComponent<UISprite>();
            UILabel teamNameTxt = tr.transform.FindChild("teamNameTxt").GetComponent<UILabel>();
            UILabel teamPreTxt = tr.transform.FindChild("teamPreTxt").GetComponent<UILabel>();

            Debug.Log(teamN[i].teamLogo);
            teamLogo.spriteName = teamN[i].teamLogo.ToString();
            teamNameTxt.text = teamN[i].teamName;
            teamPreTxt.text = teamN[i].sucRate + "%";
        }
    }

    private void checkHandle(GameObject go)
    {
        int index = int.Parse(go.name.Substring(3));
        // The button sits under "btn" inside "groupN", so dropping five characters from the
        // grandparent name gives the round size, e.g. 8.
        int step = int.Parse(go.transform.parent.parent.name.Substring(5));

        List<string> sorceData = new List<string>();
        List<string> fightIDData = new List<string>();
        switch (step)
        {
            case 16:
                sorceData = dataR.sorce16Data;
                fightIDData = dataR.fightID16Data;
                break;
            case 8:
                sorceData = dataR.sorce8Data;
                fightIDData = dataR.fightID8Data;
                break;
            case 4:
                sorceData = dataR.sorce4Data;
                fightIDData = dataR.fightID4Data;
                break;
            case 2:
                sorceData = dataR.sorce2Data;
                fightIDData = dataR.fightID2Data;
                break;
        }

        List<CupTeamInfo> teamN = dataR.cupTeams.Where(n => n.result <= step).ToList();
        // Each match pairs consecutive teams: btn3 in group8 uses teams 6 and 7 of that round's
        // filtered list, with score and fight id entry 3.
        int teamID = index * 2;

        _CupCheckView.leftCupTeam = teamN[teamID];
        _CupCheckView.rightCupTeam = teamN[teamID+1];
        _CupCheckView.socre = sorceData[index];
        _CupCheckView.fightId = fightIDData[index];

        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(_CupCheckView.gameObject, true);
    }

    private void backHandle(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(_CupMainView.gameObject, true);
    }

    /// <summary>
    /// Maps panel index 0, 1 or 2 to the tier title; any other index yields an empty string.
    /// </summary>
    private string getCupName(int i) {
        string cupN=string.Empty;
        if (i==0)
        {
            cupN = "大众杯";
        }
        else if(i==1)
        {
            cupN = "精英杯";
        }
        else if (i==2) 
        {
            cupN = "帝王杯";
        }
        return cupN;
    }

}

/*
 * Shows past cup seasons. On enable it labels up to four tab buttons from the stored history list,
 * hides the unused tabs and opens the first season. Clicking a tab reads the tab's index from its
 * button name and redraws through showHistory. showHistory moves the highlight from the tab held
 * in curBtn to the new one and fills up to three cup panels from that season. The back button
 * hides this view and reactivates the main cup view.
 */
using System.Collections.Generic;
using UnityEngine;

public class CupHistoryView : MonoBehaviour
{
    public CupMainView _CupMainView;
    /// <summary>
    /// Currently highlighted tab sprite; null until the first showHistory call, so nothing is reset
    /// on that call.
    /// </summary>
    private UISprite curBtn;

    private void OnEnable()
    {
        List<CupHistory> allHis = PlayerData.cupData.cupMain.history;
        // Four tab slots: with two history entries, btn0 and btn1 get labels and click handlers
        // while btn2 and btn3 are hidden.
        for (int i = 0; i < 4; i++)
        {
            GameObject go = GameObject.Find("btn" + i);
            if (allHis.Count > i)
            {
                UILabel his_NameTxt = go.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
                his_NameTxt.text = allHis[i].time + " " + allHis[i].type;
                UIEventListener.Get(go).onClick = btnHandle;
            }
            else
            {
                NGUITools.SetActive(go, false);
            }
        }
        showHistory(0);

        GameObject goBack = GameObject.Find("back");
        UIEventListener.Get(goBack).onClick = backHandle;
    }

    private void backHandle(GameObject go)
    {
        NGUITools.SetActive(this.gameObject, false);
        NGUITools.SetActive(_CupMainView.gameObject, true);
    }

    private void btnHandle(GameObject go)
    {
        // Tab names are "btn" plus the index, so skipping three characters of "btn2" yields entry
        // 2.
        int index = int.Parse(go.name.Substring(3));
        showHistory(index);
    }

    private void showHistory(int id)
    {
        GameObject tabSelect = transform.FindChild("btn/btn" + id).gameObject;
        // The previous tab gets back its normal sprite and 132 width before the new tab is widened
        // to 144.
        if (curBtn) {
            curBtn.spriteName = "phb25";
            curBtn.width = 132;
        }
        curBtn = tabSelect.GetComponent<UISprite>();
        curBtn.spriteName = "phb24";
        curBtn.width = 144;

        CupHistory cupHi = PlayerData.cupData.cupMain.history[id];
        // Three cup panels; a panel is shown only when the season has an entry at that position
        // whose isFight is set.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = transform.FindChild("cup" + i).gameObject;
            if (cupHi.cupData.Count > i)
            {
                CupData data = cupHi.cupData[i];
                if (data.isFight)
                {
                    UISprite teamLogo = go.transform.FindChild("teamLogo").gameObject.GetComponent<UISprite>();
                    UILabel teamNameTxt = go.transform.FindChild("teamNameTxt").gameObject.GetComponent<UILabel>();
                    UILabel playerTxt = go.transform.FindChild("playerTxt").gameObject.GetComponent<UILabel>();
                    UISprite playerLogo = go.transform.FindChild("playerLogo").gameObject.GetComponent<UISprite>();

                    NGUITools.SetActive(go, true);
                    teamLogo.spriteName = data.teamLogo.ToString(); ;

                    string resID = "d1";
                    // Player config is keyed by the player tid as a string; when the key is absent
                    // the sprite stays "d1".
                    if (PlayerData.dataConfig.Players.ContainsKey(data.playerTid + string.Empty))
                    {
                        resID = PlayerData.dataConfig.Players[data.playerTid + string.Empty].resID;
                    }
                    playerLogo.spriteName = resID;
                    teamNameTxt.text = data.teamName;
                    if (data.playerName != string.Empty) { playerTxt.text = data.playerName; }

                    Reward teamReward = data.teamReward;
                    Tools.showReward(teamReward, "teamItem", go);

                    Debug.Log(i);
                    if (data.playerReward != null)
                    {
                        Reward playerReward = data.playerReward;
                        Tools.showReward(playerReward, "playerItem", go);
                    }
                }
                else
                {
                    NGUITools.SetActive(go, false);
                }
            }
            else
            {
                NGUITools.SetActive(go, false);
            }
        }
    }
}

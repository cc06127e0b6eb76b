/*
 * Shows up to three weak players from the player's own team after a lost fight, each with a hint
 * about the weakness and a button that leads to a player-change page. Awake scans the team
 * dictionary from the FightCtor group by group: forwards, then defenders, then midfielders, then
 * the goalkeeper. In each group it picks players whose matching stat falls under a threshold,
 * keeping parallel lists of players and their position keys. showItem fills the dynamic/item0..2
 * slots from those lists, and adjustBtnHandle maps a clicked slot back to the same list by index.
 * The back button hides this panel and shows the FightFailResult panel again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FightWeaklResult : MonoBehaviour {
    public FightFailResult _FightFailResult;
    public FightCtor _FightCtor;
    /// <summary>
    /// The picked players in the order they were chosen; each index matches the item slot number
    /// that adjustBtnHandle reads back.
    /// </summary>
    public List<Players> players;
    void Awake() {
        GameObject backBtn = GameObject.Find("back_btn");
        UIEventListener.Get(backBtn).onClick = backHandle;

        int length = 0;
        players = new List<Players>();
        // Holds the formation key for the entry of players at the same index.
        List<string> position = new List<string>();

        Dictionary<string, Players> myTeamPlayers = _FightCtor.myTeam.players;
        // Forwards count as weak below 40 shoot, defenders below 50 shovel, midfielders below 60
        // through and the goalkeeper below 40 save. The group order sets priority, so forwards
        // fill slots first and the goalkeeper last.
        List<KeyValuePair<string, Players>> list = myTeamPlayers.Where(n => n.Key == "RFW" || n.Key == "LFW" || n.Key == "FW" || n.Key == "RST" || n.Key == "LST" || n.Key == "ST").ToList<KeyValuePair<string, Players>>();
        foreach (var item in list) {
            // length counts picks across all four groups. The check allows a pick while length is
            // at most 3, so up to four players can be collected, and the loop below displays only
            // the first three.
            if (item.Value.getShootPre() < 40 && length <= 3) {
                players.Add(item.Value);
                position.Add(item.Key);
                length++;
            }
        }

        list = myTeamPlayers.Where(n => n.Key == "SB" || n.Key == "LSB" || n.Key == "RSB" || n.Key == "CB" || n.Key == "LCB" || n.Key == "RCB" || n.Key == "DMF" || n.Key == "LDMF" || n.Key == "RDMF").ToList<KeyValuePair<string, Players>>();
        foreach (var item in list) {
            if (item.Value.getShovelPre() < 50 && length <= 3) {
                players.Add(item.Value);
                position.Add(item.Key);
                length++;
            }
        }

        list = myTeamPlayers.Where(n => n.Key == "AMF" || n.Key == "LAMF" || n.Key == "RAMF" || n.Key == "SMF" || n.Key == "LSMF" || n.Key == "RSMF").ToList<KeyValuePair<string, Players>>();
        foreach (var item in list) {
            if (item.Value.getThroughPre() < 60 && length <= 3) {
                players.Add(item.Value);
                position.Add(item.Key);
                length++;
            }
        }

        list = myTeamPlayers.Where(n => n.Key == "GK").ToList<KeyValuePair<string, Players>>();
        foreach (var item in list) {
            if (item.Value.getSavePre() < 40 && length <= 3) {
                players.Add(item.Value);
                position.Add(item.Key);
                length++;
            }
        }

        // Slot i-1 shows players[i-1]; with two picks, item0 and item1 are filled and item2 is
        // hidden.
        for (int i = 1; i <= 3; i++) {
            GameObject itemGo = transform.FindChild("dynamic/item" + (i - 1)).gameObject;
            if (players.Count >= i) {
                Players p = players[i - 1];
                string lPos = position[i - 1];
                showItem(p, lPos, itemGo);
            } else {
                NGUITools.SetActive(itemGo, false);
            }
        }
    }

    void OnEnable() {
        
    }

    /// <summary>
    /// 显示球员信息
    /// </summary>
    /// <param name="lPos">球员所在位置</param>
    void showItem(Players players,string lPos,GameObject go) {
        UILabel info = go.transform.FindChild("info").GetComponent<UILabel>();
        Transform LC1 = go.transform.FindChild("LC1");
        GameObject adjustBtn = go.transform.FindChild("adjustBtn").gameObject;
        GameObject lineUpPlayerItem = LC1.gameObject;

        UISprite face = lineUpPlayerItem.transform.FindChild("face").GetComponent<UISprite>();
        UISprite quality = lineUpPlayerItem.transform.GetComponent<UISprite>();
        UILabel lname = lineUpPlayerItem.transform.FindChild("lName").GetComponent<UILabel>();
        UILabel lpow = lineUpPlayerItem.transform.FindChild("lpow").GetComponent<UILabel>();
        Transform LV = lineUpPlayerItem.transform.FindChild("LV");

        // The player's own role uses the fixed face sprite "d1"; any other player looks up its
        // face through the config entry keyed by tid.
        if (players.id == PlayerData.roleInfo.rid) {
            face.spriteName = "d1";
        } else {
            PlayerConf info1 = PlayerData.dataConfig.Players[players.tid.ToString()];
            face.spriteName = info1.resID;
        }
        lname.text = players.name;
        lpow.text = players.ability + "";
        // Quality "0" maps to sprite hr15 and any other value to quality+14, so "3" gives hr17;
        // int.Parse throws on a non-numeric quality.
        quality.spriteName = "hr" + (players.quality == "0" ? 15 : (int.Parse(players.quality) + 14));

        LV.FindChild("content").GetComponent<UILabel>().text = "" + players.level;

        // Shows the player's natural positions; lPos, the formation slot that was judged weak, is
        // shown separately below.
        SetPosition(players.position, lineUpPlayerItem);

        UISprite l3Pos = lineUpPlayerItem.transform.Find("pos").GetComponent<UISprite>();
        UILabel l3PosContent = lineUpPlayerItem.transform.Find("pos/Content").GetComponent<UILabel>();

        l3PosContent.text = lPos;
        l3Pos.spriteName = "shjs" + Tools.getIcon(lPos);

        // getInfo returns an empty string for a position outside its cases, which leaves only the
        // name.
        info.text = players.name + getInfo(lPos);

        // On the StarCraft page the adjust button is hidden instead of being wired.
        if (HomeCtor.openPage == "StarCraft") {
            NGUITools.SetActive(adjustBtn, false);
        } else {
            UIEventListener.Get(adjustBtn).onClick = adjustBtnHandle;
        }

    }

    void adjustBtnHandle(GameObject go) {
        // The button's parent is a slot named "itemN", so Substring(4) yields N. A click inside
        // item2 selects players[2] and stores its id for the ChangePlayer page before loading.
        int index = int.Parse(go.transform.parent.name.Substring(4));
        HomeCtor.openPage = "ChangePlayer";
        PlayerData.weakPlayerId = players[index].id;
        LoadSceneTools.StartLoad();
    }


    void SetPosition(string position, GameObject go) {
        Transform LV = go.transform.Find("LV");

        UISprite s1 = go.transform.Find("s1").GetComponent<UISprite>();
        UISprite s2 = go.transform.Find("s2").GetComponent<UISprite>();

        // position is a semicolon-separated list, and only its first two entries are shown.
        string[] pos = ExtString.Split(position, ";");

        s1.spriteName = "hr" + Tools.getIcon(pos[0]);
        s1.transform.Find("Content").GetComponent<UILabel>().text = pos[0];
        // With one position the second badge is hidden and the level label moves down 18 units;
        // with two or more it sits at the origin.
        if (pos.Length == 1) {
            s2.gameObject.SetActive(false);
            LV.localPosition = new Vector3(0, -18, 0);
        } else {
            s2.spriteName = "hr" + Tools.getIcon(pos[1]);
            s2.transform.Find("Content").GetComponent<UILabel>().text = pos[1];
            s2.gameObject.SetActive(true);
            LV.localPosition = Vector3.zero;
        }
    }

    string getInfo(string pos) {
        string str = string.Empty;
        switch (pos) {
            case "RFW":
            case "LFW":
            case "FW":
            case "RST":
            case "LST":
            case "ST":
                str = "多次浪费了射门良机，没有一个优秀的射手怎么能获得胜利呢！赶紧去弥补这个漏洞吧";
                break;
            case "GK":
                str = "把手的球门多次被对手洞穿，想要获得胜利的话，赶紧去弥补这个漏洞吧";
                break;
            case "RCB":
            case "LCB":
            case "CB":
            case "RSB":
            case "LSB":
            case "SB":
            case "RDMF":
            case "LDMF":
            case "DMF":
                str = "在防守的时候多次被突破，使对手获得了无数进攻机会，赶紧去弥补这个漏";
                break;
            case "RAMF":
            case "LAMF":
            case "AMF":
            case "RSMF":
            case "LSMF":
            case "SMF":
                str = "在进攻的时候多次突破失败，失去了无数进攻机会，赶紧去弥补这个漏洞吧";
                break;
        }

        return str;
    }

    /// <summary>
    /// Hides this panel and makes the fail result panel active again.
    /// </summary>
    void backHandle(GameObject go) {
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(_FightFailResult.gameObject, true);
    }

    void analyseHandle(GameObject go) {
        Debug.Log("弱点分析");
    }


}

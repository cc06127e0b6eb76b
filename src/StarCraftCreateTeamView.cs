/*
 * Edits a team lineup in one of two modes picked by isCreate. In create mode every change stays
 * local in players until CreateStarHandle puts position-to-id pairs on StarCraftView's create
 * request. In manage mode, bench swaps, slot swaps and formation changes are sent to the server
 * first and applied in the response callbacks. players maps each formation position key to a
 * StarFriendData or null, and the bench list comes from PlayerData.starCraftResp.starFriends. A
 * move takes two clicks: itemHandle or a first selHandle click stores curFD and cType, and the
 * next selHandle click on a card slot places or swaps. updateFm writes players back into
 * starCraftResp.team and redraws the formation card after most changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StarCraftCreateTeamView : MonoBehaviour
{
    public StarCraftView _StarCraftView;
    /// <summary>
    /// Read in OnEnable, so it must be set before this object is enabled; most handlers use it to
    /// choose between local-only edits (true) and server-backed edits (false).
    /// </summary>
    [HideInInspector]
    public bool isCreate = false;
    public Transform UIGrid;
    public GameObject _ItemModel;
    /// <summary>
    /// OnEnable shows _Create, which holds the create button, in create mode, and _Admin, which
    /// holds the change counter and recover button, otherwise.
    /// </summary>
    public GameObject _Admin, _Create;
    private UIScrollView ScrollView;

    /// <summary>
    /// Player picked by the first click of a move: a bench entry when cType is 1, or a field player
    /// when cType is 2; null means nothing is selected. It is static and so shared by every
    /// instance, which is why OnEnable resets it.
    /// </summary>
    public static StarFriendData curFD;
    /// <summary>
    /// Bench item whose sActive highlight is on, kept so the highlight can be turned off when
    /// another item is picked.
    /// </summary>
    private GameObject curGo;

    private ChangePlayerView.Lineup _Lineup;
    public GameObject _LineupGo;
    private UILabel fmLevelTxt;
    private UILabel fpTxt;

    /// <summary>
    /// Position key to player for the current formation; a null value is an empty slot. In manage
    /// mode OnEnable assigns it the same dictionary object as starCraftResp.team.players.
    /// </summary>
    public Dictionary<string, StarFriendData> players = new Dictionary<string, StarFriendData>();
    /// <summary>
    /// Refilled from starCraftResp.team.playersBuff after calculateStarFightPoint in updateFm, and
    /// it is what the formation card draws.
    /// </summary>
    public Dictionary<string, StarFriendData> playersBuff = new Dictionary<string, StarFriendData>();

    /// <summary>
    /// 1 when curFD came from the bench list, 2 when it came from a formation slot; decides whether
    /// the next slot click places a bench player or swaps two slots.
    /// </summary>
    private int cType;
    /// <summary>
    /// Slot key of curFD when cType is 2, used as the other side of a swap.
    /// </summary>
    private string curPos;
    private static ChangePlayerView.CardBox _CardLeft;
    public FightFormationCom FC;

    public StarTeamPopView _StarTeamPopView;
    void Awake()
    {
        // Found by name across the whole scene rather than under this transform.
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();

        fmLevelTxt = transform.FindChild("dynamic/levelTxt").gameObject.GetComponent<UILabel>();
        fpTxt = transform.FindChild("dynamic/fpTxt").gameObject.GetComponent<UILabel>();

        _CardLeft = new ChangePlayerView.CardBox(transform.Find("CardLeft").gameObject, null, 0);
        _CardLeft.AddChild();
        // Clicks on a position of the formation card call selHandle with that position key.
        _CardLeft.bc = selHandle;
    
        _Lineup = new ChangePlayerView.Lineup(_LineupGo);

        UISprite logo = transform.FindChild("dynamic").FindChild("logo").GetComponent<UISprite>();
        logo.spriteName = PlayerData.roleInfo.teamLogo.ToString();
    }

    /// <summary>
    /// Finishes a two-click move, or starts one when nothing is selected. With no selection, a
    /// click on an occupied slot selects that field player; a click on an empty slot does nothing.
    /// With a bench selection the chosen player goes into pos and any occupant returns to the
    /// bench; with a field selection the two slots swap. pos must be a key of players, because the
    /// indexer is used without a check.
    /// </summary>
    public void selHandle(string pos)
    {
        Debug.Log(pos);

        if (curFD != null)
        {
            // Clicking the same slot again cancels the field selection.
            if (cType == 2 && curFD == players[pos])
            {
                curFD = null;
                return;
            }

            if (cType == 1)
            {
                StarFriendData temp = null;

                if (players[pos] != null)
                {
                    temp = players[pos];
                    // The player's own character (isSelf) cannot be replaced by a bench player;
                    // the toast also says matches do not cost it stamina.
                    if (temp.isSelf)
                    {
                        Toast.Show("主角不能下阵并且比赛不会扣除体力！");
                        return;

                    }
                }

                if (isCreate)
                {
                    // Replacing an occupant needs confirmation in the pop view, while filling an
                    // empty slot in create mode is applied at once.
                    if (temp != null)
                    {
                        _StarTeamPopView.setData(temp, curFD, pos, (d) =>
                        {
                            if (d)
                            {
                                // curFD is still set while this callback runs, so the bench
                                // removal finds it; the selection is cleared only at the end.
                                players[pos] = curFD;
                                PlayerData.starCraftResp.starFriends.Remove(curFD);
                                if (temp != null)
                                {
                                    PlayerData.starCraftResp.starFriends.Add(temp);
                                }
                                updateList();
                                curGo = null;
                                updateFm();
                                curFD = null;
                            }
                            else
                            {
                                // Declining leaves players as they were but still redraws and
                                // clears the selection.
                                updateList();
                                curGo = null;
                                updateFm();
                                curFD = null;
                            }
                        });
                    }
                    else
                    {
                        players[pos] = curFD;
                        PlayerData.starCraftResp.starFriends.Remove(curFD);
                        if (temp != null)
                        {
                            PlayerData.starCraftResp.starFriends.Add(temp);
                        }
                        updateList();
                        curGo = null;
                        updateFm();
                        curFD = null;
                    }
                }
                else
                {
                    // Each bench swap in manage mode uses up one of the day's changes; with cpNum
                    // at 0 or below the pop view is never opened.
                    if (PlayerData.starCraftResp.cpNum <= 0)
                    {
                        Toast.Show("今日换阵次数已用完!");
                        return;
                    }
                    _StarTeamPopView.setData(temp, curFD, pos, (d) =>
                    {
                        if (d)
                        {
                            StarChangePlayerReq obj = new StarChangePlayerReq();
                            obj.name = "starChangePlayer";
                            // cid is the bench player coming in and tid the field player going
                            // out.
                            obj.cid = curFD.id;
                            obj.tid = temp.id;
                            var reqs = new List<object> { obj };
                            NetWorkBase.NetWorkFunc.Req(reqs, (data) =>
                            {
                                UILabel numTxt = transform.FindChild("Admin/dynamic/numTxt").gameObject.GetComponent<UILabel>();


                                // Result 2 drops the bench player from the list and leaves the
                                // field as it was, without touching the local change count.
                                if (PlayerData.starChangePlayerResp.result == 2)
                                {
                                    PlayerData.starCraftResp.starFriends.Remove(curFD);
                                    updateList();
                                    curGo = null;
                                    curFD = null;
                                    return;
                                }
                                // Result 3 means no changes are left, so the local count is forced
                                // to 0 and the counter label redrawn.
                                if (PlayerData.starChangePlayerResp.result == 3)
                                {
                                    Toast.Show("今日换阵次数已用完!");
                                    PlayerData.starCraftResp.cpNum = 0;
                                    numTxt.text = "换阵次数"+ PlayerData.starCraftResp.cpNum +"/"+Limit.startCraftChangePlayer;
                                    return;
                                }
                                // On any other result the server's objects replace the local ones:
                                // upStarPlayer fills the slot and starPlayer goes back to the
                                // bench.
                                temp = PlayerData.starChangePlayerResp.starPlayer;
                                players[pos] = PlayerData.starChangePlayerResp.upStarPlayer;
                                PlayerData.starCraftResp.starFriends.Remove(curFD);
                                if (temp != null)
                                {
                                    PlayerData.starCraftResp.starFriends.Add(temp);
                                }
                                updateList();
                                curGo = null;
                                updateFm();
                                curFD = null;

                                // The local counter drops by one to follow the server, e.g. cpNum
                                // 3 becomes 2.
                                PlayerData.starCraftResp.cpNum--;
                                numTxt.text  = "换阵次数" + PlayerData.starCraftResp.cpNum + "/" + Limit.startCraftChangePlayer;
                            }, false, true);
                        }
                        else
                        {
                            updateList();
                            curGo = null;
                            updateFm();
                            curFD = null;
                        }
                    });
                }
                

            }
            else if (cType == 2)
            {
                //修改阵容

                if (isCreate)
                {
                    // Create mode swaps the two slots locally; clicking the same slot was already
                    // handled above.
                    StarFriendData temp = players[pos];
                    players[pos] = curFD;
                    players[curPos] = temp;
                    updateFm();
                    curFD = null;
                    return;
                }
                // Manage mode sends the swap and applies it only in the response callback, using
                // sf as captured before the request; slot-to-slot swaps neither check nor spend
                // the change count.
                StarFriendData sf = players[pos];
                StarChangePlayerReq obj = new StarChangePlayerReq();
                obj.name = "starChangePlayer";
                obj.cid = curFD.id;
                obj.tid = sf.id;
                var reqs = new List<object> { obj };
                NetWorkBase.NetWorkFunc.Req(reqs, (data) =>
                {
                    players[pos] = curFD;
                    players[curPos] = sf;
                    updateFm();
                    curFD = null;
                }, false, true);
            }
        }
        else
        {
            // With nothing selected, only an occupied slot can start a move.
            if (players[pos] != null)
            {
                cType = 2;
                curFD = players[pos];
                curPos = pos;
            }
        }
    }


    /// <summary>
    /// Rebuilds the whole screen each time it is shown: header, mode panels, bench list, formation
    /// picker and players. The back button is looked up by name and its onClick replaced, so the
    /// button is re-pointed to this view's backHandle.
    /// </summary>
    void OnEnable()
    {
        UILabel nameTxt = transform.FindChild("dynamic/nameTxt").gameObject.GetComponent<UILabel>();
        UISprite shadingTxt = transform.FindChild("dynamic/Shading").gameObject.GetComponent<UISprite>();
        if (isCreate)
        {
            nameTxt.text = _StarCraftView._CreateStarCraftReq.starName;
            shadingTxt.spriteName = "联盟名称边框" + _StarCraftView._CreateStarCraftReq.starLogo;
        }
        else
        {
            nameTxt.text = PlayerData.starCraftResp.name;
            shadingTxt.spriteName = "联盟名称边框" + PlayerData.starCraftResp.starLogo;
        }

        curGo = null;
        curFD = null;
        _StarTeamPopView.isCreate = isCreate;
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle; 

        // Stays 0 unless a formation matches in the loop below; the lookup after the loop uses
        // whatever value it ends with.
        int fid = 0;

        if (isCreate)
        {
            NGUITools.SetActive(_Admin, false);
            NGUITools.SetActive(_Create, true);
            GameObject createBtn = transform.FindChild("Create/dynamic/CreateStar").gameObject;
            UIEventListener.Get(createBtn).onClick = CreateStarHandle; 

            fpTxt.text = "战斗力" + 0;
        }
        else
        {
            NGUITools.SetActive(_Admin, true);
            NGUITools.SetActive(_Create, false);
            UILabel numTxt = transform.FindChild("Admin/dynamic/numTxt").gameObject.GetComponent<UILabel>();
            numTxt.text = "换阵次数 " + PlayerData.starCraftResp.cpNum +"/"+ Limit.startCraftChangePlayer;
            GameObject recoverBtn = transform.FindChild("Admin/dynamic/recoverBtn").gameObject;
            UIEventListener.Get(recoverBtn).onClick = recoverHandle;
        }
        updateList();
        #region 阵型选择

        GameObject LineupBtn = transform.Find("dynamic/Lineup").gameObject;
        UIEventListener.Get(LineupBtn).onClick = (go) =>
        {
            NGUITools.SetActive(_LineupGo, !_LineupGo.activeSelf);
        };
        NGUITools.SetActive(_LineupGo, false);
        _Lineup.Clear();
        // Each owned formation becomes a picker line; the current one is matched by tid against
        // the create request's fid in create mode, and by config name against starCraftResp.fmName
        // in manage mode.
        foreach (Formation form in PlayerData.roleInfo.formations)
        {
            FormationConf fc = PlayerData.dataConfig.Formation[form.tid.ToString()];
            if (isCreate)
            {
                fid = _StarCraftView._CreateStarCraftReq.fid;
                if (form.tid == _StarCraftView._CreateStarCraftReq.fid)
                {
                    fmLevelTxt.text = "LV." + form.level;
                    _Lineup.curId = fid;
                       
                }
            }
            else
            {
                if (fc.name == PlayerData.starCraftResp.fmName)
                {
                    fmLevelTxt.text = "LV." + form.level;
                    fid = int.Parse(fc.tid);
                    _Lineup.curId = fid;
                }
            }
            _Lineup.AddLine(fc.name, form.level + (string.Empty), form, f =>
            {
                changeFormation(f);
            }, true);
        }
        FormationConf _fc = PlayerData.dataConfig.Formation[fid.ToString()];
        _Lineup.ShowActive(_fc.name);

        transform.Find("dynamic/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + _fc.name;


        if (isCreate)
        {
            // Create mode starts with a null slot for every top, mid and after position plus the
            // keeper; a repeated key just overwrites the same null entry.
            players.Clear();

            string[] top = ExtString.Split(_fc.top, ";");
            for (int i = 0; i < top.Length; i++)
            {
                players[top[i]] = null;
            }
            string[] mid = ExtString.Split(_fc.mid, ";");
            for (int i = 0; i < mid.Length; i++)
            {
                players[mid[i]] = null;
            }
            string[] after = ExtString.Split(_fc.after, ";");
            for (int i = 0; i < after.Length; i++)
            {
                players[after[i]] = null;
            }
            players[_fc.keeper] = null;

            // A copy of the player's own character, set to full power 100, is placed in the first
            // top slot.
            StarFriendData p = new StarFriendData();
            Tools.CopyData(p, PlayerData.getMyPlayer());
            p.hair = PlayerData.roleInfo.hair;
            p.head = PlayerData.roleInfo.head;
            p.skin = PlayerData.roleInfo.skin;
            p.color = PlayerData.roleInfo.color;
            p.power = 100;
            players[top[0]] = p;
        }
        else
        {
            // Manage mode edits the server-provided dictionary directly, so changes to players
            // also show in starCraftResp.team.players.
            players = PlayerData.starCraftResp.team.players;
        }
        
        #endregion
        updateFm();
    }

    /// <summary>
    /// Writes players and playersBuff into starCraftResp.team, creating the team if it is missing,
    /// then recalculates fight power and redraws the left card. playersBuff is read back only after
    /// calculateStarFightPoint, so the card shows whatever that call left in the team. Null entries
    /// become empty Players, so every slot still appears on the card.
    /// </summary>
    void updateFm()
    {
        if (PlayerData.starCraftResp.team == null)
        {
            PlayerData.starCraftResp.team = new FriendTeamResp();
        }
        PlayerData.starCraftResp.team.players = players;
        PlayerData.starCraftResp.team.playersBuff = playersBuff;

        string fmName = string.Empty;
        if (isCreate)
        {
            int fid = _StarCraftView._CreateStarCraftReq.fid;
            FormationConf _fc = PlayerData.dataConfig.Formation[fid.ToString()];
            fmName = _fc.name;
            // The create request's formation name is stored in starCraftResp, so later reads of
            // fmName see the chosen formation.
            PlayerData.starCraftResp.fmName = fmName;
        }
        else
        {
            fmName = PlayerData.starCraftResp.fmName;
        }
        PlayerData.calculateStarFightPoint();
        fpTxt.text = "战斗力 "+PlayerData.starCraftResp.team.fightPoint;

        playersBuff = PlayerData.starCraftResp.team.playersBuff;

        Dictionary<string, Players> data = new Dictionary<string, Players>();
        foreach (KeyValuePair<string, StarFriendData> item in playersBuff)
        {

            if (item.Value != null)
            {
                Players _pp = new Players();
                Tools.CopyData(_pp, item.Value);
                // The card reads stamina from energy, so power is copied across after CopyData.
                _pp.energy = item.Value.power;
                data.Add(item.Key, _pp);
            }
            else
            {
                data.Add(item.Key, new Players());
            }
        }

        _CardLeft.SetData(fmName, data, FC.gameObject);
    }

	/// <summary>
	/// Rebuilds the bench grid from starCraftResp.starFriends in two columns. Item i is named item
	/// plus i so that itemHandle can map a click back to starFriends[i]; the list must therefore
	/// not change between a rebuild and a click.
	/// </summary>
	void updateList()
    {
        ScrollView.ResetPosition();
        ExtString.clear(UIGrid);
        List<StarFriendData> item = PlayerData.starCraftResp.starFriends;

        if (item == null)
        {
            return;
        }
        int goWidth = 296;
        int goHeight = -119;
        int initWidth = -85;
        int initHeight = 110;

        int i = 0;

        foreach (var p in item)
        {
            
            // Column comes from i%2 and row from i/2 (integer division): for i=3, x = -85+296 =
            // 211 and y = 110-119*1 = -9.
            int x =  initWidth+goWidth*(i%2);
            float y = initHeight + goHeight*(Mathf.Floor(i/2));
          
            GameObject go = GameObject.Instantiate(_ItemModel) as GameObject;
            go.transform.parent = UIGrid;
            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(1,1,1);
            go.name = "item"+i;
            UILabel LVcontent = go.transform.FindChild("LV/content").gameObject.GetComponent<UILabel>();
            UILabel lpow = go.transform.FindChild("lpow").gameObject.GetComponent<UILabel>();
            UISprite statusIcon = go.transform.FindChild("status").gameObject.GetComponent<UISprite>();
            UISprite pos1Icon = go.transform.FindChild("s1").gameObject.GetComponent<UISprite>();
            UISprite pos2Icon = go.transform.FindChild("s2").gameObject.GetComponent<UISprite>();
            UISprite faceIcon = go.transform.FindChild("face").gameObject.GetComponent<UISprite>();


            UILabel lName = go.transform.FindChild("lName").gameObject.GetComponent<UILabel>();

            UISprite bgIcon = go.transform.FindChild("bg").gameObject.GetComponent<UISprite>();
            Debug.Log(p.quality);
            // Quality "0" gives hr15, any other quality gives quality+14, e.g. "2" gives hr16.
            bgIcon.spriteName = "hr" + (p.quality=="0"? 15:(int.Parse(p.quality)  +14));

            LVcontent.text = p.level.ToString();
            lpow.text = p.ability.ToString();
            // e.g. state 1 gives hr10.
            statusIcon.spriteName = "hr" + (11 - p.state);

            // position is a ;-separated list; the second icon is shown only when there are at
            // least two entries.
            string[] pss = ExtString.Split(p.position, ";");

            pos1Icon.spriteName = "hr"+Tools.getIcon(pss[0]);
            pos1Icon.GetComponentInChildren<UILabel>().text = pss[0];

            if (pss.Length == 1)
            {
                pos2Icon.gameObject.SetActive(false);
            }
            else
            {
                pos2Icon.spriteName = "hr" + Tools.getIcon(pss[1]);
                pos2Icon.GetComponentInChildren<UILabel>().text = pss[1];
                pos2Icon.gameObject.SetActive(true);
            }

            

            faceIcon.spriteName = "d1";
            lName.text = p.name;
            UIEventListener.Get(go).onClick = itemHandle;
            i++;
        }
    }

    /// <summary>
    /// Runs when a picker line is chosen. Create mode applies the new formation locally and
    /// redraws; manage mode sends starChangeFormation and leaves the rest to reqChangeFm in the
    /// response callback.
    /// </summary>
    private void changeFormation(Formation f)
    {
        if (isCreate)
        {
            NGUITools.SetActive(_LineupGo, !_LineupGo.activeSelf);

            _StarCraftView._CreateStarCraftReq.fid = f.tid;
            FormationConf _fc = PlayerData.dataConfig.Formation[f.tid.ToString()];

            transform.Find("dynamic/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + _fc.name;

            _Lineup.curId = f.tid;

            fmLevelTxt.text = "LV." + f.level;


            // Current entries, null slots included, are carried over in the order the dictionary
            // enumerates them and poured into the new top, mid, after and keeper positions in that
            // order. Extra entries are dropped and missing ones become null: 11 entries poured
            // into 10 slots lose the last one.
            List<StarFriendData> ss = new List<StarFriendData>();

            foreach (KeyValuePair<string, StarFriendData> item in players)
            {
                ss.Add(item.Value);
            }

            int ssc = 0;

            Dictionary<string, StarFriendData> _pp = new Dictionary<string, StarFriendData>();
            string[] top = ExtString.Split(_fc.top, ";");
            for (int i = 0; i < top.Length; i++)
            {
                if (ss.Count>ssc)
                {
                    _pp[top[i]] = ss[ssc];
                }
                else
                {
                    _pp[top[i]] = null;
                }
                ssc++;
            }
            string[] mid = ExtString.Split(_fc.mid, ";");
            for (int i = 0; i < mid.Length; i++)
            {
                if (ss.Count > ssc)
                {
                    _pp[mid[i]] = ss[ssc];
                }
                else
                {
                    _pp[mid[i]] = null;
                }
                ssc++;
            }
            string[] after = ExtString.Split(_fc.after, ";");
            for (int i = 0; i < after.Length; i++)
            {
                if (ss.Count > ssc)
                {
                    _pp[after[i]] = ss[ssc];
                }
                else
                {
                    _pp[after[i]] = null;
                }
                ssc++;
                
            }
            if (ss.Count > ssc)
            {
                _pp[_fc.keeper] = ss[ssc];
            }
            else
            {
                _pp[_fc.keeper] = null;
            }
            players = _pp;

            int ii = 0;
            foreach (KeyValuePair<string, StarFriendData> item in players)
            {
                if (item.Value != null)
                {
                    ii += item.Value.ability;
                }
            }


            updateFm();
            return;
        }

        StarChangeFormationReq obj = new StarChangeFormationReq();
        obj.name = "starChangeFormation";
        obj.fid = f.tid;

        PlayerData.CommandName = "starChangeFormation";

        var reqs = new List<object> { obj };
        NetWorkBase.NetWorkFunc.Req(reqs, (data) =>
        {
            _Lineup.curId = f.tid;
            reqChangeFm(f);
        }, false, true);
    }


    /// <summary>
    /// Applies a formation change the server has accepted: updates the picker label,
    /// starCraftResp.fmName and the level text, then rebuilds players from the server's playersId
    /// list. Ids are taken in the order top, mid, after, keeper, and each is looked up among the
    /// current players. playersId needs at least one id per slot and every id must match a current
    /// player, because First has no fallback.
    /// </summary>
    private void reqChangeFm(Formation f)
    {
        NGUITools.SetActive(_LineupGo, !_LineupGo.activeSelf);



        FormationConf _fc = PlayerData.dataConfig.Formation[f.tid.ToString()];

        transform.Find("dynamic/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + _fc.name;

        PlayerData.starCraftResp.fmName = _fc.name;

        fmLevelTxt.text = "LV." + f.level;

   

        int ssc = 0;

        Dictionary<string, StarFriendData> _pp = new Dictionary<string, StarFriendData>();
        string[] top = ExtString.Split(_fc.top, ";");

        List<string> ids = PlayerData.starChangeFormationResp.formation.playersId;
        for (int i = 0; i < top.Length; i++)
        {
            _pp[top[i]] = players.Where((n) => n.Value.id == ids[ssc]).First().Value;
           
            ssc++;
        }
        string[] mid = ExtString.Split(_fc.mid, ";");
        for (int i = 0; i < mid.Length; i++)
        {
            _pp[mid[i]] = players.Where((n) => n.Value.id == ids[ssc]).First().Value;
            ssc++;
        }
        string[] after = ExtString.Split(_fc.after, ";");
        for (int i = 0; i < after.Length; i++)
        {
            _pp[after[i]] = players.Where((n) => n.Value.id == ids[ssc]).First().Value;

            ssc++;
        }

        _pp[_fc.keeper] = players.Where((n) => n.Value.id == ids[ssc]).First().Value;
   
        players = _pp;
        // The new dictionary goes into team.players before updateFm, which writes it there again
        // and recalculates.
        PlayerData.starCraftResp.team.players = players;


        int ii = 0;
        foreach (KeyValuePair<string, StarFriendData> item in players)
        {
            if (item.Value != null)
            {
                ii += item.Value.ability;
            }
        }

        fpTxt.text = "战斗力" + ii;


        updateFm();
    }

    /// <summary>
    /// Copies players into position-to-id pairs on the create request and asks StarCraftView to
    /// send it; any empty slot stops with the toast saying the team has fewer than 11 before any
    /// request is made.
    /// </summary>
    void CreateStarHandle(GameObject b)
    {
        _StarCraftView._CreateStarCraftReq.players = new Dictionary<string, string>();
        foreach (KeyValuePair<string, StarFriendData> item in players)
        {

            if (item.Value==null)
            {
                Toast.Show("队伍不足11人");
                return;
            }
            _StarCraftView._CreateStarCraftReq.players[item.Key] = item.Value.id;
        }

        _StarCraftView.CreateTeamReqHandle();
    }

    /// <summary>
    /// Uses one item with tid 18 to refill team power. It needs at least one such item in
    /// roleInfo.items and at least one playersBuff entry whose power is not 100. Only after the
    /// server answers does it call team.addPower, redraw, and store the item count reduced by one,
    /// e.g. 3 becomes 2.
    /// </summary>
    void recoverHandle(GameObject b)
    {
        IEnumerable<Item> query = from n in PlayerData.roleInfo.items where n.tid == 18 select n;

        if (!query.Any())
        {
            Toast.Show("没有体力恢复卡!");
            return;
        }
        bool isMax = true;
        foreach (KeyValuePair<string, StarFriendData> item in PlayerData.starCraftResp.team.playersBuff)
        {
            if (item.Value.power != 100)
            {
                isMax = false;
                break;
            }
        }
        if (isMax)
        {
            Toast.Show("体力已满 不需要恢复!");
            return;
        }
        StarAddPowerReq obj = new StarAddPowerReq();
        obj.name = "starAddPower";
        var reqs = new List<object> { obj };
        NetWorkBase.NetWorkFunc.Req(reqs, (data) =>
        {
            PlayerData.starCraftResp.team.addPower();
            updateFm();
            Item item = PlayerData.getItem(18);
            PlayerData.updateItem(new Item { tid = item.tid, num = item.num - 1 });
        }, false, true);
    }


    /// <summary>
    /// Toggles the bench selection. The index is the item name after its four-letter item prefix,
    /// so item7 gives 7. Picking a different entry redraws the card, selects it with cType 1 and
    /// moves the sActive highlight; picking the selected entry again clears it.
    /// </summary>
    private void itemHandle(GameObject b)
    {
        int i = int.Parse(b.name.Substring(4));

        // Compared by reference with the selected entry.
        if (curFD != PlayerData.starCraftResp.starFriends[i])//选中
        {
            updateFm();
            curFD = PlayerData.starCraftResp.starFriends[i];
            cType = 1;

            if (curGo != null)
            {
                NGUITools.SetActive(curGo.transform.FindChild("sActive").gameObject, false);
            }
            curGo = b;
            NGUITools.SetActive(curGo.transform.FindChild("sActive").gameObject, true);

        }
        else
        {
            NGUITools.SetActive(curGo.transform.FindChild("sActive").gameObject, false);

            curFD = null;
        }
    }


    /// <summary>
    /// Create mode returns through backHandle(true) and manage mode through manageBackHandle.
    /// </summary>
    void backHandle(GameObject b)
    {
        if (isCreate)
        {
            _StarCraftView.backHandle(true);
        }
        else
        {
            _StarCraftView.manageBackHandle();
            
        }
    }
}

/*
 * Drives a squad management screen. Formation players appear on the left as cards placed on anchor
 * transforms named after their positions. Players outside the formation fill a right-hand list of
 * cloned cards, sorted by ability. UpdatePage rebuilds both sides from PlayerData and reselects a
 * card. The nested types split the work: CardBox builds or fills card lists, CardBase binds one
 * player to a card's widgets and also serves as the shared selection, Lineup lists formations in a
 * popup, and SellPage asks for sale confirmation. Selection state lives in _selectCard and
 * _selectIndex and is reached through the static thisCpv, so Awake must run before any card click
 * or SelectNew call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChangePlayerView : MonoBehaviour
{
    public GameObject _TeamManage;
    public PageBarUI _PageBarUI;
    [HideInInspector]
    public GameObject _players;

    /// <summary>
    /// Static, and replaced with the current formation on every UpdatePage, so it always holds the
    /// formation the last refresh read.
    /// </summary>
    public static UseTeam team;
    private List<Item> cardsId = new List<Item>();

    /// <summary>
    /// Wraps the existing children of CardLeft; these formation cards are created once and reused
    /// on every refresh.
    /// </summary>
    [HideInInspector]
    public CardBox _CardLeft;
    /// <summary>
    /// Starts empty and shares the page bar's PageGroup; InitCard clones its cards anew on each
    /// UpdatePage.
    /// </summary>
    [HideInInspector]
    public CardBox _CardRight;
    CardBox _CardRight1 ;
    CardBox _CardRight2 ;

    public GameObject _LineupGo;
    Lineup _Lineup;

    /// <summary>
    /// The selection is a separate CardBase that copies the chosen card's player, GameObject and
    /// highlight sprite rather than being one of the list entries; its players stays null until
    /// SelectNew first runs.
    /// </summary>
    public CardBase _selectCard = new CardBase();

    /// <summary>
    /// Set in Awake; CardBase.SelectNew and the click handler assigned in CardBox.InitCard reach
    /// the view only through this field.
    /// </summary>
    public static ChangePlayerView thisCpv;
    /// <summary>
    /// Players not in the formation, ordered by ability from highest down; also used for the bench
    /// count label.
    /// </summary>
    private List<Players> rightCard;

    UIPanel _PanelCard;
    UILabel _Limit;
    UILabel _SMoney;
    /// <summary>
    /// Index of the selected card in the bench list, or -1 when the selection is a formation card;
    /// GetSelectIndex sets it on each SelectNew.
    /// </summary>
    int _selectIndex;
    SellPage _SellPage;

    void Awake()
    {
        // Assigned first because the SelectNew calls made later in this method dereference
        // thisCpv.
        thisCpv = this;
        _Lineup = new Lineup(_LineupGo);
        GameObject back = transform.Find("Buttons/back").gameObject;
        GameObject autoFm = transform.Find("Buttons/autoFm").gameObject;
        GameObject Lineup = transform.Find("Buttons/Lineup").gameObject;
        GameObject AtlasFm = transform.Find("Buttons/AtlasFm").gameObject;
        GameObject Strengthen = transform.Find("Buttons/PlayerStrengthen").gameObject;
        GameObject PlayerInfo = transform.Find("Buttons/PlayerInfo").gameObject;
        _players = transform.Find("players").gameObject;
        GameObject Sell = transform.Find("Buttons/CardSell").gameObject;

        _PanelCard = transform.Find("PanelCard").GetComponent<UIPanel>();
        _Limit = transform.Find("Labels/Limit").GetComponent<UILabel>();
        _SMoney = transform.Find("Labels/SMoney").GetComponent<UILabel>();

        _SellPage = new SellPage(transform.Find("SellPage").gameObject, this);
        // Swaps the music back, then returns to the cup screen when openPage says the view came
        // from there, otherwise to the main hall.
        UIEventListener.Get(back).onClick = (go) =>
        {
            SoundDrive.RemoveSound("球员管理");
            SoundDrive.Play("大厅背景音乐截取", -1, 0.4f, false);
            if (HomeCtor.openPage == "CupJoin")
            {
                Tools.UISwitch(this.gameObject, "Cup", "Main");
            }
            else
            {
                Tools.UISwitch(this.gameObject, "MainHall", "Main");
            }
            
        };
        UIEventListener.Get(autoFm).onClick = autoFmHandle;
        UIEventListener.Get(Lineup).onClick = (go) =>
        {
            NGUITools.SetActive(_LineupGo, !_LineupGo.activeSelf);
        };
        UIEventListener.Get(Strengthen).onClick = (go) =>
        {
            // A non-null leaseNum blocks the switch with a toast; otherwise the view switches to
            // the player screen and activates its UpEquip child.
            if (_selectCard.players.leaseNum != null)
            {                
                Toast.Show("租借球员不能强化！");
                return;
            }
            Tools.UISwitch(this.gameObject, "Player", "Main");
            NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpEquip").gameObject, true);
        };
        UIEventListener.Get(AtlasFm).onClick = (go) =>
        {
            Tools.UISwitch(this.gameObject, "Formation", "Main");
           
        };
        UIEventListener.Get(PlayerInfo).onClick = (go) =>
        {            
            PlayerInfoView.ShowLocal(_selectCard.players);
        };
        UIEventListener.Get(Sell).onClick = (go) =>
        {
            if (_selectCard.players == null)
            {
 	            return;
            }
            // Checks run in order: formation member (t1) or the role's own player (t2), then
            // Limit.isSellPlayer on the tid, then leaseNum; only the first failing check shows its
            // toast.
            bool t1 = _CardLeft.arrCard.Where(d => d.players.id == _selectCard.players.id).ToList().Count > 0;
            bool t2 = PlayerData.roleInfo.rid == _selectCard.players.id;
            if (t2 || t1)
            {               
                Toast.Show("替补与非主角球员才能出售！");
                return;
            }
            if (!Limit.isSellPlayer(_selectCard.players.tid))
            {
                Toast.Show("替补球员不足！");
                return;
            }
            if (_selectCard.players.leaseNum != null)
            {
                Toast.Show("租借球员不能出售！");
                return;
            }
            // Both the request and its success callback read _selectCard.players at the moment
            // each runs; on success that player is removed from the roster and UpdatePage rebuilds
            // both lists. The sound is played right after Req is called.
            Action Sell = () =>
            {
                SellPlayerReq req = new SellPlayerReq();
                req.name = "sellPlayer";
                req.id = _selectCard.players.id;
                List<object> sr;
                sr = new List<object>() { req };
                NetWorkBase.NetWorkFunc.Req(sr, (data) =>
                {
                    PlayerData.roleInfo.players.Remove(_selectCard.players);
                    UpdatePage();
                }, false, true);
                SoundDrive.Play("出售");
            };
            // Star 3 or more, or a quality parsing to 3 or more, goes through the confirmation
            // page and sells only when it reports true; for example, star 2 with quality "3" still
            // asks. int.Parse throws on a non-numeric quality.
            if (_selectCard.players.star >= 3 || int.Parse(_selectCard.players.quality)>= 3)
            {
                _SellPage.Show(_selectCard.players, (press) =>
                {
                    if (press)
                    {
                        Sell();
                    }
                });
            }
            else
            {
                Sell();
            }
        };

        _CardLeft = new ChangePlayerView.CardBox(transform.Find("CardLeft").gameObject);
        _CardRight = new ChangePlayerView.CardBox(_PanelCard.gameObject, _PageBarUI._Group);

        _CardLeft.AddChild();
        _CardLeft.AddClick((cgo) =>
        {
            _selectCard.SelectNew(cgo);
        });
        _CardRight.AddClick((cgo) =>
        {
            _selectCard.SelectNew(cgo);
        });

        // UpdatePage fills both boxes. The choice below then overrides its selection with the
        // first bench card, or with the first formation card when the bench is empty.
        UpdatePage();
        if (_CardRight.arrCard.Count >0)
        {
            _selectCard.SelectNew(_CardRight.arrCard[0]);
        }
        else
        {
            _selectCard.SelectNew(_CardLeft.arrCard[0]);
        }
        
        // When openPage is ChangePlayer, it is cleared so this runs only once. The formation card
        // whose player id equals PlayerData.weakPlayerId is then selected, if one exists.
        if (HomeCtor.openPage == "ChangePlayer")
        {
            string id = PlayerData.weakPlayerId;
            HomeCtor.openPage = string.Empty;
            var list = _CardLeft.arrCard.Where(n => n.players.id == id);
            if (list.Any())
            {
                _selectCard.SelectNew(list.First());
            }
        }
        
    }

    void OnEnable()
    {
        // Clearing the popup first leaves dicCard empty, so UpdatePage's row check rebuilds the
        // list from the current formations. ContactBox is then reloaded with the formation's
        // cAllBuffs and type 2.
        _Lineup.Clear();
        UpdatePage();
        SoundDrive.RemoveSound("大厅背景音乐截取");
        SoundDrive.Play("球员管理", -1, 0.4f, true);
        ContactShow cs = transform.FindChild("ContactBox").GetComponent<ContactShow>();
        cs._ids = PlayerData.playersFormation["11"].cAllBuffs;
        cs.type = 2;
        cs.init();
    }

    /// <summary>
    /// 使用上面的数据刷新界面
    /// </summary>
    public void UpdatePage()
    {
        team = PlayerData.playersFormation["11"];
        // Formation players are keyed by id so each owned player costs one lookup when building
        // the bench; ToDictionary throws if two formation players share an id.
        Dictionary<string, Players> dicTP = team.players.Values.ToDictionary(d => d.id);
        rightCard = PlayerData.roleInfo.players.Where(d => !dicTP.ContainsKey(d.id)).OrderByDescending(d => d.ability).ToList();
        _CardRight.InitCard(rightCard);

        // Rows are rebuilt only when there are more formations than rows. For example, 3
        // formations and 2 rows clear and add 3; an equal or smaller count keeps the old rows.
        // Each row's callback reruns UpdatePage after a formation change.
        if (PlayerData.roleInfo.formations.Count > _Lineup.dicCard.Count)
        {// 显示阵法列表
            _Lineup.Clear();
            foreach (var item in PlayerData.roleInfo.formations)
            {
                FormationConf data = PlayerData.dataConfig.Formation[item.tid + string.Empty];
                _Lineup.AddLine(data.name, item.level + string.Empty, item,(f)=>{UpdatePage();});
            }
        }
        // The active formation's config name picks both the highlighted popup row and the anchor
        // group that setData uses.
        Formation fm = PlayerData.getUseFormation();
        FormationConf form = PlayerData.dataConfig.Formation[fm.tid + string.Empty];
        _Lineup.ShowActive(form.name);
        setData(form.name, team.players);
        transform.Find("Buttons/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + form.name;
        transform.Find("Labels/Pow").GetComponent<UILabel>().text = "战斗力 " + team.fightPoint;
        transform.Find("Labels/Lv").GetComponent<UILabel>().text = "LV." + fm.level;
        // Shows the bench count over Limit.bagPerson; for example, 12 bench players and a limit of
        // 30 show as 12/30 after the prefix.
        _Limit.text = "替补" + rightCard.Count + "/" + Limit.bagPerson;
        // With bench cards, a non-negative _selectIndex still inside the list reselects that slot.
        // An index past the end selects nothing here. An index of -1 reselects the same player
        // among formation cards through GetSelectIndexLeft. With an empty bench, the first
        // formation card is chosen.
        if (_CardRight.arrCard.Count > 0)
        {
            if (_selectIndex >= 0)
            {
                if (_CardRight.arrCard.Count > _selectIndex)
                {
                    _selectCard.SelectNew(_CardRight.arrCard[_selectIndex]);
                }
            }
            else
            {
                _selectCard.SelectNew(_CardLeft.arrCard[GetSelectIndexLeft()]);
            }
        }
        else
        {
            _selectCard.SelectNew(_CardLeft.arrCard[0]);
        }
        // Unity reports a destroyed GameObject as null, so this also catches a selection whose
        // bench card InitCard just destroyed. For example, after selling the last of six bench
        // cards, _selectIndex 5 no longer fits five cards, and the last card takes the selection.
        if (_selectCard.go == null)
        {
            if (_CardRight.arrCard.Count > 0)
            {
                _selectCard.SelectNew(_CardRight.arrCard[_CardRight.arrCard.Count - 1]);
            }
            else
            {
                _selectCard.SelectNew(_CardLeft.arrCard[0]);
            }
        }
        // Reapplies the highlight from isSelected, which copyData set to true.
        _selectCard.RefreshActive();
        InitPanelCardPosition();
        ContactShow cs = transform.FindChild("ContactBox").GetComponent<ContactShow>();
        cs._ids = PlayerData.playersFormation["11"].cAllBuffs;
        cs.type = 2;
        cs.init();
    }

    private void InitPanelCardPosition()
    {
        #region 替补框滚动定位
        // Scrolls the bench in rows of five, 175 units per row, using the row before the selected
        // card, capped at the row count minus two. For example, 23 cards and _selectIndex 12 give
        // 11/5 = 2, not above 23/5-2 = 2, so t = 350. Integer division applies throughout, so
        // _selectIndex -1 gives row 0.
        float t = (_selectIndex - 1) / 5 > (_CardRight.arrCard.Count) / 5 - 2 ? ((_CardRight.arrCard.Count) / 5 - 2) * 175 : (_selectIndex - 1) / 5 * 175;
        // With fewer than 10 cards the cap goes negative, so the panel stays at its start.
        if (_CardRight.arrCard.Count / 5 - 2 < 0)
        {
            t = 0;
        }
        // Clip offset and panel position move by the same t in opposite directions.
        _PanelCard.clipOffset = new Vector2(0, -276 - t);
        _PanelCard.transform.localPosition = new Vector3(0, 276 + t, 0);
        #endregion
    }

    public CardBase GetCard(GameObject go)
    {
        // Formation cards are searched first, then bench cards; returns null when neither box
        // holds the GameObject.
        List<CardBase> lis = _CardLeft.arrCard.Where(d => d.go == go).ToList();
        if (lis.Count == 0)
        {
            lis = _CardRight.arrCard.Where(d => d.go == go).ToList();
        }
        if (lis.Count == 0)
        {
            return null;
        }
        else
        {
            return lis[0];
        }
    }

    /// <summary>
    /// 显示新的球员
    /// </summary>
    /// <param name="fmName"></param>
    /// <param name="players"></param>
    public void setData(string fmName, Dictionary<string, Players> players)
    {
        // The left cards are filled in dictionary value order. Each child of the anchor group
        // named after the formation with dashes removed (4-4-2 becomes 442) is a position key into
        // players. The card showing that player is moved onto the anchor and records the key in
        // _LeftPosition. A child name missing from players throws.
        _CardLeft.ShowCard(players.Values.ToList(), new List<int>());

        Transform fm = _players.transform.FindChild(fmName.Replace("-", string.Empty));
        var ret = _CardLeft.arrCard.ToDictionary(d => d.players, d => d);
        foreach (Transform item in fm)
        {
            CardBase cb = ret[players[item.name]];
            cb.go.transform.position = item.position;
            cb._LeftPosition = item.name;
        }
        // ResetPosition runs only after every card has been placed on its anchor.
        foreach (var item in _CardLeft.arrCard)
        {
            item._cpd.ResetPosition();
        }
    }

    private void autoFmHandle(GameObject b)
    {
        AutoFormationReq r = new AutoFormationReq();
        r.name = "autoFormation";

        List<object> sr;
        sr = new List<object>() { r };
        // Sends autoFormation with only its name and refreshes the whole page in the success
        // callback.
        NetWorkBase.NetWorkFunc.Req(sr, (data) =>
        {
            UpdatePage();
        }, false, true);
    }

    public void GetSelectIndex(CardBase cb)
    {
        // Matches by Players reference. A card from the formation box finds no bench match and
        // yields -1; the result is logged on every selection.
        List<CardBase> lis = _CardRight.arrCard.Where(d => d.players == cb.players).ToList();
        if (lis.Count != 0)
        {
            _selectIndex = _CardRight.arrCard.IndexOf(lis[0]);
        }
        else
        {
            _selectIndex = -1;
        }
        Debug.Log(_selectIndex);
    }
    public int GetSelectIndexLeft()
    {
        int t ;
        // Returns the index of the formation card whose player id matches the current selection,
        // or 0 when none does; _selectCard.players must be set.
        List<CardBase> lis = _CardLeft.arrCard.Where(d => d.players.id == _selectCard.players.id).ToList();
        if (lis.Count != 0)
        {
            t = _CardLeft.arrCard.IndexOf(lis[0]);
        }
        else
        {
            t = 0;
        }
        return t;
    }
    #region 右侧球员展示
    /// <summary>
    /// 右侧球员面板
    /// </summary>
    public class CardBox
    {
        /// <summary>
        /// Holds either the cards as direct children (AddChild) or the C1 template and the Right
        /// table (InitCard).
        /// </summary>
        public GameObject go;
        public List<CardBase> arrCard;
        GameObject _c1Go;
        UITable _right;
        /// <summary>
        /// Replaced by the page bar's group when one is passed; its pageItemCount and Index set the
        /// paging offset in ShowCard.
        /// </summary>
        public PageGroup _pageGroup = new PageGroup();
        /// <summary>
        /// Extra page offset added to the group's Index in ShowCard.
        /// </summary>
        public int index;
        public CardBox(GameObject go, PageGroup pg = null, int index = 0)
        {
            this.go = go;
            this.index = index;
            if (pg != null)
            {
                _pageGroup = pg;
            }
            arrCard = new List<CardBase>();
        }
        public void AddChild()
        {
            // Every direct child becomes a card, in hierarchy order; a second call appends the
            // same children again.
            foreach (Transform item in go.transform)
            {
                arrCard.Add(new CardBase(item.gameObject));
            }
        }
        /// <summary>
        /// 仅显示子物体
        /// </summary>
        public void ShowFocusInChild(bool b)
        {
            // When false, clicks still toggle isSelected but no longer show the highlight.
            for (int i = 0; i < arrCard.Count; i++)
            {
                arrCard[i]._ShowActive = b;
            }
        }

        public void InitCard(List<Players> useCard)
        {
            // Template and table are found once and cached, so go must contain children named C1
            // and Right.
            if (_c1Go == null)
            {
                _c1Go = go.transform.Find("C1").gameObject;
            }
            if (_right == null)
            {
                _right = go.transform.Find("Right").GetComponent<UITable>();
            }
            foreach (var item in arrCard)
            {
                // DestroyImmediate removes the old cards at once, so Reposition below lays out
                // only the new clones.
                GameObject.DestroyImmediate(item.go);
            }
            arrCard.Clear();

            foreach (var item in useCard)
            {
                // One clone of the template per player, in list order, parented to the table and
                // activated.
                GameObject t = (GameObject)GameObject.Instantiate(_c1Go);
                t.transform.parent = _right.transform;
                t.transform.localScale = Vector3.one;
                t.SetActive(true);
                CardBase _card = new CardBase(t);
                arrCard.Add(_card);
                _card.Init(item);
            }
            // After layout, the table's y is reset to 0 so the list starts at the top.
            _right.Reposition();
            Vector3 pos = _right.transform.localPosition;
            pos.y = 0;
            _right.transform.localPosition = pos;
            // Every rebuilt card gets this handler. A bench click updates the view's shared
            // selection, then passes the card's pos to bc when bc is set.
            AddClick((cgo)=>
            {
                ChangePlayerView.thisCpv._selectCard.SelectNew(cgo);
                if (bc != null)
	            {
		            bc(cgo.pos);
	            }
            });
        }
        /// <summary>
        /// 显示球员详情
        /// </summary>
        public void ShowCard(List<Players> useCard, List<int> cardSelect)
        {
            Dictionary<int, int> sdi = new Dictionary<int, int>();
            foreach (var item in cardSelect)
            {
                if (sdi.ContainsKey(item))
                {
                    sdi[item]++;
                }
                else
                {
                    sdi.Add(item, 1);
                }
            }            
            // A null list returns before any card is hidden or changed.
            if (useCard == null)
            {                
                return;
            }
            // start stays 0, so arrCard[i - start] is simply arrCard[i].
            int start = 0;
            // Card i shows player pageItemCount * (Index + index) + i; for example, 6 per page on
            // page 1 with index 0 maps card 2 to player 8. Each card is hidden first and shown
            // only when its slot is in range, so a short page leaves trailing cards hidden with
            // their previous Players.
            int perPage = _pageGroup.pageItemCount * (_pageGroup.Index+index);

            for (int i = start; i < arrCard.Count + start; i++)
            {
                arrCard[i - start].go.gameObject.SetActive(false);
                int curPage = perPage + i;
                if (curPage<0)
	            {
		            continue;
	            }
                if (curPage < useCard.Count)
	            {
		            arrCard[i - start].go.gameObject.SetActive(true);
                    arrCard[i - start].Init(useCard[curPage]);
	            }
            }
            
        }
        /// <summary>
        /// 添加点击事件
        /// </summary>
        public void AddClick(Action<CardBase> clickAction)
        {
            // Overwrites rather than adds, so each card keeps only the last action given.
            for (int i = 0; i < arrCard.Count; i++)
            {
                arrCard[i].clickAction = clickAction;
            }
        }
        /// <summary>
        /// 替换显示球员
        /// </summary>
        /// <param name="fmName"></param>
        /// <param name="players"></param>
        public void SetData(string fmName, Dictionary<string, Players> players, GameObject playersGo)
        {
            // ShowCard fills cards from Values. With a zero page offset, card n shows the nth
            // value, and the key loop below gives it that value's key as pos.
            ShowCard(players.Values.ToList(), new List<int>());

            Transform fm = playersGo.transform.FindChild(fmName.Replace("-", string.Empty));
            var ret = arrCard.ToDictionary(d => d.players, d => d.go.transform);
            #region 坑爹的显示格式
            int ii = 0;
            foreach (var item in players)
            {
                arrCard[ii].pos = item.Key;
                ii++;
            }

            foreach (Transform item in fm)
            {
                // Each anchor under the formation group moves the transform of the card showing
                // that player; a child name missing from players throws.
                ret[players[item.name]].position = item.position;
            }
            #endregion
            // Clicks here only forward the card's pos to bc and do not touch the view's selection.
            AddClick((cgo) =>
            {
                if (bc != null)
                {
                    bc(cgo.pos);
                }

            });
        }
        /// <summary>
        /// Null by default; clicks forward pos only when this is assigned.
        /// </summary>
        public Action<string> bc;
        /// <summary>
        /// 显示适合位置
        /// </summary>
        public void SuitablePosition(string position)
        {
            // position is a semicolon list such as "CB;SB". A card lights its glow when
            // _LeftPosition equals an entry or that entry with an L or R prefix, so SB also
            // matches LSB and RSB. Every glow is cleared first, so cards with no match end unlit.
            string[] pos = position.Split(';');
            
            foreach (var item in arrCard)
            {
                item.ShowGuang(false);
                foreach (var p in pos)
                {
                    if (item._LeftPosition == p || item._LeftPosition == "L" + p || item._LeftPosition == "R" + p)
                    {
                        item.ShowGuang(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 卡牌
    /// </summary>
    public class CardBase
    {
        public Players players;
        /// <summary>
        /// -1 means no id; Clear restores it.
        /// </summary>
        public int cardId = -1;
        public UnityEngine.GameObject go;
        private static GameObject _atlasGray;
        private static UIAtlas _atlasNormal;
        private static Texture2D _texture2D;
        private static Texture2D _texture2DGray;

        public UISprite bg;
        public UISprite face;
        public UISprite status;
        public UISprite sActive;
        public Transform lvgo;
        public UISprite s1;
        public UISprite s2;
        public UILabel lName;
        public UILabel lpow;
        /// <summary>
        /// Key assigned by CardBox.SetData and passed to bc on click.
        /// </summary>
        public string pos = string.Empty;
        Transform _Guang;
        public StarDrive _starDrive;
        public Action<CardBase> clickAction;

        /// <summary>
        /// First entry of the player's position list, written by SetPosition.
        /// </summary>
        public string position1 = string.Empty;
        /// <summary>
        /// Name of the anchor that setData placed this card on; SuitablePosition compares it.
        /// </summary>
        public string _LeftPosition = string.Empty;
        public bool isSelected = false;
        /// <summary>
        /// When false, clicks change isSelected without showing the highlight.
        /// </summary>
        public bool _ShowActive = true;
        public ChangePlayerDrop _cpd;
        public CardBase()
        {
        }
        Transform _GoHost;
        Transform _GoLease;
        /// <summary>
        /// Children face, status, sActive, s1, s2, lName and lpow are required, because
        /// GetComponent on a missing Find result throws. Host, Lease, Star, guang, LV and the
        /// ChangePlayerDrop are only stored and checked or used later.
        /// </summary>
        public CardBase(GameObject go)
        {
            this.go = go;

            face = go.transform.Find("face").GetComponent<UISprite>();
            bg = go.gameObject.transform.GetComponent<UISprite>();
            status = go.transform.Find("status").GetComponent<UISprite>();
            sActive = go.transform.Find("sActive").GetComponent<UISprite>();
            _GoHost = go.transform.Find("Host");
            _GoLease = go.transform.Find("Lease");

            // _starDrive is still unset here, so this branch runs for every card; a found
            // StarDrive marks the card as new from then on.
            if (!_isNewCard)
            {
                Transform temp = go.transform.Find("Star");
                if (temp != null)
                {
                    _starDrive = temp.GetComponent<StarDrive>();
                }
            }

            s1 = go.transform.Find("s1").GetComponent<UISprite>();
            s2 = go.transform.Find("s2").GetComponent<UISprite>();
            lName = go.transform.Find("lName").GetComponent<UILabel>();
            lpow = go.transform.Find("lpow").GetComponent<UILabel>();
            lvgo = go.transform.Find("LV");
            _Guang = go.transform.Find("guang");
            _cpd = go.GetComponent<ChangePlayerDrop>();
            if (_cpd != null)
            {
                _cpd.ResetPosition();
            }

            ShowActive(false);
            // Clicks do nothing without clickAction. With one, a card whose player has a name
            // flips isSelected and shows it if _ShowActive, then the action receives this card.
            // Init must have set players before any click.
            UIEventListener.Get(go).onClick = (g) =>
            {
                if (clickAction != null)
                {
                    if (players.name != null)
                    {
                        isSelected = !isSelected;
                        if (_ShowActive)
                        {
                            ShowActive(isSelected);
                        }
                    }

                    clickAction(this);
                }
            };

            // A child named bg marks the layout that also has powerTxt and powerMc, which Init and
            // setSoShow then use.
            isStar = go.transform.Find("bg") != null;
        }
        private bool _isNewCard
        {
            get
            {
                return _starDrive != null;
            }
        }
        bool isStar = false;
        public void ShowActive(bool b)
        {
            if (sActive == null)
            {
                return;
            }
            // Applied instantly with duration 0; hidden means alpha 0.005 rather than 0.
            TweenAlpha.Begin(sActive.gameObject, 0, b ? 1 : 0.005f);
        }

        public void Init(Players pla)
        {
            // A null name marks an empty slot, whose widgets are hidden. Otherwise the name,
            // ability, face, background, status, level and position badges are filled.
            players = pla;
            if (players.name != null)
            {
                setSoShow(true);
                if (_isNewCard)
                {
                    _starDrive.SetStar(players.star);
                }

                lName.text = players.name;
                lpow.text = players.ability + string.Empty;

                // Falls back to face d1 when the tid has no Players config entry.
                string _resID = "d1";
                if (PlayerData.dataConfig.Players.ContainsKey(pla.tid + string.Empty))
                {
                    _resID = PlayerData.dataConfig.Players[pla.tid + string.Empty].resID;
                }
                face.spriteName = _resID;

                // Quality "0" maps to hr15 and any other quality to hr plus quality plus 14, so
                // "2" gives hr16 and "1" also gives hr15. Status uses 11 minus state, so state 3
                // gives hr8.
                bg.spriteName = "hr" + (players.quality == "0" ? 15 : (int.Parse(players.quality) + 14));
                status.spriteName = "hr" + (11 - players.state);
                lvgo.Find("content").GetComponent<UILabel>().text = players.level + string.Empty;

                SetPosition(players.position);

                if (isStar)
                {
                    UILabel lvTxt = go.transform.Find("powerTxt").GetComponent<UILabel>();
                    UISprite lv = go.transform.Find("powerMc").GetComponent<UISprite>();
                    lvTxt.text = players.energy.ToString();

                    // The bar width scales 76 by the energy percent, so energy 50 gives 38; the
                    // sprite suffix is 28 minus Tools.energyBuff.
                    lv.width = Mathf.RoundToInt(76f * Convert.ToSingle(players.energy) / 100f);//相应的进度增加
                    lv.spriteName = "zdzjm" + (28 - Tools.energyBuff(players, false));
                }

                if (_GoHost != null)
                {
                    // Compares rid with the id as a string. The role's player gets the host sprite
                    // even when it also has skills.
                    bool condition = PlayerData.roleInfo.rid == players.id + string.Empty;

                    if (!condition)
                    {
                        if (pla.skills != string.Empty)
                        {
                            // 显示技能符号
                            _GoHost.GetComponent<UISprite>().spriteName = "技图标";
                        }
                    }
                    else
                    {
                        // 显示主角
                        _GoHost.GetComponent<UISprite>().spriteName = "主角图标";
                    }

                    // The badge shows for the role's player or a player with a skill.
                    _GoHost.gameObject.SetActive(condition || pla.skills != string.Empty);
                }

                if (_GoLease != null)
                {
                    // The lease badge follows the player's lease flag directly.
                    _GoLease.gameObject.SetActive(players.lease);
                }                
            }
            else
            {
                setSoShow(false);
            }
            // Selection is cleared on every Init, so reusing a card for another player drops its
            // highlight.
            isSelected = false;
            ShowActive(isSelected);
        }
        /// <summary>
        /// 显示或隐藏为空模组
        /// </summary>
        /// <param name="b">true显示,false隐藏</param>
        private void setSoShow(bool b)
        {
            NGUITools.SetActive(face.gameObject, b);
            NGUITools.SetActive(status.gameObject, b);
            NGUITools.SetActive(s1.gameObject, b);
            NGUITools.SetActive(s2.gameObject, b);
            NGUITools.SetActive(lName.gameObject, b);
            NGUITools.SetActive(lpow.gameObject, b);
            NGUITools.SetActive(lvgo.gameObject, b);
            if (isStar)
            {
                NGUITools.SetActive(go.transform.Find("powerTxt").gameObject, b);
                NGUITools.SetActive(go.transform.Find("powerMc").gameObject, b);
                NGUITools.SetActive(go.transform.Find("bg").gameObject, b);
            }
            // Always set last. Init overwrites it afterwards for filled cards, so only empty slots
            // keep hr15.
            bg.spriteName = "hr15";
        }

        private void SetPosition(string position)
        {
            // The first entry goes on s1. A second entry shows s2, while a single one hides it;
            // entries past the second are ignored. On cards without a StarDrive or bg, the level
            // widget sits at y -18 for one position and 0 for two.
            string[] posi = ExtString.Split(position, ";");
            s1.spriteName = getIcon(posi[0]);
            position1 = posi[0];
            s1.transform.Find("Content").GetComponent<UILabel>().text = posi[0];
            if (posi.Length == 1)
            {
                s2.gameObject.SetActive(false);

                if (!_isNewCard && !isStar)
                {
                    lvgo.localPosition = new Vector3(0, -18, 0);
                }
            }
            else
            {
                s2.spriteName = getIcon(posi[1]);
                s2.transform.Find("Content").GetComponent<UILabel>().text = posi[1];

                s2.gameObject.SetActive(true);

                if (!_isNewCard && !isStar)
                {
                    lvgo.localPosition = Vector3.zero;
                }
            }
        }

        public void ShowGuang(bool b)
        {
            if (_Guang != null)
            {
                _Guang.gameObject.SetActive(b);
            }
        }
        private string getIcon(string pos)
        {
            string _s = string.Empty;
            // Tested in order, so the first matching group wins: SMF gives hr12, and anything
            // unmatched, such as GK, gives hr14.
            if (pos.IndexOf("FW") != -1 || pos.IndexOf("ST") != -1)
            {
                _s = "hr13";
            }
            else if (pos.IndexOf("SMF") != -1 || pos.IndexOf("AMF") != -1 || pos.IndexOf("DMF") != -1)
            {
                _s = "hr12";
            }
            else if (pos.IndexOf("CB") != -1 || pos.IndexOf("SB") != -1)
            {
                _s = "hr11";
            }
            else
            {
                _s = "hr14";
            }
            return _s;
        }
        public void Clear()
        {
            cardId = -1;
        }
        /// <summary>
        /// 显示缩放效果
        /// </summary>
        public void ShowEffect()
        {
            // Snaps to scale 1.5 instantly, then tweens back to 1 over 0.1 seconds.
            TweenScale.Begin(go.gameObject, 0, new Vector3(1.5f, 1.5f, 1.5f));
            TweenScale.Begin(go.gameObject, 0.1f, Vector3.one);
        }
        void copyData(CardBase cb)
        {
            // Copies references only, so the selection shares the source card's GameObject and
            // highlight sprite, then marks itself selected.
            this.players = cb.players;
            this.cardId = cb.cardId;
            this.go = cb.go;
            sActive = cb.sActive;
            isSelected = true;
        }
        public void SelectNew(CardBase cb)
        {
            // Records the bench index, writes the sale value label and lights the formation slots
            // matching cb's positions. The old highlight is hidden through the previous sActive
            // before copyData swaps it, and then the new one is shown.
            ChangePlayerView.thisCpv.GetSelectIndex(cb);
            ChangePlayerView.thisCpv._SMoney.text = "[fff005]+ " + ExtString.球员卷(cb.players) + "[-]";
            ChangePlayerView.thisCpv._CardLeft.SuitablePosition(cb.players.position);
            ShowActive(false);
            copyData(cb);
            ShowActive(true);
        }
        public void RefreshActive()
        {
            ShowActive(isSelected);
        }
        public void ToGray(bool b)
        {
        }
    }
    #endregion

    #region 阵型弹出
    /// <summary>
    /// Formation popup: one cloned row per formation, keyed by name, each with its own highlight,
    /// plus a mask that closes the popup.
    /// </summary>
    public class Lineup
    {
        public GameObject go;
        UISprite _BG;
        /// <summary>
        /// 保持阵型名字和对象
        /// </summary>
        public Dictionary<string, GameObject> dicCard;
        GameObject _cRoot;
        Transform _Line;
        /// <summary>
        /// Compared with the clicked formation's tid, so act is skipped when they match.
        /// </summary>
        public int curId;
        GameObject _Mask;
        UIPanel _ScrollPanel;
        public Lineup(GameObject go)
        {
            this.go = go;
            dicCard = new Dictionary<string, GameObject>();
            _ScrollPanel = go.transform.Find("Scroll").GetComponent<UIPanel>();
            _cRoot = go.transform.Find("Scroll/C1").gameObject;
            _Mask = go.transform.Find("Root/Mask").gameObject;
            _BG = go.transform.Find("Root/BG").GetComponent<UISprite>();
            _Line = go.transform.Find("Scroll/Line");
        }
        public void AddLine(string name, string lv, Formation formation, Action<Formation> act, bool b= false)
        {
            // Rows stack 41 units apart from y -230 by current row count. The name is the
            // dictionary key, so a duplicate name throws.
            GameObject nn = (GameObject)GameObject.Instantiate(_cRoot);
            NGUITools.SetActive(nn, true);
            nn.transform.parent = _Line;
            nn.transform.localPosition = new Vector3(-600, -230 + 41 * dicCard.Count, 0);
            nn.transform.localScale = Vector3.one;
            dicCard.Add(name, nn);
            nn.name = "C" + dicCard.Count;
            nn.transform.Find("Lname").GetComponent<UILabel>().text = name;
            nn.transform.Find("Lv").GetComponent<UILabel>().text = "Lv" + lv;

            // Rows 1, 3, 5 and so on get a second, always-visible copy of sActive using sprite
            // hr34.
            if (dicCard.Count % 2 == 1)
	        {
                GameObject go = nn.transform.Find("sActive").gameObject;
                GameObject go1 = (GameObject)GameObject.Instantiate(go);
                go1.transform.parent = nn.transform;
                go1.transform.position = go.transform.position;
                go1.transform.localScale = Vector3.one;
                go1.GetComponent<UISprite>().spriteName = "hr34";
                TweenAlpha.Begin(go1, 0, 1);
	        }
            

            // With b true, a click only highlights the row and calls act. Otherwise the formation
            // already in use is ignored, and the highlight and act wait for the changeFormation
            // request's success callback.
            UIEventListener.Get(nn).onClick = (g) =>
            {
                if (b)
                {
                    ShowActive(name);
                    if (curId != formation.tid)
                    {
                        if (act == null)
                        {
                            return;
                        }
                        act(formation);
                    }
                }
                else
                {
                    if (formation.use)
                    {
                        return;
                    }

                    ChangeFormationReq r = new ChangeFormationReq();
                    r.name = "changeFormation";
                    r.fid = formation.tid;
                    List<object> sr;
                    sr = new List<object>() { r };
                    NetWorkBase.NetWorkFunc.Req(sr, (data) =>
                    {
                        ShowActive(name);
                        if (curId != formation.tid)
                        {
                            if (act == null)
                            {
                                return;
                            }
                            act(formation);
                        }
                    }, false, true);
                }
            };

            // Reassigned on every row; a click on the mask hides the whole popup.
            UIEventListener.Get(_Mask).onClick = (g) =>
            {
                NGUITools.SetActive(this.go, false);
            };            
            // Height is 5 plus 41 per row, capped at 12 rows; 3 rows give 128 and 20 rows give
            // 497.
            _BG.height = 5 + 41 * (dicCard.Count >= 12 ? 12 : dicCard.Count);
        }
        void CloseAllActive()
        {
            foreach (var item in dicCard.Values)
            {
                // Dims every row instantly with the same near-zero alpha that CardBase uses.
                TweenAlpha.Begin(item.transform.Find("sActive").gameObject, 0, 0.005f);
            }
        }
        public void ShowActive(string name)
        {
            CloseAllActive();
            // The chosen row fades in over 0.05 seconds; a name with no row throws.
            TweenAlpha.Begin(dicCard[name].transform.Find("sActive").gameObject, 0.05f, 1);
        }
        public void Clear()
        {
            foreach (var item in dicCard.Values)
            {
                // Unity defers Destroy to the end of the frame, while dicCard is emptied now, so
                // AddLine's row count restarts at zero at once.
                GameObject.Destroy(item);
            }
            dicCard.Clear();
        }
    }
    #endregion

    /// <summary>
    /// Confirmation dialog built on DialogPageBase. It binds C1, LabelSell and LabelCount, and Show
    /// stores the callback in _pressAct before activating the page with the player's card and sale
    /// value.
    /// </summary>
    private class SellPage : DialogPageBase
    {
        public SellPage(GameObject go, ChangePlayerView father)
            : base(go, father)
        {
            _c1 = ExtString.Binding<CardShow>(go, "C1");
            _LabelSell = ExtString.Binding<UILabel>(go, "LabelSell");
            _LabelCount = ExtString.Binding<UILabel>(go, "LabelCount");
            
        }
        public CardShow _c1;
        public UILabel _LabelSell;
        public UILabel _LabelCount;

        public void Show(Players player, Action<bool> act)
        {
            _pressAct = act;
            _go.SetActive(true);
            _c1.Init(player);
            // int.Parse on quality throws for non-numeric values; the colour prefix from
            // Tools.QColor is closed by [-].
            _LabelSell.text = "是否出售" + Tools.QColor(int.Parse(player.quality), 0) + player.name + "[-]";
            _LabelCount.text = "[fff005] " + ExtString.球员卷(player) + "[-]";
        }
    }
}

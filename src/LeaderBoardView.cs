/*
 * Shows a leaderboard with several tabs. Each time the view is enabled it sends a leaderBoard
 * request, and the callback has RankPage.InitData rebuild one scroll table per tab from
 * PlayerData.leaderboard. RankPage pairs each child of the RButton container with a Scroll by
 * position and keeps the highlighted tab in _ActiveButton. ClickButton swaps the visible table and
 * refreshes the player's own bar. PlayerItem fills one row from an LBDataBase entry, shows or
 * hides columns per board, and on click requests lookFriend and opens the FriendInfo panel; Rank
 * draws the ranking with a badge sprite and digit sprites.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
public class LeaderboardView : MonoBehaviour
{
    public GameObject _MainPage;
    RankPage _mainPage;
    GameObject friendInfoView;
    /// <summary>
    /// Set in Awake and read by RankPage.InitData to stop coroutines on the live view; it holds
    /// whichever view woke last.
    /// </summary>
    public static LeaderboardView _ThisInst;

    void Awake()
    {
        // Built in Awake so it exists before the request callback started from OnEnable calls
        // InitData; the constructor also hooks every button once.
        _mainPage = new RankPage(_MainPage, this);
        _ThisInst = this;
        // Found by path under the Main object; each PlayerItem's click callback reads it to open
        // the friend info panel.
        friendInfoView = GameObject.Find("Main").transform.FindChild("Leaderboard").FindChild("FriendInfo").gameObject;
    }

    void GetRankData()
    {
        LeaderboardRep req = new LeaderboardRep()
        {
            name = "leaderBoard"
        };
        // The callback ignores its data argument and rebuilds every table from
        // PlayerData.leaderboard, so each enable redraws all boards.
        NetWorkBase.NetWorkFunc.Req(new List<object>() { req }, data =>
        {
            _mainPage.InitData();
        }, false, true);
    }

    void OnEnable()
    {
        GetRankData();
    }

    private class RankPage
    {
        public GameObject go;
        public GameObject _BackButton;
        public GameObject _RButton;
        public GameObject _TopButton;
        public LeaderboardView _father;

        Dictionary<string, UISprite> _dicRButton;				//右边按钮的字典
        UISprite _ActiveButton;									//右边当前被激活的按钮

        public GameObject _Item1;									//预制道具

        public UITable _GroupGo;									//滚动视图的Table
        public GameObject _prompt;
        public UILabel _Rankname;

        public GameObject _myPop;									//自己数据条

        /// <summary>
        /// Holds the rows of all boards together, so InitData can destroy every previous row before
        /// it rebuilds.
        /// </summary>
        List<PlayerItem> _arrPItem = new List<PlayerItem>();			//数据条存储列表
        /// <summary>
        /// Keyed by tab button name; each key maps to the scroll whose item index matches that
        /// button's child position under RButton.
        /// </summary>
        Dictionary<string, Scroll> _arrScroll = new Dictionary<string, Scroll>();

        public RankPage(GameObject go, LeaderboardView rv)
        {
            this.go = go;
            _father = rv;
            _prompt = go.transform.Find("Labels/prompt").gameObject;
            _BackButton = go.transform.Find("Buttons/BackButton").gameObject;
            _RButton = go.transform.Find("Buttons/RButton").gameObject;
            _TopButton = go.transform.Find("Buttons/TopButton").gameObject;
            _Rankname = go.Binding<UILabel>("Buttons/TopButton/TopItem/Rankname");

            _Item1 = _TopButton.transform.Find("Item1").gameObject;
            _myPop = go.transform.Find("Buttons/TopButton/TopItem/myPop").gameObject;

            UIEventListener.Get(_BackButton).onClick = delegate(GameObject g)
            {
                Tools.UISwitch(rv.gameObject, "MainHall", "Main");
            };

            List<string> sList = new List<string>();
            _Item1 = _TopButton.transform.Find("Item1").gameObject;			//加载预制条

            _dicRButton = new Dictionary<string, UISprite>();				//加载右边按钮数组
            // Child order matters here: the i-th child of RButton is paired below with
            // UIScroll/item plus i. Two children with the same name make Dictionary.Add throw.
            foreach (Transform type in _RButton.transform)
            {
                _dicRButton.Add(type.name, type.gameObject.GetComponent<UISprite>());
                sList.Add(type.name);
                UIEventListener.Get(type.gameObject).onClick = ClickButton;
            }
            // This is the default tab; RButton needs a child with exactly this name or the lookup
            // throws.
            _ActiveButton = _dicRButton["球队等级榜"];
            _arrScroll.Clear();
            for (int i = 0; i < sList.Count; i++)
            {
                _arrScroll.Add(sList[i], new Scroll(go.transform.Find("Buttons/TopButton/UIScroll/item" + i).gameObject));
            }

            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            // The prompt shows only while the active table has no rows, for example before any
            // data has arrived.
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0);
        }

        //单击某一个右边按钮时
        void ClickButton(GameObject go)
        {
            // Called by tab clicks and also by InitData with the tab that is already active. The
            // old table is hidden first; when ti is that same button the look swap is skipped and
            // its table is shown again, so the call works as a refresh.
            UISprite ti = _dicRButton[go.name];
            _arrScroll[_ActiveButton.name].Show(false);
            if (_ActiveButton != ti)											//右边按钮切换
            {
                _ActiveButton.spriteName = "phb25";
                _ActiveButton.width = 162;
                ti.spriteName = "phb24";
                ti.width = 169;
                _ActiveButton = ti;
            }

            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);
            _GroupGo.Reposition();
            // The scroll panel is the table's parent; clip offset and local position get opposite
            // values, which puts the view back at the same starting scroll position InitData uses.
            UIPanel p = _GroupGo.transform.parent.GetComponent<UIPanel>();
            p.clipOffset = new Vector2(0, 110);
            p.transform.localPosition = new Vector2(0, -110);
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0);

            _Rankname.text = _ActiveButton.name;
            // Element 0 of each board fills the player's own bar (_myPop), matching InitData,
            // which drops element 0 from the list rows; an empty board throws here. The new
            // PlayerItem is not kept: its constructor fills _myPop and rebinds its click.
            switch (go.name)
            {
                case "球队等级榜":
                    new PlayerItem(_myPop, PlayerData.leaderboard.teamLevelBoard[0], _father, go.name);
                    break;
                case "球队战力榜":
                    new PlayerItem(_myPop, PlayerData.leaderboard.teamPointBoard[0], _father, go.name);
                    break;
                case "主角战力榜":
                    new PlayerItem(_myPop, PlayerData.leaderboard.rolePointBoard[0], _father, go.name);
                    break;
            }
        }
        public void InitData()
        {
            // DestroyImmediate removes the old rows at once rather than at end of frame, so
            // Reposition and the child counts later in this call no longer see them.
            foreach (var item in _arrPItem)
            {
                UnityEngine.GameObject.DestroyImmediate(item.go.gameObject);
            }
            _arrPItem.Clear();

            var arrRButton = _dicRButton.Keys.ToList();
            foreach (var item in _arrScroll)
            {
                // _GroupGo serves as the current table during the loop and is set back to the
                // active tab's table after it.
                _GroupGo = item.Value._GroupGo;
                List<LBDataBase> lRankList = new List<LBDataBase>();
                // A key that matches none of the three names leaves lRankList empty, so that table
                // ends up with no rows.
                switch (item.Key)
                {
                    case "球队等级榜":
                        lRankList = new List<LBDataBase>(PlayerData.leaderboard.teamLevelBoard);
                        break;
                    case "球队战力榜":
                        lRankList = new List<LBDataBase>(PlayerData.leaderboard.teamPointBoard);
                        break;
                    case "主角战力榜":
                        lRankList = new List<LBDataBase>(PlayerData.leaderboard.rolePointBoard);
                        break;
                }
                if (lRankList.Count > 0)
                {
                    // Element 0 goes to the own-data bar instead; for example a board of 21
                    // entries gives 20 rows.
                    lRankList.RemoveAt(0);
                }
                foreach (var rank in lRankList)
                {
                    GameObject pi = Instantiate(_Item1) as GameObject;
                    // Setting parent this way keeps the world transform, so local scale and
                    // position are reset afterwards and Reposition then lays the rows out.
                    pi.transform.parent = _GroupGo.transform;
                    pi.transform.transform.localScale = Vector3.one;
                    pi.transform.transform.localPosition = Vector3.zero;
                    // A copy takes the template's active state, so each one is switched on
                    // explicitly.
                    NGUITools.SetActive(pi, true);
                    PlayerItem PI = new PlayerItem(pi, rank, _father, item.Key);
                    _arrPItem.Add(PI);
                }
                _GroupGo.Reposition();
                UIPanel p = _GroupGo.transform.parent.GetComponent<UIPanel>();
                p.clipOffset = new Vector2(0, 110);
                p.transform.localPosition = new Vector2(0, -110);
            }
            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);
            // Calling ClickButton with the active tab redraws the own-data bar and the title for
            // it; since that button is already active, no tab look changes.
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0); ClickButton(_ActiveButton.gameObject);
            // Stops any coroutines running on the current view instance.
            LeaderboardView._ThisInst.StopAllCoroutines();
        }
        private class PlayerItem
        {
            public GameObject go;

            public UILabel _Tname;					//球队名称

            public UILabel _Tpow;					//战队战斗力

            public UILabel _TExp;					//战队经验值

            public UILabel _LV;						//球队等级

            public UISprite _Round;					//绿色圆圈

            public UISprite _BG;					//背景图

            public GameObject _SExp;					//经验标签

            public GameObject _Spower;				//战斗力标签

            public GameObject _pos1;					//位置标签

            private Rank _Rank;						//排名

            public LBDataBase _rd;						//传进来的数据

            public string rankName;					//排行榜名称

            public LightSweep _lightSweep;            //扫光

            LeaderboardView _rv;

            /// <summary>
            /// Each list gives, in order, the visibility of _SExp, _Spower, _pos1, _Tpow and _TExp
            /// from allChangeG; for example the first list shows only _SExp and _TExp.
            /// </summary>
            static List<bool> _球队等级 = new List<bool>() { true, false, false, false, true };
            static List<bool> _球队战力 = new List<bool>() { false, true, false, true, false };
            static List<bool> _主角战力 = new List<bool>() { false, true, true, true, false };
            /// <param name="go">数据条</param>
            /// <param name="rd">传进来的数据</param>
            /// <param name="rv">排行榜界面</param>
            /// <param name="rankName">排行榜名称</param>
            public PlayerItem(GameObject go,LBDataBase rd, LeaderboardView rv, string rankName)
            {
                this.go = go;
                this.rankName = rankName;
                _rd = rd;
                _rv = rv;
                _BG = go.GetComponent<UISprite>();
                _Tname = go.Binding<UILabel>("Tname");
                _Tpow = go.Binding<UILabel>("Tpow");
                _TExp = go.Binding<UILabel>("TExp");
                _LV = go.Binding<UILabel>("LV");
                _Round = go.Binding<UISprite>("Round");
                _Rank = new Rank(go.transform.Find("Rank").gameObject);
                _SExp = go.transform.Find("SExp").gameObject;
                _Spower = go.transform.Find("Spower").gameObject;
                _pos1 = go.transform.Find("pos1").gameObject;
                
                // Clicking a row asks for the team by its teamId. On reply the panel is set with
                // flag false and isLeague true, and gets a new FriendData holding only the fight
                // point from PlayerData.lookFriendResp; then it is shown.
                UIEventListener.Get(go).onClick = delegate(GameObject g)
                {
                    LookFriendReq lreq = new LookFriendReq()
                    {
                        name = "lookFriend",
                        id = rd.teamId
                    };
                    NetWorkBase.NetWorkFunc.Req(new List<object>() { lreq }, data =>
                        {
                            var finfo=rv.friendInfoView.GetComponent<FriendsInfo>();
                            finfo.flag=false;
                            finfo.isLeague=true;
                            finfo.friendInfo=new FriendData();
                            finfo.friendInfo.fightPoint=PlayerData.lookFriendResp.teamResp.fightPoint;
                            NGUITools.SetActive(rv.friendInfoView,true);
                    },false, true);
                };

				Transform effectTr = go.transform.Find("Effect");
				// The Effect child is optional, so _lightSweep stays null on rows without it, and
				// Init checks for that.
				if (effectTr != null)
				{
					_lightSweep = new LightSweep(effectTr.gameObject);
				}

                // Init runs last, after every child reference above is bound.
                Init();
            }
            public void Init()
            {
                _Rank.SetNumber(_rd.ranking);
                _Tname.text = _rd.name;
                _Tpow.text = _rd.fightPoint + "";
                _TExp.text = _rd.exp + "";
                _LV.text = "LV." + _rd.level;

                _Round.spriteName = _rd.logo;

				// With no position, the pos1 sprite and its text keep whatever they showed before.
				if (_rd.position != null)
				{
					_pos1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(_rd.position);
					_pos1.transform.FindChild("Content").GetComponent<UILabel>().text = _rd.position;
				}

				// On list rows, a ranking below 4 uses the background sprite named after the
				// number, e.g. ranking 2 uses "2". The myPop bar keeps its background whatever its
				// rank.
				if (_rd.ranking < 4 && go.name != "myPop")
				{
					_BG.spriteName = _rd.ranking + "";

                    if (_lightSweep != null)
                    {
                        _lightSweep.Show(_rv);
                    }
				}

				List<GameObject> allChangeG = new List<GameObject>()
				{
					_SExp,
					_Spower,
					_pos1,
					_Tpow.gameObject,
					_TExp.gameObject
				};
                Action < List<bool>> ai = delegate (List<bool> g)
                {
                    for (int i = 0; i < allChangeG.Count; i++)
					{
                        // Entries past the end of the list default to visible.
                        allChangeG[i].SetActive(i < g.Count ? g[i] : true);
					}
				};
				// A board name that matches no case leaves every column as it was.
				switch (rankName)
				{
					case "球队等级榜":
                        ai(_球队等级);
						break;
					case "球队战力榜":
                        ai(_球队战力);
						break;
					case "主角战力榜":
                        ai(_主角战力);
						break;
				}

				go.SetActive(true);
			}
		}
	}

    #region 扫光
    public class LightSweep
    {
        public GameObject go;
        public GameObject _light;

        public LightSweep(GameObject go)
        {
            this.go = go;
            _light = go.transform.Find("扫光").gameObject;
        }

        public void Show(MonoBehaviour mb)
        {
        }

        IEnumerator ShowEffect()
        {
            TweenPosition.Begin(_light, 0, new Vector3(-690, 31, 0));
            TweenPosition.Begin(_light, 0.3f, new Vector3(0, 31, 0));
            TweenAlpha.Begin(_light, 0, 0);
            TweenAlpha.Begin(_light, 0.1f, 1);
            TweenAlpha.Begin(_light, 0.3f, 0);
            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion

    #region 前三的勋章
    /// <summary>
    /// Shows a ranking as a badge sprite, adding digit sprites for two- and three-digit ranks.
    /// </summary>
    public class Rank
    {
        public UISprite rankGo;
        public GameObject nGo;
        public UISprite n1;
        public UISprite n2;
        public UISprite n3;
        public Rank(GameObject rankGo)
        {
            this.rankGo = rankGo.GetComponent<UISprite>();
            nGo = rankGo.transform.Find("Number").gameObject;
            n1 = nGo.transform.Find("n1").GetComponent<UISprite>();
            n2 = nGo.transform.Find("n2").GetComponent<UISprite>();
            n3 = nGo.transform.Find("n3").GetComponent<UISprite>();
        }
        public void SetNumber(int value)
        {
            // Below 10 the badge sprite itself carries the number, e.g. 7 uses phb7, and the digit
            // group is hidden.
            if (value < 10)
            {
                rankGo.spriteName = "phb" + value;
                nGo.SetActive(false);
            }
            else if (value < 100)
            {
                rankGo.spriteName = "phb10";
                nGo.SetActive(true);
                // n1 is the ones digit and n2 the tens: 47 gives n1 "7" and n2 "4", placed at x 15
                // and -15 so the tens sit on the left.
                n1.spriteName = value % 10 + "";
                n2.spriteName = value / 10 + "";
                n3.spriteName = string.Empty;
                n1.transform.localPosition = new Vector3(15, 1, 0);
                n2.transform.localPosition = new Vector3(-15, 1, 0);
            }
            else if (value < 1000)
            {
                rankGo.spriteName = "phb10";
                nGo.SetActive(true);
                // For 315 this gives n1 "5", n2 "1" and n3 "3", placed at x 25, 0 and -25.
                n1.spriteName = value % 10 + "";
                n2.spriteName = value % 100 / 10 + "";
                n3.spriteName = value / 100 + "";
                n1.transform.localPosition = new Vector3(25, 1, 0);
                n2.transform.localPosition = new Vector3(0, 1, 0);
                n3.transform.localPosition = new Vector3(-25, 1, 0);
            }
            else
            {
                // From 1000 up, a single badge sprite is used and the digit sprites are blanked;
                // the Number group's active state is left as it was.
                rankGo.spriteName = "1000+";
                n1.spriteName = string.Empty;
                n2.spriteName = string.Empty;
                n3.spriteName = string.Empty;
            }
        }
    }
    #endregion
}

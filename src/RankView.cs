/*
 * Runs a two-page ranking screen on top of shared static game state. Each time the view is enabled
 * it sends a "rank" request, and the response callback restarts page one's recovery countdown and
 * redraws page one from PlayerData.rankResp. Page one shows the player's rank, the opponents to
 * challenge, bought challenges, claimed rewards and two popups. Its player-list button switches to
 * page two and sends a "rankList" request. Page two then rebuilds one scrolling list per category
 * from PlayerData.ranking. None of the response callbacks reads its Response argument; all of them
 * read PlayerData after the request completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class RankView : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. ChallengeItem.enterFight reads it to reach the view's GameObject, because
    /// ChallengeItem holds no reference to the view.
    /// </summary>
    public static RankView _ThisInst = null;
    /// <summary>
    /// Both page roots have to be set before Awake runs, since the Page1 and Page2 constructors
    /// search their children by fixed paths straight away.
    /// </summary>
    public GameObject _Page1;
    public GameObject _Page2;

    private Page1 _page1;
    private Page2 _page2;

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so _page1 and _page2 exist by the time
    /// GetRankData's callback uses them.
    /// </summary>
    private void Awake()
    {
        _page1 = new Page1(_Page1, this);
        _page2 = new Page2(_Page2, this);
        _ThisInst = this;
    }

    /// <summary>
    /// text -> 排行榜
    /// </summary>
    void GetRankData()
    {
        // Sends a single request named "rank" as a one-element list; the callback then works only
        // from PlayerData.rankResp.
        var req = new RankReq();
        req.name = "rank";
        List<object> arr = new List<object>
        {
            req
        };

        NetWorkBase.NetWorkFunc.Req(arr, (Response data) =>
        {
            // The countdown is restarted from the new reTime before the labels and challenge slots
            // are redrawn.
            _page1.RTime();
            _page1.InitData();
        }, false, true);
    }

    private void OnEnable()
    {
        // Every activation fetches again, so returning to this view from another screen shows
        // current rank data.
        GetRankData();
    }

    /// <summary>
    /// Wraps the first page's hierarchy and wires its buttons. Its constructor resolves every child
    /// by path, and a missing path throws when GetComponent or gameObject is used on the null
    /// result of Find.
    /// </summary>
    private class Page1
    {
        public GameObject go;

        public UILabel _MyRank;
        public UILabel _RankTime;
        public UILabel _ChallengeCount;
        public UISprite _VIPLV;

        public GameObject _PlayerListBt;
        public GameObject _AddChance;
        public GameObject _ReceiveAwards;

        public GameObject _TopButton;
        public GameObject _BackButton;

        public RankView _father;

        /// <summary>
        /// One entry per child of TopButton, kept in sibling order; InitData fills them by index
        /// from rankTeam.
        /// </summary>
        private List<ChallengeItem> _arrChallengeItem;
        /// <summary>
        /// Seconds left until the next challenge comes back. RTime sets it and RefreshTime counts
        /// it down.
        /// </summary>
        private int _countdown;
        private IEnumerator _countdownRoutine;

        private Dialogs _dialog;
        //帮助界面
        private GameObject _Helper;
        private DialogHelp _DialogHelp;

        public Page1(GameObject go, RankView rv)
        {
            this.go = go;
            this._father = rv;

            this._MyRank = go.transform.Find("Labels/MyRank").GetComponent<UILabel>();
            this._RankTime = go.transform.Find("Labels/RankTime").GetComponent<UILabel>();
            this._ChallengeCount = go.transform.Find("Labels/ChallengeCount").GetComponent<UILabel>();
            this._VIPLV = go.transform.Find("Labels/VIPLV").GetComponent<UISprite>();

            this._PlayerListBt = go.transform.Find("Buttons/PlayerList").gameObject;
            this._AddChance = go.transform.Find("Buttons/AddChance").gameObject;
            this._ReceiveAwards = go.transform.Find("Buttons/ReceiveAwards").gameObject;

            this._TopButton = go.transform.Find("Buttons/TopButton").gameObject;
            this._BackButton = go.transform.Find("Buttons/BackButton").gameObject;
            this._Helper = go.transform.Find("Buttons/Helper").gameObject;

            this._dialog = new Dialogs(go.transform.Find("Dialog").gameObject);
            this._DialogHelp = new DialogHelp(go.transform.Find("DialogHelp").gameObject);

            UIEventListener.Get(this._Helper).onClick = (GameObject g) =>
            {
                _DialogHelp.Show();
            };
            //  返回
            UIEventListener.Get(this._BackButton).onClick = (GameObject g) =>
            {
                // Leaves the ranking screen by switching this view's GameObject to the "MainHall"
                // screen.
                Tools.UISwitch(rv.gameObject, "MainHall", "Main");
            };

            //  玩家列表
            UIEventListener.Get(this._PlayerListBt).onClick = (GameObject g) =>
            {
                // The pages are swapped before the request goes out. Page two keeps its previous
                // rows until the response arrives and Page2.InitData rebuilds them.
                NGUITools.SetActive(rv._Page1, false);
                NGUITools.SetActive(rv._Page2, true);

                var req = new RankListReq();
                req.name = "rankList";
                List<object> arr = new List<object>
                {
                    req
                };

                NetWorkBase.NetWorkFunc.Req(arr, (Response data) =>
                {
                    // Reaches page two through the outer view, because Page1 holds no reference to
                    // Page2.
                    _father._page2.InitData();

                    Debug.Log("ok");
                }, false, true);
            };

            //  添加次数
            UIEventListener.Get(this._AddChance).onClick = (GameObject g) =>
            {
                // A purchase is offered only while the challenge count is below Limit.rankMax. The
                // price of 100 gems appears both in the balance check and in the confirm text, so
                // a price change has to touch both places.
                if (PlayerData.rankResp.count < Limit.rankMax)
                {
                    if (PlayerData.roleInfo.rmb < 100)
                    {
                        // The dialog calls back with false on cancel; true sends the player to the
                        // recharge screen.
                        System.Action<bool> doSomething = (v) =>
                            {
                                if (v == false)
                                {
                                    return;
                                }
                                Tools.UISwitch(rv.gameObject, "Recharge", "Main");
                            };
                        Dialog.Show("您的宝石不足！", "去充值", "取消", doSomething, false);
                        return;
                    }
                    else
                    {
                        System.Action<bool> doSomething = (v) =>
                            {
                                //当玩家按确认按钮时发起请求
                                if (v == false)
                                {
                                    return;
                                }
                                // Sent only after the player confirms. The callback redraws the
                                // page from rankResp, but it does not restart the countdown the
                                // way GetRankData does.
                                var req = new RankAddChanceReq();
                                req.name = "rankAddChance";
                                List<object> arr = new List<object>
                                {
                                    req
                                };

                                NetWorkBase.NetWorkFunc.Req(arr, (Response data) =>
                                {
                                    Umeng.GA.Buy("10006", 1, 100);
                                    InitData();
                                }, false, true);
                            };
                        Dialog.Show("确定消耗100宝石恢复全部挑战次数?", "确定", "取消", doSomething, false);
                    }
                }
                else
                {
                    Toast.Show("挑战次数已恢复满");
                }
            };

            // The number of opponent slots is the number of TopButton children, whatever rankTeam
            // holds.
            this._arrChallengeItem = new List<ChallengeItem>();
            foreach (Transform trans in this._TopButton.transform)
            {
                this._arrChallengeItem.Add(new ChallengeItem(trans.gameObject));
            }

            //  领取排名奖励按钮
            UIEventListener.Get(this._ReceiveAwards).onClick = (GameObject g) =>
            {
                // When the bag is full the claim stops here with the limit dialog, before any
                // request is sent.
                if (Limit.BagFull())
                {
                    DialogLimit.Show(_father.gameObject, null);
                    return;
                }

                var req = new RankRewardReq();
                req.name = "rankReward";
                List<object> arr = new List<object>
                {
                    req
                };
                NetWorkBase.NetWorkFunc.Req(arr, (Response data) =>
                {
                    // The local flag is cleared before InitData runs. Otherwise InitData would
                    // call ButtonEnable with the old true value and turn the claim button back on.
                    PlayerData.rankResp.hasRankReward = false;
                    ButtonEnable(_ReceiveAwards, false);
                    InitData();
                    // Opens the reward popup after the page has been redrawn.
                    _dialog.Show();
                }, false, true);
            };

            // The label stays blank until RefreshTime's first tick, one second after RTime.
            _RankTime.text = string.Empty;
        }

        /// <summary>
        /// Turning off the collider makes NGUI ignore clicks, and the sprite swap shows the state.
        /// Both go together so the look matches what the button does.
        /// </summary>
        private void ButtonEnable(GameObject go, bool v)
        {
            go.collider.enabled = v;
            go.GetComponent<UISprite>().spriteName = v ? "排名奖励1" : "排名奖励2";
        }

        //倒计时
        public void RTime()
        {
            _countdown = PlayerData.rankResp.reTime;
            // The running countdown is stopped through its stored iterator before a new one
            // starts, so only one loop decrements _countdown.
            if (_countdownRoutine != null)
            {
                _father.StopCoroutine(_countdownRoutine);
            }
            _countdownRoutine = RefreshTime();
            _father.StartCoroutine(_countdownRoutine);
        }

        /// <summary>
        /// Ticks once a second on the view's coroutine runner. For example, with _countdown at 125
        /// the first tick shows 2:04. When the value drops below zero it resets to 7200 and one
        /// challenge is added. Once the count reaches Limit.rankMax the loop ends and the label is
        /// cleared. Challenges added here change only rankResp.count; the count label changes the
        /// next time InitData runs.
        /// </summary>
        IEnumerator RefreshTime()
        {
            bool toReturn = true;
            // A single WaitForSeconds instance is reused for every tick rather than allocating one
            // per loop.
            WaitForSeconds wfs = new WaitForSeconds(1.0f);
            while (toReturn)
            {
                yield return wfs;
                _countdown--;
                // Minutes come from integer division and seconds from the remainder padded to two
                // digits. The text is wrapped in NGUI [i]…[-] markup.
                _RankTime.text = "[i]" + _countdown / 60 + ":" + (_countdown % 60).ToString("D2") + "[-]";
                if (_countdown < 0)
                {
                    _countdown = 7200;
                    PlayerData.rankResp.count++;
                }
                if (PlayerData.rankResp.count >= Limit.rankMax)
                {
                    toReturn = false;
                    PlayerData.rankResp.count = Limit.rankMax; //服务器可能会发超出上限的数,强制转换
                    _RankTime.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Redraws page one from PlayerData.rankResp. With five slots and three teams, slots 0–2
        /// are filled and shown and slots 3–4 are hidden. Surplus teams beyond the slot count are
        /// not shown.
        /// </summary>
        public void InitData()
        {
            var rankResp = PlayerData.rankResp;
            for (int i = 0; i < _arrChallengeItem.Count; i++)
            {
                if (i < rankResp.rankTeam.Count)
                {
                    this._arrChallengeItem[i].InitData(rankResp.rankTeam[i]);
                    _arrChallengeItem[i].go.SetActive(true);
                }
                else
                {
                    _arrChallengeItem[i].go.SetActive(false);
                }
            }
            this._MyRank.text =  "当前排名[ffff00]" + rankResp.myRank + "[-]位";
            this._ChallengeCount.text = "剩余挑战次数" + rankResp.count + "/" + Limit.rankMax;
            // The VIP badge sprite name is "s" followed by the VIP level, so the atlas needs a
            // sprite for each level in use.
            this._VIPLV.spriteName = "s" + PlayerData.roleInfo.vip;
            ButtonEnable(_ReceiveAwards, rankResp.hasRankReward);
        }

        /// <summary>
        /// Popup opened after a reward is claimed. It has three fixed slots, item1 to item3, filled
        /// from RewardData.GetData().
        /// </summary>
        private class Dialogs
        {
            public GameObject go;

            public GameObject _backButton;
            //dialog按钮
            private List<GameObject> _arrItem;

            public Dialogs(GameObject go)
            {
                this.go = go;
                this._backButton = go.transform.Find("ButtonNo").gameObject;
                this._arrItem = new List<GameObject>();

                // The slot names are one-based, so index i finds child "item" + (i + 1).
                for (int i = 0; i < 3; i++)
                {
                    this._arrItem.Add(go.transform.Find("item" + (i + 1)).gameObject);
                }

                UIEventListener.Get(this._backButton).onClick = (GameObject g) => { go.SetActive(false); };
            }

            public void Show()
            {
                go.SetActive(true);
                initItem();
            }

            /// <summary>
            /// Reward entries beyond the third are not shown, and slots without an entry are
            /// hidden.
            /// </summary>
            private void initItem()
            {
                var RankRewardType1 = RewardData.GetData();

                for (int i = 0; i < _arrItem.Count; i++)
                {
                    if (i < RankRewardType1.Count)
                    {
                        _arrItem[i].gameObject.SetActive(true);

                        _arrItem[i].GetComponent<UISprite>().spriteName = RankRewardType1[i].picName;
                        _arrItem[i].transform.Find("LName").GetComponent<UILabel>().text = RankRewardType1[i].name;
                        _arrItem[i].transform.Find("Lnum").GetComponent<UILabel>().text = "x"
                            + RankRewardType1[i].count;
                    }
                    else
                    {
                        _arrItem[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Help popup showing the player's rank and the reward for the rank bracket they fall in,
        /// built from the RANK entries of the reward config.
        /// </summary>
        private class DialogHelp
        {
            public GameObject go;
            public GameObject _backButton;
            public GameObject _AwardGo;
            private List<GameObject> _arrItem;
            public List<UISprite> _Award = new List<UISprite>();
            private List<RewardConf> _rankRew;
            //我的排名
            public UILabel _LMyRank;
            //排名范围
            public UILabel _LMyRank2;
            //奖励标题
            public UILabel _LabelCount;
            public DialogHelp(GameObject go)
            {
                this.go = go;
                this._backButton = go.transform.Find("ButtonCancel").gameObject;
                _LMyRank = go.transform.Find("LMyRank").GetComponent<UILabel>();
                _LMyRank2 = go.transform.Find("LMyRank2").GetComponent<UILabel>();
                _LabelCount = go.transform.Find("item0/UIScroll/LabelTitle/LabelCount").GetComponent<UILabel>();
                this._arrItem = new List<GameObject>();

                // Keeps config entries whose source is "RANK" and whose rid parses to at most 12.
                // int.Parse throws FormatException on a non-numeric rid. initItem indexes this
                // list by a count of matching weights, so the list order has to run in ascending
                // weights.
                _rankRew = PlayerData.dataConfig.Reward.Values.ToList()
                        .Where(d => d.source == "RANK" && int.Parse(d.rid) <= 12).ToList();
                if (_rankRew.Count == 0)
                {
                    Debug.LogWarning("未取到奖励配置");
                }

                _AwardGo = go.transform.Find("Award").gameObject;
                foreach (Transform t in _AwardGo.transform)
                {
                    _Award.Add(t.GetComponent<UISprite>());
                }

                UIEventListener.Get(this._backButton).onClick = (GameObject g) => { go.SetActive(false); };
            }

            public void Show()
            {
                go.SetActive(true);
                initItem();
            }

            private void initItem()
            {
                _LMyRank.text = "你的排名为" + PlayerData.rankResp.myRank + "名";
                // Counts the brackets whose weights threshold is at or below the player's rank.
                // For example, with weights 1,2,3,4,… and myRank 3, a holds three entries. The
                // last branch then takes first = _rankRew[2] and second = _rankRew[3], and shows
                // "(3名-4名)".
                var a = _rankRew.Where(d => int.Parse(d.weights) <= PlayerData.rankResp.myRank).ToList();
                RewardConf first = null;
                RewardConf second = null;
                string str = string.Empty;
                // When every bracket matches, the rank is past the last threshold: the last entry
                // is used and a fixed text replaces the range.
                if (a.Count >= _rankRew.Count)
                {
                    first = a[_rankRew.Count - 1];
                    second = a[_rankRew.Count - 1];
                    str = "十万名以外";
                }
                else if (a.Count == 1)
                {
                    first = _rankRew[0];
                    second = _rankRew[0];
                }
                else
                {
                    first = _rankRew[a.Count - 1];
                    second = _rankRew[a.Count];
                    str = "(" + first.weights + "名-" + second.weights + "名)";
                }
                _LMyRank2.text = str;
                // The reward shown always comes from second, and items whose _itemType is 1 are
                // filtered out.
                var rr = new RewardConfigData(second);
                var RankRewarda = rr._arrRD.Where(d => (d._itemType != 1)).ToList();

                for (int i = 0; i < _Award.Count; i++)
                {
                    if (i < RankRewarda.Count)
                    {
                        _Award[i].gameObject.SetActive(true);
                        _Award[i].spriteName = RankRewarda[i].picName;
                        // Counts above 10000 are shown in units of 万 using integer division, so
                        // 25000 reads "x2万". A count of exactly 10000 still reads "x10000".
                        var a1 = int.Parse(RankRewarda[i].count);
                        if (a1 > 10000)
                        {
                            a1 = a1/10000;
                            _Award[i].transform.Find("TContent").GetComponent<UILabel>().text = "x" + a1 + "万 ";
                        }
                        else
                        {
                            _Award[i].transform.Find("TContent").GetComponent<UILabel>().text = "x"
                                                                                                + a1 + " ";
                        }
                    }
                    else
                    {
                        _Award[i].gameObject.SetActive(false);
                    }
                }
                // Relays out the parent UITable after the slots were shown or hidden. It is
                // reached through _Award[0], so Award needs at least one child.
                _Award[0].transform.parent.GetComponent<UITable>().Reposition();
            }
        }

        /// <summary>
        /// One opponent slot on page one, holding the RankTeam that its fight button challenges.
        /// </summary>
        private class ChallengeItem
        {
            public GameObject go;

            public UILabel _Tname;
            public UILabel _Tpow;
            public UILabel _rank;
            public UILabel _Lv;
            public UISprite _Round;

            public RankTeam _RankTeam;
            public GameObject _bt;

            public ChallengeItem(GameObject go)
            {
                this.go = go;

                _Tname = go.transform.Find("Tname").GetComponent<UILabel>();
                _Tpow = go.transform.Find("Tpow").GetComponent<UILabel>();
                _rank = go.transform.Find("rank").GetComponent<UILabel>();
                _Lv = go.transform.Find("Lv").GetComponent<UILabel>();
                _Round = go.transform.Find("Round").GetComponent<UISprite>();
                _bt = go.transform.Find("bt").gameObject;
                UIEventListener.Get(_bt).onClick = enterFight;
            }

            public void InitData(RankTeam rankTeam)
            {
                _RankTeam = rankTeam;
                _rank.text = "[i]排名[30ffd6]" + _RankTeam.rank + "[-]位[/i]";
                
                _Tpow.text = _RankTeam.power + string.Empty;
                _Lv.text = "[i]LV." + _RankTeam.level + "[-]";
                _Tname.text = _RankTeam.name + string.Empty;

                // Falls back to sprite "1" when the atlas has no sprite named after the team's
                // logo.
                if (_Round.atlas.GetSprite(_RankTeam.logo + string.Empty) == null)
                {
                    _Round.spriteName = "1";
                }
                else
                {
                    _Round.spriteName = _RankTeam.logo + string.Empty;
                }

                // The fight button is usable only while at least one challenge is left.
                var buttonflag = PlayerData.rankResp.count > 0;
                _bt.GetComponent<UISprite>().spriteName = buttonflag ? "phb30" : "禁用按钮";
                _bt.collider.enabled = buttonflag;

                // The player's own team is matched by name, and its fight button is hidden.
                _bt.SetActive(_RankTeam.name != PlayerData.roleInfo.teamName);
            }

            /// <summary>
            /// Sends the fight request against this slot's team. A slot that InitData never filled
            /// has a null _RankTeam and does nothing.
            /// </summary>
            public void enterFight(GameObject button)
            {
                if (Limit.BagFull())
                {
                    DialogLimit.Show(RankView._ThisInst.gameObject, null);
                    return;
                }

                if (_RankTeam == null)
                {
                    return;
                }

                Debug.Log("进入战斗");
                // The match number and module are stored in tempData first and then copied into
                // the request, so both carry the same values.
                PlayerData.tempData.matchNum = "11";
                PlayerData.tempData.module = 3; //赛程编号;
                var req = new FightReq();
                req.name = "fight";
                req.matchNum = PlayerData.tempData.matchNum;
                req.module = PlayerData.tempData.module;
                req.opponentId = _RankTeam.teamId + string.Empty;
                PlayerData.autoFlag = false;
                List<object> arr = new List<object>
                {
                    req
                };
                NetWorkBase.NetWorkFunc.Req(arr, (Response data) =>
                {
                    // The Fight scene loads only after the server answers.
                    Application.LoadLevel("Fight");
                    }, false, true);
                // This runs right after the request is sent, before the response, so openPage is
                // already "Rank" when the Fight scene loads.
                HomeCtor.openPage = "Rank";
            }
        }
    }

    /// <summary>
    /// Wraps the leaderboard page. Each child of RButton is a category tab, and each tab has its
    /// own scroll list under TopButton/UIScroll.
    /// </summary>
    private class Page2
    {
        public GameObject go;

        public GameObject _BackButton;
        public GameObject _RButton;
        public GameObject _TopButton;

        public RankView _father;

        /// <summary>
        /// Keyed by tab child name. The same names are the keys of _arrScroll and the cases in
        /// InitData's switch.
        /// </summary>
        private Dictionary<string, UISprite> _dicRButton;
        private UISprite _ActiveButton;
        public GameObject _Item1;
        public UITable _GroupGo;
        public GameObject _prompt;
        /// <summary>
        /// Rows of every category together, so InitData can destroy them all before rebuilding.
        /// </summary>
        private List<PlayerItem> _arrPItem = new List<PlayerItem>();
        private Dictionary<string, Scroll> _arrScroll = new Dictionary<string, Scroll>();

        public Page2(GameObject go, RankView rv)
        {
            this.go = go;
            _father = rv;

            _prompt = go.transform.Find("Labels/prompt").gameObject;
            _BackButton = go.transform.Find("Buttons/BackButton").gameObject;
            _RButton = go.transform.Find("Buttons/RButton").gameObject;
            _TopButton = go.transform.Find("Buttons/TopButton").gameObject;
            _Item1  = _TopButton.transform.Find("Item1").gameObject;

            UIEventListener.Get(_BackButton).onClick = (GameObject g) =>
            {
                NGUITools.SetActive(rv._Page1, true);
                NGUITools.SetActive(rv._Page2, false);
            };

            var arrRButton = new List<string>();
            
            _Item1 = _TopButton.transform.Find("Item1").gameObject;
            _dicRButton = new Dictionary<string, UISprite>();
            // Dictionary.Add throws ArgumentException if two tabs share a name.
            foreach (Transform child in _RButton.transform)
            {
                _dicRButton.Add(child.name, child.gameObject.GetComponent<UISprite>());
                arrRButton.Add(child.name);
                UIEventListener.Get(child.gameObject).onClick = ClickButton;
            }

            // "进球榜" is the tab selected at start, and a KeyNotFoundException is thrown if no tab
            // has that name.
            _ActiveButton = _dicRButton["进球榜"];
            _arrScroll.Clear();
            // The i-th tab in sibling order is paired with scroll "item" + i, counting from zero.
            // Reordering the tabs without reordering the scrolls mismatches lists and tabs.
            for (int i = 0; i < arrRButton.Count; i++)
            {
                _arrScroll.Add(arrRButton[i],
                               new Scroll(go.transform.Find("Buttons/TopButton/UIScroll/item" + i).gameObject));
            }
            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            
            // The empty-list prompt follows the active group's child count.
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0);
        }

        /// <summary>
        /// ui点击左侧按钮
        /// </summary>
        /// <param name="go"></param>
        private void ClickButton(GameObject go)
        {
            // Hides the current list and restyles the tabs only when a different tab was clicked.
            // Clicking the active tab just shows its list again.
            var clickButton = _dicRButton[go.name];
            _arrScroll[_ActiveButton.name].Show(false);

            if (_ActiveButton != clickButton)
            {
                _ActiveButton.spriteName = "phb25";
                _ActiveButton.width = 131;
                clickButton.spriteName = "phb24";
                clickButton.width = 144;
                _ActiveButton = clickButton;
            }

            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);
            _GroupGo.Reposition();
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0);
        }

        /// <summary>
        /// DestroyImmediate removes the old rows at once rather than at the end of the frame. This
        /// keeps them out of the Reposition and GetChildList counts that follow in the same call.
        /// </summary>
        public void InitData()
        {
            foreach (var player in _arrPItem)
            {
                Object.DestroyImmediate(player.go.gameObject);
            }
            _arrPItem.Clear();
            foreach (var _arrScrollDic in _arrScroll)
            {
                _GroupGo = _arrScrollDic.Value._GroupGo;
                var rds = new List<RankingData>();
                // A tab name with no matching case leaves rds empty, so that list gets no rows.
                switch (_arrScrollDic.Key)
                {
                    case "进球榜":
                        rds = PlayerData.ranking.goals;;
                        break;
                    case "助攻榜":
                        rds = PlayerData.ranking.assists;
                        break;
                    case "突破榜":
                        rds = PlayerData.ranking.breaking;
                        break;
                    case "铲断榜":
                        rds = PlayerData.ranking.tackle;
                        break;
                    case "拦截榜":
                        rds = PlayerData.ranking.intercept;
                        break;
                    case "扑救榜":
                        rds = PlayerData.ranking.save;
                        break;
                    default :
                        break;
                }
                foreach (var player in rds)
                {
                    // Each row is a copy of the Item1 template. Setting transform.parent keeps
                    // world scale and position, so both are reset to local identity afterwards.
                    GameObject go = Object.Instantiate(_Item1) as GameObject;
                    go.transform.parent = _GroupGo.transform;
                    go.transform.transform.localScale = Vector3.one;
                    go.transform.transform.localPosition = Vector3.zero;
                    NGUITools.SetActive(go, true);
                    var item = new PlayerItem(go, player,_father,_arrScrollDic.Key);
                    _arrPItem.Add(item);
                }

                _GroupGo.Reposition();
                // Resets the panel's clip offset and moves its transform to world origin, so each
                // rebuild starts from the unscrolled state.
                var h = _GroupGo.transform.parent.GetComponent<UIPanel>();
                h.clipOffset = Vector2.zero;
                h.transform.position = Vector3.zero;
            }
            // The loop left _GroupGo on the last category, so it is pointed back at the active tab
            // before showing it.
            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);
            _prompt.SetActive(_GroupGo.GetChildList().Count == 0);
        }

        /// <summary>
        /// Extends the player card with a five-sprite star row, S1 to S5.
        /// </summary>
        private class CardBase : ChangePlayerView.CardBase
        {
            public Transform star;
            private List<UISprite> allStar;

            public CardBase(GameObject go) : base(go)
            {
                star = go.transform.Find("Star");
                allStar = new List<UISprite>();
                for (int i = 0; i < 5; i++)
                {
                    allStar.Add(star.Find("S" + (i + 1)).GetComponent<UISprite>());
                }
            }

            /// <summary>
            /// Stars count in halves after adding one. For star 4, the value becomes 5: S1 and S2
            /// are full and S3 is a half star. For star 3, the value becomes 4, giving two full
            /// stars and no half. Inputs from 0 to 8 keep the half-star index inside the five
            /// sprites.
            /// </summary>
            public void SetStar(int star)
            {
                star++;
                for (int i = 0; i < allStar.Count; i++)
                {
                    if (i < star / 2)
                    {
                        allStar[i].gameObject.SetActive(true);
                        allStar[i].spriteName = "start0";
                    }
                    else
                    {
                        allStar[i].gameObject.SetActive(false);
                    }
                }
                if (star % 2 == 1)
                {
                    allStar[star / 2].gameObject.SetActive(true);
                    allStar[star / 2].spriteName = "start2";
                }
            }

            /// <summary>
            /// Hides three of the base card's elements that this list does not use, then draws the
            /// stars.
            /// </summary>
            public void Init(Players pla)
            {
                base.Init(pla);
                status.gameObject.SetActive(false);
                sActive.gameObject.SetActive(false);
                lName.gameObject.SetActive(false);

                SetStar(pla.star);
            }
        }

        /// <summary>
        /// One leaderboard row, built from a RankingData entry and labelled with its category.
        /// </summary>
        private class PlayerItem
        {
            public GameObject go;
            public CardBase cardBase;
            public UILabel _Tname;
            public UILabel _Tpow;
            public UILabel _TSuccess;
            public UISprite _Round;
            public UISprite _hr24;
            private Rank _Rank;
            public RankingData _rd;

            public PlayerItem(GameObject go, RankingData rd,RankView rv,string rankName)
            {
                this.go = go;
                this._rd = rd;
                this._Tname = go.transform.Find("Tname").GetComponent<UILabel>();
                this._Tpow = go.transform.Find("Tpow").GetComponent<UILabel>();
                this._TSuccess = go.transform.Find("TSuccess").GetComponent<UILabel>();
                this._Round = go.transform.Find("Round").GetComponent<UISprite>();
                this._hr24 = go.transform.Find("hr24").GetComponent<UISprite>();
                this._Rank = new Rank(go.transform.Find("Rank").gameObject);
                this.cardBase = new CardBase(go.transform.Find("C1").gameObject);

                // The category badge sprite is named after the tab with the character 榜 removed.
                _hr24.spriteName = rankName.Replace("榜",string.Empty);

                Init();
            }

            public void Init()
            {
                _Rank.SetNumber(
                _rd.rank);
                _Tname.text = _rd.players.name;
                _Tpow.text = _rd.succNum + string.Empty;
                // A success rate of 0 leaves the label empty rather than showing 0%.
                _TSuccess.text = _rd.succRate == 0 ? string.Empty : "成功率" + _rd.succRate + "%";
                go.SetActive(true);

                cardBase.Init(_rd.players);
            }
        }
    }

    /// <summary>
    /// Rank badge made of one background sprite and two digit sprites.
    /// </summary>
    public class Rank
    {
        public UISprite rankGo;
        public GameObject nGo;
        public UISprite n1;
        public UISprite n2;

        public Rank(GameObject rankGo)
        {
            this.rankGo = rankGo.GetComponent<UISprite>();
            this.nGo = rankGo.transform.Find("Number").gameObject;
            this.n1 = nGo.transform.Find("n1").GetComponent<UISprite>();
            this.n2 = nGo.transform.Find("n2").GetComponent<UISprite>();
        }

        /// <summary>
        /// Ranks below 10 use their own "phb" sprite and hide the digits. Higher ranks use phb10
        /// with digits: 37 gives n1 "7" and n2 "3". Ranks from 10 to 99 map onto single-digit
        /// sprite names.
        /// </summary>
        public void SetNumber(int value)
        {
            if (value < 10)
            {
                this.rankGo.spriteName = "phb" + value;
                this.nGo.SetActive(false);
            }
            else
            {
                this.rankGo.spriteName = "phb" + 10;
                this.nGo.SetActive(true);
                this.n1.spriteName = (value % 10) + string.Empty;
                this.n2.spriteName = (value / 10) + string.Empty;
            }

            // Resizes the badge to the native size of whichever sprite was just chosen, since the
            // sprites differ in size.
            UISpriteData sd = rankGo.atlas.GetSprite(rankGo.spriteName);
            rankGo.width = sd.width;
            rankGo.height = sd.height;
        }
    }
}

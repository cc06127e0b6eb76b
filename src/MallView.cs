/*
 * Drives a two-panel shop screen that fetches shop stock from the server, lists the items by tab,
 * shows the selected item's details, and runs a quantity-and-confirm buy dialog; a second panel
 * shows VIP levels and recharge progress. Awake builds the Page, Page2 and DialogBuy helpers once,
 * and each OnEnable sends a shop request whose reply triggers Page.InitData to rebuild the lists.
 * Page owns the current selection, which DialogBuy reads when opened, and a finished purchase
 * calls back into Page.InitData. The static startPage chooses which panel opens first and where
 * Page2's back button goes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// MonoBehaviour that owns the shop and VIP panels; the nested helpers reach back through it for
/// the panel objects, the buy dialog and coroutine hosting.
/// </summary>
public class MallView : MonoBehaviour
{
    public GameObject _Page;
    public GameObject _Page2;
    Page _page;
    Page2 _page2;

    public GameObject _dialogBuyGo;
    DialogBuy _dialogBuy;

	/// <summary>
	/// Only the value 2 opens the VIP panel first; any other value opens the shop list. Page2's
	/// back button also reads it to pick between returning to the shop and leaving to the main
	/// hall.
	/// </summary>
	public static int startPage = 1;

    /// <summary>
    /// Unity runs Awake before OnEnable, so the helpers exist before the first shop request and the
    /// Page2.Refresh call that OnEnable makes.
    /// </summary>
    void Awake()
    {
        _page = new Page(_Page, this);
        _page2 = new Page2(_Page2, this);

        _dialogBuy = new DialogBuy(_dialogBuyGo, this);
    }

    /// <summary>
    /// Sends a single "shop" request and rebuilds the item lists only in the reply callback, so the
    /// lists keep their previous contents until the server answers.
    /// </summary>
    private void GetShopData()
    {
        ShopReq sr = new ShopReq();
        sr.name = "shop";
        var arr = new List<object>()
        {
            sr
        };
        // The callback ignores its argument and goes straight to InitData, which reads
        // PlayerData.shopResp, so that field must already be filled when this callback runs.
        NetWorkBase.NetWorkFunc.Req(
            arr
          , (data) =>
            {
                _page.InitData();
            }
        );
    }

    /// <summary>
    /// Runs each time the screen is shown, so stock counts and currency labels are reloaded on
    /// every visit.
    /// </summary>
    void OnEnable()
    {
        GetShopData();
        _page2.Refresh();
        // The two panels are set to opposite states, so exactly one of them is visible after
        // enabling.
        NGUITools.SetActive(_Page,startPage != 2);
        NGUITools.SetActive(_Page2, startPage == 2);
    }

    /// <summary>
    /// The shop list panel: category tab buttons, one scrollable grid per tab, and a detail area
    /// for the single selected item.
    /// </summary>
    private class Page
    {
        public GameObject go;

        public GameObject _BackButton;//返回
        public GameObject _RButton;//选择商品的按钮
        public GameObject _BuyButton;//购买按钮
        public GameObject _VIPButton;//VIP按钮
        /// <summary>
        /// Every item entry across all tabs; InitData destroys and refills it on each shop refresh.
        /// </summary>
        List<PlayerItem> _arrPItem = new List<PlayerItem>();
        public MallView _father;
        Dictionary<string, UISprite> _dicRButton;//选择商品的按钮
        UISprite _ActiveButton;//激活状态商品的按钮


        /// <summary>
        /// The currently selected entry; Refresh, the buy button and DialogBuy.Show all read it,
        /// and item clicks replace it.
        /// </summary>
        private PlayerItem _playerItem;

        public GameObject _Item1;
        /// <summary>
        /// Points at the grid of whichever tab is being filled or shown; InitData moves it through
        /// every tab and then sets it back to the active tab.
        /// </summary>
        public UITable _GroupGo;

        Dictionary<string, Scroll> _arrScroll = new Dictionary<string, Scroll>();
        /// <summary>
        /// Starting local position of each tab's scroll panel, keyed by tab name, so a rebuild can
        /// scroll every list back to its top.
        /// </summary>
        Dictionary<string, Vector3> _panelStart = new Dictionary<string, Vector3>();

        UILabel _RMBUI;
        UILabel _MoneyUI;

        //右边大窗口信息面板
        UILabel _lName;
        UILabel _lsummary1;
        UILabel _lsummary2;
        UILabel _lcount;
        UILabel _lcount2;
        UILabel _Money;//原价
        UILabel _MoneyVip;//vip价
        UISprite _money1;
        UISprite _money2;

        /// <summary>
        /// Looks up the panel's widgets by fixed child paths, so renaming a child in the prefab
        /// makes Find return null here. It then wires the tab and button handlers.
        /// </summary>
        public Page(GameObject go, MallView rv)
        {
            this.go = go;
            _father = rv;
            GameObject _RechargeButton;
            {
                _BackButton = go.transform.Find("Buttons/BackButton").gameObject;
                _RButton = go.transform.Find("Buttons/RButton").gameObject;
                _BuyButton = go.transform.Find("Buttons/BuyButton").gameObject;
                _VIPButton = go.transform.Find("Buttons/VIPButton").gameObject;

                _RechargeButton = go.transform.Find("Buttons/RechargeButton").gameObject;

                var tagArray = new List<string>();

                _Item1 = go.transform.Find("mallList/Item1").gameObject;

                _RMBUI = go.transform.Find("Labels/RMB").GetComponent<UILabel>();
                _MoneyUI = go.transform.Find("Labels/Money").GetComponent<UILabel>();

                _lName = go.transform.Find("Info/Labels/lName").GetComponent<UILabel>();
                _lsummary1 = go.transform.Find("Info/Labels/lsummary1").GetComponent<UILabel>();
                _lsummary2 = go.transform.Find("Info/Labels/lsummary2").GetComponent<UILabel>();
                _lcount = go.transform.Find("Info/Labels/lcount").GetComponent<UILabel>();
                _lcount2 = go.transform.Find("Info/Labels/lcount2").GetComponent<UILabel>();
                _Money = go.transform.Find("Info/Labels/Money").GetComponent<UILabel>();
                _MoneyVip = go.transform.Find("Info/Labels/MoneyVip").GetComponent<UILabel>();
                _money1 = go.transform.Find("Info/Element/money1").GetComponent<UISprite>();
                _money2 = go.transform.Find("Info/Element/money2").GetComponent<UISprite>();


                _dicRButton = new Dictionary<string, UISprite>();
                // Each child of the tab root becomes a tab named after itself. The child's
                // position in this loop picks which "itemN" scroll list it is paired with below.
                foreach (Transform childTransform in _RButton.transform)
                {
                    _dicRButton.Add(childTransform.name, childTransform.gameObject.GetComponent<UISprite>());
                    tagArray.Add(childTransform.name);

                    // All tabs share ClickButton, which tells them apart by the clicked object's
                    // name.
                    UIEventListener.Get(childTransform.gameObject).onClick = ClickButton;

                }

                // The tab whose child is named "装备" is active at start; a missing child with that
                // name makes this lookup throw.
                _ActiveButton = _dicRButton["装备"];

                _arrScroll.Clear();
                for (int i = 0; i < tagArray.Count; i++)
                {
                    // Pairs tab i with the scroll object "mallList/UIScroll/item" + i. For
                    // example, the third child tab uses "item2".
                    _arrScroll.Add(tagArray[i], new Scroll(go.transform.Find("mallList/UIScroll/item" + i).gameObject));
                    // The panel is the grid's parent, and its position is saved here, before any
                    // scrolling happens.
                    _panelStart[tagArray[i]] = _arrScroll[tagArray[i]]._GroupGo.transform.parent.localPosition;
                }

                _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            }

            // There is no selection yet, so this only fills the two currency labels.
            Refresh();

            //购买
            UIEventListener.Get(_BuyButton).onClick = delegate(GameObject g)
            {
                // When the bag-full check succeeds, the limit dialog opens and the buy dialog does
                // not.
                if (Limit.BagFull())
                {
                    DialogLimit.Show(_father.gameObject, null);
                    return;
                }

                rv._dialogBuy.Show(_playerItem);

            };

            // Swaps to the VIP panel directly, without changing startPage.
            UIEventListener.Get(_VIPButton).onClick = delegate(GameObject g)
            {
                NGUITools.SetActive(rv._Page2, true);
                NGUITools.SetActive(rv._Page, false);
            };

            UIEventListener.Get(_RechargeButton).onClick = delegate(GameObject g)
            {
                Tools.UISwitch(rv.gameObject, "Recharge", "Main");
            };

            UIEventListener.Get(_BackButton).onClick = delegate(GameObject g)
            {
                Tools.UISwitch(rv.gameObject, "MainHall", "Main");
            };
        }

        /// <summary>
        /// Rebuilds every tab's grid from the latest shop reply, then restores a selection in the
        /// active tab and redraws the detail area.
        /// </summary>
        public void InitData()
        {

            // DestroyImmediate removes the old entries at once, so the Reposition calls below lay
            // out only the new ones.
            foreach (var v in _arrPItem)
            {
                UnityEngine.Object.DestroyImmediate(v.go.gameObject);
            }

            _arrPItem.Clear();

            foreach (var v2 in _arrScroll)
            {
                _GroupGo = v2.Value._GroupGo;


                // An entry lands in a tab when the Shop config row for its tid (looked up by the
                // tid as a string) has a tag equal to that tab's name. A tid with no config row
                // makes the lookup throw.
                var arr = PlayerData.shopResp.shopData.Where(d =>
                   PlayerData.dataConfig.Shop[d.tid + string.Empty].tag == v2.Key
                );


                foreach (var sdv in arr)
                {
                    var go2 = UnityEngine.Object.Instantiate(_Item1) as GameObject;
                    // Parenting under the grid and resetting scale and position keeps the copy
                    // from taking on the template's offsets before Reposition lays it out.
                    go2.transform.parent = _GroupGo.transform;
                    go2.transform.transform.localScale = Vector3.one;
                    go2.transform.transform.localPosition = Vector3.zero;
                    go2.gameObject.SetActive(true);

                    PlayerItem pi = new PlayerItem(go2, sdv, _father);
                    pi.showActive(false);
                    _arrPItem.Add(pi);
                }

                _GroupGo.Reposition();

                // Clearing the clip offset together with restoring the saved panel position
                // scrolls this tab back to its start.
                var uipanel = _GroupGo.transform.parent.GetComponent<UIPanel>();
                uipanel.clipOffset = Vector2.zero;
                uipanel.transform.localPosition = _panelStart[v2.Key];




            }

            // Filling the grids changes _GroupGo along the way, so it is set back to the active
            // tab before that tab is shown.
            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);

            // With no earlier selection, the first entry of the active tab is picked.
            if (_playerItem == null)
            {
                var l = _arrPItem.Where(d => d._shopConf.tag == _ActiveButton.name).ToList();

                if (l.Count > 0)
                {
                    _playerItem = l[0];
                }

            }
            else
            {
                // With an earlier selection, the new entry with the same tid in the active tab is
                // picked, so the highlight survives the rebuild. If none matches, the old object
                // stays selected.
                var l = _arrPItem.Where(d => d._shopConf.tag == _ActiveButton.name && d.sd.tid == _playerItem.sd.tid).ToList();

                if (l.Count > 0)
                {
                    _playerItem = l[0];
                }

            }

            // Assumes a selection exists, meaning the active tab had at least one entry.
            _playerItem.showActive(true);

            Refresh();
        }

        /// <summary>
        /// Writes both currency balances, then fills the detail area from the selected entry; with
        /// no selection or no shop data it stops after the balances.
        /// </summary>
        void Refresh()
        {
            _RMBUI.text = PlayerData.roleInfo.rmb.ToString("N0");
            _MoneyUI.text = PlayerData.roleInfo.money.ToString("N0");

            // This early return is the path taken by the constructor's call, before any data has
            // loaded.
            if (_playerItem == null)
            {
                return;
            }

            if (_playerItem.sd == null)
            {
                return;
            }

            ShopData sd = _playerItem.sd;
            ShopConf sf = _playerItem._shopConf;

            _lName.text = sf.name;
            _lsummary1.text = sf.info;
            _lsummary2.text = string.Empty;

            // A count of -1 means no limit, and the label is then left empty.
            _lcount.text = sd.count == -1 ? string.Empty : "今日库存 " + sd.count + "件";
            _lcount2.text = sd.personalCount == -1 ? string.Empty : "今日限购 " + sd.personalCount + "件";

            // The buy button is disabled once stock or the personal limit reaches 0. A value of -1
            // (no limit) leaves it enabled.
            Tools.ButtonEnable(_BuyButton, !(sd.count == 0 || sd.personalCount == 0));

            // The first label shows the config price, parsed from the matching currency column;
            // the second shows the VIP price from the server data in that same currency.
            _Money.text = (_playerItem.moneyOne).ToString("N0");
            // Which of the two server prices is shown follows isrmb, so it always matches the
            // currency icon chosen below.
            _MoneyVip.text = (_playerItem.isrmb ? sd.vipRmbPrice : sd.vipMoneyPrice).ToString("N0");

            if (_playerItem.isrmb)
            {
                _money1.spriteName = "1005";
                _money2.spriteName = "1005";
            }
            else
            {

                _money1.spriteName = "1006";
                _money2.spriteName = "1006";
            }
        }

        /// <summary>
        /// Switches to the clicked tab and selects that tab's first entry. Clicking the tab that is
        /// already active just selects its first entry again.
        /// </summary>
        void ClickButton(GameObject go)
        {
            // The old highlight is turned off first, because the selection is replaced below.
            _playerItem.showActive(false);

            var a = _dicRButton[go.name];

            _arrScroll[_ActiveButton.name].Show(false);

            // Only the active tab uses the wider "phb24" sprite at 144 wide; the one it replaces
            // goes back to "phb25" at 131.
            if (_ActiveButton != a)
            {
                _ActiveButton.spriteName = "phb25";
                _ActiveButton.width = 131;
                a.spriteName = "phb24";
                a.width = 144;

                _ActiveButton = a;
            }

            _GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
            _arrScroll[_ActiveButton.name].Show(true);
            _GroupGo.Reposition();

            // If the new tab has no entries, _playerItem keeps the entry from the previous tab,
            // and that entry gets highlighted again.
            var l = _arrPItem.Where(d => d._shopConf.tag == _ActiveButton.name).ToList(); ;

            if (l.Count > 0)
            {
                _playerItem = l[0];
            }

            _playerItem.showActive(true);

            Refresh();
        }

        /// <summary>
        /// One item entry: wraps a spawned grid cell, holds its server data and config row, works
        /// out its unit price and currency, and builds the reward display for its icon.
        /// </summary>
        public class PlayerItem
        {

            public UISprite go;

            public ShopData sd;
            public MallView rv;

            public UISprite _iactive;//激活状态的code

            /// <summary>
            /// Base unit price parsed from the config column that matches isrmb, for example the
            /// rmb column when the money column is empty.
            /// </summary>
            public int moneyOne;

            public ShopConf _shopConf;//商品配置表
            public RewardData rewardData;

            public PlayerItem(GameObject go, ShopData sd, MallView rv)
            {
               

                this.go = go.GetComponent<UISprite>();
                this.sd = sd;
                this.rv = rv;

                _iactive = go.transform.Find("iactive").GetComponent<UISprite>();
                // Must be set before the next line, because isrmb reads _shopConf.
                _shopConf = PlayerData.dataConfig.Shop[sd.tid + string.Empty];
                moneyOne = isrmb ? int.Parse(_shopConf.rmb) : int.Parse(_shopConf.money);

                // A click moves the highlight from the page's current selection to this entry and
                // redraws the detail area; this assumes a selection already exists.
                UIEventListener.Get(go.gameObject).onClick = delegate(GameObject g)
                {
                    rv._page._playerItem.showActive(false);
                    rv._page._playerItem = this;
                    rv._page.Refresh();
                    showActive(true);
                };

                var code = _shopConf.sid;

                // The config type decides the reward source: equipment and the default case use a
                // resource id from their tables, player entries copy the player record, and "球员卡"
                // uses a fixed icon name with the config name.
                if (_shopConf.type == "装备类")
                {
                    rewardData = new RewardData(PlayerData.dataConfig.Equips[code].resID, GetItemName(_shopConf), "1", 3);
                }
                else
                    if (_shopConf.type == "球员类")
                    {
                        var v = PlayerData.dataConfig.Players[_shopConf.sid];
                        rewardData = new RewardData(Tools.CopyData(new Players(), v));
                    }
                else if (_shopConf.type == "球员卡")
                    {
                        rewardData = new RewardData("勋章",_shopConf.name, "1", 3);
                }
                else 
                {
                    rewardData = new RewardData(PlayerData.dataConfig.Items[code].resID, GetItemName(_shopConf), "1", 3);
                }

                rewardData.Show(go);
            }

            /// <summary>
            /// An entry is priced in rmb exactly when its config money field is the empty string.
            /// </summary>
            public bool isrmb{ get { return _shopConf.money == string.Empty; } }

            string GetItemName(ShopConf sf)
            {
                // Adds "x" and the count unless the count is "1". For example, name "Arrow" with
                // count "5" gives "Arrowx5".
                return sf.name + (sf.count != "1" ? "x" + sf.count : string.Empty);
            }

            void init()
            {

            }

            public void showActive(bool b)
            {
                if (_iactive != null)
                {
                    _iactive.gameObject.SetActive(b);
                }
            }
        }

    }

    /// <summary>
    /// Confirmation popup that picks a quantity, checks the balance against the VIP unit price, and
    /// sends the purchase request.
    /// </summary>
    private class DialogBuy
    {

        /// <summary>
        /// VIP unit price set by Show. The quantity setter and the affordability check both use it,
        /// so Show must run before either.
        /// </summary>
        int moneyOne;
        public GameObject go;
        public ShopData sd;
        public MallView rv;

        public UISprite _Logo;//显示的内容
        public UILabel _money;
        public UISprite _moneyLogo;
        public UILabel _count;
        public GameObject _btYes;
        public GameObject _btNo;
        public GameObject _btAdd;
        public GameObject _btCut;

        private Page.PlayerItem _ppi;
        /// <summary>
        /// Chosen quantity; the setter holds it at or above 1 and at or below 99 and the item's
        /// limits.
        /// </summary>
        public int _numberCount = 1;

        
         
        public DialogBuy(GameObject go, MallView rv)
        {
            this.go = go;
            this.rv = rv;
            _Logo = go.transform.Find("Logo").GetComponent<UISprite>();
            _money = go.transform.Find("Money").GetComponent<UILabel>();
            _moneyLogo = go.transform.Find("Money/money").GetComponent<UISprite>();
            _count = go.transform.Find("Count").GetComponent<UILabel>();
            _count.text = "1";
            _btYes = go.transform.Find("ButtonYes").gameObject;
            _btNo = go.transform.Find("ButtonNo").gameObject;
            _btAdd = go.transform.Find("ButtonAdd").gameObject;
            _btCut = go.transform.Find("ButtonCut").gameObject;

            //购买中的ok
            UIEventListener.Get(_btYes).onClick = delegate(GameObject g)
            {
                // Integer division gives how many whole units the balance covers. For example, a
                // balance of 250 at a price of 100 gives 2, so buying 3 is refused.
                int tempMoney = _ppi.isrmb ? PlayerData.roleInfo.rmb : PlayerData.roleInfo.money;
                float tm = tempMoney / moneyOne;

                if (tm < _NumberCount)
                {
                    Toast.Show(_ppi.isrmb ? "宝石不足" : "金币不足");
                    return;
                }



                ShopBuyReq sbr = new ShopBuyReq();
                sbr.name = "shopBuy";
                sbr.tid = sd.tid;
                sbr.count = this._NumberCount;



                var arr = new List<object>()
                {
                    sbr
                };

                NetWorkBase.NetWorkFunc.Req(
                                    arr
                                  , (data) =>
                                  {
                                      // On reply the dialog closes, the page reloads from
                                      // PlayerData (not from data), and the quantity goes back to
                                      // 1.
                                      go.SetActive(false);

                                      // A null code in the buy reply counts as success.
                                      Toast.Show(PlayerData.shopBuy.code == null ? "购买成功" : "购买失败");
                                      rv._page.InitData();

                                      _count.text = "1";
                                      _NumberCount = 1;

                                      // Only successful rmb purchases send the Umeng.GA.Buy event,
                                      // which reports the config unit price.
                                      if (_ppi.isrmb && PlayerData.shopBuy.code == null)
                                      {
                                          Umeng.GA.Buy(sd.tid + string.Empty, sbr.count, _ppi.moneyOne);
                                      }
                                  }
                              );


            };

            //购买中的取消
            UIEventListener.Get(_btNo).onClick = delegate(GameObject g)
            {
                go.SetActive(false);
                _count.text = "1";
                _NumberCount = 1;
            };

            // Holding a button waits 0.35 s, then steps the count every 0.05 s until release. The
            // press handlers create a fresh enumerator each time, so these first two are replaced
            // before they are ever started.
            IEnumerator pressAdd = LongPress(() =>
            {
                _NumberCount++;
            });

            IEnumerator pressCut = LongPress(() =>
            {
                _NumberCount--;
            });


            // Press starts a new repeat coroutine on the MallView, and release stops that same
            // enumerator. A tap also triggers the onClick below, which adds one.
            UIEventListener.Get(_btAdd).onPress = delegate(GameObject g,bool v)
            {
                if (v)
                {
                    pressAdd = LongPress(() =>
                    {
                        _NumberCount++;
                    });
                    rv.StartCoroutine(pressAdd);
                }
                else
                {
                    rv.StopCoroutine(pressAdd);
                }
            };

            UIEventListener.Get(_btAdd).onClick = delegate(GameObject g) 
            {
                _NumberCount++;
            };

            UIEventListener.Get(_btCut).onPress = delegate(GameObject g, bool v)
            {
                if (v)
                {
                    pressCut = LongPress(() =>
                    {
                        _NumberCount--;
                    });
                    rv.StartCoroutine(pressCut);
                }
                else
                {
                    rv.StopCoroutine(pressCut);
                }
            };

            UIEventListener.Get(_btCut).onClick = delegate(GameObject g)
            {
                _NumberCount--;
            };
        }

        /// <summary>
        /// Setting the count always rewrites the quantity and total labels. A value outside the
        /// allowed range leaves the stored count unchanged.
        /// </summary>
        public int _NumberCount
        {
            get {
                return _numberCount;
            }

            set
            {
                // Values from 1 to 99 are considered. A limit of -1 is treated as 99, and the
                // value must fit under both the stock limit and the personal limit.
                if (value <= 99 && value > 0)
                {
                    int count1 = 99;
                    int count2 = 99;

                    if (sd.count != -1)
                    {
                        count1 = sd.count;
                    }
                    if (sd.personalCount != -1)
                    {
                        count2 = sd.personalCount;
                    }

                    // For example, stock 5 with personal -1 gives caps of 5 and 99, so 6 is
                    // rejected and the count stays 5.
                    if (value <= count1 && value <= count2)
                    {
                        _numberCount = value;
                    }
                    
                }
                _count.text = _numberCount.ToString() + string.Empty;
                // Total is unit price times quantity. For example, 120 × 3 shows 360.
                _money.text = (moneyOne * _numberCount).ToString("N0");
            }
        }

        IEnumerator LongPress(Action act)
        {
            yield return new WaitForSeconds(0.35f);
            var wait = new WaitForSeconds(0.05f);
            while (true)
            {
                if (act != null)
                {
                    yield return wait;
                    act();
                }
            }
        }


        /// <summary>
        /// Opens the dialog for an entry, taking the currency and VIP price from the entry's config
        /// row and server data, and drawing its reward icon in the logo slot.
        /// </summary>
        public void Show(Page.PlayerItem ppi)
        {
            _ppi = ppi;
            this.sd = ppi.sd;

            go.SetActive(true);
 
            var sf = PlayerData.dataConfig.Shop[sd.tid + string.Empty];

            
            // Uses the same empty-money rule as isrmb to choose the rmb price and icon.
            if (sf.money == string.Empty)
            {
                _moneyLogo.spriteName = "1005";
                moneyOne = sd.vipRmbPrice;
            }
            else
            {
                _moneyLogo.spriteName = "1006";
          
                moneyOne = sd.vipMoneyPrice;
            }

            _money.text = (moneyOne).ToString("N0");

            ppi.rewardData.Show(_Logo.gameObject);
        }
    
    }

    /// <summary>
    /// VIP panel: shows the balances, the current level's perks, the progress toward the next
    /// level, and one button per level whose name is the level number.
    /// </summary>
    public class Page2
    {
        public GameObject go;

        public UILabel _Money;
        public UILabel _RMB;
        public UILabel _VipProgress;
        public UILabel _UpdataInfo;
        public UILabel _VipFrom;
        public UILabel _VipTo;
        public UILabel _v1;

        public GameObject _BackButton;//返回
        public UIScrollBar _UIScrollBar;
        /// <summary>
        /// VIP level buttons keyed by child name; those names double as keys into the Vip config.
        /// </summary>
        public Dictionary<string, GameObject> _RButton;//选择按钮

        public Page2(GameObject go, MallView rv)
        {
            this.go = go;


            _v1 = go.transform.Find("VIPInfo/UIScroll/Group/V1").GetComponent<UILabel>();

            _Money = go.transform.Find("Labels/Money").GetComponent<UILabel>();
            _RMB = go.transform.Find("Labels/RMB").GetComponent<UILabel>();
            _VipProgress = go.transform.Find("Labels/VipProgress").GetComponent<UILabel>();
            _UpdataInfo = go.transform.Find("Labels/UpdataInfo").GetComponent<UILabel>();
            _VipFrom = go.transform.Find("Labels/VipFrom").GetComponent<UILabel>();
            _VipTo = go.transform.Find("Labels/VipTo").GetComponent<UILabel>();

            _UIScrollBar = go.transform.Find("Element/sb2").GetComponent<UIScrollBar>();


            _BackButton = go.transform.Find("Buttons/BackButton").gameObject;
            var rButtonRoot = go.transform.Find("Buttons/RButton");
            var _RechargeButton = go.transform.Find("Buttons/RechargeButton").gameObject;

            _RButton = new Dictionary<string, GameObject>();
            foreach (Transform childTransform in rButtonRoot)
            {
                _RButton.Add(childTransform.name, childTransform.gameObject);

                var vipLevel = childTransform.name;

                // Each click captures its own level string, shows that level's summary and tints
                // only the clicked button, without moving the "active" marker.
                UIEventListener.Get(childTransform.gameObject).onClick = delegate(GameObject g)
                {
                    _v1.text = PlayerData.dataConfig.Vip[vipLevel].summary;

                    foreach (var v in _RButton)
                    {
                        var b = (v.Key == vipLevel + string.Empty);
                        TweenColor.Begin(v.Value.gameObject, 0, b ? new Color(0.3359375f, 0.765625f, 1) : Color.white);
                    }
                };

            }

            // Returns to the shop list when startPage is 1; any other value leaves for the main
            // hall.
            UIEventListener.Get(_BackButton).onClick = delegate(GameObject g)
            {
				if(MallView.startPage == 1)
				{
                	NGUITools.SetActive(go, false);
                	NGUITools.SetActive(rv._Page, true);
				}
				else
				{
					Tools.UISwitch(rv.gameObject, "MainHall", "Main");
				}
            };

            // Makes the shop list visible again before switching, so that panel shows if this
            // screen is reopened with startPage not 2.
            UIEventListener.Get(_RechargeButton).onClick = delegate(GameObject g)
            {
                NGUITools.SetActive(go, false);
                NGUITools.SetActive(rv._Page, true);

                Tools.UISwitch(rv.gameObject, "Recharge", "Main");
            };
        }

        /// <summary>
        /// Pulls balances and VIP data from PlayerData. The "active" marker and the tint follow the
        /// player's actual level, even when an earlier click had shown a different one.
        /// </summary>
        public void Refresh()
        {

            _Money.text = PlayerData.roleInfo.money.ToString("N0");
            _RMB.text = PlayerData.roleInfo.rmb.ToString("N0");
            // Level 0 shows level 1's summary, because the summary lookup uses at least 1.
            var curVip = PlayerData.roleInfo.vip > 0 ? PlayerData.roleInfo.vip : 1;
            _v1.text = PlayerData.dataConfig.Vip[curVip + string.Empty].summary;

            foreach (var v in _RButton)
            {
                var b = (v.Key == PlayerData.roleInfo.vip + string.Empty);
                v.Value.transform.Find("active").gameObject.SetActive(b);
                TweenColor.Begin(v.Value.gameObject, 0, b ? new Color(0.3359375f, 0.765625f, 1) : Color.white);
            }

            float exp = RMBExp();
            _UIScrollBar.barSize = exp;

            _VipProgress.text = PlayerData.roleInfo.rechargeRmb + "/" + VipProgress();
            _VipFrom.text = "VIP" + PlayerData.roleInfo.vip;
            _VipTo.text = "VIP" + NextVip();

            var int_nextVip = NextVip();
            // At the top level NextVip equals the current level, and the upgrade hint is left
            // empty.
            _UpdataInfo.text = (int_nextVip == PlayerData.roleInfo.vip) ? string.Empty : "还需充值" + Needm() + "宝石即可获得[ffff00]VIP" + int_nextVip + "[-]的超值特权哦";

        }

        /// <summary>
        /// Recharge still needed: the next level's spend minus rechargeRmb, or 0 at the top level.
        /// </summary>
        int Needm()
        {
            if (PlayerData.roleInfo.vip < PlayerData.dataConfig.Vip.Count)
            {
                return int.Parse(PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend)
                 - PlayerData.roleInfo.rechargeRmb;
            }
            return 0;
        }

        /// <summary>
        /// Next level's spend threshold as text, or "∞" once vip is no longer below the table's
        /// entry count.
        /// </summary>
        string VipProgress()
        {

            if (PlayerData.roleInfo.vip < PlayerData.dataConfig.Vip.Count)
            {

                return PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend;
            }
            return "∞";
        }

        /// <summary>
        /// Fraction of the way between the current level's threshold and the next one. For example,
        /// thresholds 100 and 300 with rechargeRmb 200 give (200−100)/200 = 0.5. At the top level,
        /// or when the gap is not positive, it returns 1.
        /// </summary>
        float RMBExp()
        {

            var vip = PlayerData.roleInfo.vip;

            int vip1 = 0;
            int vip2 = 0;

            // Level 0 starts from a threshold of 0, so progress counts from zero recharge.
            if (vip == 0)
            {
                vip2 = int.Parse(PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend);
            }
            else
            if (vip < PlayerData.dataConfig.Vip.Count)
            {
                vip1 = int.Parse(PlayerData.dataConfig.Vip[PlayerData.roleInfo.vip + string.Empty].spend);
                vip2 = int.Parse(PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend);
            
            }

            var v = vip2 - vip1;

            if (vip < PlayerData.dataConfig.Vip.Count)
            {
                return v <= 0 ? 1 : (float)(PlayerData.roleInfo.rechargeRmb - vip1) / v;
            }


            return 1;
        }

        /// <summary>
        /// Spend gap between the current level and the next, computed the same way as in RMBExp.
        /// </summary>
        int NeedMoney()
        {
            var vip = PlayerData.roleInfo.vip;

            int vip1 = 0;
            int vip2 = 0;

            if (vip == 0)
            {

                vip2 = int.Parse(PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend);
            }
            else
            if (vip < PlayerData.dataConfig.Vip.Count)
            {
                vip1 = int.Parse(PlayerData.dataConfig.Vip[PlayerData.roleInfo.vip + string.Empty].spend);
                vip2 = int.Parse(PlayerData.dataConfig.Vip[(PlayerData.roleInfo.vip + 1) + string.Empty].spend);
            }

            var v = vip2 - vip1;

            return v;
        }

        /// <summary>
        /// Next level number, or the current one once vip is no longer below the Vip table's entry
        /// count.
        /// </summary>
        int NextVip()
        {
            var vip = PlayerData.roleInfo.vip;
            return vip < PlayerData.dataConfig.Vip.Count ? vip + 1 : vip;
        }
    }
}

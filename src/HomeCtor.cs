/*
 * Drives the main hall. Awake binds each hall button to a handler. Most handlers either open a
 * panel in place, or play the hall's exit animation and then switch the UI to another named page.
 * Handlers that need server data first batch one or more named request objects into
 * NetWorkBase.NetWorkFunc.Req, and do the switch only inside its callback. Some entries are gated
 * by level or by PlayerData that is already cached. Static _this and openPage let other code reach
 * the controller and ask for a page to open on start. FirstRecharge and PopupList are nested
 * helpers for the first-recharge popup and a list of pending popups.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HomeCtor : MonoBehaviour
{
    public MainHallView _MainHallView;

    /// <summary>
    /// Shared through _this with FirstRecharge's buttons, which remove the head entry when the
    /// popup is answered.
    /// </summary>
    public PopupList _popupList = new PopupList();

    /// <summary>
    /// Name of a page for InitData to open on start; an empty value keeps the hall.
    /// </summary>
    static public string openPage = string.Empty;

    /// <summary>
    /// Formation stored under key "11"; it supplies the team power shown on the hall.
    /// </summary>
    private UseTeam myTeam;

    /// <summary>
    /// Raised by enterDailyTasks before the Task page opens; nothing in this class clears it.
    /// </summary>
    public static bool dailyTasks; //点击任务日常任务标记

    public FirstRecharge firstRecharge;
    /// <summary>
    /// Set in Awake. FirstRecharge reaches the popup list through it, so only the most recently
    /// awakened instance is seen.
    /// </summary>
    public static HomeCtor _this;

    private void Awake()
    {
        _this = this;
        // Each handler receives the clicked GameObject. The level-gated handlers use it as the key
        // into _MainHallView._dicBottomItem.
        UIEventListener.Get(_MainHallView.TaskButton).onClick = enterTask;
        UIEventListener.Get(_MainHallView.ButtonFight).onClick = EnterGameMap;     //进入关卡
        UIEventListener.Get(_MainHallView.ButtonTeam).onClick = enterTeam;
        UIEventListener.Get(_MainHallView.ButtonQualifying).onClick = enterRank;  //杯赛
        UIEventListener.Get(_MainHallView.ButtonBag).onClick = enterBag;           //背包
        UIEventListener.Get(_MainHallView.InterstellarAlliance).onClick = EnterStarCraftMap; //进入X联盟
        UIEventListener.Get(_MainHallView.MallButton).onClick = enterMall;
        UIEventListener.Get(_MainHallView.MailButton).onClick = enterMail;
        UIEventListener.Get(_MainHallView.ButtonCup).onClick = enterCup;            //比赛
        UIEventListener.Get(_MainHallView.Tactical).onClick = enterTactics;            //战术
        UIEventListener.Get(_MainHallView.Friends).onClick = enterFriends;           //好友
        UIEventListener.Get(_MainHallView.SetButton).onClick = enterSet;            //设置
        UIEventListener.Get(_MainHallView.Registry).onClick = enterRegistry;            //等级达人
        UIEventListener.Get(_MainHallView.ExchangeCode).onClick = enterExchangeCode;   //兑换码
        UIEventListener.Get(_MainHallView.DailyTasks).onClick = enterDailyTasks;       //每日任务
        UIEventListener.Get(_MainHallView.Qualifying).onClick = enterNewRank;      //排行榜
        UIEventListener.Get(_MainHallView.CupWinner).onClick = enterBeStrong;          //我要变强
        UIEventListener.Get(_MainHallView.Recharge).onClick = enterRecharge;           //充值
        UIEventListener.Get(_MainHallView.SVIP).onClick = enterSVIP;      //SVIP
        UIEventListener.Get(_MainHallView.OpenBox).onClick = enterOpenBox;   //开箱子
        UIEventListener.Get(_MainHallView.League).onClick = enterLeague;    //联赛
        UIEventListener.Get(_MainHallView.PlayerAtlas).onClick = enterPlayerAtlas; //球员图鉴
        UIEventListener.Get(_MainHallView.Exchange).onClick = enterExChange;   //兑换
        UIEventListener.Get(_MainHallView.Growth).onClick = enterGrowth;    //成长
        UIEventListener.Get(_MainHallView.Championships).onClick = enterChampionships;   //锦标
        UIEventListener.Get(_MainHallView.Day7).onClick = enterDay7;    //7日

        //首冲
        firstRecharge = new FirstRecharge(GameObject.Find("UI Root/Main").transform.Find("FirstRecharge").gameObject, this);

		//消息
		UIEventListener.Get (_MainHallView.Messages).onClick = enterDay7;
        // When PlayerData marks a pending fight, the hall calls enterFight with no button, before
        // the music and myTeam lines below run.
        if (PlayerData.isFightScenes)
        {
            enterFight(null);
        }
        SoundDrive.Play("大厅背景音乐截取", -1, 0.5f, false);
        // Must stay in Awake, because Start calls InitData, which reads myTeam.fightPoint.
        myTeam = PlayerData.playersFormation["11"];
    }

    private void Start()
    {
        InitData();
    }

    /// <summary>
    /// Public, so it can be called again to refresh the power label and reopen openPage. It relies
    /// on myTeam being set in Awake.
    /// </summary>
    public void InitData()
    {
        // Any guide step under 9999 discards a pending openPage, so no page is auto-opened at that
        // stage.
        if (PlayerData.getGuideResp.step < 9999)
            openPage = string.Empty;
        //取得球队战斗力
        _MainHallView._TeamPow.text = "球队战斗力  [ffc600]" + myTeam.fightPoint + "[-]";
        //自动进入
        if (openPage != string.Empty)
            Tools.UISwitch(_MainHallView.gameObject, openPage, "Main");
    }

    /// <summary>
    /// 进入SVIP
    /// </summary>
    public void enterSVIP(GameObject button)
    {
        // Opens the same Mall page as enterMall, but starting on page 2 instead of 1.
        MallView.startPage = 2;
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Mall", "Main");
        });
    }

    /// <summary>
    /// Opens the atlas panel over the hall, with no exit animation and no page switch.
    /// </summary>
    public void enterPlayerAtlas(GameObject button)
    {
        _MainHallView._atlasPanel.go.SetActive(true);
    }

    public void enterDay7(GameObject button)
    {
        // The Messages button is bound here too, so both buttons show the same toast when
        // PlayerData.isActivity() is false.
        if (!PlayerData.isActivity()){
			Toast.Show("暂无活动 敬请期待!");
			return;
		}
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Activity", "Main");
        });
    }

    /// <summary>
    /// Only shows a coming-soon toast.
    /// </summary>
    public void enterChampionships(GameObject button)
    {
        Toast.Show("即将开放!");
    }

    public void enterGrowth(GameObject button)
    {
        List<object> reqList = new List<object>();
        RoleGrowthRep ReRe = new RoleGrowthRep();
        ReRe.name = "roleGrowth";
        reqList.Add(ReRe);
        // The switch happens only after the roleGrowth response arrives; the callback does not
        // read the response.
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "ProtagonistUpgrade", "Main");
            });
        }, false, true);

    }

    public void enterLeague(GameObject button)
    {
        // A true Click() is treated as locked: the toast names the required level lv and no
        // request is sent. The button must be a key of _dicBottomItem, or the dictionary lookup
        // throws.
        if (_MainHallView._dicBottomItem[button].Click())
        {
            Toast.Show("您级别需要" + _MainHallView._dicBottomItem[button].lv + "级哦！");
        }
        else
        {
            LeagueDataRep ldr = new LeagueDataRep(); ldr.name = "leagueData";
            List<object> reqList = new List<object>(); reqList.Add(ldr);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                // A non-zero date means the player is already entered in a league opening on that
                // day, so only a toast is shown. With date 0, a second request for the next round
                // is sent, and the page opens after it returns.
                if (PlayerData.leagueDataResp.date != 0)
                {
                    Toast.Show("恭喜您已参加" + PlayerData.leagueDataResp.getLevelTxt(PlayerData.leagueDataResp.leagueLevel) + "联赛，此届联赛将于" + PlayerData.leagueDataResp.date + "号晚上10点开启！");
                }
                else
                {
                    LeagueNextRoundRep lnr = new LeagueNextRoundRep(); lnr.name = "leagueNextRound";
                    List<object> reqList1 = new List<object>(); reqList1.Add(lnr);
                    NetWorkBase.NetWorkFunc.Req(reqList1, (Response data1) =>
                    {
                        MainPageAnimation.EndMainHall(() =>
                        {
                            Tools.UISwitch(_MainHallView.gameObject, "League", "Main");
                        });
                    }, false, true);
                }

            }, false, true);

        }
        // Plays on both the locked and the unlocked path.
        SoundDrive.Play("sound_buttonClick");
    }
    /// <summary>
    /// Shows the player shop panel in place, like enterPlayerAtlas.
    /// </summary>
    public void enterExChange(GameObject button)
    {
        _MainHallView._playerShop.go.SetActive(true);
    }

    /// <summary>
    /// Box info is fetched first. The OpenBox page opens in the callback, while the click sound
    /// plays at once.
    /// </summary>
    public void enterOpenBox(GameObject button)
    {
        OpenBoxInfoReq obr = new OpenBoxInfoReq(); obr.name = "openBoxInfo";
        List<object> reqList = new List<object>(); reqList.Add(obr);
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            Debug.Log("进入开箱子");
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "OpenBox", "Main");
            });
        }, false, true);
        SoundDrive.Play("sound_buttonClick");
    }

    /// <summary>
    /// Opens Recharge with no request and no click sound.
    /// </summary>
    public void enterRecharge(GameObject b)
    {
        Debug.Log("进入充值");
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Recharge", "Main");
        });
    }

    /// <summary>
    /// Also called from Awake with a null button; the parameter is not read.
    /// </summary>
    public void enterFight(GameObject button)
    {
        Debug.Log("进入战斗");
        // Auto mode sends autoFight with the current autoFragmentCount and then increments it, so
        // consecutive calls starting from 0 send 0, 1, 2. The early return skips the click sound.
        if (PlayerData.autoTool)
        {
            AutoFightReq afr = new AutoFightReq(); afr.name = "autoFight";
            afr.fid = PlayerData.autoFragmentCount;
            PlayerData.autoFragmentCount++;
            List<object> reqList = new List<object>();
            reqList.Add(afr);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                Application.LoadLevel("Fight");
            }, false, true);
            return;
        }
        else
        {
            // Manual mode always requests match "11" in module 1, and clears autoFlag before the
            // Fight scene loads.
            PlayerData.tempData.matchNum = "11";   //假设没有战斗---重新到新手关卡
            PlayerData.tempData.module = 1;
            FightReq fReq = new FightReq();
            fReq.name = "fight";
            fReq.matchNum = PlayerData.tempData.matchNum;
            fReq.module = PlayerData.tempData.module;
            PlayerData.autoFlag = false;
            List<object> reqList = new List<object>();
            reqList.Add(fReq);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                Application.LoadLevel("Fight");
            }, false, true);
        }
        SoundDrive.Play("sound_buttonClick");
    }
    /// <summary>
    /// 进入关卡
    /// </summary>
    public void EnterGameMap(GameObject button)
    {
        Debug.Log("进入关卡");
        // The gameMap request is sent only while PlayerData.maps is empty. Once maps are cached,
        // the page opens straight away.
        if(PlayerData.maps.Count == 0)
        {
            GameMapReq gReq = new GameMapReq();
            gReq.name = "gameMap";
            List<object> reqList = new List<object>();
            reqList.Add(gReq);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                MainPageAnimation.EndMainHall(() =>
                {
                    Tools.UISwitch(_MainHallView.gameObject, "GameMap", "Main");
                });
            }, false, true);
        }else
        {
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "GameMap", "Main");
            });
        }         
        SoundDrive.Play("sound_buttonClick");
    }
    /// <summary>
    /// 星际联盟
    /// </summary>
    /// <param name="button"></param>
    public void EnterStarCraftMap(GameObject button)
    {
        Debug.Log("进入星球联盟");
        // Uses the same level gate as enterLeague and enterRank, keyed by the pressed button.
        if (_MainHallView._dicBottomItem[button].Click())
        {
            Toast.Show("您级别需要" + _MainHallView._dicBottomItem[button].lv + "级哦！");
        }
        else
        {
            StarCraftReq scReq = new StarCraftReq();
            scReq.name = "starCraft";
            NoticeReq nticeReq = new NoticeReq(); nticeReq.name = "notice";

            List<object> reqList = new List<object>();
            reqList.Add(scReq);
            reqList.Add(nticeReq);
            // The starCraft and notice requests travel in one batch, and the page opens after the
            // single callback for both.
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                Debug.Log("进入星球联盟");
                MainPageAnimation.EndMainHall(() =>
                {
                    Tools.UISwitch(_MainHallView.gameObject, "StarCraft", "Main");
                });
            }, false, true);
        }
        SoundDrive.Play("sound_buttonClick");
    }
    /// <summary>
    /// Opens the ChangePlayer page with no request.
    /// </summary>
    public void enterTeam(GameObject button)
    {
        Debug.Log("进入球队管理");
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "ChangePlayer", "Main");
        });
        SoundDrive.Play("sound_buttonClick");
    }

    public void enterBeStrong(GameObject button)
    {
        Debug.Log("进入我要变强");
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "BeStrong", "Main");
            // Runs after the switch and turns off the CupWinner button's effect1 child.
            _MainHallView.CupWinner.transform.Find("effect1").gameObject.SetActive(false);
        });
        SoundDrive.Play("sound_buttonClick");
    }
    public void enterBag(GameObject button)
    {
        // The toast needs all three collections to be null; if any one is non-null, the bag opens.
        if (PlayerData.roleInfo.items == null && PlayerData.roleInfo.equips == null && PlayerData.roleInfo.playerCards == null)
        {
            Toast.Show("您还没有道具哦！");
        }
        else
        {
            Debug.Log("进入背包");
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Bag", "Main");
            });
        }
        SoundDrive.Play("sound_buttonClick");

    }
    /// <summary>
    /// Fetches cupMain before opening Cup, unlike enterCupWinner, which opens the same page
    /// directly.
    /// </summary>
    public void enterCup(GameObject button)
    {
        CupMainReq cupmReq = new CupMainReq();
        cupmReq.name = "cupMain";
        List<object> reqList = new List<object>();
        reqList.Add(cupmReq);
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            Debug.Log("进入杯赛");
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Cup", "Main");
            });
        }, false, true);
        SoundDrive.Play("sound_buttonClick");
    }

    /// <summary>
    /// Opens Leaderboard with no request and no sound.
    /// </summary>
    public void enterNewRank(GameObject button)
    {
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Leaderboard", "Main");
        });
    }

    /// <summary>
    /// Uses the same level gate as enterLeague; when unlocked, it opens Rank with no request.
    /// </summary>
    public void enterRank(GameObject button)
    {
        if (_MainHallView._dicBottomItem[button].Click())
        {
            Toast.Show("您级别需要" + _MainHallView._dicBottomItem[button].lv + "级哦！");
        }
        else
        {
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Rank", "Main");
            });
        }
        SoundDrive.Play("sound_buttonClick");
    }
    /// <summary>
    /// Shares the Task page with enterDailyTasks but leaves dailyTasks unchanged.
    /// </summary>
    public void enterTask(GameObject button)
    {
        Debug.Log("进入任务");
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Task", "Main");
        });
        SoundDrive.Play("sound_buttonClick");
    }
    //商店
    public void enterMall(GameObject button)
    {
        // The Mall opens on page 1, and this handler plays no click sound.
        MallView.startPage = 1;
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Mall", "Main");
        });
        Debug.Log("进入商店");
    }

    public void enterMail(GameObject button)
    {
        // Cached mails skip the request. A non-null list counts as loaded even when it is empty.
        if (PlayerData.mails != null)
        {
            Debug.Log("进入消息");
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Mail", "Main");
            });
        }
        else
        {
            MailReq mq = new MailReq(); mq.name = "mail";
            List<object> reqList = new List<object>(); reqList.Add(mq);
            NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
            {
                Debug.Log("进入消息");
                // Checked again after the mail request, because mails may still be null; in that
                // case a toast replaces the page switch.
                if (PlayerData.mails != null)
                {
                    MainPageAnimation.EndMainHall(() =>
                    {
                        Tools.UISwitch(_MainHallView.gameObject, "Mail", "Main");
                    });
                }
                else
                {
                    Toast.Show("暂时没有消息!");
                }
            }, false, true);
        }
    }

    public void enterTactics(GameObject b)
    {
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Tactics", "Main");
        });
        SoundDrive.Play("sound_buttonClick");
    }

    public void enterExchangeCode(GameObject b)
    {
        // Looks up Main by name at click time and shows its ActivationCode child in place.
        GameObject.Find("Main").transform.Find("ActivationCode").gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens Registry with no request and no sound.
    /// </summary>
    public void enterRegistry(GameObject b)
    {
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Registry", "Main");
        });
    }

    public void enterDailyTasks(GameObject b)
    {
        // Below level 10, only a toast is shown. From level 10, the static dailyTasks flag is
        // raised before the Task page opens.
        if (PlayerData.roleInfo.level < 10)
        {
            Toast.Show("每日任务10级开启!");
        }
        else
        {
            dailyTasks = true;
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Task", "Main");
            });
            SoundDrive.Play("sound_buttonClick");
        }
    }
    /// <summary>
    /// Opens Cup without the cupMain request that enterCup sends.
    /// </summary>
    public void enterCupWinner(GameObject b)
    {
        MainPageAnimation.EndMainHall(() =>
        {
            Tools.UISwitch(_MainHallView.gameObject, "Cup", "Main");
        });
        SoundDrive.Play("sound_buttonClick");
    }
    public void enterSet(GameObject b)
    {
        GameObject settingGo = _MainHallView.transform.Find("SettingPage").gameObject;
        // Each click toggles SettingPage, so a second click hides it.
        settingGo.SetActive(!settingGo.activeSelf);
    }
    public void enterFriends(GameObject b)
    {
        // Replaced with an empty response before the friend request is sent.
        PlayerData.friendResp = new FriendResp();
        FriendReq freq = new FriendReq(); freq.name = "friend";
        List<object> reqList = new List<object>(); reqList.Add(freq);
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            MainPageAnimation.EndMainHall(() =>
            {
                Tools.UISwitch(_MainHallView.gameObject, "Friends", "Main");
            });
        }, false, true);
    }

    /// <summary>
    /// Wraps the first-recharge popup. The constructor binds its two buttons, and Show displays the
    /// popup while hiding the main hall view.
    /// </summary>
    public class FirstRecharge
    {
        public GameObject go;

        public FirstRecharge(GameObject go, HomeCtor hc)
        {
            this.go = go;

            // Yes hides the popup, drops the head entry of the shared popup list, and goes to
            // Recharge.
            UIEventListener.Get(go.transform.Find("Buttons/ButtonYes").gameObject).onClick = g =>
            {
                go.SetActive(false);
                HomeCtor._this._popupList.RemoveThis();
                MainPageAnimation.EndMainHall(() =>
                {
                    Tools.UISwitch(hc._MainHallView.gameObject, "Recharge", "Main");
                });
            };
            // Exit hides the popup, shows the main hall view again, and drops the head entry of
            // the list through Close.
            UIEventListener.Get(go.transform.Find("Buttons/ButtonExit").gameObject).onClick = g =>
            {
                go.SetActive(false);
                MainHallView._this.gameObject.SetActive(true);
                HomeCtor._this._popupList.Close();
            };
        }

        public void Show()
        {
            go.SetActive(true);
            MainHallView._this.gameObject.SetActive(false);

            // The first call, with duration 0, snaps the popup to 1.2 scale; the second eases it
            // back to normal size over 0.2 seconds.
            TweenScale.Begin(go, 0, Vector3.one * 1.2f);
            TweenScale.Begin(go, 0.2f, Vector3.one);
        }
    }

    /// <summary>
    /// Holds popups keyed by GameObject, each with the action that displays it. A key that is
    /// already present is ignored with a log message.
    /// </summary>
    public class PopupList
    {
        private Dictionary<GameObject, System.Action> PList = new Dictionary<GameObject, System.Action>();
        private GameObject showPageGo;

        public void AddPop(GameObject go, System.Action act)
        {
            if (!PList.ContainsKey(go))
            {
                PList.Add(go, act);
                // showPageGo is set only on the first add and never changes after that; that popup
                // is shown at once.
                if (showPageGo == null)
                {
                    showPageGo = go;
                    act();
                }
                else
                {
                }
            }
            else
            {
                Debug.Log("弹窗已加载");
            }
        }

        /// <summary>
        /// Close and RemoveThis behave the same way. Each removes the first entry in the
        /// dictionary's enumeration and does nothing when the list is empty. Neither runs the
        /// action of an entry that remains.
        /// </summary>
        public void Close()
        {
            if (PList.Count > 0)
            {
                // ToList copies the entries, so the first one can be read and then removed from
                // the dictionary.
                KeyValuePair<GameObject, System.Action> next = PList.ToList()[0];
                PList.Remove(next.Key);
            }
        }

	    /// <summary>
	    /// Called from the Yes button, while Close is called from Exit; the effect on the list is
	    /// identical.
	    /// </summary>
	    public void RemoveThis(){
            if (PList.Count > 0)
            {
                KeyValuePair<GameObject, System.Action> now = PList.ToList()[0];
                PList.Remove(now.Key);
            }
	    }
    }
}

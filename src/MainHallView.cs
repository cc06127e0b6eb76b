/*
 * Drives the main hall screen from cached PlayerData and fills its badges, unlock labels and hint
 * effects. Awake stores a static instance, wires the atlas and shop panels, and gives the bottom
 * buttons press feedback. When the sign count is zero, Awake also sends one batched request and
 * calls Refresh when it returns. OnEnable plays the hall animation, then Refresh redraws from
 * PlayerData and fetches notice and energy data, then Guide attaches the helper for the current
 * tutorial step. Buttons that open another screen play EndMainHall first and call Tools.UISwitch
 * in its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System.Linq;

public class MainHallView : MonoBehaviour
{
    public GameObject ButtonFight;
    public GameObject ButtonTeam;
    public GameObject ButtonQualifying;
    public GameObject InterstellarAlliance;//星际联盟
    public GameObject Championships;//锦标赛
    public GameObject ButtonBag;
    public GameObject ButtonCup;
    public GameObject TaskButton;
    public GameObject MallButton;
    public GameObject MailButton;
    public GameObject Tactical;
    public GameObject Friends;
    public GameObject Recharge;
    public GameObject SetButton;
    public GameObject SVIP;
    public GameObject Registry;
    public GameObject ExchangeCode;
    public GameObject DailyTasks;
    public GameObject Qualifying;
    public GameObject CupWinner;
    public GameObject OpenBox;
    public GameObject League;
    public GameObject Messages;
    public GameObject Day7;
    public GameObject PlayerAtlas;
    public GameObject Exchange;
    public GameObject Growth;

    /// <summary>
    /// Shows team fight power; Refresh passes it the fightPoint of the formation stored under key
    /// "11" in PlayerData.playersFormation.
    /// </summary>
    public FightNum fightNum;
    public GameObject Notice;
    /// <summary>
    /// Holder for tutorial components, created in Guide when null; each OnEnable at a matching step
    /// adds another component to this same object.
    /// </summary>
    public GameObject go;
    //终极排名
    public UILabel _GameRanking;
    //团队战力
    public UILabel _TeamPow;
    //任务提示
    public UILabel _DailyTasks;

    //等级开启提示
    public Dictionary<GameObject, BottomItem> _dicBottomItem;

    /// <summary>
    /// Pairs a bottom-bar button with its unlock level: the constructor writes "&lt;lv&gt;级" into
    /// the button's child "Label", and Refresh shows that label only while the button is locked,
    /// e.g. lv 15 at role level 12 shows "15级".
    /// </summary>
    public class BottomItem
    {
        public GameObject go;
        public int lv;

        UILabel Label;
        public BottomItem(GameObject go, int lv)
        {
            this.go = go;
            this.lv = lv;
            Label = go.transform.Find("Label").GetComponent<UILabel>();
            Label.text = lv + "级";
        }

        /// <summary>
        /// True while locked, meaning lv is strictly above the role level, so reaching exactly lv
        /// hides the label.
        /// </summary>
        public bool Click()
        {
            return lv > PlayerData.roleInfo.level;
        }

        public void Refresh()
        {
            Label.gameObject.SetActive(Click());
        }
    }

    //图鉴面板
    public AtlasPanel _atlasPanel;
    /// <summary>
    /// Back hides the atlas picker; each of the four Items/btN buttons opens a different atlas
    /// screen through the owner's GameObject, passing its name and "Main".
    /// </summary>
    public class AtlasPanel
    {
        public GameObject go;
        public AtlasPanel(GameObject go, MonoBehaviour father)
        {
            this.go = go;
            //返回
            UIEventListener.Get(go.transform.Find("back").gameObject).onClick = delegate(GameObject d)
            {
                go.SetActive(false);
            };
            //球员图鉴
            UIEventListener.Get(go.transform.Find("Items/bt1").gameObject).onClick = delegate(GameObject d)
            {
                // The switch runs inside the EndMainHall callback, so the target screen opens only
                // after the hall's closing animation.
                MainPageAnimation.EndMainHall(()=>{
                    Tools.UISwitch(father.gameObject, "Pokedex", "Main");
                });
            };
            //阵型图鉴
            UIEventListener.Get(go.transform.Find("Items/bt2").gameObject).onClick = delegate(GameObject d)
            {
                MainPageAnimation.EndMainHall(() =>{
                    Tools.UISwitch(father.gameObject, "Formation", "Main");
                });
            };
            //コネクション图鉴
            UIEventListener.Get(go.transform.Find("Items/bt3").gameObject).onClick = delegate(GameObject d)
            {
                MainPageAnimation.EndMainHall(() => {
                    Tools.UISwitch(father.gameObject, "ContactPokedex", "Main");
                });
            };
            //卡片图鉴
            UIEventListener.Get(go.transform.Find("Items/bt4").gameObject).onClick = delegate(GameObject d)
            {
                MainPageAnimation.EndMainHall(()=>{
                    Tools.UISwitch(father.gameObject, "CardAtlas", "Main");
                });
            };
        }

    }

    //商店界面
    public PlayerShop _playerShop;
    /// <summary>
    /// Back hides the shop panel; bt1 opens the exchange market and bt2 opens player rental, each
    /// loading its data from the server first when needed.
    /// </summary>
    public class PlayerShop
    {
        public GameObject go;
        public PlayerShop(GameObject go, MonoBehaviour father)
        {
            this.go = go;
            //返回
            UIEventListener.Get(go.transform.Find("back").gameObject).onClick = delegate(GameObject d)
            {
                go.SetActive(false);
            };
            //球员市场
            UIEventListener.Get(go.transform.Find("Items/bt1").gameObject).onClick = delegate(GameObject d)
            {
                ExChangeListRep rep = new ExChangeListRep();
                rep.name = "exChangeList";
                // The callback checks PlayerData.exChangeListResp after the reply, so a null list
                // shows a toast and the ExChange screen stays closed.
                NetWorkBase.NetWorkFunc.Req(new List<object>() { rep }, (data) =>
                {
                    if (PlayerData.exChangeListResp == null) { Toast.Show("暂无可兑换球员!"); return; }
                    Tools.UISwitch(father.gameObject, "ExChange", "Main");
                }, false, true);
            };
            //球员租借
            UIEventListener.Get(go.transform.Find("Items/bt2").gameObject).onClick = delegate(GameObject d)
            {
                // Below level 25 a toast explains the gate and no request is sent.
                if (PlayerData.roleInfo.level < 25) { Toast.Show("球员租借25级开启!"); return; }
                // With three or more players already in the cached lease response the screen opens
                // at once; otherwise the "lease" request runs first and the screen opens in its
                // callback.
                if (PlayerData.leaseResp.players.Count >= 3)
                {
                    Tools.UISwitch(father.gameObject, "Lease", "Main"); 
                }
                else
                {
                    LeaseRep rep = new LeaseRep();
                    rep.name = "lease";
                    NetWorkBase.NetWorkFunc.Req(new List<object>() { rep }, (data) =>
                    {
                        Tools.UISwitch(father.gameObject, "Lease", "Main"); 
                    }, false, true);
                }
            };
        }
    }

    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static MainHallView _this;
    void Awake()
    {
        _this = this;

        // Both helpers find their panels by child name, so renaming "图鉴选择" or "球员市场" in the scene
        // breaks this lookup.
        _atlasPanel = new AtlasPanel(transform.Find("图鉴选择").gameObject, this);
        _playerShop = new PlayerShop(transform.Find("球员市场").gameObject, this);
        // Unlock levels are Qualifying 10, Cup 15, League 20, InterstellarAlliance 25 and
        // Championships 30. Refresh iterates this dictionary to update every label.
        _dicBottomItem = new Dictionary<GameObject, BottomItem>(){
            {ButtonQualifying , new BottomItem(ButtonQualifying, 10)},
            {ButtonCup , new BottomItem(ButtonCup, 15)},
            {League , new BottomItem(League, 20)},
            {InterstellarAlliance , new BottomItem(InterstellarAlliance, 25)},
            {Championships , new BottomItem(Championships, 30)},
                
        };

        Transform btnT = transform.Find("Buttons/BButton");
        // ShowAct looks up a UISprite and an "Act" child on the pressed object, so every direct
        // child of Buttons/BButton needs both.
        foreach (Transform child in btnT)
        {
            UIEventListener.Get(child.gameObject).onPress = ShowAct;
        }

        // Runs only when signNum is zero; all nine requests go in one list, so a single callback
        // handles the combined reply.
        if (PlayerData.signResp.signNum == 0)
        {
            TaskReq task = new TaskReq();
            task.name = "task";
            SignReq sign = new SignReq();
            sign.name = "sign";
            MailReq mail = new MailReq();
            mail.name = "mail";
            RechargeListReq rechargeList = new RechargeListReq();
            rechargeList.name = "rechargeList";
            OpenBoxInfoReq openBoxInfo = new OpenBoxInfoReq();
            openBoxInfo.name = "openBoxInfo";
            ExChangeListRep exChangeList = new ExChangeListRep();
            exChangeList.name = "exChangeList";
            LeaseRep lease = new LeaseRep();
            lease.name = "lease";
            ActivityRep activity = new ActivityRep();
            activity.name = "activity";
            RoleGrowthRep roleGrowth = new RoleGrowthRep() { name = "roleGrowth" };
            NetWorkBase.NetWorkFunc.Req(new List<object>() { roleGrowth,task, sign, mail, rechargeList, openBoxInfo, exChangeList, lease, activity }, (data) =>
            {
                Debug.Log("请求返回成功");
                // The Registry popup opens only when the sign reply carries a reward and
                // HomeCtor.openPage is empty.
                if (PlayerData.signResp.reward != null && HomeCtor.openPage == string.Empty)
                {
                    NGUITools.SetActive(transform.parent.Find("Registry").gameObject, true);
                }
                // isTip is set before Refresh, which then reads the box data.
                PlayerData.openBoxInfoResp.isTip = true;
                Refresh();
            }, false, true);
        }

        // Only the exact string "true" turns the flag on. A zero-length tween then tints SetButton
        // yellow when it is on and white when it is off.
        bool test2 = PlayerPrefs.GetString("test2") == "true" ? true : false;
        PlayerController.test2 = test2;
        TweenColor.Begin(SetButton, 0f, (test2 ? Color.yellow : Color.white));

        Toast.Loading();
    }

    //奖励弹出框
    void flashHandle()
    {
        // Loads the reward popup prefab, parents it under "UI Root" at zero position and unit
        // scale, and destroys it when its Mask is tapped; hasReward is cleared so the popup is not
        // raised again.
        GameObject obj = Resources.Load("Prefabs/Toast/Reward") as GameObject;
        GameObject RewardToast = GameObject.Instantiate(obj) as GameObject;
        RewardToast.transform.parent = GameObject.Find("UI Root").transform;
        RewardToast.transform.localPosition = Vector3.zero;
        RewardToast.transform.localScale = Vector3.one;
        RewardToast.SetActive(true);
        UIEventListener.Get(RewardToast.transform.Find("Mask").gameObject).onClick = delegate(GameObject go)
        {
            Destroy(RewardToast);
        };
        PlayerData.loginInfo.hasReward = false;
    }

    void OnEnable()
    {
        // Order matters: the intro animation starts, Refresh then plays the menu animation, and
        // Guide then adds its tutorial step on top.
        MainPageAnimation._this.PlayMainHall(true);
        Refresh();
        Guide();
    }

    void Guide()
    {
        // guideIsRun becomes true at step 6, so every later enable skips guide setup.
        if (PlayerData.guideIsRun)
        {
            return;
        }
        if (go == null)
        {
            go = new GameObject();
        }
        // Each step from 2 to 7 logs its analytics event, except step 7, and adds one guide
        // component; any other step adds nothing.
        if (PlayerData.getGuideResp.step == 2)
        {
            Umeng.Analytics.Event("newplayer04");
            go.AddComponent<OpenBoxGuide>();
        }
        else if (PlayerData.getGuideResp.step == 3)
        {
            Umeng.Analytics.Event("newplayer05");
            go.AddComponent<TeamGuideAction>();
        }
        else if (PlayerData.getGuideResp.step == 4)
        {
            Umeng.Analytics.Event("newplayer06");
            go.AddComponent<FirstMapGuide>();
        }
        else if (PlayerData.getGuideResp.step == 5)
        {
            Umeng.Analytics.Event("newplayer09");
            go.AddComponent<PlayerUpGuide>();
        }
        else if (PlayerData.getGuideResp.step == 6)
        {
            Umeng.Analytics.Event("newplayer11");
            PlayerData.guideIsRun = true;
            go.AddComponent<TaskGuideAction>();
        }
        else if (PlayerData.getGuideResp.step == 7)
        {
            go.AddComponent<TaskGuideAction2>();
        }
    }

    void Refresh()
    {
        UILabel taskLabel = TaskButton.transform.Find("Label").GetComponent<UILabel>();
        // Counts the tasks with canReward set; the badge is hidden at zero and otherwise shows the
        // count.
        int taskNum = PlayerData.taskResp.tasks.Where(d => d.canReward == true).ToList().Count;
        
        NGUITools.SetActive(taskLabel.gameObject, taskNum > 0);
        taskLabel.text = taskNum + "";

        UILabel tacticalLabel = Tactical.transform.Find("Label").GetComponent<UILabel>();
        int tacticalNum = PlayerData.roleInfo.tacticalPoint;
        NGUITools.SetActive(tacticalLabel.gameObject, tacticalNum > 0);
        tacticalLabel.text = tacticalNum + "";
        #region 任务数量

        RefreshTask();

        #endregion
        #region 体力倒计时

        EnergyTimeReq req = new EnergyTimeReq();
        req.name = "energyTime";
        NoticeReq notice = new NoticeReq();
        notice.name = "notice";
        // Notice and energyTime go in one request, and the flag passed here differs from the other
        // calls in this class. The callback hides Notice when the notice list is empty; the `if
        // (Notice)` check skips it when it is null or destroyed.
        NetWorkBase.NetWorkFunc.Req(new List<object>() { notice, req }, (data) =>
        {
            Debug.Log("刷新信息");
            if (Notice)
            {
                Notice.gameObject.SetActive(!(PlayerData.notices.notices.Count == 0));
            }
        }, true, true);
        #endregion
        #region 消息数量
        UILabel MailLabel = MailButton.transform.Find("Label").GetComponent<UILabel>();
        // The mail badge uses getNewMsg and, like the task badge, is hidden at zero.
        int num = PlayerData.getNewMsg();
        NGUITools.SetActive(MailLabel.gameObject, num > 0);
        MailLabel.text = num + "";
        #endregion
        #region 神秘宝箱提示
        if (PlayerData.openBoxInfoResp != null)
        {
            // The tip shows when either of the first two box slots has a nonzero num and a time of
            // zero or less, e.g. num 1 with time 0 shows it, while num 0 hides it whatever the
            // time. The list must hold at least two entries.
            OpenBoxData data = PlayerData.openBoxInfoResp.openBoxData[0];
            bool flag = false;
            if (data.num != 0 && data.time <= 0)
            {
                flag = true;
            }
            data = PlayerData.openBoxInfoResp.openBoxData[1];
            if (data.num != 0 && data.time <= 0)
            {
                flag = true;
            }
            GameObject tipObj = OpenBox.transform.Find("tip").gameObject;
            NGUITools.SetActive(tipObj, flag);
        }
        #endregion
        // Re-evaluates every lock label against the current role level.
        foreach (var item in _dicBottomItem)
        {
            item.Value.Refresh();
        }
        #region 成长可领取
        // The dot shows when any growth entry has isMax set.
        Growth.transform.Find("Round").gameObject.SetActive(PlayerData.roleGrowth.growth.Where(d => d.Value.isMax == true).ToList().Count > 0);
        #endregion
        #region 租界提示
        // The lease tip is shown for duration 10 and then cleared, so the next Refresh does not
        // repeat it.
        if (PlayerData.leaseTip != string.Empty)
        {
            Toast.Show(PlayerData.leaseTip, 10);
            PlayerData.leaseTip = string.Empty;
        }
        #endregion
        #region  3元购弹窗
        #region 首充3元弹窗
        // Once the tutorial step is 9999, the first-recharge popup is queued in HomeCtor's popup
        // list; clearing the flag keeps it from being queued twice.
        if (PlayerData.showRechargeNotice && PlayerData.getGuideResp.step == 9999)
        {
            HomeCtor ctl = HomeCtor._this;
            ctl._popupList.AddPop(ctl.firstRecharge.go, delegate()
            {
                ctl.firstRecharge.Show();
            });
            PlayerData.showRechargeNotice = false;
        }
        #endregion
        #endregion

        //播放按钮动态效果
        MainPageAnimation._this.openMenu.PlayAnimation();

        //显示战斗力
        fightNum.init(PlayerData.playersFormation["11"].fightPoint);
        // After a lost fight the CupWinner effect is switched on and the flag is reset, so later
        // refreshes do not turn it on again.
        if (PlayerData.isFightFail)
        {
            CupWinner.transform.Find("effect1").gameObject.SetActive(true);
            PlayerData.isFightFail = false;
        }
    }

    /// <summary>
    /// Static, so the last daily text survives re-enables and new instances; an empty value marks
    /// the first Refresh.
    /// </summary>
    static string dailyTasksOld = string.Empty;
    void RefreshTask()
    {
        Dictionary<string, TaskConf> taskConfig = PlayerData.dataConfig.Task;
        // Daily tasks are the open tasks whose config entry, looked up by tid as a string, has the
        // type "每日任务". The label reads claimable over total, e.g. 2 of 5 gives "2/5".
        List<TaskData> todayTask = PlayerData.taskResp.tasks.Where(d => taskConfig[d.tid + ""].taskType == "每日任务" && d.isOpen == true).ToList();
        string daliy = todayTask.Where(d => d.canReward == true).ToList().Count + "/" + todayTask.Count;

        _DailyTasks.text = daliy;

        GameObject DailyTaskSpr = transform.Find("Effect/每日任务特效").gameObject;
        DailyTaskSpr.SetActive(false);

        // The highlight effect shows only when the text changed since the last call and this is
        // not the first call; e.g. "1/5" to "2/5" shows it, while the first "1/5" is only
        // recorded.
        if (dailyTasksOld != _DailyTasks.text)
        {
            if (dailyTasksOld != string.Empty)
            {
                DailyTaskSpr.SetActive(true);
            }
            dailyTasksOld = _DailyTasks.text;
        }

        GameObject DailyNewSpr = transform.Find("Effect/每日任务特效New").gameObject;
        // The "new" effect needs at least one daily task and level 10 or more; the "开启" effect
        // shows only below level 10.
        DailyNewSpr.SetActive(todayTask.Count > 0 && PlayerData.roleInfo.level >= 10);
        transform.Find("Effect/开启").gameObject.SetActive(PlayerData.roleInfo.level < 10);
    }

    /// <summary>
    /// On press, swaps the sprite, tweens it to 133 by 109 over 0.05 s and fades Act to 0.2 alpha.
    /// On release it restores 130 by 100 and full alpha.
    /// </summary>
    public void ShowAct(GameObject go, bool state)
    {
        UISprite spr = go.transform.GetComponent<UISprite>();
        GameObject picT = go.transform.Find("Act").gameObject;
        if (state)
        {
            spr.spriteName = "s11";
            TweenWidth.Begin(spr, 0.05f, 133);
            TweenHeight.Begin(spr, 0.05f, 109);
            TweenAlpha.Begin(picT, 0.05f, 0.2f);
        }
        else
        {
            spr.spriteName = "s10";
            TweenWidth.Begin(spr, 0.05f, 130);
            TweenHeight.Begin(spr, 0.05f, 100);
            TweenAlpha.Begin(picT, 0.05f, 1f);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }
}

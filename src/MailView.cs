/*
 * Shows the player's mailbox as five tabs: system, cup, rank, friend and star-alliance mail, read
 * from the lists in PlayerData.mails. The tab index is kept in type. showPage clears the "new"
 * flags of that tab and reports them read to the server, then rebuilds one row per mail from the
 * _ItemModel template: text from getInfo, buttons from getButtonTxt, icons from showReward. Rows
 * are named "item" plus their list index. The click handlers parse that index back to find their
 * MailData. Actions that remove a mail call showPage again, so row names and list indices stay in
 * step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MailView : MonoBehaviour
{
    /// <summary>
    /// Parent of the generated mail rows; setCollider and the click handlers expect every child to
    /// be a row built by showPage.
    /// </summary>
    public Transform UIGrid;
    /// <summary>
    /// Row template cloned once per mail; it needs info, time, New, Award and btnL/btnR children,
    /// each button with a Tpow label.
    /// </summary>
    public GameObject _ItemModel;
    private UIScrollView ScrollView;

    /// <summary>
    /// Sprite of the tab button currently highlighted, so showPage can restore it when another tab
    /// is chosen.
    /// </summary>
    private UISprite curBtn;
    /// <summary>
    /// Current tab index, 0 to 4 in the order systems, cups, ranks, friends, stars; getInfo,
    /// getButtonTxt and both click handlers read it rather than taking the tab as a parameter.
    /// </summary>
    private int type;

    /// <summary>
    /// Static, so the friend id set by fightHandle stays readable after this view is switched away.
    /// </summary>
    public static MailTemp mailTemp;

    /// <summary>
    /// Reward popup shown by getReward once a claim succeeds.
    /// </summary>
    private StarPopRewardView _PopRewardView;

    void Awake()
    {
        // GameObject.Find searches the whole scene, so only one active object may be named "Scroll
        // View".
        this.ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        this._PopRewardView = transform.FindChild("PopReward").GetComponent<StarPopRewardView>();

        // 选择卡片
        #region btn
        GameObject btn0 = transform.FindChild("dynamic/Buttons/btn0").gameObject;
        // Each of the five tab buttons opens the page with the same index as its name, btn0 to
        // btn4.
        UIEventListener.Get(btn0).onClick = delegate(GameObject go)
        {
            this.showPage(0);
        };
        GameObject btn1 = transform.FindChild("dynamic/Buttons/btn1").gameObject;
        UIEventListener.Get(btn1).onClick = delegate(GameObject go)
        {
            this.showPage(1);
        };
        GameObject btn2 = transform.FindChild("dynamic/Buttons/btn2").gameObject;
        UIEventListener.Get(btn2).onClick = delegate(GameObject go)
        {
            this.showPage(2);
        };
        GameObject btn3 = transform.FindChild("dynamic/Buttons/btn3").gameObject;
        UIEventListener.Get(btn3).onClick = delegate(GameObject go)
        {
            this.showPage(3);
        };
        GameObject btn4 = transform.FindChild("dynamic/Buttons/btn4").gameObject;
        UIEventListener.Get(btn4).onClick = delegate(GameObject go)
        {
            this.showPage(4);
        };
        #endregion

        // 返回按钮
        GameObject backButton = GameObject.Find("BackButton");
        // The back button leaves the mailbox for the MainHall screen.
        UIEventListener.Get(backButton).onClick = this.backHandle;
    }

    private void backHandle(GameObject b)
    {
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
    }

    // 当页面切换到邮箱页的时候，默认显示第一个有消息的页
    void OnEnable()
    {
        // Picks the first tab whose list is not null, in tab order. If all five are null, type
        // keeps its last value (0 on first use), and showPage then only shows the toast.
        if (PlayerData.mails.systems != null)
        {
            type = 0;
        }
        else if (PlayerData.mails.cups != null)
        {
            type = 1;
        }
        else if (PlayerData.mails.ranks != null)
        {
            type = 2;
        }
        else if (PlayerData.mails.friends != null)
        {
            type = 3;
        }
        else if (PlayerData.mails.stars != null)
        {
            type = 4;
        }

        // Back from a cup replay (openPage "Mail", set by lookCupFight) the cup tab (1) is shown.
        if (HomeCtor.openPage == "Mail")
        {
            HomeCtor.openPage = string.Empty;
            this.type = 1;
        }

        // The page is shown before the badges are set, so the shown tab has already had its flags
        // cleared and its badge comes out hidden.
        this.showPage(type);

        NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn0/new").gameObject, this.getIsNew(0));
        NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn1/new").gameObject, this.getIsNew(1));
        NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn2/new").gameObject, this.getIsNew(2));
        NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn3/new").gameObject, this.getIsNew(3));
        NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn4/new").gameObject, this.getIsNew(4));
    }

    // 设置当前消息类型邮件为已经读取状态
    private void setRead(int t)
    {
        // An index outside 0 to 4 leaves this empty list, so nothing is marked and no request is
        // sent.
        List<MailData> list = new List<MailData>();

        switch (t)
        {
            case 0: list = PlayerData.mails.systems; break;
            case 1: list = PlayerData.mails.cups; break;
            case 2: list = PlayerData.mails.ranks; break;
            case 3: list = PlayerData.mails.friends; break;
            case 4: list = PlayerData.mails.stars; break;
        }

        // The server is told only when at least one mail in the tab was still new, so reopening a
        // read tab sends no request.
        bool isUpload = false;
        foreach (MailData item in list)
        {
            if (item.isNew) isUpload = true;
            item.isNew = false;
        }

        if (isUpload)
        {
            MailReadReq req = new MailReadReq();
            req.name = "mailRead";
            // Server tab numbering starts at 1, so tab 0 (system) goes out as type 1 and tab 4 as
            // type 5.
            req.type = t + 1;

            List<object> requests = new List<object>();
            requests.Add(req);

            NetWorkBase.NetWorkFunc.Req(requests, (Response data) => { },true,true);

            // Hides the tab's badge right away, without waiting for the empty response handler.
            NGUITools.SetActive(this.transform.FindChild("dynamic/Buttons/btn" + t + "/new").gameObject, false);
        }
    }

    // 显示邮箱消息
    private void showPage(int p)
    {
        // A null list stops here with a toast, leaving type, the highlighted button and the shown
        // rows unchanged. An empty, non-null list still goes on and shows an empty page.
        List<MailData> list = this.getData(p);
        if (list == null)
        {
            Toast.Show("暂时没有此类消息!");
            return;
        }

        // Clears the flags before type is updated; setRead takes the tab as a parameter, so the
        // order does not matter to it.
        this.setRead(p);

        this.type = p;

        // Restores the old highlighted button to the narrow 132-wide sprite and marks the new one
        // with the 144-wide sprite.
        GameObject btn = this.transform.FindChild("dynamic/Buttons/btn" + p).gameObject;
        if (this.curBtn)
        {
            this.curBtn.spriteName = "phb25";
            this.curBtn.width = 132;
        }
        this.curBtn = btn.GetComponent<UISprite>();
        this.curBtn.spriteName = "phb24";
        this.curBtn.width = 144;

        // Clears the same isNew flags again through getData; after setRead nothing is left to
        // change.
        this.setNew(p);

        this.ScrollView.ResetPosition();

        // Old rows are cleared before new ones are added, so the itemN names are used only once in
        // the grid.
        ExtString.clear(this.UIGrid);

        // The names are swapped in use: x is always 555 and y = 210 - 170 * count, so rows stack
        // downward from y 210 (row 0), 40 (row 1), -130 (row 2), and so on.
        int spaceX = -170;
        int offsetY = 555;
        int spaceY = 210;

        //item 坐标
        int count = 0;
        foreach (MailData md in list)
        {
            int itemX = offsetY;
            int itemY = spaceY + spaceX * count;

            //item填充
            GameObject item = Instantiate(this._ItemModel) as GameObject;
            item.transform.parent = this.UIGrid;
            item.transform.localPosition = new Vector3(itemX, itemY, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            // The name keeps the list index; leftHandle and rightHandle cut off the four letters
            // of "item" to read it back, so "item3" maps to the fourth mail.
            item.name = "item" + count;
            count++;

            //邮件主体
            UILabel info = item.transform.FindChild("info").GetComponent<UILabel>();

            //左右按钮
            GameObject btnL = item.transform.FindChild("btnL").gameObject;
            UILabel txtL = btnL.transform.FindChild("Tpow").GetComponent<UILabel>();
            GameObject btnR = item.transform.FindChild("btnR").gameObject;
            UILabel txtR = btnR.transform.FindChild("Tpow").GetComponent<UILabel>();

            //是否有new图标
            GameObject isNew = item.transform.FindChild("New").gameObject;

            //时间
            UILabel time = item.transform.FindChild("time").GetComponent<UILabel>();

            // getInfo and getButtonTxt read this.type, which was set to p above, so the text
            // matches the tab being built.
            info.text = this.getInfo(md);

            // The first label goes on the right button and the second, if any, on the left; claim
            // labels get the "rwl3" sprite and all others "xx1".
            List<string> bts = this.getButtonTxt(md);
            if (bts.Count > 0)
            {
                NGUITools.SetActive(btnR, true);
                txtR.text = bts[0];
                if (bts[0] == "领取" || bts[0] == "领取奖励") btnR.GetComponent<UISprite>().spriteName = "rwl3";
                else btnR.GetComponent<UISprite>().spriteName = "xx1";
                UIEventListener.Get(btnR).onClick = this.rightHandle;
            }
            if (bts.Count > 1)
            {
                NGUITools.SetActive(btnL, true);
                txtL.text = bts[1];
                // The left button's sprite is chosen from the first label, as for the right
                // button; the friend request's agree/reject pair gives "xx1" for both.
                if (bts[0] == "领取" || bts[0] == "领取奖励") btnL.GetComponent<UISprite>().spriteName = "rwl3";
                else btnL.GetComponent<UISprite>().spriteName = "xx1";
                UIEventListener.Get(btnL).onClick = this.leftHandle;
            }

            NGUITools.SetActive(isNew, md.isNew);

            time.text = md.time;

            //奖励
            GameObject award = item.transform.FindChild("Award").gameObject;
            // A row with no reward hides its whole Award panel; otherwise showReward fills it.
            if (md.reward != null)
            {
                this.showReward(md.reward, award);
            }
            else
            {
                NGUITools.SetActive(award, false);
            }
        }
    }
    // 展示奖励
    private void showReward(Reward reward, GameObject go)
    {
        // Slots award1, award2 and on are filled in a fixed order: money, rmb, starMoney,
        // rankSocre, then items, equips, playerCards and players. For example, money plus one item
        // fills award1 with sprite "1001" and award2 with that item's resID.
        int i = 1;

        if (reward.money > 0)
        {
            GameObject award = go.transform.FindChild("award" + i).gameObject;
            NGUITools.SetActive(award, true);

            UISprite uisprite = award.gameObject.GetComponent<UISprite>();
            uisprite.spriteName = "1001";

            ++i;
        }

        if (reward.rmb > 0)
        {
            GameObject award = go.transform.FindChild("award" + i).gameObject;
            NGUITools.SetActive(award, true);

            UISprite uisprite = award.gameObject.GetComponent<UISprite>();
            uisprite.spriteName = "1003";

            ++i;
        }

        if (reward.starMoney > 0)
        {
            GameObject award = go.transform.FindChild("award" + i).gameObject;
            NGUITools.SetActive(award, true);

            UISprite uisprite = award.gameObject.GetComponent<UISprite>();
            uisprite.spriteName = "星源";

            ++i;
        }

        if (reward.rankSocre > 0)
        {
            GameObject award = go.transform.FindChild("award" + i).gameObject;
            NGUITools.SetActive(award, true);

            UISprite uisprite = award.gameObject.GetComponent<UISprite>();
            uisprite.spriteName = "勋章";

            ++i;
        }

        if (reward.items != null)
        {
            foreach (Item item in reward.items)
            {
                // The tid must be a key of the config dictionary; a missing key throws. The
                // template must also hold as many awardN slots as there are rewards, or FindChild
                // returns null and .gameObject throws.
                ItemConf ic = PlayerData.dataConfig.Items[item.tid.ToString()];

                GameObject award = go.transform.FindChild("award" + i).gameObject;
                NGUITools.SetActive(award, true);

                UISprite uisprite = award.gameObject.GetComponent<UISprite>();
                uisprite.spriteName = ic.resID;

                ++i;
            }
        }

        if (reward.equips != null)
        {
            foreach (Equip equip in reward.equips)
            {
                EquipConf ec = PlayerData.dataConfig.Equips[equip.tid.ToString()];

                GameObject award = go.transform.FindChild("award" + i).gameObject;
                NGUITools.SetActive(award, true);

                UISprite uisprite = award.gameObject.GetComponent<UISprite>();
                uisprite.spriteName = ec.resID;

                ++i;
            }
        }

        if (reward.playerCards != null)
        {
            foreach (CardPlayer cp in reward.playerCards)
            {
                PlayerConf pc = PlayerData.dataConfig.Players[cp.tid.ToString()];

                GameObject award = go.transform.FindChild("award" + i).gameObject;
                NGUITools.SetActive(award, true);

                UISprite uisprite = award.gameObject.GetComponent<UISprite>();
                uisprite.spriteName = pc.resID;

                ++i;
            }
        }

        if (reward.players != null)
        {
            foreach (Players p in reward.players)
            {
                PlayerConf pc = PlayerData.dataConfig.Players[p.tid.ToString()];

                GameObject award = go.transform.FindChild("award" + i).gameObject;
                NGUITools.SetActive(award, true);

                UISprite uisprite = award.gameObject.GetComponent<UISprite>();
                uisprite.spriteName = pc.resID;

                ++i;
            }
        }
    }

    // setNew是二次处理单个消息的已读状态
    private void setNew(int p)
    {
        // Safe on a null list, unlike setRead; only clears flags locally and sends nothing.
        List<MailData> list = this.getData(p);
        if (list == null) return;
        foreach (MailData md in list)
        {
            md.isNew = false;
        }
    }

    /// <summary>
    /// True when any mail of the tab is still flagged new; false for a null list or a tab outside 0
    /// to 4.
    /// </summary>
    private bool getIsNew(int p)
    {
        bool end = false;
        List<MailData> list = this.getData(p);
        if (list != null)
        {
            //条件
            var linq = list.Where(n => n.isNew == true);
            if (linq.Any())
            {
                end = true;
            }
        }
        return end;
    }

    // 点击进入对应联盟界面
    private void goStarHandle(MailData md)
    {
        // Starcraft and notice data are requested in one batch; the screen changes only in the
        // response callback, after both have returned.
        StarCraftReq sr = new StarCraftReq();
        sr.name = "starCraft";

        NoticeReq nr = new NoticeReq();
        nr.name = "notice";

        List<object> requests = new List<object>();
        requests.Add(sr);
        requests.Add(nr);

        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            Debug.Log("进入星球联盟");
            // Only mail types 2 and 4 set a sub-page to open; types 1 and 3 leave
            // HomeCtor.openPage as it is and just enter the StarCraft screen.
            switch (md.type)
            {
                case 1:
                    break;

                case 2:
                    HomeCtor.openPage = "StarCraftRank";
                    break;

                case 3:
                    break;

                case 4:
                    HomeCtor.openPage = "StarCraftScience";
                    break;
            }

            Tools.UISwitch(this.gameObject, "StarCraft", "Main");

        },false,true);
    }

    // 马上反击，点击直接进入好友界面
    private void fightHandle(MailData md)
    {
        // friendResp is replaced before the friend and lookFriend requests, which target the
        // sender id fid rather than the mail id.
        PlayerData.friendResp = new FriendResp();
        FriendReq req = new FriendReq();
        req.name = "friend";

        LookFriendReq lfr = new LookFriendReq();
        lfr.name = "lookFriend";
        lfr.id = md.fid;

        // The same fid is kept in the static mailTemp while the Friends screen opens.
        mailTemp = new MailTemp();
        mailTemp.fid = md.fid;

        List<object> requests = new List<object>();
        requests.Add(req);
        requests.Add(lfr);

        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            HomeCtor.openPage = "Friends";
            Tools.UISwitch(this.gameObject, "Friends", "Main");

        },false,true);
    }

    // 同意或者拒绝好友邀请
    private void friendHandle(MailData md, bool b)
    {
        // The mail id, not the friend id, is sent; the isAgree flag tells accept from reject, so
        // leftHandle passes false and rightHandle true.
        AgreeFriendReq afr = new AgreeFriendReq();
        afr.name = "agreeFriend";
        afr.id = md.id;      // 这里传的消息id
        afr.isAgree = b;     // true表示同意，false表示拒绝

        List<object> requests = new List<object>();
        requests.Add(afr);


        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            // 后台处理完好友请求后会删除这条消息，这里同步从本地删除
            PlayerData.mails.friends.Remove(md);
            // Rebuilding after the removal renumbers the rows to match the shortened list; if it
            // becomes empty the page shows no rows, since only a null list gives the toast.
            this.showPage(type);

        },false,true);
    }

    // 查看回放赛
    private void lookCupFight(MailData md)
    {
        // These temp values and autoFlag are set before the request goes out, so the Fight scene
        // finds them once it loads.
        PlayerData.tempData.module = 12;
        PlayerData.tempData.matchNum = "11";

        PlayerData.autoFlag = true;
        AutoFightReq lfr = new AutoFightReq();
        lfr.name = "autoFight";
        lfr.module = 1;
        lfr.fightId = md.fightId;

        List<object> requests = new List<object>();
        requests.Add(lfr);

        // openPage is set only on success; without it OnEnable would open the first non-null tab
        // instead of the cup tab on return.
        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            HomeCtor.openPage = "Mail";
            Application.LoadLevel("Fight");

        },false,true);
    }

    // 领取奖励，删消息（不用做消息类型区分）
    private void getReward(MailData md)
    {
        // With a full bag the dialog is shown and no claim request is sent, so the mail stays in
        // the list.
        if(Limit.BagFull())
        {
            DialogLimit.Show(gameObject, (bool v) => {});
            return;
        }
        MailRewardReq mr = new MailRewardReq();
        mr.name = "mailReward";
        mr.id = md.id;

        List<object> requests = new List<object>();
        requests.Add(mr);

        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            // Row and button colliders are turned off so the list cannot be clicked while the
            // reward popup is open.
            this.setCollider(false);
            this._PopRewardView.type = 2;
            NGUITools.SetActive(this._PopRewardView.gameObject, true);

            // The mail is removed from the tab current when the response arrives; if the player
            // has switched tabs since, Remove finds nothing and that tab is just rebuilt.
            this.getData(type).Remove(md);
            this.showPage(type);
            
        },false,true);
    }

    // 设置碰撞体状态
    public void setCollider(bool flag)
    {
        // Every child of UIGrid must carry a BoxCollider and btnL/btnR children with their own
        // BoxCollider, or GetComponent returns null and the assignment throws.
        foreach (Transform tcg in this.UIGrid)
        {
            tcg.GetComponent<BoxCollider>().enabled = flag;
            tcg.FindChild("btnL").GetComponent<BoxCollider>().enabled = flag;
            tcg.FindChild("btnR").GetComponent<BoxCollider>().enabled = flag;
        }
    }

    public void goRank(MailData md)
    {
        // Requests rank data and opens the Rank screen only once the response comes back; the mail
        // itself is not sent.
        RankReq rr = new RankReq();
        rr.name = "rank";

        List<object> requests = new List<object>();
        requests.Add(rr);


        NetWorkBase.NetWorkFunc.Req(requests, (Response data) =>
        {
            Tools.UISwitch(this.gameObject, "Rank", "Main");

        },false,true);
    }

    private void leftHandle(GameObject b)
    {
        // The button's parent is the row, so its name "itemN" gives the index into the current
        // tab's list.
        int pos = int.Parse(b.transform.parent.name.Substring(4));
        MailData md = this.getData(type)[pos];

        // Only a friend request (tab 3, mail type 1) has a left button; it rejects the request.
        switch (type)
        {
            case 3:
                switch (md.type)
                {
                    case 1:
                        this.friendHandle(md, false);
                        break;
                }
                break;
        }
    }

    // 点击按钮的逻辑（注意区分各种类型消息）
    private void rightHandle(GameObject b)
    {
        // Same row-index lookup as leftHandle; the index is valid only while the rows match the
        // current list.
        int pos = int.Parse(b.transform.parent.name.Substring(4));
        MailData md = this.getData(type)[pos];

        // The cases follow getButtonTxt: each mail type with a right-button label has an action
        // here. Friend types 2 and 3 show no button, and system mail type 1 shows none either.
        switch (type)
        {
            case 0:
                switch (md.type)
                {
                    case 2: this.getReward(md); break;              // 活动通知（活动奖励）
                    case 3: this.getReward(md); break;
                }
                break;

            case 1:
                switch (md.type)
                {
                    case 1: this.lookCupFight(md); break;           // 查看比赛
                    case 2: this.lookCupFight(md); break;           // 比赛回放
                    case 3: this.getReward(md); break;              // 领取奖励
                    case 4: this.getReward(md); break;              // 领取奖励
                    case 5: this.getReward(md); break;              // 领取奖励
                    case 6: this.getReward(md); break;              // 领取奖励
                    case 7: this.getReward(md); break;              // 领取奖励
                    case 8: this.getReward(md); break;              // 领取奖励
                }
                break;

            case 2:
                switch (md.type)
                {
                    case 1: 
                    case 2: 
                    case 3: this.goRank(md); break;                   // 去排位赛界面
                }
                break;

            case 3:
                switch (md.type)
                {
                    case 1: this.friendHandle(md, true); break;     // 点击同意请求
                    case 2: 
                    case 3: break;
                    case 4: this.fightHandle(md); break;            // 来点切磋（进入好友界面）
                    case 5: this.fightHandle(md); break;            // 切磋定乾坤（进入好友界面）
                }
                break;

            case 4:
                switch (md.type)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4: this.goStarHandle(md); break;            // 联盟消息
                }
                break;
        }
    }

    //获得消息主体
    private string getInfo(MailData md)
    {
        // Unknown tab or mail type leaves the text empty.
        string info = string.Empty;

        switch (type)
        {
            case 0:
                switch (md.type)
                {
                    // [00d232] ... [-] is NGUI colour markup: the value in between is drawn green,
                    // then the previous colour returns.
                    case 1: info = "你成功充值[00d232]" + md.param1 + "[-]元，获得[00d232]" + md.param2 + "[-]个宝石。"; break;
                    case 2: info = "成功参加[00d232]" + md.param1 + "[-]活动，获得活动奖励。"; break;
                    case 3: info = md.param1; break;
                }
                break;

            case 1:
                switch (md.type)
                {
                    case 1: info = "参加[00d232]" + md.param1 + "[-]，被[00d232]" + md.param2 + "[-]淘汰，无缘决赛阶段比赛。"; break;
                    case 2: info = "参加[00d232]" + md.param1 + "[-]，在决赛阶段被[00d232]" + md.param2 + "[-]淘汰，止步[00d232]" + md.param3 + "[-]强"; break;
                    case 3: info = "参加[00d232]" + md.param1 + "[-]，获得了[00d232]" + md.param2 + "[-]强的好名次，获得以下奖励"; break;
                    case 4: info = "成功夺取了[00d232]" + md.param1 + "[-]的冠军，成为无上王者，并获得以下奖励"; break;
                    case 5: info = "成功夺取了[00d232]" + md.param1 + "[-]的最佳射手，获得以下奖励"; break;
                    // param1 and param4 must be numeric strings for the league level lookup;
                    // int.Parse throws FormatException otherwise.
                    case 6: info = "上个赛季的[00d232]" + PlayerData.leagueDataResp.getLevelTxt(int.Parse(md.param1)) + "[-]联赛中，获得积分[00d232]" + md.param2 + "[-]，排名[00d232]" + md.param3 + "[-]位，获得以下奖励"; break;
                    case 7: info = "上个赛季的[00d232]" + PlayerData.leagueDataResp.getLevelTxt(int.Parse(md.param1)) + "[-]联赛中，获得积分[00d232]" + md.param2 + "[-]，排名[00d232]" + md.param3 + "[-]位，晋升到[00d232]" + PlayerData.leagueDataResp.getLevelTxt(int.Parse(md.param4)) + "[-]联赛，获得以下奖励"; break;
                    case 8: info = "上个赛季的[00d232]" + PlayerData.leagueDataResp.getLevelTxt(int.Parse(md.param1)) + "[-]联赛中，获得积分[00d232]" + md.param2 + "[-]，排名[00d232]" + md.param3 + "[-]位，降级到[00d232]" + PlayerData.leagueDataResp.getLevelTxt(int.Parse(md.param4)) + "[-]联赛，获得以下奖励"; break;
                }
                break;

            case 2:
                switch (md.type)
                {
                    case 1: info = "被[00d232]" + md.param1 + "[-]击败，排名掉落到[00d232]" + md.param2 + "[-]位。"; break;
                    case 2: info = "排名保持在[00d232]" + md.param1 + "[-]位，获得了丰富的奖励，赶快去领奖吧!"; break;
                    case 3: info = "你的球员[00d232]" + md.param1 + "[-]在排位赛的[00d232]" + md.param2 + "[-]榜中获得了第[00d232]" + md.param3 + "[-]名，赶快去领取丰厚的奖励吧!"; break;
                }
                break;

            case 3:
                switch (md.type)
                {
                    case 1: info = "[00d232]" + md.param1 + "[-]申请加为你的好友，要同意吗？"; break;
                    case 2: info = "[00d232]" + md.param1 + "[-]无情的解除了和你的好友关系。"; break;
                    case 3: info = "[00d232]" + md.param1 + "[-]同意了你的好友申请，你们正式成为好友。"; break;
                    case 4: info = "[00d232]" + md.param1 + "[-]在好友切磋中教训了你一顿，需要回击吗？"; break;
                    case 5: info = "[00d232]" + md.param1 + "[-]在好友切磋中被你打得落花流水，需要再痛打一下落水狗吗？"; break;
                }
                break;

            case 4:
                switch (md.type)
                {
                    case 1: info = "[00d232]" + md.param1 + "[-]攻击了你的联盟，抢走了你的[00d232]" + md.param2 + "[-]星源和[00d232]" + md.param3 + "[-]勋章。"; break;
                    case 2: info = "恭喜你联盟排名为[00d232]" + md.param1 + "[-]位，赶快去领取奖励吧。"; break;
                    case 3: info = "仓库装不下了，赶快去领取资源吧。"; break;
                    case 4: info = "[00d232]" + md.param1 + "[-]升级完毕，赶快去查看吧。"; break;
                }
                break;
        }

        return info;
    }

    //获得按钮文字，是单个按钮右侧字样，还是完整的字样
    private List<string> getButtonTxt(MailData md)
    {
        // Returns zero, one or two labels; the count decides which of btnR and btnL showPage turns
        // on.
        List<string> btnTxts = new List<string>();

        switch (type)
        {
            case 0:
                switch (md.type)
                {
                    case 1: break;
                    case 2: btnTxts.Add("领取"); break;
                    case 3: btnTxts.Add("领取"); break;
                }
                break;

            case 1:
                switch (md.type)
                {
                    case 1: btnTxts.Add("查看比赛"); break;
                    case 2: btnTxts.Add("比赛回放"); break;
                    case 3: btnTxts.Add("领取奖励"); break;
                    case 4: btnTxts.Add("领取奖励"); break;
                    case 5: btnTxts.Add("领取奖励"); break;
                    case 6: btnTxts.Add("领取奖励"); break;
                    case 7: btnTxts.Add("领取奖励"); break;
                    case 8: btnTxts.Add("领取奖励"); break;
                }
                break;

            case 2:
                switch (md.type)
                {
                    case 1: btnTxts.Add("马上反击"); break;
                    case 2: btnTxts.Add("去领奖"); break;
                    case 3: btnTxts.Add("去领奖"); break;
                }
                break;

            case 3:
                switch (md.type)
                {
                    // The order matters: "同意" lands on the right button, which rightHandle treats
                    // as accept, and "拒绝" on the left, which leftHandle treats as reject.
                    case 1:
                        btnTxts.Add("同意");
                        btnTxts.Add("拒绝");
                        break;
                    case 2: break;
                    case 3: break;
                    case 4: btnTxts.Add("切磋一下"); break;
                    case 5: btnTxts.Add("切磋一下"); break;
                }
                break;

            case 4:
                switch (md.type)
                {
                    case 1: btnTxts.Add("去查看"); break;
                    case 2: btnTxts.Add("去领奖"); break;
                    case 3: btnTxts.Add("去领取"); break;
                    case 4: btnTxts.Add("去查看"); break;
                }
                break;
        }

        return btnTxts;
    }

    private List<MailData> getData(int pos)
    {
        // Returns the live PlayerData list, so callers' changes to flags and removals act on the
        // shared mail data. A null entry gives null, and an index outside 0 to 4 gives a fresh
        // empty list.
        List<MailData> end = new List<MailData>();
        switch (pos)
        {
            case 0: end = PlayerData.mails.systems; break;
            case 1: end = PlayerData.mails.cups; break;
            case 2: end = PlayerData.mails.ranks; break;
            case 3: end = PlayerData.mails.friends; break;
            case 4: end = PlayerData.mails.stars; break;
        }
        return end;
    }

    /// <summary>
    /// Holds the friend id that fightHandle stores in the static mailTemp.
    /// </summary>
    public class MailTemp
    {
        public string fid;
    }
}

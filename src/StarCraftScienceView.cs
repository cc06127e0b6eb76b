/*
 * Shows nine alliance technologies from PlayerData.starCraftResp.sts, three per page, and works
 * out the cost, duration and effect of each locally from its id and level. Only one technology may
 * upgrade at a time. isUp is set from any entry in state 2, such an entry drives a countdown in
 * timeHandle once per second, and the other buttons show the cooldown sprite. levelHandle checks
 * that rule, the level cap, the seventh entry's level and star money before sending starLevel;
 * timeHandle sends starGetST when the countdown ends, and both redraw the current page on reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarCraftScienceView : MonoBehaviour {

    public StarCraftView _StarCraftView;
    private bool isUp;

    private int pageNum;

    /// <summary>
    /// Names by list position, also used as icon sprite names; names and levelMax hold nine
    /// entries, one per technology.
    /// </summary>
    private List<string> names = new List<string>() { "联盟攻击力", "联盟防御力", "联盟侦查力", "仓库规模", "生产产量", "生产频率", "科技实验室", "星际雷达", "防御系统" };

    /// <summary>
    /// Level caps. showPage indexes them by data.id - 1 and levelHandle by list position, and the
    /// two read the same cap when the entry at position k has id k + 1.
    /// </summary>
    private List<int> levelMax = new List<int>() { 30, 30, 30, 15,10,15,15,10,15 };

    private UISprite curBtn;

    private StData upSt;

    void Awake()
    {
        GameObject btn1 = transform.FindChild("leftBtn/Btn1").gameObject;
        UIEventListener.Get(btn1).onClick = (go) =>
        {
            showPage(0);
        };

        GameObject btn2 = transform.FindChild("leftBtn/Btn2").gameObject;
        UIEventListener.Get(btn2).onClick = (go) =>
        {
            showPage(1);
        };

        GameObject btn3 = transform.FindChild("leftBtn/Btn3").gameObject;
        UIEventListener.Get(btn3).onClick = (go) =>
        {
            showPage(2);
        };
    }

    void OnEnable()
    {
        GameObject back = GameObject.Find("back");
        UIEventListener.Get(back).onClick = backHandle;
        isUp = false;
        pageNum = 0;
        setIsUp();
        showPage(pageNum);
        curBtn = transform.FindChild("leftBtn/Btn1").gameObject.GetComponent<UISprite>();
    }

    void setIsUp()
    {
        isUp = false;
        List<StData> temp = PlayerData.starCraftResp.sts;
        for (int i = 0; i < temp.Count; i++)
        {
            StData data = temp[i];
            if (data.state == 2)
            {
                isUp = true;
            }
        }
    }
    void showPage(int p)
    {
        // The previous page button gets the normal sprite back and the chosen one gets the
        // selected sprite; on the first enable curBtn is still null, so that reset is skipped.
        GameObject mc = transform.FindChild("leftBtn/Btn" + (p + 1)).gameObject;
        UISprite mcSprite = mc.GetComponent<UISprite>();
        if (curBtn)
        {
            curBtn.spriteName = "phb25";
        }

        curBtn = mc.GetComponent<UISprite>();
        mcSprite.spriteName = "phb24";

        pageNum = p;
        // Page p reads entries 3p to 3p + 2, e.g. page 1 shows sts[3], sts[4] and sts[5], so page
        // 2 needs nine entries.
        int num = pageNum * 3;
        List<StData> temp = PlayerData.starCraftResp.sts;

        //初始化是否升级
        for (int i = 0; i < 3; i++)
        {
            StData data = temp[i+num];
            // This only ever sets isUp, so the value from setIsUp survives page changes.
            if (data.state == 2)
            {
                isUp = true;
            }
            
        }

        for (int i = 0; i < 3; i++) {
            StData data = temp[i + num];

            Transform node = transform.FindChild("rightContent/ScienceItem" + (i + 1));
            GameObject node_levelBtn = node.FindChild("levelBtn").gameObject;
            UILabel node_nameTxt = node.FindChild("nameTxt").gameObject.GetComponent<UILabel>();
            UILabel node_levelTxt = node.FindChild("levelTxt").gameObject.GetComponent<UILabel>();
            UILabel node_infoTxt = node.FindChild("infoTxt").gameObject.GetComponent<UILabel>();
            UILabel node_timeTxt = node.FindChild("timeTxt").gameObject.GetComponent<UILabel>();
            UILabel node_moneyTxt = node.FindChild("moneyTxt").gameObject.GetComponent<UILabel>();
            UISprite node_mc = node.FindChild("mc").gameObject.GetComponent<UISprite>();
            node_nameTxt.text = names[i + num];
            node_mc.spriteName = names[i + num];

            node_levelTxt.text = "LV."+data.level;
            node_infoTxt.text = getInfo(data);
            UIEventListener.Get(node_levelBtn).onClick = levelHandle;

            UISprite node_levelBtnSprite = node.FindChild("levelBtn").gameObject.GetComponent<UISprite>();
            // A state-2 entry restarts the one-second timer on itself and shows its remaining
            // time. While another entry is upgrading, the button shows the cooldown sprite with no
            // cost; otherwise the cost and duration of the next level are shown.
            if (data.state == 2)
            {
                node_levelBtnSprite.spriteName = "升级中";
                upSt = data;
                CancelInvoke("timeHandle");
                InvokeRepeating("timeHandle", 1, 1);
                node_timeTxt.text = "剩余：" + formatTime(data.time);
                node_moneyTxt.text = "消耗星元:" + getSpendMoney(data);
            }
            else if (isUp)
            {
                node_levelBtnSprite.spriteName = "星际联盟联盟升级按钮冷却";
                node_timeTxt.text = string.Empty;
                node_moneyTxt.text = string.Empty;
            }
            else
            {
                node_timeTxt.text = "耗时：" + formatTime(getSpendTime(data));
                node_moneyTxt.text = "消耗星元:" + getSpendMoney(data);
                node_levelBtnSprite.spriteName = "升级";
            }

            // At the cap the cooldown sprite replaces whichever sprite was chosen above.
            if(data.level >= levelMax[(data.id-1)]) {
                node_levelBtnSprite.spriteName = "星际联盟联盟升级按钮冷却";
            }
        }
    }

    void timeHandle()
    {
        // The stored remaining seconds are counted down locally; at zero the timer stops,
        // starGetST is sent for that id, and on reply isUp is recomputed and the page redrawn.
        upSt.time--;
        if (upSt.time <= 0)
        {
            CancelInvoke("timeHandle");

            StarGetSTReq req = new StarGetSTReq();
            req.name = "starGetST";
            req.id = upSt.id;

            List<object> reqs = new List<object>() { req };
            NetWorkBase.NetWorkFunc.Req(reqs, (Response data) =>
            {
                setIsUp();
                showPage(pageNum);
            }, false, true);
        }
    }

    int getSpendMoney(StData st)
    {
        int num = 0;
        int level = st.level;
        // Cost is (level² + 1) times a factor per id: 10 for ids 1 to 4, 60 for 5, 20 for 6, 7 and
        // 9, and 30 for 8. For example, id 5 at level 3 costs (9 + 1) × 60 = 600; an unknown id
        // costs 0.
        switch (st.id)
        {
            case 1:
                num = (level * level + 1) * 10;
                break;
            case 2:
                num = (level * level + 1) * 10;
                break;
            case 3:
                num = (level * level + 1) * 10;
                break;

            case 4:
                num = (level * level + 1) * 10;
                break;

            case 5:
                num = (level * level + 1) * 60;
                break;

            case 6:
                num = (level * level + 1) * 20;
                break;

            case 7:
                num = (level * level + 1) * 20;
                break;

            case 8:
                num = (level * level + 1) * 30;
                break;

            case 9:
                num = (level * level + 1) * 20;
                break;
        }
        return num;
    }

    string formatTime(int time)
    {
        // Integer division drops the leftover seconds: 5400 gives 1 hour 30 minutes, and 59 gives
        // 0 and 0.
        int hour = Mathf.FloorToInt(time / 3600);
        int minute = Mathf.FloorToInt((time % 3600) / 60);
        return hour + "小时" + minute + "分钟";
    }

    int getSpendTime(StData st)
    {
        int time = 0;
        int level = st.level;
        // Seconds are level² times a minute count per id times 60, e.g. id 4 at level 2 takes 4 ×
        // 15 × 60 = 3600; level 0 takes 0.
        switch (st.id)
        {
            case 1:
                time = level * level * 10 * 60;
                break;
            case 2:
                time = level * level * 10 * 60;
                break;
            case 3:
                time = level * level * 10 * 60;
                break;

            case 4:
                time = level * level * 15 * 60;
                break;

            case 5:
                time = level * level * 20 * 60;
                break;

            case 6:
                time = level * level * 15 * 60;
                break;

            case 7:
                time = level * level * 15 * 60;
                break;

            case 8:
                time = level * level * 20 * 60;
                break;

            case 9:
                time = level * level * 15 * 60;
                break;
        }
        return time;
    }
    string getInfo(StData st)
    {
        string info = string.Empty;
        int level = st.level;
        // Effect values come from the current level, e.g. id 4 at level 3 gives 950 + 10 × 9 =
        // 1040; an unknown id gives an empty string.
        switch (st.id)
        {
            case 1:
                info = "球队整体攻击力提升"+level+"%";
                break;
            case 2:
                info = "球队整体防御力提升" + level + "%";
                break;
            case 3:
                info = (60 -level) + "分钟搜索其他基地一次";
                break;

            case 4:
                info = "联盟基地能够保存" + (950+10*level*level) + "星源";
                break;

            case 5:
                info = "联盟基地每次生产产生" + (10*level+100) + "星源";
                break;

            case 6:
                info = "联盟基地"+(60-2*level)+"分钟完成一次生产";
                break;

            case 7:
                info = "影响其他科技的升级限制";
                break;

            case 8:
                info = "能够同时搜索到" + (5+level) + "个其他基地";
                break;

            case 9:
                info = "保护资源的" + (15+level) + "%不可被掠夺";
                break;
        }
        return info;
    }

    int getStLevel(StData st)
    {
        int num = 0;
        // Level the seventh entry must reach: half the level for ids 1 to 3 and 6 (level 5 needs
        // 2), the level itself for 4 and 9, level minus 5 for 5 and 8, and level minus 1 for 7,
        // never below 0.
        switch (st.id)
        {
            case 1:
                num = st.level / 2;
                break;
            case 2:
                num = st.level / 2;
                break;
            case 3:
                num = st.level / 2;
                break;

            case 4:
                num = st.level;
                break;

            case 5:
                num = st.level-5;
                break;

            case 6:
                num = st.level / 2;
                break;

            case 7:
                num = st.level-1;
                break;

            case 8:
                num = st.level-5;
                break;

            case 9:
                num = st.level;
                break;
        }
        if (num < 0)
        {
            num = 0;
        }
        return num;
    }
    void levelHandle(GameObject go)
    {
        // Skips the eleven letters of ScienceItem in the row name, so ScienceItem2 gives 2, and
        // with pageNum 2 that row reads sts[2 + 6 - 1] = sts[7].
        int id = int.Parse(go.transform.parent.name.Substring(11));
        // Checks run in order and each ends with a toast: an upgrade already running, the level
        // cap, sts[6].level against getStLevel, then starMoney against getSpendMoney.
        if (isUp)
        {
            Toast.Show("同时只能升级1个科技能!");
            return;
        }

        List<StData> temp = PlayerData.starCraftResp.sts;
        int num = pageNum * 3;
        StData data = temp[id + num - 1];
        if (data.level >= levelMax[id + num - 1])
        {
            Toast.Show("科技已打最大等级！");
            return;
        }
        int level = getStLevel(data);
        if (level > temp[6].level)
        {
            Toast.Show("需要科技室" + level + "级！");
            return;
        }



        if (getSpendMoney(data) > PlayerData.starCraftResp.starMoney)
        {
            Toast.Show("星元不足！");
            return;
        }

        StarLevelReq req = new StarLevelReq();
        req.name = "starLevel";
        req.id = data.id;

        List<object> reqs = new List<object>() { req };

        // On reply the current page is redrawn and StarCraftView refreshes its money display.
        NetWorkBase.NetWorkFunc.Req(reqs, (Response resp) =>
        {
            showPage(pageNum);
            _StarCraftView.upgradeMoney();
        }, false, true);
    }

    void backHandle(GameObject go)
    {
        // The countdown is cancelled before control goes back to StarCraftView.
        CancelInvoke("timeHandle");
        _StarCraftView.upgradeBackHandle();
    }
}

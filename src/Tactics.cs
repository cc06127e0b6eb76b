/*
 * Lets the player spend tactical points on attack tactics, defence tactics and formation levels,
 * then optionally saves the changes. OnEnable copies the player's tactics and formations into the
 * working lists t_data and f_data. Every click edits only those copies and flags them isModify.
 * The remaining balance is always recomputed from the copies, as the total minus all three spent
 * sums. On leaving, backHandle sends only the flagged entries. Once the server answers, it
 * replaces PlayerData's lists with clones of the copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Tactics : MonoBehaviour
{
    private UILabel tPoint;
    private GameObject att_btn;
    private GameObject def_btn;
    private GameObject fm_btn;

    public GameObject tAtt;
    public GameObject tDef;
    public GameObject tFm;

    public GameObject tAttTitle;
    public GameObject tDefTitle;
    public GameObject tFmTitle;

    /// <summary>
    /// Working copies edited by this page. PlayerData is overwritten from them only after a save
    /// request gets its reply.
    /// </summary>
    List<Tactical> t_data;
    List<Formation> f_data;

    /// <summary>
    /// The tab, page and title currently shown. setAtt, setDef and setFm hide the previous page
    /// through these, so they must be set before the first such call.
    /// </summary>
    GameObject curBtn;
    GameObject curPage;
    GameObject curPageTitle;

    public GameObject fullFlash;

    /// <summary>
    /// Total points earned. setPoint derives the remaining balance from it.
    /// </summary>
    int totalPoint;

    UIScrollView ScrollView;
    public GameObject popGuide;

    /// <summary>
    /// Runs after Awake, which has already found info_btn and re_btn, so their handlers can be
    /// wired here.
    /// </summary>
    void OnEnable()
    {
        tPoint = GameObject.Find("tPoint").GetComponent<UILabel>();
        att_btn = GameObject.Find("att_btn");
        def_btn = GameObject.Find("def_btn");
        fm_btn = GameObject.Find("fm_btn");
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        UIEventListener.Get(att_btn).onClick = setAtt;
        UIEventListener.Get(def_btn).onClick = setDef;
        UIEventListener.Get(fm_btn).onClick = setFm;
        UIEventListener.Get(info_btn).onClick = infoGuide;
        UIEventListener.Get(re_btn).onClick = reTactics;
        t_data = new List<Tactical>();
        f_data = new List<Formation>();
        // isModify is cleared on each source entry before it is cloned, so backHandle sends only
        // edits made during this visit.
        foreach (Tactical tactical in PlayerData.roleInfo.tactical)
        {
            tactical.isModify = false;
            t_data.Add(tactical.Clone());
        }
        foreach (Formation fm in PlayerData.roleInfo.formations)
        {
            fm.isModify = false;
            f_data.Add(fm.Clone());
        }
        // Primes the current page and tab so that setAtt's hide step and swBtn's comparison have
        // valid targets.
        curPage = tAtt;
        curPageTitle = tAttTitle;
        curBtn = att_btn;
        setAtt(att_btn);
        totalPoint = PlayerData.getTotalPoint();
        setPoint();
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle;

        if (HomeCtor.openPage == "Tactics")
        {
            HomeCtor.openPage = string.Empty;
        }
    }

    /// <summary>
    /// Found in Awake under dynamic/, unlike the other buttons, which OnEnable looks up by global
    /// name.
    /// </summary>
    private GameObject info_btn;
    private GameObject re_btn;

    void Awake()
    {
        info_btn = transform.FindChild("dynamic/info_btn").gameObject;
        re_btn = transform.FindChild("dynamic/re_btn").gameObject;
    }

    /// <summary>
    /// Resets all tactics by using one item with tid 15, after a confirmation that shows how many
    /// remain. If the player owns none, it only shows a toast.
    /// </summary>
    void reTactics(GameObject b)
    {
        var items = PlayerData.roleInfo.items.Where(n => n.tid == 15);
        if (!items.Any())
        {
            Toast.Show("没有战术重置卡!");
            return;
        }

        Dialog.Show("是否确定将所有战术还原为初始状态?(剩余战术重置卡" + "[ffff00]" + items.First().num + "[-]" + ")", "确定", "退出",
            (bool value) =>
            {
                if (value)
                {
                    UseItemReq itemReq = new UseItemReq();
                    itemReq.name = "useItem";
                    itemReq.tid = 15;
                    itemReq.type = 1;
                    List<object> objs = new List<object>() { itemReq };
                    // On the reply, the working copies are rebuilt from PlayerData, discarding
                    // unsaved edits. The attack tab is then redrawn with a fresh total.
                    NetWorkBase.NetWorkFunc.Req(objs, (Response data) =>
                    {
                        t_data = new List<Tactical>();
                        f_data = new List<Formation>();
                        foreach (Tactical tactical in PlayerData.roleInfo.tactical)
                        {
                            tactical.isModify = false;
                            t_data.Add(tactical.Clone());
                        }
                        foreach (Formation fm in PlayerData.roleInfo.formations)
                        {
                            fm.isModify = false;
                            f_data.Add(fm.Clone());
                        }
                        NGUITools.SetActive(curPage, false);
                        NGUITools.SetActive(curPageTitle, false);
                        swBtn(att_btn);
                        curPage = tAtt;
                        curPageTitle = tAttTitle;
                        curBtn = att_btn;
                        setAtt(att_btn);
                        totalPoint = PlayerData.getTotalPoint();
                        setPoint();
                        if (curPage == tAtt)
                        {
                            setAtt(att_btn);
                        }
                        else if (curPage == tDef)
                        {
                            setAtt(def_btn);
                        }
                        else if (curPage == tFm)
                        {
                            setAtt(fm_btn);
                        }
                    }, false, true);
                }
            });


    }

    void infoGuide(GameObject b)
    {
        NGUITools.SetActive(popGuide, true);
    }

    /// <summary>
    /// Collects the flagged entries. If there are none the page closes at once; otherwise the
    /// player is asked whether to save.
    /// </summary>
    void backHandle(GameObject b)
    {
        List<Tactical> newTactical = new List<Tactical>();
        List<Formation> newFm = new List<Formation>();
        foreach (Tactical t in t_data)
        {
            if (t.isModify)
            {
                newTactical.Add(t);
            }
        }
        foreach (Formation f in f_data)
        {
            if (f.isModify)
            {
                newFm.Add(f);
            }
        }
        if (newTactical.Count > 0 || newFm.Count > 0)
        {
            Dialog.Show("是否需要保存战术点?", "保存", "退出", (bool value) =>
            {
                if (value)
                {
                    SkillTreeReq stReq = new SkillTreeReq();
                    stReq.name = "skillTree";
                    // Only non-empty lists are attached, so an unchanged category is left out of
                    // the request.
                    if (newTactical.Count > 0)
                    {
                        stReq.tactical = newTactical;
                    }
                    if (newFm.Count > 0)
                    {
                        stReq.formation = newFm;
                    }
                    List<object> objs = new List<object>() { stReq };
                    NetWorkBase.NetWorkFunc.Req(objs, (Response data) =>
                    {
                        // PlayerData receives clones, not the working objects, so further edits on
                        // this page cannot reach it before the next save.
                        PlayerData.roleInfo.tactical.Clear();
                        PlayerData.roleInfo.formations.Clear();
                        foreach (Tactical t in t_data)
                        {
                            PlayerData.roleInfo.tactical.Add(t.Clone());
                        }
                        foreach (Formation f in f_data)
                        {
                            PlayerData.roleInfo.formations.Add(f.Clone());
                        }
                        // The saved balance is read back from the label that setPoint last wrote.
                        PlayerData.roleInfo.tacticalPoint = Tools.getStrNum(tPoint.text);
                        PlayerData.calculateFightPoint();
                        back();
                    }, false, true);
                }
                else
                {
                    // Declining drops the working copies; the next OnEnable reloads them from
                    // PlayerData.
                    back();
                    Tools.UISwitch(this.gameObject, "MainHall", "Main");
                }
            });
        }
        else
        {
            back();
            Tools.UISwitch(this.gameObject, "MainHall", "Main");
        }

    }

    /// <summary>
    /// Restores the default layout, with the attack page and tab active, so the page opens that way
    /// next time.
    /// </summary>
    void back()
    {
        NGUITools.SetActive(tAtt, true);
        NGUITools.SetActive(tDef, false);
        NGUITools.SetActive(tFm, false);
        NGUITools.SetActive(tAttTitle, true);
        NGUITools.SetActive(tDefTitle, false);
        NGUITools.SetActive(tFmTitle, false);
        swBtn(att_btn);
        Tools.UISwitch(this.gameObject, "MainHall", "Main");
    }

    /// <summary>
    /// The tid is the button name after its four-character prefix; for example, item12 gives 12.
    /// </summary>
    void clickSkillHandler(GameObject b)
    {
        string tid = b.name.Substring(4);
        bool ClickOrNot = isSkillClick(tid);
        // Stops when no points remain, reading the balance back from tPoint's text via
        // Tools.getStrNum.
        if (Tools.getStrNum(tPoint.text) <= 0)
        {
            Toast.Show("剩余点数不足!");
            return;
        }
        if (ClickOrNot)
        {
            Tactical p = getSkillPoint(int.Parse(tid));
            // Attack tactics (tid below 100) stop at 25 points; defence tactics (tid above 100)
            // stop at 20.
            if ((p.point >= 25 && int.Parse(tid) < 100) || (p.point >= 20 && int.Parse(tid) > 100))
            {
                Toast.Show("已达最高级别！");
                return;
            }
            // getSkillPoint returns a new Tactical when the tid is missing. A zero-point entry is
            // given its tid and added to t_data, so the point is kept.
            if (p.point == 0)
            {
                p.tid = int.Parse(tid);
                t_data.Add(p);
            }
            p.point++;
            p.isModify = true;
            UILabel pointTxt = b.transform.FindChild("point").GetComponent<UILabel>();
            pointTxt.text = p.point.ToString();
            // setPoint updates the balance, and setRequire unlocks any tactic that this new point
            // qualifies.
            setPoint();
            setRequire(b);

            if ((p.point >= 25 && int.Parse(tid) < 100) || (p.point >= 20 && int.Parse(tid) > 100))
            {
                b.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz11";
            }
        }

    }

    void setRequire(GameObject b)
    {
        string pos = b.name.Substring(4);

        // Candidates are config entries whose require text contains the clicked tid as a
        // substring. Each candidate is then checked in full below.
        var TList = PlayerData.dataConfig.Tactics.Where(n => n.Value.require.IndexOf(pos) != -1);
        if (TList.Any())
        {
            var TListL = TList.ToList();
            foreach (var T in TListL)
            {
                // Only tactics in the same category as the clicked one are considered, because
                // curPage holds only that category's items.
                if (int.Parse(pos) < 100 && int.Parse(T.Value.tid) > 100)
                {
                    continue;
                }
                if (int.Parse(pos) > 100 && int.Parse(T.Value.tid) < 100)
                {
                    continue;
                }
                // require and levelLimit are parallel lists separated by semicolons. For example,
                // require 3;5 with levelLimit 10;5 needs tactic 3 at 10 points and tactic 5 at 5.
                string[] requireList = T.Value.require.Split(";");
                string[] requireValue = T.Value.levelLimit.Split(";");
                bool isOpen = true;
                for (int j = 0; j < requireList.Length; j++)
                {
                    if (getSkillPoint(int.Parse(requireList[j])).point < int.Parse(requireValue[j]))
                    {
                        isOpen = false;
                        break;
                    }
                }
                TacticsConf Tco = PlayerData.dataConfig.Tactics[T.Value.tid];
                // A non-empty allattack or alldefend value is a minimum total that must already be
                // spent on attack or defence tactics.
                if (Tco.allattack != string.Empty && int.Parse(Tco.allattack) > getAttPoint())
                {
                    isOpen = false;
                }
                if (Tco.alldefend != string.Empty && int.Parse(Tco.alldefend) > getDefPoint())
                {
                    isOpen = false;
                }

                if (isOpen)
                {
                    UISprite us = curPage.transform.FindChild("item" + T.Value.tid).GetComponent<UISprite>();
                    // A locked sprite name carries an hb prefix. Dropping the first two characters
                    // restores the normal sprite, and the point widgets are shown again.
                    if (us.spriteName.IndexOf("hb") != -1)
                    {
                        us.spriteName = us.spriteName.Substring(2);
                        NGUITools.SetActive(us.transform.FindChild("point").gameObject, true);
                        NGUITools.SetActive(us.transform.FindChild("pointMc").gameObject, true);
                    }
                }



            }
        }
    }

    /// <summary>
    /// Raises an owned formation's level by one, up to 20. setPoint charges one point per level.
    /// </summary>
    void clickFmHandler(GameObject b)
    {
        string tid = b.name.Substring(4);
        bool ClickOrNot = isFmClick(tid);
        if (Tools.getStrNum(tPoint.text) <= 0)
        {
            Toast.Show("剩余点数不足!");
            return;
        }
        if (ClickOrNot)
        {
            Formation p = getFmPoint(int.Parse(tid));
            if (p.level >= 20)
            {
                Toast.Show("已达最高级别！");
                return;
            }
            p.level++;
            p.isModify = true;
            UILabel pointTxt = b.transform.FindChild("point").GetComponent<UILabel>();
            pointTxt.text = p.level.ToString();
            setPoint();
            if (p.level >= 20)
            {
                b.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz11";
            }
        }

    }

    /// <summary>
    /// True when every prerequisite meets its level and the attack and defence totals reach any
    /// configured minimum. A require of 0 or empty means no prerequisites.
    /// </summary>
    bool isSkillClick(string tid)
    {
        bool ClickOrNot = true;
        TacticsConf TcPre = PlayerData.dataConfig.Tactics[tid];
        if (TcPre.require != "0" && TcPre.require != string.Empty)
        {
            string[] requireList = TcPre.require.Split(";");
            string[] requireValue = TcPre.levelLimit.Split(";");
            for (int j = 0; j < requireList.Length; j++)
            {
                if (getSkillPoint(int.Parse(requireList[j])).point < int.Parse(requireValue[j]))
                {
                    ClickOrNot = false;
                    break;
                }
            }
        }
        if (TcPre.allattack != string.Empty && int.Parse(TcPre.allattack) > getAttPoint())
        {
            ClickOrNot = false;
        }
        if (TcPre.alldefend != string.Empty && int.Parse(TcPre.alldefend) > getDefPoint())
        {
            ClickOrNot = false;
        }
        return ClickOrNot;
    }

    /// <summary>
    /// A formation can be levelled only if it is already present in f_data.
    /// </summary>
    bool isFmClick(string tid)
    {
        bool ClickOrNot = false;
        var FmP = f_data.Where(n => n.tid == int.Parse(tid));
        if (FmP.Any())
        {
            ClickOrNot = true;
        }
        return ClickOrNot;
    }

    /// <summary>
    /// Returns the working entry for tid i, or a new Tactical not in t_data. Changes to that new
    /// object are lost unless the caller adds it.
    /// </summary>
    Tactical getSkillPoint(int i)
    {
        Tactical tac = new Tactical();
        var attDef = t_data.Where(n => n.tid == i);
        if (attDef.Any())
        {
            tac = t_data.Where(n => n.tid == i).First();
        }
        return tac;
    }

    Formation getFmPoint(int i)
    {
        Formation fm = new Formation();
        var attDefFm = f_data.Where(n => n.tid == i);
        if (attDefFm.Any())
        {
            fm = f_data.Where(n => n.tid == i).First();
        }
        return fm;
    }

    void setFlash(GameObject mc, Tactical p)
    {
        if (p.point >= 25)
        {
            UISprite fullFlashBg = mc.transform.FindChild("bg").GetComponent<UISprite>();
            fullFlashBg.spriteName = "zstz11";
        }
    }

    /// <summary>
    /// Shows the attack page and refreshes its items, tids 1 to 15.
    /// </summary>
    void setAtt(GameObject b)
    {
        OpenGuideAction.Show("GuideTacticsAtt");

        NGUITools.SetActive(curPage, false);
        NGUITools.SetActive(tAtt, true);
        NGUITools.SetActive(curPageTitle, false);
        NGUITools.SetActive(tAttTitle, true);
        curPage = tAtt;
        curPageTitle = tAttTitle;
        swBtn(b);
        for (int i = 1; i <= 15; i++)
        {
            GameObject mc = tAtt.transform.FindChild("item" + i).gameObject;
            UILabel pointTxt = mc.transform.FindChild("point").GetComponent<UILabel>();
            Tactical p = getSkillPoint(i);
            UISprite tacticsItemSprite = mc.GetComponent<UISprite>();
            // The IndexOf check adds the hb prefix only once per item. Items that are not locked
            // here run setRequire, so the tactics that depend on them are re-evaluated.
            if (!isSkillClick(i.ToString()) && tacticsItemSprite.spriteName.IndexOf("hb") == -1)
            {
                tacticsItemSprite.spriteName = "hb" + tacticsItemSprite.spriteName;
                NGUITools.SetActive(mc.transform.FindChild("point").gameObject, false);
                NGUITools.SetActive(mc.transform.FindChild("pointMc").gameObject, false);
            }
            else
            {
                setRequire(mc);
            }

            pointTxt.text = p.point.ToString();
            UIEventListener.Get(mc).onClick = clickSkillHandler;
            // The bg sprite marks a maxed item: 25 points on this page, 20 on the defence page.
            if (p.point >= 25)
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz11";
            }
            else
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz2";
            }
        }
    }

    /// <summary>
    /// Works like setAtt for the defence items, tids 101 to 112.
    /// </summary>
    void setDef(GameObject b)
    {
        OpenGuideAction.Show("GuideTacticsDef");

        NGUITools.SetActive(curPage, false);
        NGUITools.SetActive(tDef, true);
        NGUITools.SetActive(curPageTitle, false);
        NGUITools.SetActive(tDefTitle, true);
        curPage = tDef;
        curPageTitle = tDefTitle;
        swBtn(b);
        for (int i = 101; i <= 112; i++)
        {
            GameObject mc = tDef.transform.FindChild("item" + i).gameObject;
            UILabel pointTxt = mc.transform.FindChild("point").GetComponent<UILabel>();
            Tactical p = getSkillPoint(i);
            UISprite tacticsItemSprite = mc.GetComponent<UISprite>();
            if (!isSkillClick(i.ToString()) && tacticsItemSprite.spriteName.IndexOf("hb") == -1)
            {
                tacticsItemSprite.spriteName = "hb" + tacticsItemSprite.spriteName;
                NGUITools.SetActive(mc.transform.FindChild("point").gameObject, false);
                NGUITools.SetActive(mc.transform.FindChild("pointMc").gameObject, false);
            }
            else
            {
                setRequire(mc);
            }
            pointTxt.text = p.point.ToString();
            UIEventListener.Get(mc).onClick = clickSkillHandler;
            if (p.point >= 20)
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz11";
            }
            else
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz2";
            }
        }
    }

    /// <summary>
    /// Formation page, items 1 to 18. Formations not in f_data are greyed, and each item shows its
    /// level and its openLevel from config.
    /// </summary>
    void setFm(GameObject b)
    {
        OpenGuideAction.Show("GuideTacticsFm");

        NGUITools.SetActive(curPage, false);
        NGUITools.SetActive(tFm, true);
        NGUITools.SetActive(curPageTitle, false);
        NGUITools.SetActive(tFmTitle, true);
        curPage = tFm;
        curPageTitle = tFmTitle;
        swBtn(b);
        for (int i = 1; i <= 18; i++)
        {
            GameObject mc = tFm.transform.FindChild("item" + i).gameObject;
            UILabel pointTxt = mc.transform.FindChild("point").GetComponent<UILabel>();
            UILabel levelTxt = mc.transform.FindChild("level").GetComponent<UILabel>();
            Formation p = getFmPoint(i);
            UISprite fmItemSprite = mc.GetComponent<UISprite>();
            if (!isFmClick(i.ToString()) && fmItemSprite.spriteName.IndexOf("hb") == -1)
            {
                fmItemSprite.spriteName = "hb" + fmItemSprite.spriteName;
                NGUITools.SetActive(mc.transform.FindChild("point").gameObject, false);
                NGUITools.SetActive(mc.transform.FindChild("pointMc").gameObject, false);
            }
            pointTxt.text = p.level.ToString();
            levelTxt.text = PlayerData.dataConfig.Formation[i.ToString()].openLevel + "级可用";

            UIEventListener.Get(mc).onClick = clickFmHandler;
            if (p.level >= 20)
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz11";
            }
            else
            {
                mc.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "zstz2";
            }
        }
    }

    /// <summary>
    /// Moves the highlight sprite from the old tab to the new one and resets the scroll view.
    /// Clicking the current tab does nothing.
    /// </summary>
    void swBtn(GameObject b)
    {
        if (b != curBtn)
        {
            UISprite us = curBtn.GetComponent<UISprite>();
            UILabel usLb = curBtn.transform.FindChild("Label").GetComponent<UILabel>();
            us.spriteName = "phb25";

            us = b.GetComponent<UISprite>();
            usLb = b.transform.FindChild("Label").GetComponent<UILabel>();
            us.spriteName = "phb24";

            curBtn = b;
            ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// For example, a total of 40 with 12 attack, 8 defence and 5 formation points shows 15
    /// remaining. Each tab also shows its own spent sum.
    /// </summary>
    void setPoint()
    {
        int attP = getAttPoint();
        int defP = getDefPoint();
        int smP = getFmPoint();
        tPoint.text = "战术点" + "[bfbf00]" + (totalPoint - attP - defP - smP).ToString();
        att_btn.transform.FindChild("point").GetComponent<UILabel>().text = attP.ToString();
        def_btn.transform.FindChild("point").GetComponent<UILabel>().text = defP.ToString();
        fm_btn.transform.FindChild("point").GetComponent<UILabel>().text = smP.ToString();
    }

    /// <summary>
    /// Attack counts tid below 100 and defence counts tid above 100, so a tid of exactly 100 falls
    /// in neither sum.
    /// </summary>
    int getAttPoint()
    {
        int i = 0;
        foreach (Tactical t in t_data)
        {
            if (t.tid < 100)
            {
                i += t.point;
            }
        }
        return i;
    }

    int getDefPoint()
    {
        int i = 0;
        foreach (Tactical t in t_data)
        {
            if (t.tid > 100)
            {
                i += t.point;
            }
        }
        return i;
    }

    int getFmPoint()
    {
        int i = 0;
        foreach (Formation f in f_data)
        {
            i += f.level;
        }
        return i;
    }

}

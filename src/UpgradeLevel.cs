/*
 * Lets the player level up a chosen squad member by consuming other players and exp cards.
 * OnEnable loads the target from the card selected in _ChangePlayerView and builds a candidate
 * list. showData lays out exp cards, then candidate players, in one grid. The click handlers and
 * the one-tap path (allLevel) fill materialCards and materialPlayers and call countExp after each
 * change. countExp previews the new level, sets spendMoney and sets isLimit. levelBtnHandle sends
 * the upgrade request, then removes the consumed players and items from PlayerData and rebuilds
 * the view.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Umeng;

#endregion

/// <summary>
/// 类描述  升级升级页面
/// </summary>
public class UpgradeLevel : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// 当前球员
    /// </summary>
    private Players player;
    #region CL

    /// <summary>
    /// 选择球员界面
    /// </summary>
    public ChangePlayerView _ChangePlayerView;

    /// <summary>
    /// 左上角展示球员
    /// </summary>
    private Transform leftItem;

    /// <summary>
    /// 滚动列表
    /// </summary>
    public Transform UIGrid;

    /// <summary>
    /// 默认球员模型
    /// </summary>
    public GameObject _ItemModel;

    /// <summary>
    /// 卡片模型
    /// </summary>
    public GameObject _CardModel;

    /// <summary>
    /// 资金文本
    /// </summary>
    private UILabel moneyTxt;

    /// <summary>
    /// 花费文本
    /// </summary>
    private UILabel useMoneyTxt;

    /// <summary>
    /// 所有球员
    /// </summary>
    private List<Players> players;

    /// <summary>
    /// 经验球集合
    /// </summary>
    private List<Item> cards;

    /// <summary>
    /// 滚动脚本
    /// </summary>
    private UIScrollView ScrollView;

    /// <summary>
    /// 父级面板
    /// </summary>
    private GameObject goPa;

    /// <summary>
    /// 超过球员或者球队等级上限
    /// </summary>
    private bool isLimit;
    #endregion CL

    //消耗经验值
    private int spendMoney;
    #region ZS
    /// <summary>
    /// 球员模型
    /// </summary>
    public GameObject _PlayerModel;

    /// <summary>
    /// 显示球员挂载点
    /// </summary>
    [HideInInspector]
    public Transform _PlayerShow;

    /// <summary>
    /// 显示的球员模型
    /// </summary>
    [HideInInspector]
    public GameObject playerItem;

    /// <summary>
    /// 进阶特效
    /// </summary>
    public GameObject flashLevel;
    #endregion ZS
    #endregion Fields

    #region Methods

    #region UnityMethods

    /// <summary>
    /// 组件唤醒
    /// </summary>
    private void Awake()
    {
        // goPa is the panel that backHandle hides. The cards list is created here only once;
        // OnEnable just clears it, so Awake must run before the first enable.
        goPa = GameObject.Find("Main").transform.FindChild("Player").gameObject;
        cards = new List<Item>();

        // Mount point for the preview model that the parameterless showPlayer() instantiates.
        _PlayerShow = transform.FindChild("Camera/PlayerShow");
    }

    /// <summary>
    /// 组件可用
    /// </summary>
    private void OnEnable()
    {
        // Selection and limit state is reset on every enable, so picks and the cap flag from an
        // earlier visit do not carry over into this one.
        cards.Clear();
        materialCards.Clear();
        isLimit = false;
        materialPlayers.Clear();
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        // Looks up the roleInfo entry whose id matches the card chosen in _ChangePlayerView.
        // First() throws if no entry matches, so that view must have a valid selection before this
        // panel is enabled.
        player = PlayerData.roleInfo.players.Where(n => n.id == _ChangePlayerView._selectCard.players.id).First();
        player = Tools.countEquipPlayer(player, false);
        PlayerData.countAbility(player, string.Empty);
        GameObject backBtn = GameObject.Find("back");
        UIEventListener.Get(backBtn).onClick = backHandle;
        #region 头部按钮
        GameObject btn1 = transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn1").gameObject;
        GameObject btn2 = transform.FindChild("dynamic").FindChild("pageBtn").FindChild("btn2").gameObject;
        UIEventListener.Get(btn1).onClick = btn1Handle;
        UIEventListener.Get(btn2).onClick = btn2Handle;
        #endregion 头部按钮
        leftItem = transform.FindChild("dynamic").FindChild("leftItem");
        showPlayer(leftItem, player);
        // Builds a new list over the role's players, so the removals below do not touch
        // PlayerData.roleInfo.players itself.
        players = new List<Players>(PlayerData.roleInfo.players.ToArray());
        //移除第一梯队球员
        foreach (var p in PlayerData.playersFormation["11"].players)
        {
            // Drops every member of formation "11" from the candidates. The Any() check skips ids
            // that are not in the list.
            var resp = players.Where(n => n.id == p.Value.id);
            if (resp.Any())
            {
                players.Remove(resp.First());
            }
        }
        // Removes the upgrade target so it cannot be chosen as its own material.
        var rr = players.Where(n => n.id == player.id);
        if (rr.Any())
        {
            players.Remove(rr.First());
        }
        // Also removes any entry whose id equals roleInfo.rid.
        var rq = players.Where(n => n.id == PlayerData.roleInfo.rid);
        if (rq.Any())
        {
            players.Remove(rq.First());
        }
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].leaseNum != null)
            {
                // Players with a non-null leaseNum are removed. The i-- keeps the index on the
                // element that shifted into slot i. Without it, two leased players at indices 2
                // and 3 would leave the second one in the list.
                players.Remove(players[i]);
                i--;
            }
        }
        // showData needs the filtered players list and the ScrollView found above.
        showData();

        #region 资金文本
        moneyTxt = transform.FindChild("dynamic").FindChild("moneyTxt").gameObject.GetComponent<UILabel>();
        useMoneyTxt = transform.FindChild("dynamic").FindChild("useTxt").gameObject.GetComponent<UILabel>();
        // [ffff00] is NGUI colour markup for the text that follows it.
        moneyTxt.text = "[ffff00]" + PlayerData.roleInfo.money;
        useMoneyTxt.text = "花费[ffff00]0";
        #endregion 资金文本
        #region 一键
        GameObject levelBtn = transform.FindChild("dynamic").FindChild("levelBtn").gameObject;
        UIEventListener.Get(levelBtn).onClick = levelBtnHandle;
        GameObject levelAllBtn = transform.FindChild("dynamic").FindChild("levelAllBtn").gameObject;
        UIEventListener.Get(levelAllBtn).onClick = levelAllBtnHandle;
        #endregion 一键
        showPlayer();
        UILabel infoTxt = transform.FindChild("dynamic/infoTxt").gameObject.GetComponent<UILabel>();
        // Shows the team-wide level cap, Limit.levelMax, which countExp also applies.
        infoTxt.text = "当前可提升最高级别为[ffff00]LV." +Limit.levelMax;
    }

    /// <summary>
    /// 显示球员特效
    /// </summary>
    private void showPlayer()
    {
        // Destroys the previous preview model so that repeated enables or calls do not stack
        // several models under _PlayerShow.
        if (playerItem != null)
        {
            Destroy(playerItem);
        }
        playerItem = Instantiate(_PlayerModel) as GameObject;
        playerItem.transform.parent = _PlayerShow;
        playerItem.transform.localPosition = new Vector3(0, 0, 0);
        playerItem.transform.localRotation = new Quaternion(0, 0, 0, 0);
        playerItem.transform.localScale = new Vector3(1f, 1f, 1f);
        playerItem.GetComponent<PersonLooks>().SetPlayer(PlayerData.getPlayersLook(player));
        playerItem.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
    }

    /// <summary>
    /// 一键强化
    /// </summary>
    /// <param name="b">对象</param>
    private void levelAllBtnHandle(GameObject b)
    {
        // The target's star level is the key into PlayerAbilityConf for its level cap. The same
        // two cap checks are repeated in cardHandle and playerHandle.
        int a = int.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].levelLimit);
        if (player.level >= a)
        {
            Toast.Show(player.star + "星球员最高只能提升到" + a + "级!");
            return;
        }
        if (player.level >= Limit.levelMax)
        {
            Toast.Show("已达到当前最高级别，请提升球队等级！");
            return;
        }
        // allLevel receives the user's answer to this dialog.
        Dialog.Show("将使用所有白卡、绿卡球员进行升级！", "确定", "取消", allLevel, false);
    }

    /// <summary>
    /// 一键升级结果
    /// </summary>
    /// <param name="b"></param>
    private void allLevel(bool b)
    {
        // Nothing happens unless the dialog was confirmed.
        if (b)
        {
            // The automatic pick starts from scratch: the lists are cleared and every grid
            // highlight sprite is turned off.
            materialPlayers.Clear();
            materialCards.Clear();
            foreach (Transform item in UIGrid)
            {
                item.FindChild("sActive").gameObject.GetComponent<UISprite>().enabled = false;
            }
            showPlayer(leftItem, player);
            isLimit = false;
            // Cards are added one at a time in their sorted order. countExp after each addition
            // refreshes spendMoney and isLimit. A set isLimit means the previous card already
            // reached the cap, so the loop stops.
            foreach (Item item in cards)
            {
                if (isLimit)
                {
                    break;
                }
                materialCards.Add(item);
                countExp();
                if (spendMoney > PlayerData.roleInfo.money)
                {
                    // If a card pushes the cost above the role's money, it is removed and countExp
                    // runs again so spendMoney matches the kept selection. If no cards remain, the
                    // user is told there is not enough money and nothing is sent.
                    materialCards.Remove(item);
                    countExp();
                    if (materialCards.Count <= 0)
                    {
                        Toast.Show("金钱不足！");
                        return;
                    }
                    break;
                }
            }
            // Players are added next, with the same money and cap handling. Players whose quality
            // is 3 or higher are skipped.
            foreach (Players item in players)
            {
                if (isLimit)
                {
                    break;
                }
                if (int.Parse(item.quality) >= 3)
                {
                    continue;
                }
                materialPlayers.Add(item);
                countExp();
                if (spendMoney > PlayerData.roleInfo.money)
                {
                    materialPlayers.Remove(item);
                    countExp();
                    if (materialCards.Count <= 0 && materialPlayers.Count <= 0)
                    {
                        Toast.Show("金钱不足！");
                        return;
                    }
                    break;
                }
                // Stops adding players once isAlternate reports too few remaining distinct
                // players.
                if (isAlternate())
                {
                    break;
                }
            }
            // Submits the selection through the normal upgrade path. The null argument is never
            // used by levelBtnHandle.
            levelBtnHandle(null);

        }
    }

    /// <summary>
    /// 替补球员是否足够
    /// </summary>
    private bool isAlternate()
    {
        // Counts the distinct tids among all candidates (before) and among the selected players
        // (after), using the DuplicateRemoval comparer. It also counts the leaseResp players whose
        // lease is true. It returns true when before - after is below that count. Example: 10
        // distinct candidates, 3 selected, 8 leased gives 7 < 8, so true.
        int before = 0;
        int after = 0;
        List<int> tids = players.Select(n => n.tid).ToList();
        tids = tids.Distinct(new DuplicateRemoval()).ToList();
        before = tids.Count;
        tids = materialPlayers.Select(n => n.tid).ToList();
        tids = tids.Distinct(new DuplicateRemoval()).ToList();
        after = tids.Count;
        int num = PlayerData.leaseResp.players.Where(n => { bool a = true; return n.lease == a; }).Count();
        return before - after < num;
    }
    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="b">对象</param>
    private void levelBtnHandle(GameObject b)
    {
        // The money check repeats here because allLevel calls this method directly.
        if (spendMoney > PlayerData.roleInfo.money)
        {
            Toast.Show("金钱不足！");
            return;
        }
        // The request needs at least one material player or card.
        if (materialPlayers.Count > 0 || materialCards.Count > 0)
        {
            UpgradeLevelReq req = new UpgradeLevelReq();
            req.name = "upgradeLevel";
            req.id = player.id;
            req.materialPlayerId = new List<string>();
            foreach (Players item in materialPlayers)
            {
                req.materialPlayerId.Add(item.id);
            }
            req.materialItemId = new List<int>();
            foreach (Item item in materialCards)
            {
                // Cards are sent by tid, one entry per selected card. Two copies of the same exp
                // card therefore send the same tid twice.
                req.materialItemId.Add(item.tid);
            }
            List<object> rr = new List<object>();
            rr.Add(req);
            // During guide step 5, a setGuide request for step 6 is sent in the same batch as the
            // upgrade.
            if (PlayerData.getGuideResp.step == 5)
            {
                SetGuideReq reqq = new SetGuideReq();
                reqq.name = "setGuide";
                reqq.step = 6;
                rr.Add(reqq);
            }
            NetWorkBase.NetWorkFunc.Req(rr,
            (Response data) =>
            {
                // Shows the level-up effect for one second. flashHandlerFalse hides it again.
                flashLevel.SetActive(true);
                Invoke("flashHandlerFalse", 1f);
                if (PlayerData.getGuideResp.step == 5)
                {
                    Umeng.Analytics.Event("newplayer10");
                    PlayerData.getGuideResp.step = 6;
                }
                // Refreshes the money label from roleInfo.money and re-reads the target from
                // roleInfo.players, so the labels show the state after the response.
                moneyTxt.text = "[ffff00]" + PlayerData.roleInfo.money;
                player = PlayerData.roleInfo.players.Where(n => n.id == player.id).First();
                player = Tools.countEquipPlayer(player, false);
                // Each consumed player is removed from roleInfo.players (the first match only) and
                // from the local candidate list.
                foreach (Players item in materialPlayers)
                {
                    for (int i = 0; i < PlayerData.roleInfo.players.Count; i++)
                    {
                        if (PlayerData.roleInfo.players[i].id == item.id)
                        {
                            PlayerData.roleInfo.players.Remove(PlayerData.roleInfo.players[i]);
                            break;
                        }
                    }
                    players.Remove(item);
                }
                // Each selected card takes one from the first item stack with the same tid. A
                // stack is removed when it reaches zero.
                foreach (Item item in materialCards)
                {
                    for (int i = 0; i < PlayerData.roleInfo.items.Count; i++)
                    {
                        if (PlayerData.roleInfo.items[i].tid == item.tid)
                        {
                            PlayerData.roleInfo.items[i].num -= 1;
                            if (PlayerData.roleInfo.items[i].num == 0)
                            {
                                PlayerData.roleInfo.items.RemoveAt(i);
                            }
                            break;
                        }
                    }
                }
                // Clears the selection before showData rebuilds the grid. The new objects have no
                // highlight, and the indices in their names point into the rebuilt lists.
                materialPlayers.Clear();
                materialCards.Clear();
                showPlayer(leftItem, player);
                showData();
                useMoneyTxt.text = "花费[ffff00]0";
            }, false, true);
        }
        else
        {
            Toast.Show("请先选择被融合的球员或者卡片!");
        }
    }

    /// <summary>
    /// 关闭 发光效果
    /// </summary>
    private void flashHandlerFalse()
    {
        flashLevel.SetActive(false);
    }

    //消耗球员集合
    private List<Players> materialPlayers = new List<Players>();

    //消耗卡片集合
    private List<Item> materialCards = new List<Item>();

    /// <summary>
    /// 显示数据
    /// </summary>
    private void showData()
    {
        // Resets the scroll position, clears the grid children and rebuilds cards from
        // roleInfo.items.
        ScrollView.ResetPosition();
        UIGrid.clear();
        cards.Clear();
        List<Players> resp = players;
        // Grid position for slot c: x = -220 + 163*(c%4), y = 105 - 221*floor(c/4). Example: c = 5
        // gives x = -57 and y = -116, the second column of the second row.
        int width = 163; //间隔宽度
        int height = -221;
        int a = -220;
        int b = 105;
        int c = 0;
        // Only items whose config type matches the exp-card type are listed.
        var items = PlayerData.roleInfo.items.Where(n => PlayerData.dataConfig.Items[n.tid.ToString()].type == "经验卡");
        // nums counts the cards listed for each quality from 1 to 5, using index quality - 1. A
        // quality outside that range would go out of bounds.
        int[] nums = new int[5];
        if (items.Any())
        {
            List<Item> resps = items.ToList();
            foreach (Item item in resps)
            {
                for (int i = 0; i < item.num; i++)
                {
                    int qua = int.Parse(PlayerData.dataConfig.Items[item.tid.ToString()].quality);
                    // Each stack is split into single Items so each card can be picked separately.
                    // At most 8 cards per quality are listed: once nums reaches 8, the rest are
                    // skipped.
                    if (nums[qua - 1] > 7)
                    {
                        continue;
                    }
                    else
                    {
                        nums[qua - 1]++;
                        Item m = new Item();
                        m.tid = item.tid;
                        m.num = 1;
                        cards.Add(m);
                    }
                }
            }
            cards.Sort(PlayerData.CompareQualityItem);
            foreach (Item item in cards)
            {
                int wid = a + width * (c % 4);
                float hei = b + height * Mathf.Floor(c / 4);
                GameObject go = Instantiate(_CardModel) as GameObject;
                go.transform.parent = UIGrid;
                go.transform.localPosition = new Vector3(wid, hei, 0);
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                // Cards are laid out first, so c equals the card's index in cards. "card" and
                // "item" both have 4 letters, so the handlers' Substring(4) recovers that index.
                go.name = "card" + c;
                go.GetComponent<UISprite>().spriteName = PlayerData.dataConfig.Items[item.tid.ToString()].resID;
                UIEventListener.Get(go).onClick = cardHandle;
                c++;
            }
        }
        int j = 0;
        foreach (Players item in resp)
        {
            int wid = a + width * (c % 4);
            float hei = b + height * Mathf.Floor(c / 4);
            GameObject go = Instantiate(_ItemModel) as GameObject;
            go.transform.parent = UIGrid;
            go.transform.localPosition = new Vector3(wid, hei, 0);
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            // Players use their own counter j, which is their index in players. Their grid
            // position still continues from c, after the cards.
            go.name = "item" + j;
            CardShow com = go.GetComponent<CardShow>();
            com.Init(Tools.CopyData<PlayerConf, Players>(new PlayerConf(), item));
            UIEventListener.Get(go).onClick = playerHandle;
            c++;
            j++;
        }
    }

    /// <summary>
    /// 卡片选择
    /// </summary>
    /// <param name="b">卡片对象</param>
    private void cardHandle(GameObject b)
    {
        int a = int.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].levelLimit);
        if (player.level >= a)
        {
            Toast.Show(player.star + "星球员最高只能提升到" + a + "级!");
            return;
        }
        if (player.level >= Limit.levelMax)
        {
            Toast.Show("已达到当前最高级别，请提升球队等级！");
            return;
        }
        // The index comes from the object name set in showData.
        int indexNum = int.Parse(b.name.Substring(4));
        // Clicking toggles the card. Removal is always allowed. Adding is refused once isLimit is
        // set.
        if (materialCards.Contains(cards[indexNum]))
        {
            materialCards.Remove(cards[indexNum]);
        }
        else
        {
            if (isLimit)
            {
                Toast.Show("已达到当前最高级别，请提升球队等级！");
                return;
            }
            materialCards.Add(cards[indexNum]);
        }
        // Flips the highlight to match the toggle above. countExp then refreshes the preview and
        // isLimit.
        b.transform.FindChild("sActive").GetComponent<UISprite>().enabled = !b.transform.FindChild("sActive").GetComponent<UISprite>().enabled;
        countExp();
    }

    /// <summary>
    /// 球员选择
    /// </summary>
    /// <param name="b">球员对象</param>
    private void playerHandle(GameObject b)
    {
        int a = int.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].levelLimit);
        if (player.level >= a)
        {
            Toast.Show(player.star + "星球员最高只能提升到" + a + "级!");
            return;
        }
        if (player.level >= Limit.levelMax)
        {
            Toast.Show("已达到当前最高级别，请提升球队等级！");
            return;
        }
        int indexNum = int.Parse(b.name.Substring(4));
        // Once isAlternate reports too few remaining players, a click is only accepted on a player
        // that is already selected, so it can be deselected.
        if (isAlternate())
        {
            if (!materialPlayers.Contains(players[indexNum]))
            {
                Toast.Show("替补球员不足！");
                return;
            }
        }
        if (materialPlayers.Contains(players[indexNum]))
        {
            materialPlayers.Remove(players[indexNum]);
        }
        else
        {
            if (isLimit)
            {
                Toast.Show("已达到当前最高级别，请提升球队等级！");
                return;
            }
            // Players of quality 5 or 4 only trigger a warning toast; they are still added.
            if (int.Parse(players[indexNum].quality) == 5)
            {
                Toast.Show("你选择了金色卡片进行融合！");
            }
            if (int.Parse(players[indexNum].quality) == 4)
            {
                Toast.Show("你选择了紫色卡片进行融合！");
            }
            materialPlayers.Add(players[indexNum]);
        }
        CardShow com = b.GetComponent<CardShow>();
        com.setActiveEffect();
        countExp();
    }

    /// <summary>
    /// 计算经验
    /// </summary>
    private void countExp()
    {
        // The preview uses a copy, expPlayer, so the real target's level and exp stay unchanged
        // until the server responds.
        ExpCom leftExp = leftItem.FindChild("info").FindChild("exp").gameObject.GetComponent<ExpCom>();
        Players expPlayer = new Players();
        expPlayer.star = player.star;
        expPlayer.level = player.level;
        expPlayer.exp = player.exp;
        //当前总计经验
        int allExp = 0;
        foreach (Players item in materialPlayers)
        {
            // A material player's value is its exp, plus its star's base exp, plus the rounded
            // product of its star's addExp and the PlayerExp costs of levels 2 through its level.
            // A level-1 player adds only the first two terms.
            allExp += item.exp + int.Parse(PlayerData.dataConfig.PlayerAbilityConf[item.star.ToString()].exp);
            int currLevelExp = 0;
            for (int i = 2; i <= item.level; i++)
            {
                currLevelExp += int.Parse(PlayerData.dataConfig.PlayerExp[i.ToString()].exp);
            }
            allExp += Mathf.RoundToInt(currLevelExp * float.Parse(PlayerData.dataConfig.PlayerAbilityConf[item.star.ToString()].addExp));
        }
        foreach (Item item in materialCards)
        {
            int addSum = 0;
            // Exp cards give a fixed amount by tid. Other tids add 0. Example: two tid-20 cards
            // add 1600.
            switch (item.tid)
            {
                case 19:
                    addSum = 200;
                    break;
                case 20:
                    addSum = 800;
                    break;
                case 21:
                    addSum = 3000;
                    break;
                case 22:
                    addSum = 12000;
                    break;
                case 23:
                    addSum = 50000;
                    break;
            }
            allExp += addSum;
        }
        int num = 0;
        // The lower of the team cap and the target's star cap.
        int levelCap = Math.Min(Limit.levelMax, int.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].levelLimit));
        // The target's current exp counts toward its next level.
        allExp += expPlayer.exp;
        // Each next level costs PlayerExp[i].exp times the target's star addExp, rounded. The pool
        // must be strictly greater than the cost. Example: pool 1000 and cost 600 gives +1 with
        // 400 left. A next cost of 500 then stops the loop.
        for (int i = expPlayer.level + 1; i <= 99; i++)
        {
            int temp = Mathf.RoundToInt(int.Parse(PlayerData.dataConfig.PlayerExp[i.ToString()].exp) * float.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].addExp));
            if (allExp > temp)
            {
                num++;
                allExp -= temp;
            }
            else
            {
                break;
            }
            // When the team or star cap is reached the leftover exp is dropped, so the preview shows
            // the capped level with an empty bar.
            if (player.level + num >= levelCap)
            {
                allExp = 0;
                break;
            }
        }
        // The leftover pool becomes the bar value for the previewed level.
        expPlayer.exp = allExp;
        expPlayer.level += num;
        leftExp.SetExp(expPlayer);
        UILabel leftLevel = leftItem.FindChild("info").FindChild("levelTxt").gameObject.GetComponent<UILabel>();
        leftLevel.text = "LV." + player.level + "[ff0000]+" + num;
        float up = 0;
        // The cost adds PlayerExp money for each gained level, times the target's addExp. The
        // total is floored once, after the loop.
        for (int j = 1; j <= num; j++)
        {
            float temp = Convert.ToSingle(PlayerData.dataConfig.PlayerExp[(player.level + j).ToString()].money);
            temp *= float.Parse(PlayerData.dataConfig.PlayerAbilityConf[player.star.ToString()].addExp);
            up += temp;
        }
        spendMoney = Mathf.FloorToInt(up);
        useMoneyTxt.text = "花费[ffff00]" + spendMoney;
        // isLimit records whether the preview has reached the lower cap. The selection handlers
        // and allLevel use it to stop adding material.
        if (player.level + num >= levelCap)
        {
            isLimit = true;
        }
        else
        {
            isLimit = false;
        }
    }

    #region 方法

    /// <summary>
    /// 显示球员数据
    /// </summary>
    /// <param name="go">父物体</param>
    /// <param name="player">球员数据</param>
    private void showPlayer(Transform go, Players player)
    {
        //名字
        UILabel name = go.FindChild("nameTxt").gameObject.GetComponent<UILabel>();
        //战斗力
        UILabel fightPgo = go.FindChild("info").FindChild("fightPointTxt").gameObject.GetComponent<UILabel>();
        //级别
        UILabel level = go.FindChild("info").FindChild("levelTxt").gameObject.GetComponent<UILabel>();
        // Tools.QColor receives the player's quality, and its result is prefixed to the name.
        name.text = Tools.QColor(int.Parse(player.quality), 0) + player.name;
        fightPgo.text = player.ability.ToString();
        level.text = "LV." + player.level;
        //经验条
        ExpCom exp = go.FindChild("info").FindChild("exp").gameObject.GetComponent<ExpCom>();
        exp.SetExp(player);
        //星级
        StarDrive template = go.FindChild("Star").gameObject.GetComponent<StarDrive>();
        template.SetStar(player.star);
        //球员能力
        Transform currAbility = go.FindChild("propTxt");
        UILabel strength = currAbility.FindChild("strength").gameObject.GetComponent<UILabel>();
        UILabel shoot = currAbility.FindChild("shoot").gameObject.GetComponent<UILabel>();
        UILabel through = currAbility.FindChild("through").gameObject.GetComponent<UILabel>();
        UILabel pass = currAbility.FindChild("pass").gameObject.GetComponent<UILabel>();
        UILabel defen = currAbility.FindChild("defen").gameObject.GetComponent<UILabel>();
        UILabel save = currAbility.FindChild("save").gameObject.GetComponent<UILabel>();
        strength.text = player.strength.ToString();
        shoot.text = player.shoot.ToString();
        through.text = player.through.ToString();
        pass.text = player.pass.ToString();
        defen.text = player.defen.ToString();
        save.text = player.save.ToString();
    }

    /// <summary>
    /// 装备强化
    /// </summary>
    /// <param name="b">对象</param>
    private void btn1Handle(GameObject b)
    {
        // Hides this panel and shows the UpEquip sibling under Main/Player.
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpEquip").gameObject, true);
    }
    /// <summary>
    /// 星级提升
    /// </summary>
    /// <param name="b">对象</param>
    private void btn2Handle(GameObject b)
    {
        // A star level of 9 blocks the move to the star upgrade panel.
        if (player.star == 9)
        {
            Toast.Show("当前球员星级已满级！");
            return;
        }
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Player").FindChild("UpgradeStar").gameObject, true);
    }

    /// <summary>
    /// 返回界面
    /// </summary>
    /// <param name="b">对象</param>
    private void backHandle(GameObject b)
    {
        // Hides the parent panel, switches to ChangePlayer and asks that view to refresh its page.
        NGUITools.SetActive(goPa, false);
        Tools.UISwitch(gameObject, "ChangePlayer", "Main");
        _ChangePlayerView.UpdatePage();
    }
    #endregion 方法


    #endregion CL








    #endregion Methods
}

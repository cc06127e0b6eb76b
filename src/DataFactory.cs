/*
 * Applies server replies to the shared static PlayerData state, plus a few static view fields, and
 * turns error codes into on-screen messages. Handle is the single entry point. A reply whose code
 * is not "OK" is mapped to a toast, a dialog or a logout. Otherwise each named Result is sent to a
 * private handler. That handler deserialises the JsonData into a typed response with LitJson's
 * JsonMapper, then either stores it whole or merges it into existing PlayerData collections.
 * Reward payloads go through rewardHandle, which rewrites server totals into gains before the same
 * Reward object is kept as PlayerData.generalReward for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;

// 根据返回调用 相应的数据
public class DataFactory
{
    /// <summary>
    /// Shared instance, created on the first GetInstence call and reused after that; nothing guards
    /// creation against concurrent callers.
    /// </summary>
    private static DataFactory _DataFactory = null;




    /// <summary>
    /// Returns the shared instance, creating it on first use. The class keeps no per-instance data,
    /// so every caller ends up working against the same static PlayerData.
    /// </summary>
    public static DataFactory GetInstence()
    {
        
        if (_DataFactory == null)
        {
            _DataFactory = new DataFactory();
        }

        return _DataFactory;
    }

    /// <summary>
    /// On a non-"OK" code, data.result is never read, so no handler runs and PlayerData is left
    /// untouched; only user feedback happens. On "OK", every Result in the reply is dispatched in
    /// order.
    /// </summary>
    public void Handle(Response data)
    {
        if (data.code != "OK")
        {
            switch (data.code)
            {
                // Code "0", and any code not listed here, is ignored without feedback.
                case "0":
                    break;
                case "USER_MUST_LOGIN":
                    // A session that needs a fresh login is sent through Tools.quitEsc instead of
                    // a toast.
                    Tools.quitEsc();
                    break;
                case "STAR_TEAM_ENEMY_MUST_OFFLINE":
                    Toast.Show("该用户在线，请稍候发起掠夺!");
                    break;
                case "ROLE_DUPLICATE_NAME":
                    Toast.Show("该昵称已被使用");
                    break;
                case "LEAGUE_NO_DATA":
                    Toast.Show("您未参加上一赛季联赛！");
                    break;
                case "LEAGUE_NOT_OPEN":
                    Toast.Show("这届联赛已经开启 请参加下一届联赛吧！");
                    break;
                case "LEAGUE_CLEANING":
                    Toast.Show("联赛正在自动战斗中！");
                    break;
                case "TEAM_IDLE_PLAYERS_FULL":
                    // Both storage-full codes share the one message text from Limit.FullMessage.
                    Toast.Show(Limit.FullMessage);
                    break;
                case "TEAM_PACKAGE_FULL":
                    Toast.Show(Limit.FullMessage);
                    break;
                case "USER_LOGIN_OTHER_PLACE":
                    // A single-button dialog: the second button label is empty, and confirming
                    // runs Tools.otherLogin.
                    Dialog.Show("账号已在其它地方登录!", "是", string.Empty, Tools.otherLogin, false);
                    break;
                case "INVALID_NAME":
                case "STAR_INVALID_NAME":
                    Toast.Show("名字不合法！");
                    break;
                case "NAME_MUST_NOT_NULL":
                    Toast.Show("名字不能空！");
                    break;
                case "ROLE_OUT_OF_NUMBERS":
                    Toast.Show("已经创建过角色！");
                    break;
                case "TARGET_FRIEND_OVER_NUMBERS":
                    Toast.Show("对方好友已满！");
                    break;
                case "NOT_ENOUGH_PLAYERS":
                    Toast.Show("替补球员不足！");
                    break;
                case "INVALID_PLATFORM":
                    Toast.Show("登陆到了错误的服务器上！");
                    break;
                case "USER_INVALID_PASSWORD":
                    Toast.Show("密码错误！");
                    break;
                case "INVALID_USER":
                    Toast.Show("用户不存在！");
                    break;
                case "POSITION_CANT_CHALLENGE":
                    Toast.Show("该球队正在被挑战，请稍后再试");
                    break;
                case "HAS_ERROR_MESSAGE":
                    // For this code the server supplies the text itself, shown as is from
                    // data.message.
                    Toast.Show(data.message);
                    break;
                case "FRIEND_NOT_EXIST":
                    Toast.Show("已解除好友关系!");
                    break;
                case "USER_IS_BANNED":
                    Toast.Show("账号已被封停!");
                    break;
                case "ACTIVATECODE_INVALID":
                    Toast.Show("激活码不存在!");
                    break;
                case "ACTIVATECODE_USED":
                    Toast.Show("激活码已经使用过了!");
                    break;
                case "ACTIVATECODE_DISCOUNT_USED":
                    Toast.Show("已经使用激活码参加过活动!");
                    break;
                case "ACTIVATECODE_EXPIRED":
                    Toast.Show("激活码已经过期!");
                    break;
                case "RECHARGE_OVERTIME":
                    Toast.Show("交易尚未完成，请稍后重进游戏查看!");
                    break;
                case "C_LOGIN_GIFT_ALREADY_SENT":
                    Toast.Show("今日奖励已领取，请明日再来!");
                    break;
                case "CANT_GET_LOGIN_REWARD":
                    Toast.Show("不能领取登陆奖励!");
                    break;
                case "ACTIVITY_NOT_START":
                    Toast.Show("活动还未开启!");
                    break;
                
                default:
                    break;
            }
        }
        else
        {
            // Results are handled in the order the server sent them. A later handler (for example
            // Changes) sees whatever an earlier one in the same reply already wrote into
            // PlayerData. Names with no case here fall out of the switch and are dropped.
            foreach (Result d in data.result)
            {
                switch (d.name)
                {
                    case "Login":
                        login(d.response);
                        break;
                    case "RoleInfo":
                        roleInfo(d.response);
                        break;
                    case "Fight":
                        fight(d.response);
                        break;
                    case "AntiCheating":
                        antiCheating(d.response);
                        break;
                    case "FightResult":
                        fightResult(d.response);
                        break;
                    case "CreateRole":
                        createRole(d.response);
                        break;
                    case "ChangePlayer":
                        changePlayer(d.response);
                        break;
                    case "AutoFormation":
                        autoFormation(d.response);
                        break;
                    case "ChangeFormation":
                        // ChangeFormation serves two screens. PlayerData.CommandName tells them
                        // apart and is cleared before dispatch, so the star variant applies to one
                        // reply only; later replies go back to changeFormation.
                        if (PlayerData.CommandName == "starChangeFormation")
                        {
                            PlayerData.CommandName = string.Empty;
                            StarChangeFormation(d.response);
                        }
                        else
                            changeFormation(d.response);
                        break;
                    case "PlayerUpgrade":
                        playerUpgrade(d.response);
                        break;
                    case "PlayerEvolve":
                        playerEvolve(d.response);
                        break;
                    case "SkillTree":
                        skillTree(d.response);
                        break;
                    case "UsePlayerCard":
                        usePlayerCard(d.response);
                        break;
                    case "AutoFight":
                        autoFight(d.response);
                        break;
                    case "CupMain":
                        cupMainReq(d.response);
                        break;
                    case "JoinCup":
                        joinCupReq(d.response);
                        break;
                    case "CupResult":
                        cupResultReq(d.response);
                        break;
                    // GameMap is accepted but ignored; level data arrives under "Map" instead.
                    case "GameMap":
                        break;
                    case "Map":
                        gameMap(d.response);
                        break;
                    case "MapRaids":
                        MapRaids(d.response);
                        break;
                    case "SellItem":
                        SellItem(d.response);
                        break;
                    case "UseItem":
                        UseItem(d.response);
                        break;
                    case "ComposeEquip":
                        ComposeEquip(d.response);
                        break;
                    case "RemakeEquip":
                        RemakeEquip(d.response);
                        break;
                    case "UpEquip":
                        UpEquip(d.response);
                        break;
                    case "DownEquip":
                        DownEquip(d.response);
                        break;
                    case "UpgradeStar":
                        UpgradeStar(d.response);
                        break;
                    case "RankAddChance":
                        RankAddChance(d.response);
                        break;
                    case "Rank":
                        Rank(d.response);
                        break;
                    case "RankReward":
                        RankReward(d.response);
                        break;
                    case "UpgradeLevel":
                        UpgradeLevel(d.response);
                        break;
                    case "Friend":
                        Friend(d.response);
                        break;
                    case "AddFriend":
                        AddFriend(d.response);
                        break;
                    case "DeleteFriend":
                        DeleteFriend(d.response);
                        break;
                    case "LookFriend":
                        LookFriend(d.response);
                        break;
                    case "FightFriend":
                        FightFriend(d.response);
                        break;
                    case "Task":
                        Task(d.response);
                        break;
                    case "TaskReward":
                        TaskReward(d.response);
                        break;
                    case "Shop":
                        Shop(d.response);
                        break;
                    case "Changes":
                        Changes(d.response);
                        break;
                    case "SellPlayer":
                        SellPlayer(d.response);
                        break;
                    case "Ranking":
                        Ranking(d.response);
                        break;
                    case "ShopBuy":
                        ShopBuy(d.response);
                        break;
                    //  StarCraft
                    case "StarCraft":
                        StarCraft(d.response);
                        break;
                    case "StarChangePlayer":
                        StarChangePlayer(d.response);
                        break;
                    case "StarChangeFormation":
                        StarChangeFormation(d.response);
                        break;
                    case "StarLevel":
                        StarLevel(d.response);
                        break;
                    case "StarGetST":
                        StarGetST(d.response);
                        break;
                    case "StarRankList":
                        StarRankList(d.response);
                        break;
                    case "LookStarPlayer":
                        LookStarPlayer(d.response);
                        break;
                    case "StarGetRankReward":
                        StarGetRankReward(d.response);
                        break;
                    case "StarCallPlayer":
                        StarCallPlayer(d.response);
                        break;
                    case "LookStar":
                        LookStar(d.response);
                        break;
                    case "StarGetMoney":
                        StarGetMoney(d.response);
                        break;
                    case "Notice":
                        Notice(d.response);
                        break;
                    //签到
                    case "Sign":
                        Sign(d.response);
                        break;
                    case "SignReceive":
                        SignReceive(d.response);
                        break;
                    //邮件
                    case "Mail":
                        Mail(d.response);
                        break;
                    case "MailReward":
                        MailReward(d.response);
                        break;
                    //充值
                    case "RechargeList":
                        RechargeList(d.response);
                        break;
                    case "Recharge":
                        Recharge(d.response);
                        break;
                    case "RechargeOrder":
                        RechargeOrder(d.response);
                        break;
                    case "RechargeCheck":
                        RechargeCheck(d.response);
                        break;
                    //领取新手礼包
                    case "GetGuide":
                        GetGuide(d.response);
                        break;
                    //开箱招聘
                    case "OpenBoxCall":
                        OpenBoxCall(d.response);
                        break;
                    case "OpenBoxInfo":
                        OpenBoxInfo(d.response);
                        break;
                    //添加搜索会员
                    case "AddSeachFriend":
                        AddSeachFriend(d.response);
                        break;
                    //能量恢复
                    case "EnergyTime":
                        EnergyTime(d.response);
                        break;
                    // 联赛系统
                    case "LeagueData":
                        LeagueData(d.response);
                        break;
                    case "LeagueNextRound":
                        LeagueNextRound(d.response);
                        break;
                    case "LeagueRank":
                        LeagueRank(d.response);
                        break;
                    case "RivalLeagueData":
                        RivalLeagueData(d.response);
                        break;
                    //购买能量
                    case "BuyEnergy":
                        BuyEnergy(d.response);
                        break;
                    case "BuyMoney":
                        BuyMoney(d.response);
                        break;
                    //登录平台
                    case "PlatformLogin":
                        PlatformLogin(d.response);
                        break;
                    //兑换
                    case "ExChangeList":
                        ExChangeList(d.response);
                        break;
                    case "ExChange":
                        ExChange(d.response);
                        break;
                    case "RoleGrowth":
                        RoleGrowth(d.response);
                        break;
                    case "Growth":
                        Growth(d.response);
                        break;
                    case "Scene":
                        Scene(d.response);
                        break;
                    case "Lease":
                        Lease(d.response);
                        break;
                    case "LeasePlayer":
                        LeasePlayer(d.response);
                        break;
                    case "LeaseRefresh":
                        LeaseRefresh(d.response);
                        break;
                    case "Attention":
                        Attention(d.response);
                        break;
                    case "LeaderBoard":
                        Leaderboard(d.response);
                        break;
                    case "ActivationCode":
                        ActivationCode(d.response);
                        break;
                    case "SevenDayAward":
                        SevenDayAward(d.response);
                        break;
                    case "OpenMenu":
                        OpenMenu(d.response);
                        break;
                    case "Activity":
                        Activity(d.response);
                        break;
                    case "ContinuityLoginActivity":
                        ContinuityLoginActivity(d.response);
                        break;
                    case "ExchangeActivity":
                        ExchangeActivity(d.response);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Replaces the stored activity data wholesale with the latest reply.
    /// </summary>
    void Activity(JsonData d){
        ActivityResp resp = JsonMapper.ToObject<ActivityResp>(d.ToJson());
        PlayerData.activityData = resp;
    }
    /// <summary>
    /// Any reward is applied to the role and then kept for display. The false flag is not read by
    /// rewardHandle.
    /// </summary>
    void ContinuityLoginActivity(JsonData d){
        ContinuityLoginActivityResp resp = JsonMapper.ToObject<ContinuityLoginActivityResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward,false);
            PlayerData.generalReward = resp.reward;
        }
    }
    /// <summary>
    /// Item counts are updated even when the reply carries no reward.
    /// </summary>
    void ExchangeActivity(JsonData d){
        ExchangeActivityResp resp = JsonMapper.ToObject<ExchangeActivityResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward,false);
            PlayerData.generalReward = resp.reward;
        }
          PlayerData.updateItem(resp.item);
    }
    /// <summary>
    /// Stores the full menu-unlock table; Changes later patches individual entries of it by key.
    /// </summary>
    void OpenMenu(JsonData d){
        OpenMenuRep resp = JsonMapper.ToObject<OpenMenuRep>(d.ToJson());
        PlayerData.openMenu = resp;
    }
    /// <summary>
    /// Applies the seven-day reward and keeps it for display only when one is present.
    /// </summary>
    void SevenDayAward(JsonData d){
        SevenDayAwardResp resp = JsonMapper.ToObject<SevenDayAwardResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward,false);
            PlayerData.generalReward = resp.reward;
        }
        
    }
    /// <summary>
    /// Applies and keeps the activation-code reward only when present; an empty reply changes
    /// nothing.
    /// </summary>
    void ActivationCode(JsonData d){
        ActivationCodeResp resp = JsonMapper.ToObject<ActivationCodeResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward);
            PlayerData.generalReward = resp.reward;
        }
    }
    /// <summary>
    /// Replaces the leaderboard wholesale.
    /// </summary>
    void Leaderboard(JsonData d){
        PlayerData.leaderboard = JsonMapper.ToObject<LeaderboardResp>(d.ToJson());
        Debug.Log("aaa");
    }
    void Lease(JsonData d){
        PlayerData.leaseResp = JsonMapper.ToObject<LeaseResp>(d.ToJson());
    }
    /// <summary>
    /// Requires PlayerData.leaseResp to have been loaded by a Lease reply first. The leased player
    /// is appended to the roster without checking for an existing id. Money is overwritten with the
    /// server's total rather than adjusted.
    /// </summary>
    void LeasePlayer(JsonData d){
        LeasePlayerResp resp = JsonMapper.ToObject<LeasePlayerResp>(d.ToJson());
        PlayerData.roleInfo.players.Add(resp.player);
        PlayerData.roleInfo.money = resp.money;
        PlayerData.leaseResp.leaseNum = resp.leaseNum;
        LeaseView.isValid = resp.isValid;
    }
    /// <summary>
    /// Overwrites rmb with the server's balance and swaps in the new candidate list and refresh
    /// count. The rest of leaseResp stays as it was.
    /// </summary>
    void LeaseRefresh(JsonData d){
        LeaseRefreshResp resp = JsonMapper.ToObject<LeaseRefreshResp>(d.ToJson());
        PlayerData.roleInfo.rmb = resp.rmb;
        PlayerData.leaseResp.players = resp.players;
        PlayerData.leaseResp.refreshNum = resp.refreshNum;
    }
    
    void Attention(JsonData d){
        AttentionResp resp = JsonMapper.ToObject<AttentionResp>(d.ToJson());
        
    }
    /// <summary>
    /// Stores the growth data as received; Changes may later set a separate roleGrowthResp field.
    /// </summary>
    void RoleGrowth(JsonData d){
        PlayerData.roleGrowth = JsonMapper.ToObject<RoleGrowthResp>(d.ToJson());
    }
    void Growth(JsonData d){
        GrowthResp resp = JsonMapper.ToObject<GrowthResp>(d.ToJson());
        PlayerData.growth = resp;
    }
    void ExChangeList(JsonData d) {
        PlayerData.exChangeListResp = JsonMapper.ToObject<ExChangeListResp>(d.ToJson());
    }
    
    /// <summary>
    /// Applies the exchanged player and the consumed item through PlayerData's update helpers.
    /// </summary>
    void ExChange(JsonData d) {
        ExChangeResp resp = JsonMapper.ToObject<ExChangeResp>(d.ToJson());
        PlayerData.updatePlayer(resp.player);
        PlayerData.updateItem(resp.item);
    }

    /// <summary>
    /// The four league handlers each replace one stored response wholesale and do no merging.
    /// </summary>
    void LeagueData(JsonData d) { 
        PlayerData.leagueDataResp = JsonMapper.ToObject<LeagueDataResp>(d.ToJson());
    }
    
    void LeagueNextRound(JsonData d){
        PlayerData.leagueNextRoundResp = JsonMapper.ToObject<LeagueNextRoundResp>(d.ToJson());
    }
    
    void LeagueRank(JsonData d) { 
        PlayerData.leagueRankResp = JsonMapper.ToObject<LeagueRankResp>(d.ToJson());
    }
    
    void RivalLeagueData(JsonData d) { 
        PlayerData.rivalLeagueDataResp = JsonMapper.ToObject<RivalLeagueDataResp>(d.ToJson());
    }
    void Scene(JsonData d){
        PlayerData.sceneResp = JsonMapper.ToObject<SceneResp>(d.ToJson());
    }
    /// <summary>
    /// rmb and the purchase count come from the server, but energy is increased locally by a fixed
    /// 90 on success. For example 40 becomes 130. A failed purchase still records the returned rmb
    /// and count.
    /// </summary>
    void BuyEnergy(JsonData d) {
        BuyEnergyResp resp = JsonMapper.ToObject<BuyEnergyResp>(d.ToJson());
        if (resp != null)
        {
            PlayerData.buyEnergy = resp;
            PlayerData.roleInfo.rmb = resp.rmb;
            PlayerData.roleInfo.buyEnergy = resp.buyCount;
            if (resp.success)
            {
                PlayerData.roleInfo.energy += 90;
            }
        }
        else {
           UnityEngine.Debug.Log("购买失败");
        }
    }
    /// <summary>
    /// Same pattern as BuyEnergy: balances come from the server, and a successful purchase adds a
    /// fixed 30000 to money locally.
    /// </summary>
    void BuyMoney(JsonData d) {
        BuyMoneyResp resp = JsonMapper.ToObject<BuyMoneyResp>(d.ToJson());
        if (resp != null)
        {
            PlayerData.buyMoney = resp;
            PlayerData.roleInfo.rmb = resp.rmb;
            PlayerData.roleInfo.buyMoney = resp.buyCount;
            if (resp.success)
            {
                PlayerData.roleInfo.money += 30000;
            }
        }
        else
        {
            UnityEngine.Debug.Log("购买失败");
        }
    }
    //平台 登陆
    void PlatformLogin(JsonData d) {
        // The stored object is the parsed response itself. lastList is filled with the servers
        // whose serverId equals latestServerId, so it holds zero entries when none match, or
        // several if ids repeat.
        PlatformLoginResp data = JsonMapper.ToObject<PlatformLoginResp>(d.ToJson());

        if (data != null)
        {
            PlayerData.platformLogin = data;
            PlayerData.platformLogin.lastList = data.servers.Where(item => item.serverId == data.latestServerId).ToList();
        }
        else
        {
            UnityEngine.Debug.Log(" 登录失败");
        }
    }
    //获取体力时间
    void EnergyTime(JsonData d) { 
        // Keeps the energy recovery timing when present; a null parse only logs.
        EnergyTimeResp data = JsonMapper.ToObject<EnergyTimeResp>(d.ToJson());
        if (data != null)
        {
            PlayerData.energyTime = data;
        }
        else {
            UnityEngine.Debug.Log(" 能量恢复数据为空");
        }
    }


    //添加搜索会员
    void AddSeachFriend(JsonData d) {
        // Replaces the stored friend-search result wholesale.
        PlayerData.addSeachFriendResp = JsonMapper.ToObject<AddSeachFriendResp>(d.ToJson());
    }
    //开箱招聘 卡池信息
    void OpenBoxInfo(JsonData d) {
        OpenBoxInfoResp resp = JsonMapper.ToObject<OpenBoxInfoResp>(d.ToJson());
        PlayerData.openBoxInfoResp = resp;
    }

    /// <summary>
    /// rmb is updated only alongside a reward, while the whole response is stored either way. The
    /// true flag is not read by rewardHandle.
    /// </summary>
    void OpenBoxCall(JsonData d) {
        OpenBoxCallResp resp = JsonMapper.ToObject<OpenBoxCallResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward, true);
            PlayerData.generalReward = resp.reward;
            PlayerData.roleInfo.rmb = resp.rmb;
        }
        PlayerData.openBoxCallResp = resp;
    }
    //领取新手礼包
    void GetGuide(JsonData d)
    {
        // Stores the starter-gift response wholesale.
        PlayerData.getGuideResp = JsonMapper.ToObject<GetGuideResp>(d.ToJson());
    }
    //充值列表
    void RechargeList(JsonData d) {
        // Replaces the stored recharge catalogue.
        RechargeListResp resp = JsonMapper.ToObject<RechargeListResp>(d.ToJson());
        PlayerData.rechargeListResp = resp;
    }
    //充值
    void Recharge(JsonData d) {
        // Overwrites rmb, vip and the cumulative recharge amount with the server's values.
        RechargeResp resp = JsonMapper.ToObject<RechargeResp>(d.ToJson());
        PlayerData.roleInfo.rmb = resp.rmb;
        PlayerData.roleInfo.vip = resp.vip;
        PlayerData.roleInfo.rechargeRmb = resp.rechargeRmb;
    }
    //支付宝
    void RechargeOrder(JsonData d) {
        // The order id saved here is what a later RechargeCheck result is matched against to
        // decide whether payment succeeded.
        RechargeOrderResp resp = JsonMapper.ToObject<RechargeOrderResp>(d.ToJson());
        PlayerData.orderId = resp.orderId;//用作查询结果，以判断是否充值成功
        PlayerData.rechargeOrder = resp;
    }
    void RechargeCheck(JsonData d) {
        // The state is always recorded. Balances are copied only when it is above 0; zero or
        // negative leaves rmb, vip and rechargeRmb as they were.
        RechargeCheckResp resp = JsonMapper.ToObject<RechargeCheckResp>(d.ToJson());
        PlayerData.rechargeState = resp.state;
        if (PlayerData.rechargeState > 0)
        {
            PlayerData.roleInfo.rmb = resp.rmb;
            PlayerData.roleInfo.vip = resp.vip;
            PlayerData.roleInfo.rechargeRmb = resp.rechargeRmb;
        }
    }
    //领取邮件附件
    void MailReward(JsonData d) {
        // Not null-checked here because rewardHandle returns at once on a null reward;
        // generalReward may then be set to null.
        MailRewardResp resp = JsonMapper.ToObject<MailRewardResp>(d.ToJson());
        rewardHandle(resp.reward, true);
        PlayerData.generalReward = resp.reward;
    }
    //领取签到奖励
    void SignReceive(JsonData d) {
        // Stores the sign-in response, applies its reward and keeps it for display.
        SignReceiveResp resp = JsonMapper.ToObject<SignReceiveResp>(d.ToJson());
        PlayerData.signReceiveResp = resp;
        rewardHandle(resp.reward);
        PlayerData.generalReward = resp.reward;

    }
    //签到
    void Sign(JsonData d) {
        // Applies the sign-in reward but, unlike SignReceive, does not set generalReward.
        SignResp resp = JsonMapper.ToObject<SignResp>(d.ToJson());
        PlayerData.signResp = resp;
        rewardHandle(resp.reward);
    }
    void Mail(JsonData d) {
        // Replaces the mail set that Changes later patches through mailUpdate.
        MailResp result = JsonMapper.ToObject<MailResp>(d.ToJson());
        PlayerData.mails = result;
    }
    //公告
    void Notice(JsonData d) {
        // Each notice string is rewritten in place with every <...> tag removed. The pattern is
        // non-greedy, so "<b>Hi</b> all" becomes "Hi all" rather than losing the text between
        // tags.
        NoticeResp resp = JsonMapper.ToObject<NoticeResp>(d.ToJson());
        PlayerData.notices = resp;
        for (int i = 0; i < PlayerData.notices.notices.Count; i++)
        {
            PlayerData.notices.notices[i] = Regex.Replace(PlayerData.notices.notices[i], @"<.*?>", string.Empty);
        }
    }
    //排行榜
    void Ranking(JsonData d) {
        // Guarantees that ranking is never null after this call: a null parse is replaced by an
        // empty RankingResp.
        RankingResp resp = JsonMapper.ToObject<RankingResp>(d.ToJson());
        if (resp != null)
        {
            PlayerData.ranking = resp;
        }
        else {
            PlayerData.ranking = new RankingResp();
            UnityEngine.Debug.Log(" 排行榜数据为空 ");
        }
    }

    void SellPlayer(JsonData d){
        // Only the item side of the sale is applied; the roster is not touched here.
        SellPlayerResp resp = JsonMapper.ToObject<SellPlayerResp>(d.ToJson());
        PlayerData.updateItem(resp.item);
    }
    void StarGetMoney(JsonData d)
    {
        // Requires starCraftResp to be loaded; only the star currency is overwritten.
        StarGetMoneyResp resp = JsonMapper.ToObject<StarGetMoneyResp>(d.ToJson());
        PlayerData.starCraftResp.starMoney = resp.starMoney;
    }
    /// <summary>
    /// Changes is an incremental patch. Numeric fields below zero mean "no change" while 0 is
    /// applied, and null objects mean "absent". Each present part is merged into PlayerData, and
    /// the whole response is stored at the end.
    /// </summary>
    void Changes(JsonData d){
        ChangesResp resp = JsonMapper.ToObject<ChangesResp>(d.ToJson());
        if (resp == null)
            return;

        if (resp.eliteWinCount >= 0)
        {
            GameMapView._eliteWinCount = resp.eliteWinCount;
        }
        if (resp.energy >= 0)
        {
            PlayerData.roleInfo.energy = resp.energy;
        }
        if (resp.buyEnergyCount >= 0)
        {
            PlayerData.roleInfo.buyEnergy = resp.buyEnergyCount;
        }
        if (resp.buyMoneyCount >= 0)
        {
            PlayerData.roleInfo.buyMoney = resp.buyMoneyCount;
        }
        if (resp.alert != null)
        {
            // A server alert is shown as a toast alongside the data merge.
            Toast.Show(resp.alert.msg);
        }
        if (resp.ownedPlayerTids != null)
        {
            // New tids are appended first and deduplicated below.
            foreach (int tid in resp.ownedPlayerTids)
            {
                PlayerData.roleInfo.ownedPlayerTids.Add(tid);
            }
        }
        
        //重复获得球员提示红包，想得到*/*张
        PlayerData.showRechargeNotice = resp.showRechargeNotice;
        // Runs even when no tids arrived. Distinct keeps the first occurrence in order, so [3,5]
        // plus [5,7] becomes [3,5,7].
        PlayerData.roleInfo.ownedPlayerTids = PlayerData.roleInfo.ownedPlayerTids.Distinct().ToList();
        

        // Mail changes are merged only when the mail set was already loaded by a Mail reply;
        // otherwise these changes are not kept.
        if (resp.mails != null)
        {
            MailResp newMail = resp.mails;//新增或改变邮件
            MailResp baseMail = PlayerData.mails;//基本邮件
            //邮件变动
            if (baseMail != null)
            {
                //点击Mail键申请回来的数据是not null

                if (newMail.systems != null)
                {
                    // Passed by ref so that mailUpdate can create a missing list and have it
                    // stored back into the category field.
                    mailUpdate(newMail.systems, ref baseMail.systems);
                }
                if (newMail.cups != null)
                {
                    mailUpdate(newMail.cups, ref baseMail.cups);
                }
                if (newMail.ranks != null)
                {
                    mailUpdate(newMail.ranks, ref baseMail.ranks);
                }
                if (newMail.friends != null)
                {
                    mailUpdate(newMail.friends, ref baseMail.friends);
                }
                if (newMail.stars != null)
                {
                    mailUpdate(newMail.stars, ref baseMail.stars);
                }
            }
        }

        // Gains are worked out before roleInfo is overwritten, because each one is new value minus
        // current value. For example, tacticalPoint 12 from the server against 10 held gives a
        // gain of 2. Energy and bag gains are the differences of Limit's per-level values.
        if (resp.levelUpgrade != null)
        {
            PlayerData.generalLUReward = new LevelUpgradeReward();
            PlayerData.generalLUReward.tacticalPoint = resp.levelUpgrade.tacticalPoint - PlayerData.roleInfo.tacticalPoint;
            PlayerData.generalLUReward.energy = Limit.GetEnergy(resp.levelUpgrade.level) - Limit.GetEnergy(PlayerData.roleInfo.level);
            PlayerData.generalLUReward.bagPerson = Limit.GetBagPerson(resp.levelUpgrade.level) - Limit.GetBagPerson(PlayerData.roleInfo.level);
            if (resp.levelUpgrade.formation != null)
            {
                // The unlocked formation's display name is looked up in the config by its tid as a
                // string.
                PlayerData.generalLUReward.fmName = PlayerData.dataConfig.Formation[resp.levelUpgrade.formation.tid.ToString()].name;
            }
            // roleInfo is overwritten only after every gain has been computed from its old values.
            PlayerData.roleInfo.tacticalPoint = resp.levelUpgrade.tacticalPoint;
            if (resp.levelUpgrade.formation != null)
                PlayerData.roleInfo.formations.Add(resp.levelUpgrade.formation);
            PlayerData.roleInfo.level = resp.levelUpgrade.level;
            PlayerData.roleInfo.exp = resp.levelUpgrade.exp;

            // The level-up toast reads the generalLUReward built above.
            Toast.ShowLevelUpgrade();
            // Reports the new level to the Umeng analytics SDK.
            Umeng.GA.SetUserLevel(PlayerData.roleInfo.level);
        }

        if (resp.exchangeablePlayerTids != null)
        {
            // Replaces the exchangeable list, and appends the same tids to the exchange list,
            // creating that response object when it has not been loaded.
            PlayerData.exchangeablePlayerTids = resp.exchangeablePlayerTids;
            if (PlayerData.exChangeListResp == null)
                PlayerData.exChangeListResp = new ExChangeListResp();
            PlayerData.exChangeListResp.playerTids.AddRange(resp.exchangeablePlayerTids);
        }
        if (resp.growthResponse != null) {
            PlayerData.roleGrowthResp = resp.growthResponse;
        }
        // The first-recharge reward is applied, kept for display, and flagged on RechargeView for
        // that view to pick up.
        if (resp.firstRechargeReward != null) {
            rewardHandle(resp.firstRechargeReward, true);
            PlayerData.generalReward = resp.firstRechargeReward ;
            RechargeView.ifFirstRechargeReward = true;
        }
        if (resp.equips != null) {
            // New equipment is appended and the whole list re-sorted, so order stays consistent
            // with roleInfo's initial sort.
            PlayerData.roleInfo.equips.AddRange(resp.equips);
            PlayerData.sortEquip();
        }
        // Stored after all merges, so readers of changesResp see the same reply that has already
        // been applied.
        PlayerData.changesResp = resp;

        //更新用户新开的系统开启情况
        if (resp.menus != null)
        {
            // Each newly opened menu overwrites its key in openMenu.arrMenu and is also added to
            // the main page's pending animation set.
            Dictionary<string,OpenMenuItem> list = resp.menus.arrMenu;
            foreach (KeyValuePair<string, OpenMenuItem> item in list)
            {
                PlayerData.openMenu.arrMenu[item.Key] = item.Value;

                MainPageAnimation.OpenMenu.AddMenu.arrMenu.Add(item.Key, item.Value);
            }
        }
    }
    /// <summary>
    /// Merges a category's changed mails into its stored list by id. State 0 deletes a mail; a
    /// known id is replaced in place; an unknown id with non-zero state is inserted at the front.
    /// Example: base [A, B] with updates [B state 0, C state 1] becomes [C, A].
    /// </summary>
    void mailUpdate(List<MailData> n, ref List<MailData> baseData) {
        if (baseData == null) {
            baseData = new List<MailData>();
        }
        foreach (MailData data in n)
        {
            bool isAdd = true;
            // Only the first mail with a matching id is acted on; the break stops the scan so
            // RemoveAt does not shift later indices under the loop.
            for (int i = 0; i < baseData.Count; i++)
            {
                if (baseData[i].id == data.id)
                {
                    isAdd = false;
                    if (data.state == 0)
                    {
                        baseData.RemoveAt(i);
                    }
                    else {
                        baseData[i] = data;
                    }
                    break;
                }
            }
            // A state-0 update for an id that is not stored is simply dropped rather than
            // inserted.
            if (data.state == 0)
            {
                isAdd = false;
            }
            if (isAdd) {
                baseData.Insert(0,data);
            }
        }
    }
    void LookStar(JsonData d){
        LookStarResp resp = JsonMapper.ToObject<LookStarResp>(d.ToJson());
        // Stores the looked-up star data; fightResult later reads getRankSocre and getStarMoney
        // from it.
        PlayerData.lookStarResp = resp;
    }
    //掠夺英雄领取
    void StarGetRankReward(JsonData d)
    {
        StarGetRankRewardResp resp = JsonMapper.ToObject<StarGetRankRewardResp>(d.ToJson());
        // Unlike most handlers there is no null check, relying on rewardHandle returning on a null
        // reward.
        rewardHandle(resp.reward, true);
        PlayerData.generalReward = resp.reward;
    }
    //转职
    void StarCallPlayer(JsonData d)
    {
        // Applied after rewardHandle, so starMoney and rankSocre end with this reply's values even
        // if the reward set them too.
        StarCallPlayerResp resp = JsonMapper.ToObject<StarCallPlayerResp>(d.ToJson());
        rewardHandle(resp.reward, true);
        PlayerData.generalReward = resp.reward;
        PlayerData.starCraftResp.starMoney = resp.starMoney;
        PlayerData.starCraftResp.rankSocre = resp.rankSocre;
    }
    void LookStarPlayer(JsonData d)
    {
        LookStarPlayerResp resp = JsonMapper.ToObject<LookStarPlayerResp>(d.ToJson());
        PlayerData.lookStarPlayerResp = resp;
    }
    //掠夺英雄排行榜
    void StarRankList(JsonData d)
    {
        // The role's rank is the 1-based position of the first entry whose name equals
        // starCraftResp.name. A match on the third entry gives 3. With no match, the previous
        // ranking is kept.
        StarRankListResp resp = JsonMapper.ToObject<StarRankListResp>(d.ToJson());
        PlayerData.starRankListResp = resp;
        //角色排名
        int q = 1;
        foreach (StarRankData star in resp.starRanks)
        {
            if (star.name == PlayerData.starCraftResp.name)
            {
                PlayerData.starCraftResp.ranking = q;
                break;
            }
            q++;
        }

    }
    //速通
    void StarGetST(JsonData d)
    {
        StarGetSTResp resp = JsonMapper.ToObject<StarGetSTResp>(d.ToJson());
        // st.id is taken as 1-based, so id 1 replaces slot 0 of sts; the slot must already exist.
        PlayerData.starCraftResp.sts[resp.st.id - 1] = resp.st;

    }
    //购买
    void StarLevel(JsonData d)
    {
        // Updates currency and then the same 1-based slot of sts as StarGetST.
        StarLevelResp resp = JsonMapper.ToObject<StarLevelResp>(d.ToJson());
        PlayerData.starCraftResp.starMoney = resp.starMoney;
        PlayerData.starCraftResp.sts[resp.st.id - 1] = resp.st;
    }
    /// <summary>
    /// Same response type as changeFormation, but only stored for the star screen; roleInfo
    /// formations are not touched.
    /// </summary>
    void StarChangeFormation(JsonData d)
    {
        ChangeFormationResp resp = JsonMapper.ToObject<ChangeFormationResp>(d.ToJson());
        PlayerData.starChangeFormationResp = resp;
    }
    void StarChangePlayer(JsonData d)
    {
        StarChangePlayerResp resp = JsonMapper.ToObject<StarChangePlayerResp>(d.ToJson());
        PlayerData.starChangePlayerResp = resp;
    }
    /// <summary>
    /// Replaces all star data; the star fight point is recomputed only when a team is present.
    /// </summary>
    void StarCraft(JsonData d)
    {
        StarCraftResp resp = JsonMapper.ToObject<StarCraftResp>(d.ToJson());
        PlayerData.starCraftResp = resp;
       
        if (PlayerData.starCraftResp.team != null)
        {
            PlayerData.calculateStarFightPoint();
        }
    }

    /// <summary>
    /// The shop entry for the bought tid is refreshed or appended before the code check, so the
    /// shop list changes even when the purchase reports a code. After that, balances and goods are
    /// applied only when code is null.
    /// </summary>
    void ShopBuy(JsonData d)
    {
        ShopBuyResp resp = JsonMapper.ToObject<ShopBuyResp>(d.ToJson());
        PlayerData.shopBuy = resp;
        List<ShopData> temp = PlayerData.shopResp.shopData.Where(d1 => d1.tid == PlayerData.shopBuy.itemInfo.tid).ToList();
        if (temp.Count > 0)
        {
            temp[0] = Tools.CopyData(temp[0], PlayerData.shopBuy.itemInfo);
        }
        else
        {
            PlayerData.shopResp.shopData.Add(PlayerData.shopBuy.itemInfo);
        }

        if (resp.code != null)
        {
            return;
        }
        PlayerData.roleInfo.rmb = resp.rmb;
        // Purchased goods are wrapped into a Reward so they go through the same update path as
        // other rewards. money and rmb are still in server-total form here; rewardHandle turns
        // money into a gain.
        Reward reward = new Reward();
        if (resp.equipments != null)
        {
            reward.equips = resp.equipments;
        }
        if (resp.players != null)
        {
            reward.players = resp.players;
        }
        if (resp.playerCards != null)
        {
            reward.playerCards = new List<CardPlayer> { resp.playerCards };
        }
        if (resp.items != null)
        {
            reward.items = new List<Item> { resp.items };
        }
        reward.money = resp.money;
        rewardHandle(reward);
    }
    /// <summary>
    /// Replaces the shop list that ShopBuy later updates by tid.
    /// </summary>
    void Shop(JsonData d) {
        ShopResp resp = JsonMapper.ToObject<ShopResp>(d.ToJson());

        PlayerData.shopResp = resp;

        UnityEngine.Debug.Log(resp.shopData.Count);
    }
    /// <summary>
    /// Requires PlayerData.taskResp to be loaded. Known tasks get progress, canReward, isOpen and
    /// isNew copied onto the first match by tid. Unknown tasks are appended. Tasks missing from the
    /// reply are kept.
    /// </summary>
    void TaskReward(JsonData d)
    {
        TaskRewardResp resp = JsonMapper.ToObject<TaskRewardResp>(d.ToJson());
        if (resp.reward != null)
        {
            rewardHandle(resp.reward);
            PlayerData.generalReward = resp.reward;
        }
            //任务数据更新
        foreach (TaskData data in resp.tasks)
        {
            List<TaskData> temp = PlayerData.taskResp.tasks.Where(d1 => d1.tid == data.tid).ToList();
            if (temp.Count > 0)
            {
                temp[0].progress = data.progress;
                temp[0].canReward = data.canReward;
                temp[0].isOpen = data.isOpen;
                temp[0].isNew = data.isNew;
            }
            else
            {
                PlayerData.taskResp.tasks.Add(data);
            }
        }
    }
    /// <summary>
    /// Merges into the existing task list by tid rather than replacing it, so PlayerData.taskResp
    /// must already exist. The same four fields are copied as in TaskReward.
    /// </summary>
    void Task(JsonData d){
        TaskResp resp = JsonMapper.ToObject<TaskResp>(d.ToJson());
        if (resp == null)
        {
            UnityEngine.Debug.Log("任务 返回数据为空！！！！！！！");
            return;
        }
        UnityEngine.Debug.Log(PlayerData.taskResp.tasks.Count);

        //任务数据更新
        foreach (TaskData data in resp.tasks)
        {
            List<TaskData> temp = PlayerData.taskResp.tasks.Where(d1 => d1.tid == data.tid).ToList();
            if (temp.Count > 0)
            {
                temp[0].progress = data.progress;
                temp[0].canReward = data.canReward;
                temp[0].isOpen = data.isOpen;
                temp[0].isNew = data.isNew;
            }
            else
            {
                PlayerData.taskResp.tasks.Add(data);
            }
        }
    }
    void RankReward(JsonData d)
    {
        RankRewardResp resp = JsonMapper.ToObject<RankRewardResp>(d.ToJson());
        // Applies and keeps the rank reward only when one is present.
        if (resp.reward != null)
        {
            rewardHandle(resp.reward);
            PlayerData.generalReward = resp.reward;
        }
    }
    void Friend(JsonData d)
    {
        // Guarantees friendResp is never null after this call.
        FriendResp resp = JsonMapper.ToObject<FriendResp>(d.ToJson());
        PlayerData.friendResp = resp;
        if (PlayerData.friendResp == null)
        {
            PlayerData.friendResp = new FriendResp();
        }

    }
    void AddFriend(JsonData d)
    {
        AddFriendResp resp = JsonMapper.ToObject<AddFriendResp>(d.ToJson());
    }
    void DeleteFriend(JsonData d)
    {
        DeleteFriendResp resp = JsonMapper.ToObject<DeleteFriendResp>(d.ToJson());
    }
    void LookFriend(JsonData d)
    {
        LookFriendResp resp = JsonMapper.ToObject<LookFriendResp>(d.ToJson());
        // Stores the viewed friend's data wholesale.
        PlayerData.lookFriendResp = resp;
    }
    void FightFriend(JsonData d)
    {
        FightFriendResp resp = JsonMapper.ToObject<FightFriendResp>(d.ToJson());
        // Applies the reward but does not set generalReward; the response itself carries it for
        // display.
        if (resp.reward != null)
        {
            rewardHandle(resp.reward);
        }
        PlayerData.fightFriendResp = resp;

    }
    void UpgradeLevel(JsonData d)
    {
        // Money is overwritten with the server total. The first roster entry with the returned id
        // is replaced and fight points are recomputed; with no match the roster is unchanged but
        // money still updates.
        UpgradeLevelResp resp = JsonMapper.ToObject<UpgradeLevelResp>(d.ToJson());
        PlayerData.roleInfo.money = resp.money;
        for (int i = 0; i < PlayerData.roleInfo.players.Count; i++)
        {
            if (PlayerData.roleInfo.players[i].id == resp.players.id)
            {
                PlayerData.roleInfo.players[i] = resp.players;
                break;
            }
        }
        PlayerData.calculateFightPoint();
    }
    void Rank(JsonData d)
    {
        // Stored whole; RankAddChance later patches its count, reTime and refresh.
        RankResp resp = JsonMapper.ToObject<RankResp>(d.ToJson());
        PlayerData.rankResp = resp;
    }
    void RankAddChance(JsonData d)
    {
        // Requires rankResp to be loaded by a Rank reply first. It copies the new count, the timer
        // (time into reTime) and the refresh value.
        RankAddChanceResp resp = JsonMapper.ToObject<RankAddChanceResp>(d.ToJson());
        PlayerData.rankAddChanceResp = resp;

        PlayerData.roleInfo.rmb = resp.rmb;
        PlayerData.rankResp.count = PlayerData.rankAddChanceResp.count;
        PlayerData.rankResp.reTime = PlayerData.rankAddChanceResp.time;
        PlayerData.rankResp.refresh = PlayerData.rankAddChanceResp.refresh;
    }
    void UpEquip(JsonData d)
    {
        // The returned player is applied whether or not the operation succeeded; the failure toast
        // is extra.
        UpEquipResp resp = JsonMapper.ToObject<UpEquipResp>(d.ToJson());
        if (resp.player != null)
        {
            PlayerData.updatePlayerPro(resp.player);
        }
        if (!resp.result)
        {
            Toast.Show("装备失败!");
        }
    }
    void DownEquip(JsonData d)
    {
        // Unequip replies share UpEquipResp's shape, so parsing uses that type.
        UpEquipResp resp = JsonMapper.ToObject<UpEquipResp>(d.ToJson());
        if (resp.player != null)
        {
            PlayerData.updatePlayerPro(resp.player);
        }
        if (!resp.result)
        {
            Toast.Show("下装失败!");
        }
    }
    void UpgradeStar(JsonData d)
    {
        // Same replace-by-id and recompute pattern as UpgradeLevel.
        UpgradeStarResp resp = JsonMapper.ToObject<UpgradeStarResp>(d.ToJson());
        PlayerData.roleInfo.money = resp.money;
        for (int i = 0; i < PlayerData.roleInfo.players.Count; i++)
        {
            if (PlayerData.roleInfo.players[i].id == resp.players.id)
            {
                PlayerData.roleInfo.players[i] = resp.players;
                break;
            }
        }
        PlayerData.calculateFightPoint();
    }
    void ComposeEquip(JsonData d)
    {
        // The static EquipUpgradView.equip is set so that view shows the result; the item and the
        // money total are applied too.
        ComposeEquipResp resp = JsonMapper.ToObject<ComposeEquipResp>(d.ToJson());
        EquipUpgradView.equip = resp.equip;
        PlayerData.updateUpgradEquip(resp.equip);
        PlayerData.updateItem(resp.item);
        PlayerData.roleInfo.money = resp.money;
    }
    void RemakeEquip(JsonData d)
    {
        // Unlike ComposeEquip, money is not touched and the item update is skipped when absent.
        RemakeEquipResp resp = JsonMapper.ToObject<RemakeEquipResp>(d.ToJson());
        EquipUpgradView.equip = resp.equip;
        PlayerData.updateUpgradEquip(resp.equip);
        if (resp.item != null)
        {
            PlayerData.updateItem(resp.item);
        }
    }

    void cupMainReq(JsonData d)
    {
        // Requires cupData to exist; only the cupMain part is replaced.
        CupMainResp resp = JsonMapper.ToObject<CupMainResp>(d.ToJson());
        PlayerData.cupData.cupMain = resp;
    }
    void joinCupReq(JsonData d)
    {
        JoinCupResp resp = JsonMapper.ToObject<JoinCupResp>(d.ToJson());
        if (resp.result)
        {
        }
    }
    void cupResultReq(JsonData d)
    {
        CupResultResp resp = JsonMapper.ToObject<CupResultResp>(d.ToJson());
        PlayerData.cupData.cupResult = resp;
    }
    void autoFight(JsonData d) {
        AutoFightResp resp = JsonMapper.ToObject<AutoFightResp>(d.ToJson());
        // Only the battle data is kept from the auto-fight reply.
        PlayerData.battle = resp.battleData;
    }
    void usePlayerCard(JsonData d)
    {
        UsePlayerCardResp resp = JsonMapper.ToObject<UsePlayerCardResp>(d.ToJson());
        // The consumed item is applied only when the server reports success.
        if (resp.result)
        {
            PlayerData.updateItem(resp.item);
        }
    }

    void login(JsonData d)
    {
        // Stores the login response wholesale.
        PlayerData.loginInfo = JsonMapper.ToObject<LoginResp>(d.ToJson());
    }

    /// <summary>
    /// Replaces the whole role, so every earlier roleInfo merge is discarded. Abilities, fight
    /// point and equipment order are then recomputed from the new data. A missing item list becomes
    /// an empty one so later item code can add to it.
    /// </summary>
    void roleInfo(JsonData d)
    {

        PlayerData.roleInfo = JsonMapper.ToObject<RoleInfoResp>(d.ToJson());
        PlayerData.calculatePlayersAbility();
        PlayerData.calculateFightPoint();
        PlayerData.sortEquip();
        if (PlayerData.roleInfo.items == null)
        {
            PlayerData.roleInfo.items = new List<Item>();
        }
    }

    void fight(JsonData d)
    {
        // Energy is taken from the fight reply rather than adjusted locally.
        PlayerData.fightResp = JsonMapper.ToObject<FightResp>(d.ToJson());
        PlayerData.roleInfo.energy = PlayerData.fightResp.energy;
    }

    void antiCheating(JsonData d)
    {
        AntiCheatingResp resp = JsonMapper.ToObject<AntiCheatingResp>(d.ToJson());
        // Records the server's anti-cheat flag in PlayerData.isAC.
        PlayerData.isAC = resp.ac;
        if (!resp.ac)
        {
        }
    }

    /// <summary>
    /// When the anti-cheat flag is false the response and flag are stored but nothing else is
    /// applied: no player, reward or level changes.
    /// </summary>
    void fightResult(JsonData d)
    {
        Debug.Log(d.ToJson());
        FightResultResp resp = JsonMapper.ToObject<FightResultResp>(d.ToJson());
        PlayerData.fightResultResp = resp;
        PlayerData.isAC = resp.ac;
        if (!resp.ac)
        {
            return;
        }

        List<Players> players = resp.players;
        PlayerData.updatePlayer(players);
        // With tempData.module equal to 5 the star fight point is recomputed; otherwise the normal
        // one is.
        if (PlayerData.tempData.module == 5)
        {
            PlayerData.calculateStarFightPoint();
        }
        else
        {
            PlayerData.calculateFightPoint();
        }
        //奖励
        if (resp.reward != null)
        {

            rewardHandle(resp.reward);

            PlayerData.generalReward = resp.reward;
            // On the StarCraft page the displayed star gains are taken from the earlier LookStar
            // reply, overriding what rewardHandle left in these fields.
            if (HomeCtor.openPage == "StarCraft") {
                PlayerData.generalReward.rankSocre = PlayerData.lookStarResp.getRankSocre;
                PlayerData.generalReward.starMoney = PlayerData.lookStarResp.getStarMoney;
            }
        }
        //关卡
        foreach (LevelData data in resp.changedLevels)
        {
            if (PlayerData.maps.ContainsKey(data.tid + string.Empty))
            {
                PlayerData.maps[data.tid + string.Empty] = data;
            }
            else
            {
                PlayerData.maps.Add(data.tid + string.Empty, data);
            }

        }
        //星际之战 本人排行
        if (resp.starRanking != -1)
        {
            PlayerData.starCraftResp.ranking = resp.starRanking;

        }
        if (resp.starChangeRanking != -1)
        {
            PlayerData.starCraftResp.changeRanking = resp.starChangeRanking;

        }
    }

    void createRole(JsonData d)
    {
        PlayerData.createRole = JsonMapper.ToObject<CreateRoleResp>(d.ToJson());
    }

    void changePlayer(JsonData d)
    {
    }

    void autoFormation(JsonData d)
    {
        // Only the player ids of the formation currently in use are replaced; fight points are
        // then recomputed.
        autoFormationResp resp = JsonMapper.ToObject<autoFormationResp>(d.ToJson());
        Formation fm = PlayerData.getUseFormation();
        fm.playersId = resp.formation.playersId;

        PlayerData.calculateFightPoint();

    }

    void changeFormation(JsonData d)
    {
        ChangeFormationResp cfResp = JsonMapper.ToObject<ChangeFormationResp>(d.ToJson());




        // The current formation is unflagged before the returned one is merged. If no owned
        // formation has the returned tid, only a warning is logged and nothing is flagged again.
        PlayerData.getUseFormation().use = false;
        var temp = PlayerData.roleInfo.formations.Where(n => n.tid == cfResp.formation.tid);

        if (temp.Any())
        {
            Formation form = temp.First();
            form.Merge(cfResp.formation);
        }
        else
        {
            Debug.LogWarning("返回 没有拥有阵型");
        }
        PlayerData.calculateFightPoint();
    }

    void playerUpgrade(JsonData d)
    {
        //强化
    }

    void playerEvolve(JsonData d)
    {
        //进化
    }

    void skillTree(JsonData d)
    {
        //技能树
    }
    void gameMap(JsonData d)
    {
        Debug.Log(d.ToJson());
        // Replaces the whole level map. ToDictionary throws on a duplicate tid, and eliteWinCount
        // is overwritten unconditionally.
        MapResp data = JsonMapper.ToObject<MapResp>(d.ToJson());

        GameMapView._eliteWinCount = data.eliteWinCount;

        PlayerData.maps = data.levels.ToDictionary(d2 => d2.tid + string.Empty, d2 => d2);
    }

    /// <summary>
    /// Server rewards carry new totals, with -1 meaning absent. Each present total is turned into a
    /// gain stored back on the Reward, and the same gain is added to the role. Example: money 500
    /// held, 800 sent, gives reward.money 300 and a role total of 800. starMoney and rankSocre are
    /// instead plain overwrites when not negative. The flag c is never read.
    /// </summary>
    void rewardHandle(Reward reward, bool c = false)
    {
        if (reward == null)
            return;
        if (reward.money != -1)
        {
            // Gain = total - current; adding it back sets the role to the server total, so calling
            // this twice with one Reward would apply a wrong second gain.
            reward.money = reward.money - PlayerData.roleInfo.money;
            PlayerData.roleInfo.money += reward.money;
        }
        if (reward.energy != -1)
        {
            reward.energy = reward.energy - PlayerData.roleInfo.energy;
            PlayerData.roleInfo.energy += reward.energy;
        }
        if (reward.rmb != -1)
        {
            reward.rmb = reward.rmb - PlayerData.roleInfo.rmb;
            PlayerData.roleInfo.rmb += reward.rmb;

            // The rmb gain, not the total, is reported to Umeng with the reward's source.
            Umeng.GA.Bonus(reward.rmb, reward.source);
        }
        if (reward.exp != -1)
        {
            //通过等级计算当前等级经验 ，无法计算等级 和传过来的数据
            if (reward.level > PlayerData.roleInfo.level)
            {
                int level1ExpSum = reward.exp + int.Parse(PlayerData.dataConfig.Exp[reward.level.ToString()].exp) - PlayerData.roleInfo.exp;
                PlayerData.roleInfo.exp = reward.exp;
                reward.exp = level1ExpSum;
            }
            else
            {
                reward.exp = reward.exp - PlayerData.roleInfo.exp;
                PlayerData.roleInfo.exp += reward.exp;
            }
        }

        // Goods are applied one by one through PlayerData's update helpers; null lists are
        // skipped.
        if (reward.items != null)
        {
            foreach (Item data in reward.items)
            {
                PlayerData.updateItem(data);
            }
        }
        if (reward.equips != null)
        {
            foreach (Equip data in reward.equips)
            {
                PlayerData.updateEquip(data);
            }
        }
        if (reward.playerCards != null)
        {
            foreach (CardPlayer data in reward.playerCards)
            {
                PlayerData.updateCardPlayer(data);
            }
        }
        if (reward.players != null)
        {
            foreach (Players data in reward.players)
            {
                PlayerData.updatePlayer(data);
            }
        }
        // Zero is applied; only negative values leave the star fields as they were.
        if (reward.starMoney >= 0)
        {
            PlayerData.starCraftResp.starMoney = reward.starMoney;
        }
        if (reward.rankSocre >= 0)
        {
            PlayerData.starCraftResp.rankSocre = reward.rankSocre;
        }
    }

    /// <summary>
    /// Only the count of levels already in maps is updated; unknown tids are skipped, unlike
    /// fightResult, which adds them.
    /// </summary>
    void MapRaids(JsonData d)
    {
        Debug.Log(d.ToJson());
        MapRaids data = JsonMapper.ToObject<MapRaids>(d.ToJson());

        foreach (LevelData temp in data.changedLevels)
        {
            if (PlayerData.maps.ContainsKey(temp.tid + string.Empty))
            {
                PlayerData.maps[temp.tid + string.Empty].count = temp.count;
            }
        }
        if (data.item != null)
        {
            PlayerData.updateItem(data.item);
        }

        if (data.reward != null)
        {

            rewardHandle(data.reward);


            PlayerData.generalReward = data.reward;
            PlayerData.generalReward = data.reward;
        }
    }

    /// <summary>
    /// The sold item and any generated item both go through updateItem. The equipment is deleted, a
    /// card is updated, and money is overwritten unless it is -1.
    /// </summary>
    void SellItem(JsonData d)
    {


        SellItemResp resp = JsonMapper.ToObject<SellItemResp>(d.ToJson());
        if (resp.item != null)
        {
            PlayerData.updateItem(resp.item);
        }

        if (resp.genItem != null)
        {
            PlayerData.updateItem(resp.genItem);
        }

        if (resp.equip != null)
        {
            PlayerData.deleteEquip(resp.equip);
        }
        if (resp.cardPlayer != null)
        {
            PlayerData.updateCardPlayer(resp.cardPlayer);
        }
        if (resp.money != -1)
        {
            PlayerData.roleInfo.money = resp.money;
        }
    }

    void UseItem(JsonData d)
    {


        // Each present part is applied independently. A returned player becomes a one-player
        // generalReward, but a later reward in the same reply replaces generalReward.
        UseItemResp resp = JsonMapper.ToObject<UseItemResp>(d.ToJson());
        if (resp.item != null)
        {
            PlayerData.updateItem(resp.item);
        }
        if (resp.cardPlayer != null)
        {
            PlayerData.updateCardPlayer(resp.cardPlayer);
        }
        if(resp.player!=null){
            PlayerData.generalReward = new Reward();
            PlayerData.generalReward.players = new List<Players>();
            PlayerData.generalReward.players.Add(resp.player);
            PlayerData.updatePlayer(resp.player);
        }
        // When a tactical change arrives, the tactical data, its points and the whole formation
        // list are replaced together.
        if (resp.tactical != null)
        {
            PlayerData.roleInfo.tactical = resp.tactical;
            PlayerData.roleInfo.tacticalPoint = resp.tacticalPoint;
            PlayerData.roleInfo.formations = resp.formations;
        }

        // A zero energy value is treated as absent, so an energy of exactly 0 is never applied
        // here.
        if(resp.energy!=0){
            PlayerData.roleInfo.energy = resp.energy;
        }

        if (resp.players != null) {
            List<Players> ss = resp.players;
            PlayerData.updatePlayer(ss);
        }

        if (resp.reward != null) {
            rewardHandle(resp.reward);
            PlayerData.generalReward = resp.reward;
        }
    }
}

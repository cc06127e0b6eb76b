using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Reflection;

public class PlayerData
{
    public static CreateRoleResp createRole = new CreateRoleResp();                    //创建角色

    public static RoleInfoResp roleInfo = new RoleInfoResp();                        //角色信息

    public static NoticeResp notices = new NoticeResp();                            //公告

    public static MailResp mails = new MailResp();                                    //邮件

    public static LoginResp loginInfo = new LoginResp();                            //登录信息

    public static FightResp fightResp = new FightResp();                            //战斗信息

    public static FightResultResp fightResultResp = new FightResultResp();            //战斗结果信息

    public static ComposeEquipResp composeEquipResp = new ComposeEquipResp();        //合成装备

    public static CupStruct cupData = new CupStruct();                                //杯赛数据

    public static Dictionary<string, LevelData> maps = new Dictionary<string, LevelData>();

    public static RankAddChanceResp rankAddChanceResp = new RankAddChanceResp();    //天梯增加次数

    public static RankResp rankResp = new RankResp();                                //天梯对手

    public static TaskResp taskResp = new TaskResp();

    public static ShopResp shopResp = new ShopResp();

    public static ShopBuyResp shopBuy = new ShopBuyResp();

    public static ExChangeListResp exChangeListResp;

    public static FriendResp friendResp;

    public static LookFriendResp lookFriendResp;

    public static FightFriendResp fightFriendResp;

    public static StarCraftResp starCraftResp;

    public static StarChangePlayerResp starChangePlayerResp;

    public static ChangeFormationResp starChangeFormationResp;

    public static LeagueDataResp leagueDataResp = new LeagueDataResp();            //联赛数据

    public static LeagueNextRoundResp leagueNextRoundResp;

    public static LeagueRankResp leagueRankResp;

    public static RivalLeagueDataResp rivalLeagueDataResp;

    public static RoleGrowthResp roleGrowthResp;

    public static SceneResp sceneResp = new SceneResp();

    public static string leaseTip = string.Empty;                                    // 租借提示

    public static RoleGrowthResp roleGrowth = new RoleGrowthResp();                    // 成长契约

    public static LeaseResp leaseResp = new LeaseResp();                            // 租借球员

    public static LeaderboardResp leaderboard = new LeaderboardResp();                // 天梭信息

    public static GrowthResp growth = new GrowthResp();                                // 成长契约

    public static RankingResp ranking = new RankingResp();                            // 排行

    public static StarRankListResp starRankListResp;

    public static LookStarPlayerResp lookStarPlayerResp;

    public static LookStarResp lookStarResp;

    public static Reward starReward;

    public static RechargeListResp rechargeListResp;

    public static OpenBoxCallResp openBoxCallResp;

    public static OpenBoxInfoResp openBoxInfoResp;

    public static AddSeachFriendResp addSeachFriendResp;

    public static string CommandName;                                                //领取首次充值(role platform地址后面)

    public static string orderId;

    public static int rechargeState;

    public static RechargeOrderResp rechargeOrder;

    public static List<int> exchangeablePlayerTids = new List<int>();                        //可兑换卡片tid

    public static SignReceiveResp signReceiveResp;

    public static SignResp signResp = new SignResp();

    public static DataConfig dataConfig = new DataConfig();                            //配置

    public static Assembly assemblyScript;                                            //反射调用dll

    public static bool isAC = false;

    public static Dictionary<string, UseTeam> playersFormation = new Dictionary<string, UseTeam>();

    /// <summary>
    /// 是否在战斗场景
    /// </summary>
    public static bool isFightScenes = false;

    /// <summary>
    /// 自动战斗
    /// </summary>
    public static bool autoFlag = false;

    /// <summary>
    /// 加速自动战斗
    /// </summary>
    public static bool autoTool = false;

    public static bool baiduFlag = false;

    public static int autoFragmentCount = 15;

    public static bool isStatisticsTrigger = false;

    public static BattleData battle;

    public static OpenMenuRep openMenu;

    public static ActivityResp activityData;

    public static Reward generalReward;                                                //通用奖励

    public static LevelUpgradeReward generalLUReward;                                    //级别升级奖励

    public static TempData tempData = new TempData();                                    //临时数据

    public static string fightKey = "<RSAKeyValue><Modulus>xyCL+ZQHOlorlwqDe67x7PnXPmVPhwtISXZeqprdue1Ez6S4IdKVEIYAuvsBp7GxF9Wy+ZIXXVqE7XD2Ej1wHOz8nl1Wdd2pBwJaRg+UrlWdXVjHTxCJRpbaMt5VFzhCKNAxuo7OFqiiCmOrsvXfNzV5x/ufD775MDqgd5sO8eU=</Modulus><Exponent>EQ==</Exponent></RSAKeyValue>";

    public static string mapLevelID;

    /// <summary>
    /// 虚弱球员ID
    /// </summary>
    public static string weakPlayerId;

    public static EnergyTimeResp energyTime = new EnergyTimeResp();

    public static BuyEnergyResp buyEnergy = new BuyEnergyResp();

    public static BuyMoneyResp buyMoney = new BuyMoneyResp();

    public static ChangesResp changesResp = new ChangesResp();

    public static bool showRechargeNotice = false;

    public static GetGuideResp getGuideResp = new GetGuideResp();

    public static bool guideIsRun = false;

    /// <summary>
    /// 是否是战斗失败进入
    /// </summary>
    public static bool isFightFail = false;

    public static Servers myServer = new Servers() { serverId = 1, address = "http://203.0.113.10:8989/football", name = "外网二服", status = 1 };
    public static PlatformLoginResp platformLogin = new PlatformLoginResp
    {
        servers = new List<Servers>
        {
            new Servers
            {
                serverId = 1,
                address = "http://10.0.0.108:8080/football",
                name = "内网一服",
                status = 3,
            },
            new Servers
            {
                serverId = 2,
                address = "http://10.0.0.108:8989/football",
                name = "内网二服",
                status = 3,
            },
            new Servers
            {
                serverId = 3,
                address = "http://203.0.113.10:8989/football",
                name = "外网二服",
                status = 2,
            },
            new Servers
            {
                serverId = 4,
                address = "http://203.0.113.10:8888/football",
                name = "外网三服",
                status = 1,
            },
        },
    };

    public static bool isGuide()
    {
        var result = false;
        if (PlayerData.getGuideResp.step < 99)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 计算球员能力值
    /// </summary>
    public static void calculatePlayersAbility()
    {
        var players = PlayerData.roleInfo.players;
        foreach (var obj in players)
        {
            countAbility(obj);
        }
    }

    /// <summary>
    /// 计算战力
    /// </summary>
    public static void calculateFightPoint()
    {
        var formations = PlayerData.roleInfo.formations;
        var players = PlayerData.roleInfo.players;

        foreach (var obj in formations)
        {
            if (!obj.use)
            {
                continue;
            }

            UseTeam uT = new UseTeam();
            var formation = PlayerData.dataConfig.Formation[obj.tid.ToString()];
            var playerId = 0;
            var formation_top = formation.top.Split(';');
            for (var j = 0; j < formation_top.Length; j++)
            {
                // Slots are filled in the formation's top, then mid, then after, then keeper
                // order, so playersId must list players in that same order and hold at least as
                // many ids as the formation has slots; a missing player id makes First throw.
                uT.players[formation_top[j]] = players.Where(n => n.id == obj.playersId[playerId]).First().Clone();
                playerId++;
            }
            var formation_mid = formation.mid.Split(';');
            for (var k = 0; k < formation_mid.Length; k++)
            {
                uT.players[formation_mid[k]] = players.Where(n => n.id == obj.playersId[playerId]).First().Clone();
                playerId++;
            }
            var formation_after = formation.after.Split(';');
            for (var k = 0; k < formation_after.Length; k++)
            {
                uT.players[formation_after[k]] = players.Where(n => n.id == obj.playersId[playerId]).First().Clone();
                playerId++;
            }
            var pos = formation.keeper;
            uT.players[pos] = players.Where(n => n.id == obj.playersId[playerId]).First().Clone();

            // Bond buffs must be worked out before the per-player loop, because buffContact reads
            // the cbuffs lists that contactAdd fills.
            contactAdd(uT);

            double AR = 1;
            double DR = 1;

            // The divisor starts at 4 and grows by one for each attack tactic (tid below 100) that
            // sits at exactly 25 points.
            int tacticalCount = 4;
            foreach (var tactical in PlayerData.roleInfo.tactical)
            {
                if (tactical.tid < 100 && tactical.point == 25)
                {
                    tacticalCount++;
                }
            }

            foreach (var tactical in PlayerData.roleInfo.tactical)
            {
                if (tactical.tid < 100)
                {
                    // Integer division makes point / 25 zero below 25 and one at 25. With point 25
                    // and a divisor of 5 this adds 0.005 * 25 * 0.4 / 5 * 2 = 0.01, and with point
                    // 10 it adds 0.005 * 10 * 0.2 / 4 * 1 = 0.0025.
                    AR += 0.005 * tactical.point * (0.2 + 0.2 * Mathf.FloorToInt(tactical.point / 25)) / tacticalCount * (1 + Mathf.FloorToInt(tactical.point / 25));
                }
                else
                {
                    // Tactics with tid 100 to 103 weigh 0.2 and higher tids weigh 0.1, and each
                    // full 20 points adds 40 percent. For example, tid 101 at 20 points adds 0.01
                    // * 20 * 0.2 * 1.4 = 0.056.
                    DR += 0.01 * tactical.point * (tactical.tid < 104 ? 0.2 : 0.1) * (1 + 0.4 * Mathf.FloorToInt(tactical.point / 20));
                }
                Debug.Log(AR + ":" + DR);
            }

            // The order of the steps matters because each one rounds to an int: equipment first,
            // then formation, tactics, bonds, and last the position and condition multipliers.
            foreach (var item in uT.players)
            {
                Tools.countEquipPlayer(item.Value);
                buffFm(item.Value, obj);
                buffTactics(item.Value, AR, DR);
                buffContact(item.Value, uT);
                buffPlayer(item.Value, item.Key);
            }

            countFightPoint(uT);
            var matchNum = formation.matchNum;
            uT.formationName = formation.name;
            // Teams are keyed by the formation's matchNum, so two used formations with the same
            // matchNum leave only the last one stored.
            PlayerData.playersFormation[matchNum] = uT;
        }
    }

    /// <summary>
    /// Rebuilds the bond buffs for one team. Team-wide bond tids go into uT.cbuffs, and "mine" bond
    /// tids go into the cbuffs of each member that qualifies. cAllBuffs is never cleared here, so
    /// repeated calls on the same team keep adding to it.
    /// </summary>
    public static void contactAdd(UseTeam uT)
    {
        uT.cbuffs.Clear();
        foreach (var item in uT.players)
        {
            item.Value.cbuffs.Clear();
        }

        foreach (var item in dataConfig.Contact)
        {
            // A player counts toward a bond when that player's config contact string contains the
            // bond tid. This is a substring match, not a split on separators.
            var cL = uT.players.Where(n => dataConfig.Players[n.Value.tid.ToString()].contact.IndexOf(item.Value.tid) != -1);
            int limit = int.Parse(item.Value.limit);
            // The bond is active only when at least limit members of the team qualify.
            if (cL.Count() >= limit)
            {
                int rItemId = int.Parse(item.Value.tid);
                uT.cAllBuffs.Add(rItemId);
                if (item.Value.type == "all")
                {
                    uT.cbuffs.Add(rItemId);
                }
                else if (item.Value.type == "mine")
                {
                    foreach (var i in cL)
                    {
                        i.Value.cbuffs.Add(rItemId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the active bond bonuses to one player. A bond value ending in "f" is a multiplier,
    /// and any other value is a flat amount added to the stat.
    /// </summary>
    public static void buffContact(Players player, UseTeam uT)
    {
        List<int> cbs = new List<int>();
        cbs.AddRange(player.cbuffs);
        cbs.AddRange(uT.cbuffs);
        var cJ = new Dictionary<string, float>();
        var cJ2 = new Dictionary<string, int>();
        string[] props = { "strength", "shoot", "pass", "through", "defen", "save" };
        for (var i = cbs.Count - 1; i >= 0; --i)
        {
            var contact_tid = cbs[i];
            var contact_t = dataConfig.Contact[contact_tid.ToString()];
            foreach (var item2 in props)
            {
                string a = contact_t.GetType().GetField(item2).GetValue(contact_t).ToString();
                if (a.IndexOf("f") == -1)
                {
                    if (cJ2.ContainsKey(item2))
                    {
                        cJ2[item2] += int.Parse(a);
                    }
                    else
                    {
                        cJ2.Add(item2, int.Parse(a));
                    }
                }
                else
                {
                    if (cJ.ContainsKey(item2))
                    {
                        // Multipliers stack by adding their excess over 1. For example, 1.1f and
                        // 1.2f give 1.1 + (1.2 - 1) = 1.3, not 1.1 * 1.2.
                        cJ[item2] += float.Parse(a.Substring(0, a.Length - 1)) - 1;
                    }
                    else
                    {
                        cJ.Add(item2, float.Parse(a.Substring(0, a.Length - 1)));
                    }
                }
            }
        }

        // For each stat the multiplier is applied before the flat amount, so the flat amount is
        // never scaled.
        foreach (var item in props)
        {
            if (cJ.ContainsKey(item))
            {
                // The stat fields are read and written through reflection by name, so the Players
                // fields listed in props must exist and be of type int, or the cast fails.
                int i = (int)player.GetType().GetField(item).GetValue(player);
                i = (int)Math.Round(i * cJ[item], MidpointRounding.AwayFromZero);
                player.GetType().GetField(item).SetValue(player, i);
                Debug.Log("连携百分比(" + item + ")：" + cJ[item]);
            }
            if (cJ2.ContainsKey(item))
            {
                int i = (int)player.GetType().GetField(item).GetValue(player);
                i += cJ2[item];
                player.GetType().GetField(item).SetValue(player, i);
                Debug.Log("连携值(" + item + ")：" + cJ2[item]);
            }
        }
    }

    /// <summary>
    /// Attack tactics scale shoot, through and pass by AR, and defence tactics scale defen and save
    /// by DR. Strength and explosive are left unchanged.
    /// </summary>
    public static void buffTactics(Players player, double AR, double DR)
    {
        Debug.Log("战术加成:" + AR + ":" + DR);
        player.shoot = (int)Math.Round(player.shoot * AR, MidpointRounding.AwayFromZero);
        player.through = (int)Math.Round(player.through * AR, MidpointRounding.AwayFromZero);
        player.pass = (int)Math.Round(player.pass * AR, MidpointRounding.AwayFromZero);
        player.defen = (int)Math.Round(player.defen * DR, MidpointRounding.AwayFromZero);
        player.save = (int)Math.Round(player.save * DR, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Each formation stat factor is 1 + config rate * formation level. For example, a rate of 0.02
    /// at level 5 multiplies the stat by 1.1.
    /// </summary>
    public static void buffFm(Players player, Formation f)
    {
        FormationConf formationConf = dataConfig.Formation[f.tid.ToString()];
        float shoot = Convert.ToSingle(formationConf.shoot) * f.level + 1;
        float through = Convert.ToSingle(formationConf.through) * f.level + 1;
        float pass = Convert.ToSingle(formationConf.pass) * f.level + 1;
        float defen = Convert.ToSingle(formationConf.defen) * f.level + 1;
        float save = Convert.ToSingle(formationConf.save) * f.level + 1;
        player.shoot = (int)Math.Round(player.shoot * shoot, MidpointRounding.AwayFromZero);
        player.through = (int)Math.Round(player.through * through, MidpointRounding.AwayFromZero);
        player.pass = (int)Math.Round(player.pass * pass, MidpointRounding.AwayFromZero);
        player.defen = (int)Math.Round(player.defen * defen, MidpointRounding.AwayFromZero);
        player.save = (int)Math.Round(player.save * save, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Works out the rating of the team in the star mode and stores a buffed copy of each slot in
    /// team.playersBuff. An empty slot keeps its key with a null value.
    /// </summary>
    public static void calculateStarFightPoint()
    {
        var playerBuff = PlayerData.starCraftResp.team.playersBuff;
        var players = PlayerData.starCraftResp.team.players;
        playerBuff.Clear();

        var ap = 0;

        double AR = 1;
        double DR = 1;

        int tacticalCount = 4;
        foreach (var tactical in PlayerData.roleInfo.tactical)
        {
            if (tactical.tid < 100 && tactical.point == 25)
            {
                tacticalCount++;
            }
        }

        foreach (var tactical in PlayerData.roleInfo.tactical)
        {
            if (tactical.tid < 100)
            {
                // Unlike calculateFightPoint, this adds nothing until a tactic reaches 25 points.
                // At 25 points with a divisor of 5 it adds 0.005 * 25 * 1 / 5 * 2 = 0.05.
                AR += 0.005 * tactical.point * (0 + Mathf.FloorToInt(tactical.point / 25)) / tacticalCount * (1 + Mathf.FloorToInt(tactical.point / 25));
            }
            else
            {
                var v = 0.01 * tactical.point;
                if (tactical.tid < 104)
                {
                    // Both branches multiply by 0, so DR always stays at 1 in this mode.
                    v *= 0;
                }
                else
                {
                    v *= 0;
                }
                v *= 1 + Mathf.FloorToInt(tactical.point / 20);
                DR += v;
            }
        }

        foreach (var e in players)
        {
            Players p = null;
            if (e.Value != null)
            {
                // The value returned by countEquipPlayer is the copy that receives all the buffs
                // below, and e.Value is read afterwards only for its power.
                p = Tools.countEquipPlayer(e.Value, false);
                buffFm(p, getStarUseFormation());
                buffTactics(p, AR, DR);
                buffPlayer(p, e.Key);

                foreach (var sT in PlayerData.starCraftResp.sts)
                {
                    if (sT.id == 1)
                    {
                        // Each level of star tech id 1 adds 1 percent to the attack stats, and
                        // each level of id 2 adds 1 percent to defen and save.
                        p.shoot = (int)Math.Round(p.shoot * (1 + sT.level * 0.01), MidpointRounding.AwayFromZero);
                        p.pass = (int)Math.Round(p.pass * (1 + sT.level * 0.01), MidpointRounding.AwayFromZero);
                        p.through = (int)Math.Round(p.through * (1 + sT.level * 0.01), MidpointRounding.AwayFromZero);
                    }
                    else if (sT.id == 2)
                    {
                        p.defen = (int)Math.Round(p.defen * (1 + sT.level * 0.01), MidpointRounding.AwayFromZero);
                        p.save = (int)Math.Round(p.save * (1 + sT.level * 0.01), MidpointRounding.AwayFromZero);
                    }
                }

                ap += countAbility(p, e.Key);
            }

            var d = new StarFriendData();
            if (p != null)
            {
                Tools.CopyData(d, p);
                d.power = e.Value.power;
                playerBuff.Add(e.Key, d);
            }
            else
            {
                playerBuff.Add(e.Key, null);
            }
        }
        PlayerData.starCraftResp.team.fightPoint = ap;
        // playerBuff is the same object as team.playersBuff, so this assignment does not change
        // any data. team is already used without a check earlier in the method.
        if (starCraftResp.team != null)
            starCraftResp.team.playersBuff = playerBuff;
    }

    public static void countFightPoint(UseTeam uT)
    {
        uT.fightPoint = 0;
        foreach (var obj in uT.players)
        {
            uT.fightPoint += countAbility(obj.Value, obj.Key);
        }
    }

    /// <summary>
    /// 计算球员综合参数
    /// </summary>
    public static int countAbility(Players player, string p = "")
    {
        // With no slot given, the first entry of the player's position list decides which formula
        // is used. A position that matches no case leaves ability as it was and returns that
        // value.
        var position = p == string.Empty ? player.position.Split(';')[0] : p;
        switch (position)
        {
            case "RFW":
            case "LFW":
            case "FW":
                // Each formula weights the stats so the weights add up to 1. For example, a
                // forward with shoot 100 and through 50 gets 100 * 0.8 + 50 * 0.2 = 90.
                player.ability = (int)Math.Round(player.shoot * 0.8 + player.through * 0.2, MidpointRounding.AwayFromZero);
                break;
            case "RST":
            case "LST":
            case "ST":
                player.ability = (int)Math.Round(player.shoot * 0.5 + player.through * 0.4 + player.pass * 0.1, MidpointRounding.AwayFromZero);
                break;
            case "RAMF":
            case "LAMF":
            case "AMF":
                player.ability = (int)Math.Round(player.shoot * 0.3 + player.pass * 0.3 + player.through * 0.3 + player.defen * 0.1, MidpointRounding.AwayFromZero);
                break;
            case "RSMF":
            case "LSMF":
            case "SMF":
                player.ability = (int)Math.Round(player.shoot * 0.2 + player.pass * 0.3 + player.through * 0.4 + player.defen * 0.1, MidpointRounding.AwayFromZero);
                break;
            case "RDMF":
            case "LDMF":
            case "DMF":
                player.ability = (int)Math.Round(player.shoot * 0.1 + player.pass * 0.3 + player.through * 0.1 + player.defen * 0.5, MidpointRounding.AwayFromZero);
                break;
            case "RSB":
            case "LSB":
            case "SB":
                player.ability = (int)Math.Round(player.defen * 0.8 + player.through * 0.2, MidpointRounding.AwayFromZero);
                break;
            case "RCB":
            case "LCB":
            case "CB":
                player.ability = (int)Math.Round(player.defen * 0.8 + player.pass * 0.2, MidpointRounding.AwayFromZero);
                break;
            case "GK":
                player.ability = (int)Math.Round(player.save * 0.8 + player.defen * 0.2, MidpointRounding.AwayFromZero);
                break;
        }
        return player.ability;
    }

    public static void buffPlayer(Players player, string p = "")
    {
        string posC = p;
        var position = player.position.Split(';');
        // A slot matches when it equals one of the player's positions, or that position with an
        // "R" or "L" prefix, so "RST" fits a player listed as "ST".
        var q = position.Where(n => posC == n || posC == "R" + n || posC == "L" + n);
        if (!q.Any())
        {
            // A player out of position keeps 70 percent, and the condition multiplier is applied
            // on top of that. For example, state 1 gives 0.7 * 0.9 = 0.63.
            countPlayer(player, 0.7f);
        }

        // State 3 is neutral. Any state outside 1 to 5 applies no condition multiplier.
        switch (player.state)
        {
            case 1:
                countPlayer(player, 0.9f);
                break;
            case 2:
                countPlayer(player, 0.95f);
                break;
            case 3:
                countPlayer(player, 1);
                break;
            case 4:
                countPlayer(player, 1.05f);
                break;
            case 5:
                countPlayer(player, 1.1f);
                break;
        }
    }

    /// <summary>
    /// Rounds each stat half away from zero after scaling. Strength and explosive are included
    /// here, unlike the tactics and formation buffs.
    /// </summary>
    public static void countPlayer(Players prop, float f)
    {
        prop.strength = (int)Math.Round(prop.strength * f, MidpointRounding.AwayFromZero);
        prop.shoot = (int)Math.Round(prop.shoot * f, MidpointRounding.AwayFromZero);
        prop.through = (int)Math.Round(prop.through * f, MidpointRounding.AwayFromZero);
        prop.pass = (int)Math.Round(prop.pass * f, MidpointRounding.AwayFromZero);
        prop.defen = (int)Math.Round(prop.defen * f, MidpointRounding.AwayFromZero);
        prop.save = (int)Math.Round(prop.save * f, MidpointRounding.AwayFromZero);
        prop.explosive = (int)Math.Round(prop.explosive * f, MidpointRounding.AwayFromZero);
    }

    public static Formation getUseFormation()
    {
        // First throws when no formation is marked as in use.
        var formations = roleInfo.formations.Where(n => n.use == true);
        return formations.First();
    }

    public static Formation getStarUseFormation()
    {
        // Picks the formation by matching its config name against the star mode's fmName. First
        // throws when no formation matches.
        var formations = roleInfo.formations.Where(n => dataConfig.Formation[n.tid.ToString()].name == PlayerData.starCraftResp.fmName);
        return formations.First();
    }

    public static List<Item> getCardItemList()
    {
        List<Item> items = new List<Item>();
        if (PlayerData.roleInfo.items != null)
        {
            foreach (var item in PlayerData.roleInfo.items)
            {
                Debug.Log(item.tid);
            }

            var q = PlayerData.roleInfo.items.Where(n => PlayerData.dataConfig.Items[n.tid.ToString()].type == "战术卡片");
            if (q.Any())
            {
                items = q.ToList();
            }
        }
        return items;
    }

    public static PlayerConf getPlayersLook(Players player)
    {
        PlayerConf pC = new PlayerConf();
        // Looks set in the player record are used only in module 5, and only when head is not
        // empty.
        if (tempData.module == 5 && player.head != string.Empty && player.head != null)
        {
            pC.head = player.head;
            pC.hair = player.hair;
            pC.skin = player.skin;
            pC.skinColor = player.color;
            pC.name = player.name;
        }
        else if (player.isSelf)
        {
            pC.head = PlayerData.roleInfo.head;
            pC.hair = PlayerData.roleInfo.hair;
            pC.skin = PlayerData.roleInfo.skin;
            pC.skinColor = PlayerData.roleInfo.color;
            pC.name = PlayerData.roleInfo.name;
        }
        else
        {
            // This returns the shared config entry itself, not a copy, so writing to the result
            // changes dataConfig.
            pC = PlayerData.dataConfig.Players[player.tid.ToString()];
        }
        return pC;
    }

    /// <summary>
    /// The incoming num is the new total. It is turned into the change from the old total, and that
    /// change is what gets returned. An entry that drops to 0 is removed from the list.
    /// </summary>
    public static Item updateItem(Item item)
    {
        if (roleInfo.items == null)
        {
            roleInfo.items = new List<Item>();
        }
        var q = roleInfo.items.Where(n => n.tid == item.tid);
        if (q.Any())
        {
            Item rItem = q.First();
            // For example, a stored count of 3 and an incoming 5 become a change of +2, and the
            // stored count becomes 5.
            item.num = item.num - rItem.num;
            rItem.num += item.num;
            if (rItem.num == 0)
            {
                roleInfo.items.Remove(rItem);
            }
        }
        else
        {
            Item rItem = new Item();
            rItem.tid = item.tid;
            rItem.num = item.num;
            roleInfo.items.Add(rItem);
        }
        return item;
    }

    /// <summary>
    /// Adds a new equipment entry without checking for duplicates, then sorts the bag again.
    /// </summary>
    public static void updateEquip(Equip equip)
    {
        if (roleInfo.equips == null)
        {
            roleInfo.equips = new List<Equip>();
        }

        roleInfo.equips.Add(equip);
        sortEquip();
    }

    /// <summary>
    /// Looks in the bag first. If the equipment is not found there, it must be worn by some player,
    /// or First throws, and only in that case are team ratings worked out again.
    /// </summary>
    public static void updateUpgradEquip(Equip equip)
    {
        for (int i = 0; i < roleInfo.equips.Count; i++)
        {
            if (roleInfo.equips[i].id == equip.id)
            {
                roleInfo.equips[i] = equip;
                return;
            }
        }

        // This requires all four equipment slots to be non-null on every player checked.
        var q = roleInfo.players.Where(n => n.huwan.id == equip.id || n.hutui.id == equip.id || n.qiushan.id == equip.id || n.qiuxie.id == equip.id);
        var player = q.First();
        if (player.huwan.id == equip.id)
        {
            player.huwan = equip;
        }
        else if (player.hutui.id == equip.id)
        {
            player.hutui = equip;
        }
        else if (player.qiushan.id == equip.id)
        {
            player.qiushan = equip;
        }
        else if (player.qiuxie.id == equip.id)
        {
            player.qiuxie = equip;
        }

        PlayerData.calculateFightPoint();
    }

    public static void updatePlayer(Players player)
    {
        if (roleInfo.players == null)
        {
            roleInfo.players = new List<Players>();
        }

        roleInfo.players.Add(player);
    }

    public static void updatePlayerPro(Players player)
    {
        for (int i = 0; i < roleInfo.players.Count; i++)
        {
            if (roleInfo.players[i].id == player.id)
            {
                roleInfo.players[i] = player;
                return;
            }
        }
    }

    /// <summary>
    /// 背包装备出售
    /// </summary>
    public static void deleteEquip(Equip equip)
    {
        var q = roleInfo.equips.Where(n => n.id == equip.id);
        if (q.Any())
        {
            var item = q.First();
            roleInfo.equips.Remove(item);
        }
    }

    /// <summary>
    /// Uses the same new-total rule as updateItem. The returned num is the change, and an entry
    /// that reaches 0 is removed.
    /// </summary>
    public static CardPlayer updateCardPlayer(CardPlayer cardPlayer)
    {
        if (PlayerData.roleInfo.playerCards == null)
        {
            PlayerData.roleInfo.playerCards = new List<CardPlayer>();
        }
        var q = PlayerData.roleInfo.playerCards.Where(n => n.tid == cardPlayer.tid);
        if (q.Any())
        {
            CardPlayer rcp = q.First();
            cardPlayer.num = cardPlayer.num - rcp.num;
            rcp.num += cardPlayer.num;
            if (rcp.num == 0)
            {
                PlayerData.roleInfo.playerCards.Remove(rcp);
            }
        }
        else
        {
            CardPlayer rcp = new CardPlayer();
            rcp.tid = cardPlayer.tid;
            rcp.num = cardPlayer.num;
            PlayerData.roleInfo.playerCards.Add(rcp);
        }
        return cardPlayer;
    }

    /// <summary>
    /// The total is the unspent tactic points plus the points placed in tactics plus the level of
    /// every formation.
    /// </summary>
    public static int getTotalPoint()
    {
        int point = roleInfo.tacticalPoint;

        foreach (var item in roleInfo.tactical)
        {
            point += item.point;
        }

        foreach (var item in roleInfo.formations)
        {
            point += item.level;
        }
        return point;
    }

    public static void updatePlayer(List<Players> players)
    {
        // In the star page only the team copy under key "11" is updated. Elsewhere the roster and
        // that copy are both updated. Each player must be present in both places, or First throws.
        if (HomeCtor.openPage == "StarCraft")
        {
            foreach (var item in players)
            {
                var p = item;
                var q = playersFormation["11"].players.Where(n => p.id == n.Value.id).First();
                var c = q.Value;
                c.state = p.state;
            }
        }
        else
        {
            foreach (var item in players)
            {
                var p = item;
                var rolePlayer = roleInfo.players.Where(n => p.id == n.id).First();
                rolePlayer.state = p.state;

                var q = playersFormation["11"].players.Where(n => p.id == n.Value.id).First();
                var c = q.Value;
                c.state = p.state;
            }
        }
    }

    public static Players getMyPlayer()
    {
        var q = roleInfo.players.Where(n => n.id == roleInfo.rid);
        Players player = q.First();
        return player;
    }

    public static Item getItem(int id)
    {
        // A tid that is not found returns a new empty Item that is not added to the list. It is
        // not null.
        Item w = new Item();
        var ws = roleInfo.items.Where(n => n.tid == id);
        if (ws.Any())
        {
            w = ws.First();
        }
        return w;
    }

    //得到新信息
    public static int getNewMsg()
    {
        int newMsg = 0;
        if (mails != null)
        {
            if (mails.systems != null)
            {
                foreach (var item in mails.systems)
                {
                    if (item.isNew)
                    {
                        newMsg++;
                    }
                }
            }
            if (mails.cups != null)
            {
                foreach (var item in mails.cups)
                {
                    if (item.isNew)
                    {
                        newMsg++;
                    }
                }
            }
            if (mails.ranks != null)
            {
                foreach (var item in mails.ranks)
                {
                    if (item.isNew)
                    {
                        newMsg++;
                    }
                }
            }
            if (mails.friends != null)
            {
                foreach (var item in mails.friends)
                {
                    if (item.isNew)
                    {
                        newMsg++;
                    }
                }
            }
            if (mails.stars != null)
            {
                foreach (var item in mails.stars)
                {
                    if (item.isNew)
                    {
                        newMsg++;
                    }
                }
            }
        }

        return newMsg;
    }

    /// <summary>
    /// 租借续约
    /// </summary>
    public static void leaseUpdate()
    {
        var obj = PlayerData.changesResp;
        if (obj.leasePlayersId != null)
        {
            // leaseTip is built from color markup: "[FFFF00]" starts yellow and "[-]" closes the
            // last color.
            PlayerData.leaseTip += "[FFFF00]";

            foreach (var item in obj.leasePlayersId)
            {
                var lpId = item;
                // Leased players are looked up by tid here, but in the leasePlayers branch below
                // they are matched by id.
                var q3 = PlayerData.leaseResp.players.Where(n => n.tid == lpId).Select(n => n.id);
                var id = q3.First();

                var q2 = PlayerData.roleInfo.players.Where(n => n.id == id);
                var player = q2.First();

                PlayerData.roleInfo.players.Remove(player);

                // The player's name is wrapped in the color for its config quality.
                PlayerData.leaseTip += Tools.QColor(int.Parse(PlayerData.dataConfig.Players[lpId.ToString()].quality))
                    + PlayerData.dataConfig.Players[lpId.ToString()].name + "[-]  ";

                PlayerData.leaseResp.players.Remove(PlayerData.leaseResp.players.Where(n => n.tid == lpId).First());
            }
            PlayerData.leaseTip += "[-]因租借到期已被 [FFFF00]";
        }

        if (obj.leasePlayers != null)
        {
            foreach (var item in obj.leasePlayers)
            {
                var p = item;

                var q = PlayerData.leaseResp.players.Where(n => n.id == p.id);
                if (q.Any())
                {
                    q.First().leaseNum = p.leaseNum;
                }
                else
                {
                    PlayerData.leaseResp.players.Add(p);
                }
            }
        }

        if (obj.formation != null)
        {
            var f = PlayerData.getUseFormation();
            f.playersId = obj.formation.playersId;
            // A new line-up from the server is copied into the formation in use, and ratings are
            // worked out again before any replaced names are read.
            PlayerData.calculateFightPoint();
        }

        if (obj.leaseUpPlayersId != null)
        {
            foreach (var item in obj.leaseUpPlayersId)
            {
                var lpId = item;
                var q2 = PlayerData.roleInfo.players.Where(n => n.id == lpId);
                var player = q2.First();

                PlayerData.leaseTip += Tools.QColor(int.Parse(player.quality)) + player.name + "[-]  ";
            }
            PlayerData.leaseTip += "[-]替换上场!";
        }
    }

    public static bool isActivity()
    {
        // Every activity list must be non-null. The method returns true as soon as any entry has
        // started.
        var q = PlayerData.activityData.firstRecharges;
        foreach (var item in q)
        {
            if (item.isStart)
            {
                return true;
            }
        }

        var q2 = PlayerData.activityData.continuityLogins;
        foreach (var item in q2)
        {
            if (item.isStart)
            {
                return true;
            }
        }

        var q3 = PlayerData.activityData.cumulativeRecharges;
        foreach (var item in q3)
        {
            if (item.isStart)
            {
                return true;
            }
        }

        var q4 = PlayerData.activityData.exchanges;
        foreach (var item in q4)
        {
            if (item.isStart)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 背包装备排序
    /// </summary>
    public static void sortEquip()
    {
        if (PlayerData.roleInfo.equips != null)
        {
            foreach (var item in PlayerData.roleInfo.equips)
            {
                // quality is copied from config before sorting, because the comparer reads
                // Equip.quality.
                item.quality = Convert.ToInt32(PlayerData.dataConfig.Equips[item.tid.ToString()].quality);
            }
            PlayerData.roleInfo.equips.Sort(CompareQuality);
        }
    }

    /// <summary>
    /// 用于比较的具体方法
    /// 一次编写,多次调用.
    /// </summary>
    public static int CompareQuality(Equip x, Equip y)
    {
        // Null entries sort last. Others sort by quality, highest first, and equal quality falls
        // back to level, highest first.
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return 1;
        }
        else
        {
            if (y == null)
            {
                return -1;
            }
            int retval = y.quality.CompareTo(x.quality);
            if (retval == 0)
            {
                retval = y.level.CompareTo(x.level);
            }
            return retval;
        }
    }

    /// <summary>
    /// 用于比较的具体方法
    /// 一次编写,多次调用.
    /// </summary>
    public static int CompareQualityItem(Item x, Item y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return 1;
        }
        else
        {
            if (y == null)
            {
                return -1;
            }
            // Sorts by tid, highest first, with nulls last.
            int retval = y.tid.CompareTo(x.tid);
            return retval;
        }
    }

    /// <summary>
    /// 用于比较的具体方法
    /// 一次编写,多次调用.
    /// </summary>
    public static int CompareQualityItem2(Item x, Item y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            return 1;
        }
        else
        {
            if (y == null)
            {
                return -1;
            }
            // Sorts by tid, lowest first, with nulls last.
            int retval = x.tid.CompareTo(y.tid);
            return retval;
        }
    }
}

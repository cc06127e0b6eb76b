/*
 * Declares the reply shapes and shared game entities the client reads. Response wraps a code, a
 * message and an array of Result, while the many Resp classes hold per-action payloads built from
 * common pieces such as Players, Formation, Tactical, Reward, Item and Equip. Players derives from
 * InitNullableBase, whose constructor sets its public int fields to -9999 through reflection; both
 * Players and PlayersData keep match counters that their reset methods zero. Formation, Players
 * and Tactical offer shallow copies through MemberwiseClone. Many int fields start at -1, so
 * unless assigned they read -1 rather than 0.
 */
using System;
using System.Collections.Generic;
using static Umeng.GA;
using UnityEngine;

/// <summary>
/// code is a string rather than a number, and result is an array of Result that stays null until
/// assigned.
/// </summary>
public class Response
{
    public string code;
    public string message;
    public Result[] result;
}

/// <summary>
/// seesionId starts empty and announcement starts null; hasReward defaults to false.
/// </summary>
public class LoginResp
{
    public string seesionId = string.Empty;
    public string announcement = null;
    public bool hasReward;
}

public class CreateRoleResp
{
    public List<string> nameList;
    public List<string> teamList;
}

/// <summary>
/// Holds the whole role state at once. Of its lists, only tactical and ownedPlayerTids start empty;
/// formations, players, items, equips and playerCards stay null until assigned.
/// </summary>
public class RoleInfoResp
{
    public string rid;
    public string name;
    public string head;
    public string hair;
    public string skin;
    public string color;
    public string teamName;
    public int teamLogo;
    public string shirtLogo;
    public int exp;
    public int level;
    public int money;
    public int energy;
    public List<Formation> formations;
    public List<Players> players;
    public int tacticalPoint;
    public List<Tactical> tactical = new List<Tactical>();
    public List<Item> items;
    public List<Equip> equips;
    public List<CardPlayer> playerCards;
    public int maxPlayer;
    public int rmb;
    public int bagLimit;
    public int vip;
    public int rechargeRmb;
    public int buyEnergy;
    public int buyMoney;
    public int frFightNum;
    public List<int> ownedPlayerTids = new List<int>();
    public bool isRemakeEquip;
    public int sevenDaysGiftCount;
    public bool canGetSevenDaysReward;

    /// <summary>
    /// Derived, not stored: always level plus 19, so level 1 gives 20 and level 30 gives 49. It
    /// follows any change to level at once.
    /// </summary>
    public int energyMax
    {
        get { return level + 19; }
    }
}

public class CardPlayer
{
    public int num;
    public int tid;
    public string id;
}

/// <summary>
/// Shares rivalId, key, battleId, cardsId, fmLevel, fmTid and tactical with FightFriendResp; here
/// tactical starts as an empty list rather than null.
/// </summary>
public class FightResp
{
    public int energy;
    public TeamResp teamResp;
    public string rivalId;
    public int level;
    public string key;
    public string teamName;
    public int teamLogo;
    public string shirtLogo;
    public string formationName;
    public string battleId;
    public List<int> cardsId;
    public int fmLevel;
    public int fmTid;
    public List<Tactical> tactical = new List<Tactical>();
}

/// <summary>
/// envId defaults to -1 and footballId to 2 when they are left unset.
/// </summary>
public class SceneResp
{
    public int envId = -1;
    public int footballId = 2;
}

public class AntiCheatingResp
{
    public bool ac;
}

/// <summary>
/// changedLevels starts empty, and both star ranking fields read -1 unless assigned.
/// </summary>
public class FightResultResp
{
    public bool ac;
    public List<Players> players;
    public int level;
    public int tacticalPoint;
    public int exp;
    public Reward reward;
    public Formation formation;
    public List<LevelData> changedLevels = new List<LevelData>();

    public int starRanking = -1;
    public int starChangeRanking = -1;
}

public class changePlayerResp
{
    public bool result;
}

public class autoFormationResp
{
    public Formation formation;
}

public class playerUpgradeResp
{
    public Players player;
    public Reward reward;
}

public class playerEvolveResp
{
    public Players player;
    public Reward reward;
}

public class skillTreeResp
{
    public bool result;
}

public class ChangeFormationResp
{
    public Formation formation;
}

public class SelectPlayerCardResp
{
    public bool result;
}

public class UsePlayerCardResp
{
    public Item item;
    public bool result;
}

#region 数据实体结构

/// <summary>
/// Clone copies fields one by one. playersId is a reference, so the clone and the original share
/// one list, and an edit through either shows in both.
/// </summary>
public class Formation : ICloneable
{
    public int tid;
    public int level;
    public List<string> playersId;
    public bool use;
    public bool isModify;

    /// <summary>
    /// This explicit interface method is reached only through an ICloneable reference and forwards
    /// to the typed Clone.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }

    public Formation Clone()
    {
        return (Formation) this.MemberwiseClone();
    }
}

/// <summary>
/// The base constructor runs after the field initializers below. As a result, each public int
/// field, including the counters set to 0 here, holds -9999 once construction ends. leaseNum, an
/// int?, keeps null because its type is not Int32.
/// </summary>
public class Players : InitNullableBase,ICloneable
{
    public bool isSelf;
    public string head;
    public string hair;
    public string skin;
    public string color;
    public string id;
    public int tid;
    public string name;
    public int exp;

    //等级
    public int level;

    //星级
    public int star;

    //体能
    public int strength;

    //射门
    public int shoot;

    //过人
    public int through;

    //传球
    public int pass;

    //防守
    public int defen;

    //扑救
    public int save;

    //爆发
    public int explosive;

    //场上位置
    public string position;

    //性格
    public string character;

    //状态
    public int state;

    //技能
    public string skills;

    //是否租借
    public bool  lease;

    //第几个操作(默认为null)
    public int? leaseNum = null;

    public int ability;

    //是否使用
    public bool use;

    public int energy;

    public bool isCpSkill;

    //主要技术
    public string quality = "0";

    //属性百分比
    public List<Buff> buffs = new List<Buff>();

    //Buff类型
    public List<int> cbuffs = new List<int>();

    //装备护腕
    public Equip huwan = new Equip();

    //装备球衫
    public Equip qiushan = new Equip();

    //装备球鞋
    public Equip qiuxie = new Equip();

    //装备护腿
    public Equip hutui = new Equip();

    //特殊装备
    public Equip teshu = new Equip();

    //射术失败次数
    public int shootFailNum = 0;

    //射术成功次数
    public int shootSucNum = 0;

    //传球失败次数
    public int passFailNum = 0;

    //传球成功次数
    public int passSucNum = 0;

    //突破尝试失败次数
    public int throughFailNum = 0;

    //突破成功次数
    public int throughSucNum = 0;

    //扑救尝试失败次数
    public int saveFailNum = 0;

    //扑救成功次数
    public int saveSucNum = 0;

    //封堵失败次数
    public int shovelFailNum = 0;

    //封堵成功次数
    public int shovelSucNum = 0;

    //断球失败次数
    public int stealsFailNum = 0;

    //断球成功次数
    public int stealsSucNum = 0;

    //助攻次数
    public int assistsNum = 0;

    //进球数量
    public int goalNum = 0;

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Shallow copy: buffs, cbuffs and the five Equip slots stay shared with the original, so
    /// changing an equip's fields on the clone changes it on the source too; value fields are
    /// copied.
    /// </summary>
    public Players Clone()
    {
        return (Players) this.MemberwiseClone();
    }

    /// <summary>
    /// Resets only the fourteen match counters to 0; stats such as level, shoot or ability keep
    /// their values, including any -9999 left by the constructor.
    /// </summary>
    public void clearNum()
    {
        shootFailNum = 0;
        shootSucNum = 0;
        passFailNum = 0;
        passSucNum = 0;
        throughFailNum = 0;
        throughSucNum = 0;
        saveFailNum = 0;
        saveSucNum = 0;
        shovelFailNum = 0;
        shovelSucNum = 0;
        stealsFailNum = 0;
        stealsSucNum = 0;
        assistsNum = 0;
        goalNum = 0;
    }

    //计算射门技巧成功率
    public int getShootPre()
    {
        // The percentage is rounded by Mathf.RoundToInt: 3 successes and 1 failure give 3/4*100 =
        // 75. Halves round to even, so 1 success in 8 attempts (12.5) gives 12.
        int p=0;
        // With no attempts this check skips the division and 0 is returned instead.
        if (shootSucNum + shootFailNum != 0)
            p = Mathf.RoundToInt(Convert.ToSingle(shootSucNum) / (shootSucNum + shootFailNum) * 100);
        return p;
    }

    //计算铲球技巧成功率
    public int getShovelPre()
    {
       // Uses the same rounding and zero-attempt rule as getShootPre, over the shovel counters.
       int p=0;
        if (shovelSucNum + shovelFailNum != 0)
            p = Mathf.RoundToInt(Convert.ToSingle(shovelSucNum) / (shovelSucNum + shovelFailNum) * 100);
        return p;
    }

    //计算扑救技巧成功率
    public int getSavePre()
    {
        // Uses the same rounding and zero-attempt rule as getShootPre, over the save counters.
        int p = 0;
        if (saveSucNum + saveFailNum != 0)
            p = Mathf.RoundToInt(Convert.ToSingle(saveSucNum) / (saveSucNum + saveFailNum) * 100);
        return p;
    }

    //计算突破技巧成功率
    public int getThroughPre()
    {
        // Uses the same rounding and zero-attempt rule as getShootPre, over the through counters.
        int p = 0;
        if (throughSucNum + throughFailNum != 0)
            p = Mathf.RoundToInt(Convert.ToSingle(throughSucNum) / (throughSucNum + throughFailNum) * 100);
        return p;
    }

    //计算传球技巧成功率
    public int getPassPre()
    {
        // Uses the same rounding and zero-attempt rule as getShootPre, over the pass counters.
        int p = 0;
        if (passSucNum + passFailNum != 0)
            p = Mathf.RoundToInt(Convert.ToSingle(passSucNum) / (passSucNum + passFailNum) * 100);
        return p;
    }
}

/// <summary>
/// A copy of a player's stats and match counters without appearance, equipment or buffs. It does
/// not derive from InitNullableBase, so its ints start at 0.
/// </summary>
public class PlayersData
{
    public string id;
    public int tid;
    public string name;
    public int exp;

    //等级
    public int level;

    //星级
    public int star;

    //体能
    public int strength;

    //射门
    public int shoot;

    //过人
    public int through;

    //传球
    public int pass;

    //防守
    public int defen;

    //扑救
    public int save;

    //爆发
    public int explosive;

    //场上位置
    public string position;

    //性格
    public string character;

    //状态
    public int state;

    //技能
    public string skills;

    //战力
    public int ability;

    //射术失败次数
    public int shootFailNum;

    //射术成功次数
    public int shootSucNum;

    //传球失败次数
    public int passFailNum;

    //传球成功次数
    public int passSucNum;

    //突破尝试失败次数
    public int throughFailNum;

    //突破成功次数
    public int throughSucNum;

    //扑救尝试失败次数
    public int saveFailNum;

    //扑救成功次数
    public int saveSucNum;

    //封堵失败次数
    public int shovelFailNum;

    //封堵成功次数
    public int shovelSucNum;

    //断球失败次数
    public int stealsFailNum;

    //断球成功次数
    public int stealsSucNum;

    //助攻次数
    public int assistsNum;

    //进球数量
    public int goalNum;

    /// <summary>
    /// Zeroes the same fourteen counters as Players.clearNum and leaves the other stats untouched.
    /// </summary>
    public void setNum()
    {
        shootFailNum = 0;
        shootSucNum = 0;
        passFailNum = 0;
        passSucNum = 0;
        throughFailNum = 0;
        throughSucNum = 0;
        saveFailNum = 0;
        saveSucNum = 0;
        shovelFailNum = 0;
        shovelSucNum = 0;
        stealsFailNum = 0;
        stealsSucNum = 0;
        assistsNum = 0;
        goalNum = 0;
    }
}

/// <summary>
/// Clone is a shallow copy, but every field is a value type, so the copy is fully independent of
/// the original.
/// </summary>
public class Tactical : ICloneable
{
    public int tid;
    public int point;
    public bool isModify;
    public bool isSel;
    object ICloneable.Clone()
    {
        return Clone();
    }
    public Tactical Clone()
    {
        return (Tactical)this.MemberwiseClone();
    }

}

/// <summary>
/// players and playersTemp both start as empty dictionaries keyed by string.
/// </summary>
public class TeamResp
{
    public int fightPoint;
    public int fightPointTemp = 0; //用于计算等级之间的战力差值
    public Dictionary<string, Players> players = new Dictionary<string, Players>();
    public Dictionary<string, Players> playersTemp = new Dictionary<String, Players>();// 用于计算等级之间的战力差值
}
/// <summary>
/// Any class deriving from this one gets its int fields overwritten after its own field
/// initializers have run.
/// </summary>
public class InitNullableBase
{
    public InitNullableBase()
    {
        // GetFields with no flags returns only public fields, taken from the runtime type, so
        // derived-class fields are included and private ones keep their values.
        System.Reflection.FieldInfo[] myfieds = (this.GetType()).GetFields();
        for (int i = 0; i < myfieds.Length; i++)
        {
            // Matches on the exact full type name, so int?, long and other types are left alone.
            if (myfieds[i].FieldType.FullName == "System.Int32" || myfieds[i].FieldType.FullName == "System.Single")
            {
                this.GetType().GetField(myfieds[i].Name).SetValue(this, -9999);
            }
            
        }
    }
}

/// <summary>
/// rmb, exp, money, level, energy, rankSocre and starMoney start at -1, while addExp starts at 0
/// and the lists stay null until assigned.
/// </summary>
public class Reward
{
    public BonusSource source;
    public int rmb = -1;
    public int addExp;
    public int exp = -1;
    public int money = -1;
    public int level = -1;
    public int energy = -1;
    public List<Item> items;
    public List<Equip> equips;
    public List<Players> players;
    public List<CardPlayer> playerCards;
    public int rankSocre = -1;
    public int starMoney = -1;
}
#endregion


public class Item
{
    public int num;
    public int tid;
}

/// <summary>
/// Has the same shape as Item but is a separate type, so the two cannot be used in place of each
/// other.
/// </summary>
public class ItemPlayer
{
    public int num;
    public int tid;
}

//杯赛
public class CupStruct
{
    /// <summary>
    /// Pairs the main cup view with its result view; both start null.
    /// </summary>
    public CupMainResp cupMain;
    public CupResultResp cupResult;
}

public class CupMainResp
{
    public string state;
    public string type;
    public string fmName;
    public TeamResp joinTeam;
    public List<CupHistory> history;
}

public class CupHistory
{
    public string type;
    public string time;
    public List<CupData> cupData;
}

public class CupData
{
    public int id;
    public bool isFight;
    public int teamLogo;
    public int fightPoint;
    public string teamName;
    public Reward teamReward;
    public int playerTid;
    public string playerName;
    public Reward playerReward;
}

public class JoinCupResp
{
    public bool result;
}

/// <summary>
/// Round data arrives as string lists named by 16, 8, 4 and 2, one score list and one fightID list
/// for each; all start null.
/// </summary>
public class CupResultResp
{
    public string state;
    public string type;
    public string time;
    public List<CupTeamInfo> cupTeams;
    public List<string> sorce16Data;
    public List<string> sorce8Data;
    public List<string> sorce4Data;
    public List<string> sorce2Data;
    public List<string> fightID16Data;
    public List<string> fightID8Data;
    public List<string> fightID4Data;
    public List<string> fightID2Data;
}

public class CupTeamInfo
{
    public string teamName;
    public int teamLogo;
    public int level;
    public int fightPoint;
    public string fmName;
    public int sucRate;
    public int result;
}

public class MapResp
{
    public List<LevelData> levels;
    public int eliteWinCount;
}

public class MapRaids
{
    public Reward reward;
    public List<LevelData> changedLevels;
    public Item item;
}

/// <summary>
/// count starts at -1, while open, star and power default to false and 0.
/// </summary>
public class LevelData
{
    public int tid;
    public bool open;
    public int star;
    public int power;
    public int count = -1;
}

/// <summary>
/// count, reTime and refresh start at -1; rankTeam starts empty and myRank at 0.
/// </summary>
public class RankResp
{
    public int myRank;
    public int count = -1;
    public int reTime = -1;
    public int refresh = -1;
    public bool hasRankReward;
    public List<RankTeam> rankTeam = new List<RankTeam>();
}

public class RankTeam
{
    public string teamId;
    public int rank;
    public int power;
    public int level;
    public string name;
    public int logo;
}

public class RankAddChanceResp
{
    public bool success;
    public int rmb;
    public int count;
    public int time;
    public int refresh = -1;
}

/// <summary>
/// Six leaderboards, each an empty list at construction, so a category that is never filled reads
/// as empty rather than null.
/// </summary>
public class RankingResp
{
    public List<RankingData> goals = new List<RankingData>();
    public List<RankingData> assists = new List<RankingData>();
    public List<RankingData> breaking = new List<RankingData>();
    public List<RankingData> tackle = new List<RankingData>();
    public List<RankingData> intercept = new List<RankingData>();
    public List<RankingData> save = new List<RankingData>();
}
/// <summary>
/// players is a single Players whose constructor fills its ints with -9999; succNum and succRate
/// start at -1.
/// </summary>
public class RankingData
{
    public int rank;
    public Players players;
    public int succNum = -1;
    public int succRate = -1;
}

public class RankRewardResp
{
    public Reward reward;
}

public class TaskResp
{
    public List<TaskData> tasks = new List<TaskData>();
}

public class TaskData
{
    public int tid;
    public bool isOpen;
    public bool canReward;
    public int progress;
    public int time;
    public bool isNew;
}

public class TaskRewardResp
{
    public Reward reward;
    public List<TaskData> tasks;
}

public class SellPlayerResp
{
    public Item item;
}

public class SellItemResp
{
    public Item item;
    public Equip equip;
    public CardPlayer cardPlayer;
    public Item genItem;
    /// <summary>
    /// money starts at -1; item, equip, cardPlayer and genItem stay null unless assigned.
    /// </summary>
    public int money = -1;
}

public class UseItemResp
{
    public Item item;

    //战术卡
    public CardPlayer cardPlayer;

    public Players player;
    public List<Tactical> tactical;
    public int tacticalPoint;
    public List<Formation> formations;
    public int energy;
    public List<Players> players;
    public Reward reward;
}

public class ComposeEquipResp
{
    public Equip equip;
    public int money;
    public Item item;
}

public class RemakeEquipResp
{
    public Equip equip;
    public Item item;
}

public class UpEquipResp
{
    public Players player;
    public bool result;
}

public class DownEquipResp
{
    public Players player;
    public bool result;
}

public class UpgradeStarResp
{
    public Players players;
    public int money;
}

public class UpgradeLevelResp
{
    public Players players;
    public int money;
}

public class ShopResp
{
    public List<ShopData> shopData;
}

/// <summary>
/// count and personalCount start at -1; the two VIP prices default to 0.
/// </summary>
public class ShopData
{
    public int tid;
    public int count = -1;
    public int personalCount = -1;
    public int vipMoneyPrice;
    public int vipRmbPrice;
    public bool hot;
    public bool isNew;
}

/// <summary>
/// items and playerCards hold single objects despite their plural names, while equipments and
/// players are lists.
/// </summary>
public class ShopBuyResp
{
    public List<Equip> equipments;
    public Item items;
    public CardPlayer playerCards;
    public int money;
    public int rmb;
    public List<Players> players;
    public string code;
    public ShopData itemInfo;
}

public class SignResp
{
    public int signNum;
    public bool canReward;
    public Reward reward;
}

public class SignReceiveResp
{
    public bool success;
    public Reward reward;
}

public class FriendResp
{
    public List<FriendData> friends;
    public List<FriendData> pushFriends;
}

public class FriendData
{
    public string id;
    public string teamName;
    public int teamLogo;
    public int level;
    public int fightPoint;
    public int vip;
}

public class AddFriendResp
{
    public FriendData friend;
}

public class AddSeachFriendResp
{
    public bool result;
}

/// <summary>
/// rid is an int, although the friend requests name friends by string id.
/// </summary>
public class DeleteFriendResp
{
    public int rid;
}

/// <summary>
/// The win rates here are ints, while FightFriendResp sends its rates as strings.
/// </summary>
public class LookFriendResp
{
    public int ranking;
    public int cup1WinRate;
    public int cup2WinRate;
    public int cup3WinRate;
    public int fightWinRate;
    public int fmLevel;
    public string fmName;
    public TeamResp teamResp;
}

/// <summary>
/// The eight rate fields come back as strings, four for each side.
/// </summary>
public class FightFriendResp
{
    public List<Tactical> tactical;
    public string rivalId;
    public string key;
    public string shirtLogo;
    public string battleId;
    public List<int> cardsId;
    public int fmLevel;
    public int fmTid;
    public Reward reward;
    public int myScore;
    public int rivalScore;
    public List<string> goals;
    public string myShootSucPev;
    public string myPassSucPev;
    public string myThroughSucPev;
    public string myControlPev;
    public string rivalShootSucPev;
    public string rivalPassSucPev;
    public string rivalThroughSucPev;
    public string rivalControlPev;
}

/// <summary>
/// energy, eliteWinCount, buyEnergyCount and buyMoneyCount start at -1; every other field is null
/// or false until assigned, so each piece can be present or absent on its own.
/// </summary>
public class ChangesResp
{
    public int energy = -1;
    public int eliteWinCount = -1;
    public MailResp mails;
    public LevelUpgrade levelUpgrade;
    public List<int> exchangeablePlayerTids;
    public int buyEnergyCount = -1;
    public int buyMoneyCount = -1;
    public RoleGrowthResp growthResponse;
    public List<int> ownedPlayerTids;
    public Reward firstRechargeReward;
    public List<Players> leasePlayers;
    public List<int> leasePlayersId;
    public Formation formation;
    public List<string> leaseUpPlayersId;
    public bool showRechargeNotice;
    public List<Equip> equips;
    public OpenMenuRep menus;
    public AlertData alert;
}

/// <summary>
/// type is declared as System.String, the same type as string.
/// </summary>
public class AlertData
{
    public string msg;
    public String type;
}

public class LevelUpgrade
{
    public int level;
    public int tacticalPoint;
    public int exp;
    public Formation formation;
}

/*
 * Defines the request payloads the client fills in, one class per action. Almost all of them
 * derive from baseReq and add only the fields that action needs, and many add none at all.
 * sessionReq, Device and OpenMenuItem stand apart as plain holders. PlatformLoginRep embeds a
 * Device, so creating a login request also reads the processor and graphics details of the running
 * machine. Fields left without initializers keep the language defaults: null for strings, arrays
 * and collections, 0 for numbers and false for flags.
 */
using System.Collections.Generic;

/// <summary>
/// Unlike the other payloads it does not derive from baseReq, so it carries only the session id,
/// which starts empty rather than null.
/// </summary>
public class sessionReq
{
    public string sessionId = string.Empty;
}

/// <summary>
/// serverId defaults to 0 and ticket to an empty string, so an unfilled login request still has a
/// non-null ticket.
/// </summary>
public class LoginReq : baseReq
{
    public int serverId;
    public string ticket = string.Empty;
}

/// <summary>
/// Carries nothing beyond what baseReq holds; the same goes for every other empty class here.
/// </summary>
public class RoleReq : baseReq
{

}

/// <summary>
/// Identifiers here are strings except module and levelId; matchNum, module and levelId match the
/// three fields TempData keeps.
/// </summary>
public class FightReq : baseReq
{
    public string matchNum;
    public int module;
    public int levelId;
    public string opponentId;
    public string starId;
}


/// <summary>
/// fightId is a string while fid is an int, so the two cannot be swapped for each other.
/// </summary>
public class AutoFightReq : baseReq
{
    public int module;
    public string fightId;
    public int fid;
}

/// <summary>
/// Shares its first five fields with FightResultReq, which adds only mySkillNum; score is sent as a
/// string, not a number.
/// </summary>
public class AntiCheatingReq : baseReq
{
    public string score;
    public int fragmentId;
    public List<PlayersData> myPlayers;
    public List<PlayersData> rivalPlayers;
    public string battleId;
}

public class FightResultReq : baseReq
{
    public string score;
    public int fragmentId;
    public List<PlayersData> myPlayers;
    public List<PlayersData> rivalPlayers;
    public string battleId;
    public int mySkillNum;
}

/// <summary>
/// The appearance fields mirror those RoleInfoResp returns: teamLogo is an int and the rest are
/// strings.
/// </summary>
public class CreateRoleReq : baseReq
{
    public string playerName;
    public string head;
    public string hair;
    public string skin;
    public string color;
    public string teamName;
    public int teamLogo;
    public string shirtLogo;
    public string position;
}

public class ChangePlayerReq : baseReq
{
    public string cid;
    public string tid;
}

public class AutoFormationReq : baseReq
{

}

public class ChangeFormationReq : baseReq
{
    public int fid;
}

public class PlayerUpgradeReq : baseReq
{
    public string tid;
}

public class PlayerEvolveReq : baseReq
{
    public string tid;
}

/// <summary>
/// Posts whole lists of the same Formation and Tactical types that RoleInfoResp returns; either
/// list is null unless assigned.
/// </summary>
public class SkillTreeReq : baseReq
{
    public List<Formation> formation;
    public List<Tactical> tactical;
}

/// <summary>
/// cardsId is an array that is null until assigned, while UsePlayerCardReq sends a single cardId
/// for the same battleId.
/// </summary>
public class SelectPlayerCardReq : baseReq
{
    public int[] cardsId;
    public string battleId;
}

public class UsePlayerCardReq : baseReq
{
    public int cardId;
    public string battleId;
}

public class SellPlayerReq : baseReq
{
    public string id;
}

public class CupMainReq : baseReq
{

}

public class JoinCupReq : baseReq
{
    public int cupId;
}

public class CupResultReq : baseReq
{
    public int id;
}

/// <summary>
/// id is a string while num and type are ints.
/// </summary>
public class SellItemReq : baseReq
{
    public string id;
    public int num;
    public int type;
}

public class UseItemReq : baseReq
{
    public int tid;
    public int type;
}

public class ComposeEquipReq : baseReq
{
    public string id;
}

public class RemakeEquipReq : baseReq
{
    public string id;
}

public class ExitFightReq : baseReq
{
    public string id;
}

public class GameMapReq : baseReq
{

}

public class MapRaidsReq : baseReq
{
    public int count;
    public int levelId;
}

public class RankReq : baseReq
{

}

public class RankRewardReq : baseReq
{

}

public class RankAddChanceReq : baseReq
{

}

public class RankListReq : baseReq
{

}

public class UpEquipReq : baseReq
{
    public string player;
    public string id;
}

public class DownEquipReq : baseReq
{
    public string player;
    public string id;
}

public class UpgradeStarReq : baseReq
{
    public string mainId;
    public string materialId;
    public int itemId;
}

/// <summary>
/// Two kinds of material travel side by side: player ids as strings and item ids as ints; either
/// list may be left null.
/// </summary>
public class UpgradeLevelReq : baseReq
{
    public string id;
    public List<string> materialPlayerId;
    public List<int> materialItemId;
}

public class TaskReq : baseReq
{

}

public class TaskRewardReq : baseReq
{
    public int tid;
}

public class ShopReq : baseReq
{

}

public class ShopBuyReq : baseReq
{
    public int tid;
    public int count;
}

public class SignReq : baseReq
{

}

public class SignReceiveReq : baseReq
{
    public int tid;
}

public class MailReq : baseReq
{

}

public class MailRewardReq : baseReq
{
    public string id;
}

public class AgreeFriendReq : baseReq
{
    public string id;
    public bool isAgree;
}

public class MailReadReq : baseReq
{
    public int type;
}

public class FriendReq : baseReq
{

}

public class AddFriendReq : baseReq
{
    public string id;
}

public class AddSeachFriendReq : baseReq
{
    public string friendName;
}

public class DeleteFriendReq : baseReq
{
    public string id;
}

public class LookFriendReq : baseReq
{
    public string id;
}

public class FightFriendReq : baseReq
{
    public string id;
    public bool isAuto;
}

/// <summary>
/// players maps string keys to string values and starts null, unlike the dictionary in OpenMenuRep.
/// </summary>
public class CreateStarCraftReq : baseReq
{
    public string starName;
    public int starLogo;
    public int fid;
    public Dictionary<string, string> players;
}

public class NoticeReq : baseReq
{

}

public class StarCraftReq : baseReq
{

}

public class StarAddPowerReq : baseReq
{

}

public class LookStarReq : baseReq
{
    public int id;
}

public class StarChangeFormationReq : baseReq
{
    public int fid;
}

public class StarChangePlayerReq : baseReq
{
    public string cid;
    public string tid;
}

public class StarLevelReq : baseReq
{
    public int id;
}

public class StarGetSTReq : baseReq
{
    public int id;
}

public class StarRankListReq : baseReq
{

}

public class StarGetRankRewardReq : baseReq
{

}

public class StarCallPlayerReq : baseReq
{
    public int type;
}

public class StarOffLineReq : baseReq
{

}

public class StarTimingReq : baseReq
{

}

public class StarGetMoneyReq : baseReq
{

}

public class LookStarPlayerReq : baseReq
{
    public string id;
}

public class RechargeListReq : baseReq
{

}

public class RechargeReq : baseReq
{
    public int id;
}


/// <summary>
/// rmb is an int and args a free-form string; the two are independent fields.
/// </summary>
public class RechargeOrderReq : baseReq
{
    public int id;
    public string args;
    public int rmb;
}

public class RechargeCheckReq : baseReq
{
    public string orderId;
}

public class RechargeCheckQQReq : baseReq
{
    
}

/// <summary>
/// step is an int and each guide is a separate bool, so a request that sets one flag leaves the
/// others false unless they are copied in.
/// </summary>
public class SetGuideReq : baseReq
{
    public int step;
    //攻防阵型引导
    public bool guideTacticsAtt;
    public bool guideTacticsDef;
    //自定义阵型引导
    public bool guideTacticsFm;
    //球员强化引导
    public bool guideUpgradePlayer;
    //球员合成引导
    public bool guideCompose;
    //星球引导
    public bool guideStar;
    //星球副本引导
    public bool guideLuckStar;
    //精英副本难度优化引导
    public bool guideEliteDifficulty;
}

public class GetGuideReq:baseReq
{

}

public class SetOpenGuideReq : baseReq
{

}

public class OpenBoxCallReq : baseReq
{
    public int type;
    public bool isSpend;
}

public class OpenBoxInfoReq : baseReq
{

}

public class EnergyTimeReq : baseReq
{

}

/// <summary>
/// Despite the Rep suffix, these classes derive from baseReq and are request payloads like the
/// rest.
/// </summary>
public class LeagueDataRep : baseReq
{

}

public class LeagueNextRoundRep : baseReq
{

}

public class LeagueRankRep : baseReq
{
    public int type;
}

public class RivalLeagueDataRep : baseReq
{
    public int type;
    public string id;
}

/// <summary>
/// isAdult is a string that defaults to "-1" rather than a bool, and device is built on
/// construction, capturing the hardware details read by Device.
/// </summary>
public class PlatformLoginRep : baseReq
{
    public string userId;
    public string password;
    public string platform;
    public string version;
    public string extraInfo;
    public string isAdult = "-1";
    public Device device = new Device();
}

/// <summary>
/// Each field is read from UnityEngine.SystemInfo when the instance is created, so the values
/// reflect the machine at that moment. cpuCount turns the int processor count into a string by
/// appending an empty string; for example, 8 becomes "8".
/// </summary>
public class Device
{
    public string cpuName = UnityEngine.SystemInfo.processorType;
    public string cpuCount = UnityEngine.SystemInfo.processorCount + string.Empty;
    public string gpuName = UnityEngine.SystemInfo.graphicsDeviceName;
    public string graphicsDeviceVendor = UnityEngine.SystemInfo.graphicsDeviceVendor;
}

public class BuyEnergyRep : baseReq
{

}

public class BuyMoneyRep : baseReq
{

}

public class ExChangeListRep : baseReq
{

}

public class ExChangeRep : baseReq
{
    public int tid;
}

public class RoleGrowthRep : baseReq
{

}

public class GrowthRep : baseReq
{
    public string throughName;
}

public class LeaseRep : baseReq
{

}

public class LeasePlayerRep : baseReq
{
    public string id;
}

public class LeaseRefreshRep : baseReq
{

}

public class AttentionRep : baseReq
{
    public int id;
    public bool flag;
}

public class LeaderboardRep : baseReq
{

}

public class ActivationCodeRep : baseReq
{
    public string code;
}

public class SevenDayAwardRep:baseReq
{

}

public class OpenMenuRep : baseReq
{
    /// <summary>
    /// arrMenu starts as an empty dictionary, so callers can add entries without a null check.
    /// </summary>
    public Dictionary<string, OpenMenuItem> arrMenu = new Dictionary<string, OpenMenuItem>();
}
/// <summary>
/// Holds a plain pair of flags per menu entry and does not derive from baseReq.
/// </summary>
public class OpenMenuItem
{
    public bool isOpen;
    public bool playAnimation;
}

public class SetFangchenmiStatusRep : baseReq
{
    public bool needFangchenmi;
}

public class ActivityRep : baseReq
{

}

public class ContinuityLoginActivityReq : baseReq
{
    public int id;
}


/// <summary>
/// id is an int but exchangeId is a string.
/// </summary>
public class ExchangeActivityReq : baseReq
{
    public int id;
    public string exchangeId;
}

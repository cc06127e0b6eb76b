/*
 * Defines the star-competition responses: a level-up result with starMoney, a fetched StData, a
 * rank list of StarRankData rows, a rank reward, a challenge result, a money update and a
 * friend-view result.
 */
using System.Collections.Generic;

/// <summary> 
/// 升级几星级（单个级别的） 
/// </summary> 
public class StarLevelResp { 
	public StData st; 
	public int starMoney; 
}  

/// <summary> 
/// 获得星级消息 
/// </summary> 
public class StarGetSTResp { 
	public StData st; 
} 

/// <summary> 
/// 获得星赛排行榜返回值 
/// </summary> 
public class StarRankListResp{ 
	public List<StarRankData> starRanks; 
} 

public class StarRankData{ 
	public string id; 
	public int teamLogo; 
	public int starLogo;
	public string name; 
	public int fightPoint; 
	public int rankSocre;
	public string fmName; 
	public int fmLevel;
} 

/// <summary> 
/// 领取星赛积分奖励回复 
/// </summary> 
public class StarGetRankRewardResp{ 
	public Reward reward; 
} 

/// <summary> 
/// 玩家挑战排行榜前三详细回复 
/// </summary> 
public class StarCallPlayerResp{ 
	public int rankSocre; 
	public int starMoney; 
	public Reward reward; 
}

public class StarGetMoneyResp{ 
	public int starMoney; 
} 

/// <summary>
/// Adds only a fightPoint field to what LookFriendResp already carries.
/// </summary>
public class LookStarPlayerResp:LookFriendResp{ 
	public int fightPoint; 
} 

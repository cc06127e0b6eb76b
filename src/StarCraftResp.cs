/*
 * Holds the star-competition state: friends, lineup choices, formation, ranking and money values,
 * star levels and the friend team. FriendTeamResp keeps two string-keyed player sets, players and
 * playersBuff. It totals ability from the playersBuff set, raises power on the entries of both
 * sets, and builds plain Players copies from playersBuff.
 */
using System.Collections.Generic;

public class StarCraftResp { 
	/// <summary> 
	/// 我的好友 
	/// </summary> 
	public List<StarFriendData> starFriends; 
	/// <summary> 
	/// 好友更换阵容表 
	/// </summary> 
	public List<StarPlayerData> starPlayers; 
	public FriendTeamResp team; 
	public string fmName; // 阵型名字用来替换阵型名字的 
	public int fmLevel;
	public string name;
	public int cpNum = 1;// 杯赛星赛自动轮数 
	public int rankSocre; 
	public int starMoney; 
	public int ranking; 
	public int changeRanking;
	public int starLogo;
	public int getStarMoney;// 收集星级奖励 
	/// <summary> 
	/// true,可将星赛排名加入进度 false 反之
	/// </summary>
	public bool isRankReward; 
	public List<StData> sts = new List<StData>(); 
} 

public class FriendTeamResp { 
	public int fightPoint; 
	public Dictionary<string, StarFriendData> players = new Dictionary<string, StarFriendData>(); 
	public Dictionary<string, StarFriendData> playersBuff = new Dictionary<string, StarFriendData>(); 
	/// <summary>
	/// Sums ability over playersBuff only; entries in players are not counted, and an empty
	/// playersBuff gives 0.
	/// </summary>
	public int getFp() { 
		int num = 0; 
		foreach (var item in playersBuff) { 
			num += item.Value.ability; 
		} 
		return num; 
	} 

	/// <summary>
	/// Adds 20 power to every entry in both dictionaries and caps it at 100, so 90 becomes 100
	/// instead of 110.
	/// </summary>
	public void addPower() { 
		foreach (KeyValuePair<string,StarFriendData> item in players) { 
			item.Value.power += 20; 
			if (item.Value.power > 100) { 
				item.Value.power = 100;	 
			} 
		} 

		foreach (KeyValuePair<string,StarFriendData> item in playersBuff) { 
			item.Value.power += 20; 
			if (item.Value.power > 100) { 
				item.Value.power = 100;	 
			} 
		} 
	} 

	/// <summary>
	/// Returns a new dictionary with the same keys as playersBuff. Each non-null value is copied
	/// into a fresh Players through Tools.CopyData, and null values become a default Players.
	/// </summary>
	public Dictionary<string, Players> getPlayers() { 
		Dictionary<string, Players> playerss = new Dictionary<string, Players>(); 
		foreach (var item in playersBuff) { 
			if(item.Value!=null){ 
				Players p = new Players(); 
				Tools.CopyData (p, item.Value); 
				playerss.Add (item.Key, p); 
			}else{ 
				playerss.Add (item.Key, new Players()); 
			} 
		} 
		return playerss; 
	} 
}

/*
 * Holds the current league state, including level, score, ranking, rounds and the previous level,
 * score and ranking. It also maps a league level number to its display name.
 */
using System.Collections.Generic;

public class LeagueDataResp{ 
	public int leagueLevel; 				// 当前联赛级别 
	public int state;						// 当前联赛状态（0-已结束，1-进行中） 
	public List<LeagueData> leagueData; 	// 联赛数据集合 
	public int score;						// 当前积分 
	public int ranking;						// 当前排名 
	public int remainingNum;				// 剩余挑战次数 
	public int roundNum;					// 当前回合数 
	public bool isNew;						// 是否回合数刷新 
	public int oldLeagueLevel;				// 老的联赛级别 
	public int oldScore;					// 老的积分 
	public int oldRanking;					// 老的排名 
	public int date;						// 日期 
	
	//获得级别名字 
	public string getLevelTxt(int i) {						// 0没有 
		// Levels 1 to 4 each map to a fixed name string. Any other value, including 0 or 5, falls
		// through the switch and returns an empty string. For example, getLevelTxt(3) returns the
		// case-3 name.
		string leagueName = string.Empty; 
		switch (i) { 
		case 1: 
			leagueName = "丙级"; 
			break; 
			
		case 2: 
			leagueName = "乙级"; 
			break; 

		case 3: 
			leagueName = "甲级"; 
			break; 

		case 4: 
			leagueName = "超级"; 
			break; 
		} 
		return leagueName; 
	} 
}

/*
 * Holds a rival's league level, league rows, score and ranking.
 */
using System.Collections.Generic;

public class RivalLeagueDataResp{ 
	public int leagueLevel; 				// 当前联赛级别 
	public List<LeagueData> leagueData; 	// 联赛数据集合 
	public int score;						// 当前积分 
	public int ranking;						// 当前排名 
}

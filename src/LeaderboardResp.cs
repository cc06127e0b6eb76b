/*
 * Holds three leaderboards, ranked by team level, team points and role points. Each is a list of
 * LBDataBase rows that starts empty rather than null. A row carries team identity, level, ranking,
 * fightPoint, exp and position.
 */
using System.Collections.Generic;

public class LeaderboardResp{ 
	public List<LBDataBase> teamLevelBoard = new List<LBDataBase>(); 
	public List<LBDataBase> teamPointBoard = new List<LBDataBase>(); 
	public List<LBDataBase> rolePointBoard = new List<LBDataBase>(); 
}

public class LBDataBase{ 
	public string teamId; 
	public string logo; 
	public string name; 
	public int level; 
	public int ranking; 
	public int fightPoint; 
	public int exp; 
	public string position; 
}

/*
 * Holds the league table as a list of LeagueRankData rows. Each row has win, draw, loss, goal and
 * fumble counts, a score and an isSelf flag.
 */
using System.Collections.Generic;

public class LeagueRankResp{ 
	public List<LeagueRankData> leagueRankData; 
} 

public class LeagueRankData{ 
	public string id;
	public int teamLogo; 
	public string teamName; 
	public int win; 
	public int draw; 
	public int loss; 
	public int score; 
	public int goal; 
	public int fumble; 
	public bool isSelf;						// 是否自己行 
}

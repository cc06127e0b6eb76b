/// <summary>
/// Holds next-round opponent details plus the current round number, score and ranking.
/// </summary>
public class LeagueNextRoundResp{ 
	public int roundNum;					// 当前回合数 
	public int teamLogo; 
	public int fightPoint; 
	public int level; 
	public string teamName; 
	public int score;						// 当前积分 
	public int ranking;						// 当前排名 
}

/// <summary>
/// One league row; both score strings start empty rather than null.
/// </summary>
public class LeagueData{ 
	public int teamLogo; 
	public string teamName; 
	public string homeScore = string.Empty; 
	public string awayScore = string.Empty; 
}

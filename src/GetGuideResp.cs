/// <summary>
/// One flag for each guide, plus a step value that stays -1 unless it is assigned.
/// </summary>
public class GetGuideResp{ 
	public bool guideTacticsAtt; 
	public bool guideTacticsDef; 
	public bool guideTacticsFm; 
	public bool guideUpgradePlayer; 
	public bool guideCompose; 
	public bool guideStar; 
	public bool guideLuckStar;
	public bool guideEliteDifficulty;
	public int step = -1; 
}

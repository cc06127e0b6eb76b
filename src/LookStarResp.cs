using System.Collections.Generic;

/// <summary> 
/// 协议 
/// </summary> 
public class LookStarResp { 
	public int teamLogo; 
	public int starLogo;
	/// <summary> 
	/// 小队积分 
	/// </summary> 
	public int rankSocre; 
	/// <summary> 
	/// 排名 
	/// </summary> 
	public int ranking; 
	public int getRankSocre; 
	public int getStarMoney; 
	/// <summary> 
	/// 星级规则 
	/// </summary> 
	public List<string> rules;
}

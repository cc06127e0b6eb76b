/// <summary>
/// Pairs a Players role with its RoleGrowthItem growth progress.
/// </summary>
public class GrowthResp { 
	public Players role; 
	public RoleGrowthItem growth; 
}

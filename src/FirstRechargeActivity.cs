/// <summary>
/// Plain data for one first-recharge activity, with reach and start flags and a single Reward.
/// </summary>
public class FirstRechargeActivity { 
	public int id; 
	public int level; 
	public string title; 
	public string name; 
	public string time; 
	public string content; 
	public bool isReach; 
	public bool isStart; 
	public Reward reward; 
}

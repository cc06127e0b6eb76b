/// <summary>
/// Holds rmb, a Reward and a time value that defaults to -1.
/// </summary>
public class OpenBoxCallResp { 
	public int rmb; 
	public Reward reward; 
	public int time = -1; 
}

/// <summary>
/// Response holding a single Reward for the continuous-login activity.
/// </summary>
public class ContinuityLoginActivityResp { 
	public Reward reward; 
}

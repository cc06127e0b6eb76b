/// <summary>
/// Reward for a redeemed code.
/// </summary>
public class ActivationCodeResp { 
	public Reward reward; 
}

/// <summary>
/// Holds the single Reward returned in a mail reward response.
/// </summary>
public class MailRewardResp { 
	public Reward reward; 
}

/// <summary>
/// Response type holding only the Reward for the seven-day award.
/// </summary>
public class SevenDayAwardResp{ 
	public Reward reward; 
}

/// <summary>
/// Holds the result of a lease: isValid flag, player, money and leaseNum.
/// </summary>
public class LeasePlayerResp { 
	public bool isValid; 
	public Players player; 
	public int money; 
	public int leaseNum; 
}

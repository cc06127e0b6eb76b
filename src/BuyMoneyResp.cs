/// <summary>
/// Holds a success flag, a buyCount and an rmb value for a money purchase.
/// </summary>
public class BuyMoneyResp { 
	public bool success; 
	public int buyCount; 
	public int rmb; 
} 

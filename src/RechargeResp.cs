/// <summary>
/// Holds the rmb, vip and rechargeRmb values returned after a recharge.
/// </summary>
public class RechargeResp{ 
	public int rmb; 
	public int vip; 
	public int rechargeRmb; 
}

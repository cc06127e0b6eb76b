/// <summary>
/// Holds a recharge check result with state, rmb, vip and rechargeRmb values.
/// </summary>
public class RechargeCheckResp{ 
	public int state; 
	public int rmb; 
	public int vip; 
	public int rechargeRmb; 
}

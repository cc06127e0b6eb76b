/// <summary>
/// Holds the orderId, token and url returned for a recharge order.
/// </summary>
public class RechargeOrderResp { 
	public string orderId; 
	public string token; 
	public string url; 
}

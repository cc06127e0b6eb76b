/// <summary>
/// Holds a success flag, a buyCount and an rmb value for an energy purchase.
/// </summary>
public class BuyEnergyResp{ 
	public bool success; 
	public int buyCount; 
	public int rmb; 
}

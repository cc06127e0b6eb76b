/// <summary>
/// Response holding the Reward from an exchange along with an Item.
/// </summary>
public class ExchangeActivityResp { 
	public Reward reward; 
	public Item item; 
}

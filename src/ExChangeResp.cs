/// <summary>
/// Response pairing one Players record with one Item, and holding nothing else.
/// </summary>
public class ExChangeResp{ 
	public Players player; 
	public Item item; 
}

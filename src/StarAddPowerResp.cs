/// <summary>
/// Response type holding only a boolean result flag for adding power.
/// </summary>
public class StarAddPowerResp{ 
	public bool result; 
}

/// <summary>
/// Response type holding only a boolean result flag for an open guide.
/// </summary>
public class SetOpenGuideResp{ 
	public bool result; 
}

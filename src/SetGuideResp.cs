/// <summary>
/// Response type holding only a boolean result flag for setting a guide.
/// </summary>
public class SetGuideResp{ 
	public bool result; 
}

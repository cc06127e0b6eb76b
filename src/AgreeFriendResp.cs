/// <summary>
/// Empty reply; only success of the call matters.
/// </summary>
public class AgreeFriendResp{ 
}

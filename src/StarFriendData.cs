/// <summary>
/// A Players record with an added power value, which FriendTeamResp.addPower caps at 100.
/// </summary>
public class StarFriendData:Players 
{ 
	public int power; 
}

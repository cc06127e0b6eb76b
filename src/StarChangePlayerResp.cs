/// <summary>
/// Result codes: 1 paid and swapped, 2 not enough money, 3 starter cannot be replaced.
/// </summary>
public class StarChangePlayerResp{ 
	/// <summary> 
	/// 1消耗金钱成功2金钱不足3不能更换主力 
	/// </summary> 
	public int result; 
	/// <summary> 
	/// 降级成替补那个队员 
	/// </summary> 
	public StarFriendData starPlayer; 
	/// <summary> 
	/// 替补哪里队员上阵了 
	/// </summary> 
	public StarFriendData upStarPlayer; 
}

/// <summary>
/// Entry in the friend substitution table.
/// </summary>
public class StarPlayerData { 
	/// <summary> 
	/// numberID 
	/// </summary> 
	public int id;
	public string pid; 
	public string name;
	public int fightPoint; 
	/// <summary>
	/// Tells computer-controlled entries apart from player-owned ones.
	/// </summary>
	public bool isComputer; // 可以用来判断是否玩家角色 
}

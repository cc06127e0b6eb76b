/// <summary>
/// Plain record of an id, level, state and time, each an int.
/// </summary>
public class StData { 
	public int id; 
	public int level; 
	public int state; 
	public int time; 
}

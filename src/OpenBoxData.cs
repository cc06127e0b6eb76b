/// <summary>
/// Holds a num and a time value that defaults to -1 unless assigned.
/// </summary>
public class OpenBoxData { 
	public int num; 
	public int time = -1; 
}

/// <summary>
/// Carries an energy amount together with a time value stored as a long.
/// </summary>
public class EnergyTimeResp { 
	public long  time; 
	public int energy; 
}

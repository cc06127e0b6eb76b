/// <summary>
/// One mail entry: state, type, four string params, reward, fightId, time and fid.
/// </summary>
public class MailData { 
	public string id;
	public int state; 
	public string param1; 
	public string param2; 
	public string param3; 
	public string param4; 
	public int type; 
	public bool isNew;
	public Reward reward; 
	public string fightId; 
	public string time; 
	public string fid; 
}

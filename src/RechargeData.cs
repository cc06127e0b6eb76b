/// <summary>
/// One recharge entry with an id plus getNum, giveNum and rmb values.
/// </summary>
public class RechargeData { 
	public int id;
	public int getNum; 
	public int giveNum; 
	public int rmb; 
}

/*
 * Holds a list of RechargeData entries; rate defaults to 10 unless assigned.
 */
using System.Collections.Generic;

public class RechargeListResp { 
	public List<RechargeData> rechargeList; 
	public int rate = 10; 
}

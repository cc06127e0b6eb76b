/*
 * Holds a refreshed Players list with an rmb value and a refreshNum.
 */
using System.Collections.Generic;

public class LeaseRefreshResp { 
	public int rmb; 
	public List<Players> players; 
	public int refreshNum; 
}

/*
 * Lease state where refreshNum and leaseNum stay -1 unless assigned.
 */
using System.Collections.Generic;

public class LeaseResp { 
	public List<Players> players = new List<Players>(); 
	public int refreshNum = -1; 
	public int leaseNum = -1; 
	public List<int> attentionTeam = new List<int>(); 
}

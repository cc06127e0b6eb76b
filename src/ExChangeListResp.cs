/*
 * Holds a list of integer player tids, which is empty rather than null by default.
 */
using System.Collections.Generic;

public class ExChangeListResp{ 
	public List<int> playerTids= new List<int>(); 
}

/*
 * Maps string keys to RoleGrowthItem progress, with a doubleTime value that defaults to -1.
 */
using System.Collections.Generic;

public class RoleGrowthResp { 
	public int doubleTime = -1; 
	public Dictionary<string, RoleGrowthItem> growth = new Dictionary<string, RoleGrowthItem>(); 
}

public class RoleGrowthItem { 
	public int count; 
	public int progress; 
	public int max; 
	
	public bool isMax { 
		get { 
			// A max of zero counts as not maxed, so progress 0 with max 0 returns false instead of
			// true.
			if (max == 0) 
				return false; 
			return progress == max; 
		} 
	} 
}

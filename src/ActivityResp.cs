/*
 * Groups four lists of activity records into one response, one list for each activity kind.
 */
using System.Collections.Generic;

public class ActivityResp { 
	public List<FirstRechargeActivity> firstRecharges; 
	public List<CumulativeRechargeActivity> cumulativeRecharges; 
	public List<ContinuityLoginActivity> continuityLogins; 
	public List<ExchangeActivity> exchanges; 
}

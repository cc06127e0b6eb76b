/*
 * Holds a list of OpenBoxData entries together with an isTip flag.
 */
using System.Collections.Generic;

public class OpenBoxInfoResp { 
	public List<OpenBoxData> openBoxData; 
	public bool isTip; 
}

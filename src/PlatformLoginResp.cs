/*
 * Holds the platform login result: success flag, announcement, update URL, ticket and latest
 * server id. It also holds the recent and full lists of Servers, each with id, name, address and
 * status. Its lists and strings default to empty rather than null.
 */
using System.Collections.Generic;

public class PlatformLoginResp{ 
	public bool isLoginSucc;					// 是否成功 
	public string announcement = string.Empty;	// 公告 
	public string updateUrl;					// 更新地址 
	public string ticket;						// 登陆验证id 
	public int latestServerId;					// 最新登陆的区服信息 
	public List<Servers> lastList = new List<Servers> ();			// 最近登陆过的区服列表 
	public List<Servers> servers = new List<Servers> ();				// 区服列表 
	public List<string> notes = new List<string>();					// 操作提示信息 
	public string extData = string.Empty;
}

// 区服信息 
public class Servers{ 
	public int serverId; 
	public string name; 
	public string address; 
	public int status; 
}

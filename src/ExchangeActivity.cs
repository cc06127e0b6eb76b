/*
 * Describes an exchange activity with its text, state, res and itemId, plus a list of ExchangeConf
 * entries. Each entry pairs a Reward with a string id and a num.
 */
using System.Collections.Generic;

public class ExchangeActivity { 
	public int id; 
	public int level; 
	public string title; 
	public string name; 
	public string time; 
	public string content; 
	public bool isStart; 
	public string res; 
	public string itemId; 
	public List<ExchangeConf> list; 
}

public class ExchangeConf { 
	public string id; 
	public Reward reward; 
	public int num; 
}

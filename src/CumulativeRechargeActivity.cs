/*
 * Plain data for one cumulative-recharge activity: text fields, level, num, a nums list, rewards
 * and a start flag.
 */
using System.Collections.Generic;

public class CumulativeRechargeActivity { 
	public int id; 
	public int level; 
	public string title; 
	public string name; 
	public string time; 
	public string content; 
	public int num; 
	public List<int> nums; 
	public List<Reward> rewards; 
	public bool isStart; 
}

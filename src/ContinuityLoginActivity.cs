/*
 * Plain data for one continuous-login activity: text fields, level, reward list, login count and
 * two state flags.
 */
using System.Collections.Generic;

public class ContinuityLoginActivity { 
	public int id; 
	public int level; 
	public string title; 
	public string name; 
	public string time; 
	public string content; 
	public List<Reward> rewards; 
	public int continuityLoginCount; 
	public bool isContinuityLoginReward; 
	public bool isStart; 
}

/*
 * Defines two plain data types: level-up reward values and a list of notice strings.
 */
using System.Collections.Generic;

public class LevelUpgradeReward { 
	public int energy; 
	public int tacticalPoint; 
	public int bagPerson; 
	public string fmName; // 阵型名字用来替换阵型名字的 
} 

public class NoticeResp { 
	public List<string> notices = new List<string>(); 
}

/*
 * Extends the team response with match-time state: clamped morale, team power, team-wide and
 * per-player buffs, and per-player action counters. statisticsPlayers increments one named counter
 * on one player. The rate and total methods sum those counters across every entry in players.
 * skillHandle attaches buffs built from the Buffer config, and isSkill compares power with the
 * Skill config.
 */
using System.Collections.Generic;
using System.Linq;

// 使用队伍的信息
public class UseTeam : TeamResp{
	/// <summary>
	/// Backing store for morale; writing through the property keeps it within -50 to 50.
	/// </summary>
	private int Morale;
	public int moraleBuff;
	public int power;
	public string id;
	public int level;
	public string teamName;
	public int teamLogo;
	public string shirtLogo;
	public string formationName;
	public bool isNoEnergy = false;
	public List<Buff> buffs = new List<Buff>();
	public List<int> cbuffs = new List<int>();
	public List<int> cAllBuffs = new List<int>();
	public int skillReleaseNum = 0;
	public int moraleType = 0;
	public int moraleGrid = 3;

	/// <summary>
	/// Values are clamped to the range -50 to 50. For example, morale 45 plus changeMorale(10)
	/// stores 50, not 55.
	/// </summary>
	public int morale {
		get { return Morale;}
		set {
			// 有一個士气值范围，超出范围的按照max来值（－～50）
			if (value > 50) {
				value = 50;
			} else if (value < -50) {
				value = -50;
			}
			Morale = value;
		}
	}

	/// <summary>
	/// Finds the first players entry whose id matches and reads the public field named by name
	/// through reflection. It increments that value by one and writes it back, so "shootSucNum"
	/// adds one shot success. The field must exist and hold an int, or the reflection calls throw.
	/// A null id or an id with no match only logs a warning.
	/// </summary>
	public void statisticsPlayers(string id,string name){ 
		if (id == null) { 
			UnityEngine.Debug.LogWarning ("统计id为空");
			return; 
		} 
		var plays = from n in players where n.Value.id == id select n; 
		if (plays.Any ()) { 
			var play = plays.First(); 
			int num = (int)play.Value.GetType ().GetField (name).GetValue (play.Value); 
			num++; 
			play.Value.GetType ().GetField (name).SetValue (play.Value,num); 
			UnityEngine.Debug.Log ("统计:"+name+"_"+num);
		}else{ 
			UnityEngine.Debug.LogWarning ("统计id为错误");
		} 
	} 
	
	public void changeMorale(int m) {
		morale += m;
	}

	/// <summary>
	/// With no playersId list, one Buff built from the Buffer config for tid is added to the team's
	/// buffs. With a list, each listed player gets its own new Buff instance.
	/// </summary>
	public void skillHandle(string tid, List<string> playersId = null) {
		if (playersId == null) {
			BufferConf buffer = PlayerData.dataConfig.Buffer [tid];
			Buff buff = new Buff ();
			// A keepRound of "0" is stored as -1; any other value is parsed as an int, and a
			// non-numeric value makes int.Parse throw.
			if (buffer.keepRound == "0") {
				buff.keepRound = -1;
			}else{
				buff.keepRound = int.Parse (buffer.keepRound);
			}
			buff.tid = int.Parse (buffer.tid);
			buffs.Add (buff);
		} else {
			foreach (string id in playersId) {
				// First throws if no players entry has this id, which aborts the loop for the
				// remaining ids.
				var plays = from n in players where n.Value.id == id select n;
				var play = plays.First();
				BufferConf buffer = PlayerData.dataConfig.Buffer [tid];
				Buff buff = new Buff ();
			
				if (buffer.keepRound == "0") {
					buff.keepRound = -1;
				}else{
					buff.keepRound = int.Parse (buffer.keepRound);
				}
				buff.tid = int.Parse (buffer.tid);
				play.Value.buffs.Add (buff);
			}
		}
	}
	
	/// <summary>
	/// A skill is usable when team power is at least ten times the skill's power, so a skill power
	/// of "5" needs power 50 or more.
	/// </summary>
	public bool isSkill(string tid) {
		SkillConf skill = PlayerData.dataConfig.Skill [tid];
		return power >= (int.Parse (skill.power) * 10);
	}

	// 射门成功率
	public int shootSucPev(){
		int shootSucNum = 0;
		int shootFailNum = 0;
		foreach (var item in players) {
			shootSucNum += item.Value.shootSucNum;
			shootFailNum += item.Value.shootFailNum;
		}
		int iPev = 0;
		UnityEngine.Debug.Log ("射门:"+shootSucNum+":"+shootFailNum);
		if (shootSucNum + shootFailNum > 0) {
			iPev =  UnityEngine.Mathf.FloorToInt ((100 * shootSucNum) / (shootSucNum + shootFailNum));
		}
		return iPev;
	}

	// 传球成功率
	public int passSucPev(){
		int passSucNum = 0;
		int passFailNum = 0;
		foreach (var item in players) {
			passSucNum += item.Value.passSucNum;
			passFailNum += item.Value.passFailNum;
		}
		int iPev = 0;
		UnityEngine.Debug.Log ("传球:"+passSucNum+":"+passFailNum);
		if (passSucNum + passFailNum > 0) {
			iPev =  UnityEngine.Mathf.FloorToInt ((100 * passSucNum) / (passSucNum + passFailNum));
		}
		return iPev;
	}

	// 突破成功率
	public int throughSucPev(){
		int throughSucNum = 0;
		int throughFailNum = 0;
		foreach (var item in players) {
			throughSucNum += item.Value.throughSucNum;
			throughFailNum += item.Value.throughFailNum;
		}
		int iPev = 0;
		UnityEngine.Debug.Log ("突破:"+throughSucNum+":"+throughFailNum);
		if (throughSucNum + throughFailNum > 0) {
			iPev =  UnityEngine.Mathf.FloorToInt ((100 * throughSucNum) / (throughSucNum + throughFailNum));
		}
		return iPev;
	}

	/// <summary>
	/// Always divides by 11, whatever the number of players, using integer division; a total of
	/// 1000 gives 90.
	/// </summary>
	public int energyAverage(){
		// 平均体力 十一人
		int energy = 0;
		foreach (var item in players) {
			energy += item.Value.energy;
		}
		energy = energy / 11;
		return energy;
	}

	/// <summary>
	/// Counts all shots, successes plus failures, summed across every player.
	/// </summary>
	public int getShootNum(){
		int n = 0;
		foreach (var item in players) {
			n += item.Value.shootSucNum;
			n += item.Value.shootFailNum;
		}
		return n;
	}
}

/*
 * Data classes for an automatically resolved match: the response wraps one BattleData holding both
 * teams, a list of play fragments, goal strings and per-side success-rate strings.
 */
using UnityEngine;
using System.Collections.Generic;
public class AutoFightResp  {		
	public BattleData battleData;
}

public class BattleData {
		public AutoUseTeam myTeam;
		public AutoUseTeam rivalTeam;
		public List<AutoFragmentData> autoFragmentData;
		/// <summary>
		/// In the simulated data these entries take a name-side-number form such as one with "my"
		/// and 10.
		/// </summary>
		public List<string> goals;
		/// <summary>
		/// The two contact lists start empty, so they can be added to directly; the other lists
		/// stay null until assigned.
		/// </summary>
		public List<int> myContact = new List<int>();
		public List<int> rivalContact = new List<int>();
		public string myShootSucPev;
		public string myPassSucPev;
		public string myThroughSucPev;

		public string rivalShootSucPev;
		public string rivalPassSucPev;
		public string rivalThroughSucPev;
}
public class AutoUseTeam:TeamResp
{
	public string id;//玩家ID
	public int level;//战斗玩家等级
	public string teamName;//队伍名
	public int teamLogo;//队伍logo
	public string shirtLogo;
	public string formationName;//使用阵型
}

public class AutoFragmentData:FragmentData
{
	/// <summary>
	/// Buff lists likewise start empty, while the fight-player lists and the four morale and power
	/// lists start null.
	/// </summary>
	public List<Buff> myBuffs = new List<Buff>();
	public List<Buff> rivalBuffs = new List<Buff>();
	public int myScore;
	public int rivalScore;
	public bool isGoal;
	public List<FightPlayers> fpAtt;
	public List<FightPlayers> fpDef;
	public int triggerNumFail;//未触发中生成随机数
	public int myMorale;
	public int myPower;
	public int rivalMorale;
	public int rivalPower;
	public List<int> myMoraleList;
	public List<int> myPowerList;
	public List<int> rivalMoraleList;
	public List<int> rivalPowerList;
	public int skillProcessIndex;
	public int skillId;
	public string skillPlayerId;
	public bool isSkillMy;
	public int cardProcessIndex;
	public int cardId;
	public bool isCardMy;
}

/// <summary>
/// Skill entry whose type and id default to empty strings rather than null, with a flag for which
/// side it belongs to.
/// </summary>
public class AutoFightSkill{
		public string type = string.Empty;
		public string id = string.Empty;
		public bool isMy;
}

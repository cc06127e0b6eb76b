using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The match's controller, on the Fight scene's "Scripts" object. It builds both teams (from the
/// role and the fight reply, or from the auto battle), lays out the fragments of play and whose
/// attack each is, hands every fragment to PlayerController (which plays it with the PersonAi
/// players), keeps the score, morale and power, applies skills and tactic cards, and at the end
/// sends fightResult and opens the result screens.
///
/// A fragment is one Action of a tactic. Its players' scripts come from ActionPlayer[Action.AI]:
/// one AIConf row per player. attDef is "att" or "def" (the side the row is for); players names
/// the position key ("FW", or alternatives "FW;ST;RFW": the first the team has); initPosition is
/// "x,z" on the pitch (-1..1, the attack goes towards +x); AI0..AI19 are the player's steps for
/// rounds 0..19, each "aiTid[:target][@x,z]", several joined by "|" (target: a position key, looked
/// up in the row's own side first). The rival's attacks are the same scripts turned round.
/// </summary>
public class FightCtor : MonoBehaviour
{
	public UseTeam myTeam, rivalTeam;
	public List<FragmentData> fragmentData = new List<FragmentData>();
	/// <summary>
	/// The fragment being played.
	/// </summary>
	public int curF;
	public int myScore, rivalScore;
	/// <summary>
	/// A replayed match (AutoFightResp); read by views in their Awake, so set on creation.
	/// </summary>
	public bool autoFlag = PlayerData.autoFlag;
	/// <summary>
	/// In a replay: this fragment ends in a goal, so every defender loses his duel.
	/// </summary>
	public bool autoIsGoal;
	public BattleData autoBattle;
	/// <summary>
	/// Passed by ref to the duels; a pass fills it up to 100.
	/// </summary>
	public int ballEnergy = 100;
	/// <summary>
	/// The attacking and the defending players of the current fragment.
	/// </summary>
	public List<FightPlayers> fpAtt = new List<FightPlayers>();
	public List<FightPlayers> fpDef = new List<FightPlayers>();
	/// <summary>
	/// "scorer-my|rival-minute", as FightEndView reads them.
	/// </summary>
	public List<string> goals = new List<string>();
	/// <summary>
	/// The tactic duels shown by FightFragmentInfo before the kick-off.
	/// </summary>
	public List<TacticalFlash> tacticalFlashs = new List<TacticalFlash>();
	public FightResultView _FightResultView;
	public RoleAE _RoleAE;
	/// <summary>
	/// The scene's PlayerController (on this object), start screen and tactic-duel screen; set by
	/// the scene. Without a start screen the match starts at once, without the duel screen the
	/// first fragment does.
	/// </summary>
	[HideInInspector]
	public PlayerController _PlayerController;
	[HideInInspector]
	public FightStartView _FightStartView;
	[HideInInspector]
	public FightFragmentInfo _FightFragmentInfo;

	/// <summary>
	/// Each side starts with this many attacks; every tactic that meets no counter adds one.
	/// </summary>
	const int baseAttacks = 4;
	const int startPower = 30;
	static readonly string[] attackRes = { "hanbing", "lizhipao", "rongguang", "luoye", "xuanfeng", "fengkuangpandai", "huanyingpandai" };
	static readonly string[] defendRes = { "menshenzhinu", "guidaodaji", "shuijingzhibi", "shandianchanqiu", "qianghua" };

	List<List<FightPlayers>> attByF = new List<List<FightPlayers>>();
	List<List<FightPlayers>> defByF = new List<List<FightPlayers>>();
	bool ready, started, finished, guideMatch, guideBehind, guideLead;
	int autoRound;
	bool autoSkillUsed, autoCardPlayed;

	PlayerController PC
	{
		get
		{
			if (_PlayerController == null)
				_PlayerController = PlayerController._thisInst;
			return _PlayerController;
		}
	}

	AutoFragmentData AutoFragment
	{
		get
		{
			if (!autoFlag || autoBattle == null || autoBattle.autoFragmentData == null || curF >= autoBattle.autoFragmentData.Count)
				return null;
			return autoBattle.autoFragmentData[curF];
		}
	}

	void Start()
	{
		guideMatch = string.IsNullOrEmpty(PlayerData.roleInfo.rid);
		// The guide's match, a new account's first, is played as a replay of DataConfig.guideBattle
		// (set before Init shows the start screen, whose views read it as they wake).
		if (guideMatch)
			autoFlag = true;
		if (PlayerData.tempData.matchNum == null)
			PlayerData.tempData.matchNum = "11";
		Init();
	}

	/// <summary>
	/// Teams, fragments and the start screen.
	/// </summary>
	void Init()
	{
		if (autoFlag)
		{
			autoBattle = guideMatch ? PlayerData.dataConfig.guideBattle : PlayerData.battle;
			myTeam = TeamOf(autoBattle.myTeam, autoBattle.myContact);
			rivalTeam = TeamOf(autoBattle.rivalTeam, autoBattle.rivalContact);
			if (autoBattle.goals != null)
				goals = autoBattle.goals.ToList();
		}
		else
		{
			myTeam = MyTeamOf();
			rivalTeam = RivalTeamOf();
		}
		myTeam.power = rivalTeam.power = startPower;
		RefreshMorale();
		BuildFragments();
		ready = true;

		if (_FightStartView != null)
		{
			if (autoFlag)
				_FightStartView.setAutoData(myTeam, rivalTeam, autoBattle);
			else
				_FightStartView.setData(myTeam, rivalTeam);
			NGUITools.SetActive(_FightStartView.gameObject, true);
			if (_FightStartView.startFight != null)
			{
				if (autoFlag)
					UIEventListener.Get(_FightStartView.startFight).onClick = startAutoFight;
				else
					UIEventListener.Get(_FightStartView.startFight).onClick = startFight;
			}
		}
		else if (autoFlag)
			startAutoFight(null);
		else
			startFight(null);
	}

	/// <summary>
	/// My side: the formation's team of this match (players copied, so the match's counters,
	/// energy and buffs stay here).
	/// </summary>
	UseTeam MyTeamOf()
	{
		string matchNum = PlayerData.tempData.matchNum;
		UseTeam src = null;
		if (PlayerData.playersFormation.ContainsKey(matchNum))
			src = PlayerData.playersFormation[matchNum];
		else if (PlayerData.playersFormation.ContainsKey("11"))
			src = PlayerData.playersFormation["11"];
		UseTeam t = new UseTeam();
		t.players = CopyPlayers(src.players);
		t.fightPoint = src.fightPoint;
		t.formationName = src.formationName;
		t.cbuffs = src.cbuffs.ToList();
		t.cAllBuffs = src.cAllBuffs.ToList();
		t.id = PlayerData.roleInfo.rid;
		t.level = PlayerData.roleInfo.level;
		t.teamName = PlayerData.tempData.module == 5 && PlayerData.starCraftResp != null ? PlayerData.starCraftResp.name : PlayerData.roleInfo.teamName;
		t.teamLogo = PlayerData.roleInfo.teamLogo;
		t.shirtLogo = PlayerData.roleInfo.shirtLogo;
		return t;
	}

	/// <summary>
	/// The rival from the fight reply.
	/// </summary>
	UseTeam RivalTeamOf()
	{
		FightResp f = PlayerData.fightResp;
		UseTeam t = new UseTeam();
		t.players = CopyPlayers(f.teamResp.players);
		t.fightPoint = f.teamResp.fightPoint;
		t.id = f.rivalId;
		t.level = f.level;
		t.teamName = f.teamName;
		t.teamLogo = f.teamLogo;
		t.shirtLogo = f.shirtLogo;
		t.formationName = f.formationName;
		return t;
	}

	UseTeam TeamOf(AutoUseTeam a, List<int> contact)
	{
		UseTeam t = new UseTeam();
		t.players = CopyPlayers(a.players);
		t.fightPoint = a.fightPoint;
		t.id = a.id;
		t.level = a.level;
		t.teamName = a.teamName;
		t.teamLogo = a.teamLogo;
		t.shirtLogo = a.shirtLogo;
		t.formationName = a.formationName;
		if (contact != null)
		{
			t.cbuffs = contact.ToList();
			t.cAllBuffs = contact.ToList();
		}
		return t;
	}

	static Dictionary<string, Players> CopyPlayers(Dictionary<string, Players> src)
	{
		Dictionary<string, Players> d = new Dictionary<string, Players>();
		if (src == null)
			return d;
		foreach (var item in src)
		{
			Players p = item.Value.Clone();
			p.buffs = p.buffs == null ? new List<Buff>() : p.buffs.ToList();
			p.cbuffs = p.cbuffs == null ? new List<int>() : p.cbuffs.ToList();
			p.clearNum();
			if (p.energy < 0)
				p.energy = 100;
			d[item.Key] = p;
		}
		return d;
	}

	/// <summary>
	/// Morale shows as a grid of 1..5 and a mood: high from 20, low from -20.
	/// </summary>
	void RefreshMorale()
	{
		foreach (UseTeam t in new[] { myTeam, rivalTeam })
		{
			t.moraleGrid = Math.Max(1, Math.Min(5, 1 + (t.morale + 50) * 5 / 101));
			t.moraleType = t.morale >= 20 ? 1 : (t.morale <= -20 ? -1 : 0);
		}
	}

	#region fragments

	/// <summary>
	/// The tactic duels decide how many attacks each side gets; the attacks are then shuffled and
	/// each gets an Action of one of its side's tactics.
	/// </summary>
	void BuildFragments()
	{
		fragmentData = new List<FragmentData>();
		tacticalFlashs = new List<TacticalFlash>();
		attByF.Clear();
		defByF.Clear();
		if (autoFlag && autoBattle.autoFragmentData != null && autoBattle.autoFragmentData.Count > 0)
		{
			foreach (AutoFragmentData a in autoBattle.autoFragmentData)
			{
				fragmentData.Add(a);
				if (a.fpAtt != null && a.fpAtt.Count > 0 && a.fpDef != null && a.fpDef.Count > 0)
				{
					attByF.Add(FixPlayers(a.fpAtt, a.isSelf));
					defByF.Add(FixPlayers(a.fpDef, !a.isSelf));
				}
				else
				{
					List<FightPlayers> att, def;
					BuildPlayers(a, out att, out def);
					attByF.Add(att);
					defByF.Add(def);
				}
			}
			SetFragment(0);
			return;
		}

		List<Tactical> mine = AttackTactics(PlayerData.roleInfo.tactical);
		List<Tactical> theirs = AttackTactics(PlayerData.fightResp.tactical);
		int myCount = baseAttacks, rivalCount = baseAttacks;
		foreach (Tactical t in mine)
			if (Duel(t, true, PlayerData.fightResp.tactical) && myCount < baseAttacks + 3)
				myCount++;
		foreach (Tactical t in theirs)
			if (Duel(t, false, PlayerData.roleInfo.tactical) && rivalCount < baseAttacks + 3)
				rivalCount++;

		List<bool> sides = new List<bool>();
		for (int i = 0; i < myCount; i++)
			sides.Add(true);
		for (int i = 0; i < rivalCount; i++)
			sides.Add(false);
		for (int i = sides.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			bool s = sides[i];
			sides[i] = sides[j];
			sides[j] = s;
		}
		for (int i = 0; i < sides.Count; i++)
		{
			ActionConf action = PickAction(sides[i] ? mine : theirs);
			FragmentData f = new FragmentData();
			f.isSelf = sides[i];
			f.time = 90 * (i + 1) / (sides.Count + 1);
			if (action != null)
			{
				f.aTid = int.Parse(action.tid);
				f.tid = int.Parse(action.tacticsId);
				f.isDef = action.actionType == "def";
			}
			fragmentData.Add(f);
			List<FightPlayers> att, def;
			BuildPlayers(f, out att, out def);
			attByF.Add(att);
			defByF.Add(def);
		}
		SetFragment(0);
	}

	static List<Tactical> AttackTactics(List<Tactical> list)
	{
		if (list == null)
			return new List<Tactical>();
		return list.Where(t => t.tid < 100 && t.point > 0 && PlayerData.dataConfig.Tactics.ContainsKey(t.tid.ToString())).ToList();
	}

	static int PointOf(List<Tactical> list, string tid)
	{
		if (list == null)
			return 0;
		var q = list.Where(t => t.tid.ToString() == tid);
		return q.Any() ? q.First().point : 0;
	}

	/// <summary>
	/// One attack tactic against the tactic that counters it; true when it meets no counter and so
	/// earns its side an attack.
	/// </summary>
	bool Duel(Tactical t, bool isMine, List<Tactical> other)
	{
		string def = PlayerData.dataConfig.Tactics[t.tid.ToString()].targetDefTactics;
		int defTid = 0;
		int.TryParse(def, out defTid);
		if (!PlayerData.dataConfig.Tactics.ContainsKey(defTid.ToString()))
			defTid = 0;
		int counter = defTid == 0 ? 0 : PointOf(other, def);
		TacticalFlash flash = new TacticalFlash();
		flash.tidL = isMine ? t.tid : (counter > 0 ? defTid : 0);
		flash.tidR = isMine ? (counter > 0 ? defTid : 0) : t.tid;
		if (counter == 0)
		{
			flash.type = 3;
			flash.isSelf = isMine;
		}
		else if (counter == t.point)
			flash.type = 2;
		else
		{
			flash.type = 1;
			// The side with more points wins the duel.
			flash.isSelf = isMine ? t.point > counter : counter > t.point;
		}
		tacticalFlashs.Add(flash);
		return counter == 0;
	}

	/// <summary>
	/// An Action of one of the side's tactics, or of any tactic when it has none.
	/// </summary>
	static ActionConf PickAction(List<Tactical> tactics)
	{
		var all = PlayerData.dataConfig.Action.Values.Where(a => PlayerData.dataConfig.Tactics.ContainsKey(a.tacticsId)).ToList();
		var own = all.Where(a => tactics.Any(t => t.tid.ToString() == a.tacticsId)).ToList();
		var from = own.Count > 0 ? own : all;
		if (from.Count == 0)
			return null;
		return from[UnityEngine.Random.Range(0, from.Count)];
	}

	/// <summary>
	/// Both sides' players for a fragment: every player of each team, those with an AIConf row
	/// first (the first attacker starts with the ball), placed and scripted by their rows.
	/// </summary>
	void BuildPlayers(FragmentData f, out List<FightPlayers> att, out List<FightPlayers> def)
	{
		UseTeam attTeam = f.isSelf ? myTeam : rivalTeam;
		UseTeam defTeam = f.isSelf ? rivalTeam : myTeam;
		string attPre = f.isSelf ? "A" : "B", defPre = f.isSelf ? "B" : "A";
		Dictionary<string, FightPlayers> attFp = MakePlayers(attTeam, defTeam, attPre, true);
		Dictionary<string, FightPlayers> defFp = MakePlayers(defTeam, attTeam, defPre, false);
		List<string> attOrder = new List<string>(), defOrder = new List<string>();

		List<AIConf> rows = null;
		string actionKey = f.aTid.ToString();
		if (PlayerData.dataConfig.Action.ContainsKey(actionKey))
		{
			string ai = PlayerData.dataConfig.Action[actionKey].AI;
			if (ai != null && PlayerData.dataConfig.ActionPlayer.ContainsKey(ai))
				rows = PlayerData.dataConfig.ActionPlayer[ai];
		}
		if (rows != null)
			foreach (AIConf row in rows)
			{
				bool isAtt = !IsDefRow(row.attDef);
				UseTeam team = isAtt ? attTeam : defTeam;
				string key = Resolve(row.players, team);
				if (key == null)
					continue;
				FightPlayers p = (isAtt ? attFp : defFp)[key];
				List<string> order = isAtt ? attOrder : defOrder;
				if (!order.Contains(key))
					order.Add(key);
				Vector3 init;
				if (TryVector(row.initPosition, out init))
					p.initV = new Vector3Double(init.x, 0, init.z);
				for (int k = 0; k < 20; k++)
				{
					string cell = (string)typeof(AIConf).GetField("AI" + k).GetValue(row);
					foreach (AIData d in ParseCell(cell, k, isAtt ? attTeam : defTeam, isAtt ? defTeam : attTeam, isAtt ? attPre : defPre, isAtt ? defPre : attPre))
					{
						while (p.ais.Count <= k)
							p.ais.Add(new List<AIData>());
						p.ais[k].Add(d);
					}
				}
			}
		if (!attFp.Values.Any(p => p.ais.Count > 0))
			DefaultScript(attFp, defFp, attPre, defPre, attOrder, defOrder);

		att = Ordered(attFp, attOrder);
		def = Ordered(defFp, defOrder);
		// The passer of the last ball-player is his assist.
		f.playersProcess = attOrder.Select(k => attPre + k).ToList();
		if (attOrder.Count >= 2)
			attFp[attOrder[attOrder.Count - 1]].isAssist = true;
		if (TurnRound(f.isSelf))
			foreach (FightPlayers p in att.Concat(def))
			{
				p.initV = new Vector3Double(-p.initV.x, 0, -p.initV.z);
				foreach (var round in p.ais)
					foreach (AIData d in round)
						d.position = new Vector3Double(-d.position.x, d.position.y, -d.position.z);
			}
	}

	static bool IsDefRow(string attDef)
	{
		if (attDef == null)
			return false;
		string s = attDef.Trim().ToLower();
		return s == "def" || s == "d" || s == "2" || s == "防守";
	}

	/// <summary>
	/// The attack of Team1 goes towards BGoal: the scripts are turned round for the side whose goal
	/// lies towards -x.
	/// </summary>
	static bool TurnRound(bool isSelf)
	{
		GameObject bGoal = GameObject.Find("BGoal");
		float sign = bGoal != null && bGoal.transform.position.x < 0 ? -1 : 1;
		if (!isSelf)
			sign = -sign;
		return sign < 0;
	}

	Dictionary<string, FightPlayers> MakePlayers(UseTeam team, UseTeam other, string pre, bool isAtt)
	{
		Dictionary<string, FightPlayers> d = new Dictionary<string, FightPlayers>();
		int i = 0;
		foreach (var item in team.players)
		{
			FightPlayers p = new FightPlayers();
			p.ais = new List<List<AIData>>();
			p.players = item.Value;
			p.position = pre + item.Key;
			p.myTeam = team;
			p.rivalTeam = other;
			p.fC = this;
			Vector3 v = DefaultPlace(item.Key, i++);
			// The defenders keep their own goal behind them, towards +x.
			p.initV = isAtt ? new Vector3Double(v.x, 0, v.z) : new Vector3Double(-v.x * 0.9 + 0.1, 0, -v.z);
			d[item.Key] = p;
		}
		return d;
	}

	/// <summary>
	/// Where a player stands without a row, from his position key (attack towards +x).
	/// </summary>
	static Vector3 DefaultPlace(string key, int i)
	{
		float x = 0.1f;
		if (key.Contains("GK"))
			x = -0.95f;
		else if (key.Contains("CB") || key.Contains("SB"))
			x = -0.5f;
		else if (key.Contains("DMF"))
			x = -0.25f;
		else if (key.Contains("MF"))
			x = 0.1f;
		else if (key.Contains("FW") || key.Contains("ST"))
			x = 0.4f;
		float z = key.StartsWith("L") ? 0.5f : (key.StartsWith("R") ? -0.5f : 0);
		if (key.Contains("SB") || key.Contains("SMF"))
			z *= 1.5f;
		if (z == 0 && !key.Contains("GK"))
			z = ((i % 3) - 1) * 0.15f;
		return new Vector3(x, 0, z);
	}

	static string Resolve(string keys, UseTeam team)
	{
		if (string.IsNullOrEmpty(keys))
			return null;
		foreach (string k in ExtString.Split(keys, ";"))
		{
			string key = k.Trim();
			if (key.Length > 1 && (key[0] == 'A' || key[0] == 'B') && !team.players.ContainsKey(key) && team.players.ContainsKey(key.Substring(1)))
				key = key.Substring(1);
			if (team.players.ContainsKey(key))
				return key;
		}
		return null;
	}

	static bool TryVector(string s, out Vector3 v)
	{
		v = Vector3.zero;
		if (string.IsNullOrEmpty(s))
			return false;
		string[] n = s.Split(',');
		float a, b, c;
		if (n.Length == 2 && float.TryParse(n[0], out a) && float.TryParse(n[1], out b))
		{
			v = new Vector3(a, 0, b);
			return true;
		}
		if (n.Length == 3 && float.TryParse(n[0], out a) && float.TryParse(n[1], out b) && float.TryParse(n[2], out c))
		{
			v = new Vector3(a, b, c);
			return true;
		}
		return false;
	}

	/// <summary>
	/// "aiTid[:target][@x,z]" steps joined by "|"; an AI missing from AILib is left out.
	/// </summary>
	List<AIData> ParseCell(string cell, int step, UseTeam own, UseTeam other, string ownPre, string otherPre)
	{
		List<AIData> list = new List<AIData>();
		if (string.IsNullOrEmpty(cell))
			return list;
		foreach (string raw in cell.Split('|'))
		{
			string s = raw.Trim();
			if (s == string.Empty)
				continue;
			Vector3 pos = Vector3.zero;
			int at = s.IndexOf('@');
			if (at >= 0)
			{
				TryVector(s.Substring(at + 1), out pos);
				s = s.Substring(0, at);
			}
			string target = string.Empty;
			int colon = s.IndexOf(':');
			if (colon >= 0)
			{
				string t = s.Substring(colon + 1).Trim();
				s = s.Substring(0, colon);
				string k = Resolve(t, own);
				if (k != null)
					target = ownPre + k;
				else if ((k = Resolve(t, other)) != null)
					target = otherPre + k;
			}
			string ai = s.Trim();
			if (!PlayerData.dataConfig.AILib.ContainsKey(ai))
				continue;
			AIData d = new AIData();
			d.ai = ai;
			d.target = target;
			d.step = step;
			d.position = new Vector3Double(pos.x, pos.y, pos.z);
			list.Add(d);
		}
		return list;
	}

	/// <summary>
	/// Without rows: the forward runs at goal and shoots, a defender goes to tackle him and the
	/// keeper waits for the shot (the AIs found in AILib by name).
	/// </summary>
	void DefaultScript(Dictionary<string, FightPlayers> attFp, Dictionary<string, FightPlayers> defFp, string attPre, string defPre, List<string> attOrder, List<string> defOrder)
	{
		string run = AiByName("带球移动"), shot = AiByName("普通射门"), tackle = AiByName("上前铲球"), save = AiByName("门将扑救");
		string fw = attFp.Keys.FirstOrDefault(k => k.Contains("FW") || k.Contains("ST")) ?? attFp.Keys.FirstOrDefault(k => !k.Contains("GK"));
		if (fw == null || run == null || shot == null)
			return;
		FightPlayers p = attFp[fw];
		p.initV = new Vector3Double(0.3, 0, 0);
		p.ais.Add(new List<AIData>() { NewAi(run, string.Empty, new Vector3(0.7f, 0, 0.1f), 0) });
		p.ais.Add(new List<AIData>() { NewAi(shot, string.Empty, Vector3.zero, 1) });
		attOrder.Insert(0, fw);
		string cb = defFp.Keys.FirstOrDefault(k => k.Contains("CB")) ?? defFp.Keys.FirstOrDefault(k => !k.Contains("GK"));
		if (cb != null && tackle != null)
		{
			defFp[cb].initV = new Vector3Double(0.75, 0, 0.05);
			defFp[cb].ais.Add(new List<AIData>() { NewAi(tackle, string.Empty, Vector3.zero, 0) });
			defOrder.Add(cb);
		}
		string gk = defFp.Keys.FirstOrDefault(k => k.Contains("GK"));
		if (gk != null && save != null)
		{
			defFp[gk].ais.Add(new List<AIData>() { NewAi(save, string.Empty, Vector3.zero, 0) });
			defOrder.Add(gk);
		}
	}

	static string AiByName(string aiName)
	{
		foreach (var item in PlayerData.dataConfig.AILib)
			if (item.Value.aiName == aiName)
				return item.Key;
		return null;
	}

	static AIData NewAi(string ai, string target, Vector3 pos, int step)
	{
		AIData d = new AIData();
		d.ai = ai;
		d.target = target;
		d.position = new Vector3Double(pos.x, pos.y, pos.z);
		d.step = step;
		return d;
	}

	static List<FightPlayers> Ordered(Dictionary<string, FightPlayers> d, List<string> first)
	{
		List<FightPlayers> list = first.Select(k => d[k]).ToList();
		list.AddRange(d.Where(p => !first.Contains(p.Key)).Select(p => p.Value));
		return list;
	}

	/// <summary>
	/// A replay's players: tied to this match, its teams and their Players.
	/// </summary>
	List<FightPlayers> FixPlayers(List<FightPlayers> list, bool mine)
	{
		foreach (FightPlayers p in list)
		{
			p.fC = this;
			bool a = p.position != null && p.position.StartsWith("A");
			p.myTeam = a ? myTeam : rivalTeam;
			p.rivalTeam = a ? rivalTeam : myTeam;
			string key = p.position == null ? string.Empty : p.position.Substring(1);
			if (p.myTeam.players.ContainsKey(key))
				p.players = p.myTeam.players[key];
			if (p.ais == null)
				p.ais = new List<List<AIData>>();
			p.curPos = 0;
		}
		return list;
	}

	/// <summary>
	/// Makes fragment n the current one.
	/// </summary>
	void SetFragment(int n)
	{
		curF = n;
		fpAtt = attByF[n];
		fpDef = defByF[n];
		foreach (FightPlayers p in fpAtt.Concat(fpDef))
			p.curPos = 0;
		ballEnergy = 100;
		autoRound = 0;
		autoSkillUsed = autoCardPlayed = false;
		AutoFragmentData a = AutoFragment;
		autoIsGoal = a != null && a.isGoal;
	}

	#endregion

	#region start and end

	/// <summary>
	/// The start button (or TimeView's countdown): the cards chosen go to the tray and the tactic
	/// duels play, then the first fragment.
	/// </summary>
	public void startFight(GameObject go)
	{
		if (!ready || started)
			return;
		started = true;
		if (_FightStartView != null)
		{
			NGUITools.SetActive(_FightStartView.gameObject, false);
			if (_FightStartView._TimeView != null)
				_FightStartView.TimeDisable();
			if (_FightStartView._SelectTacticalView != null)
				NGUITools.SetActive(_FightStartView._SelectTacticalView.gameObject, false);
		}
		List<int> cards = !autoFlag && _FightStartView != null ? _FightStartView.useCard : new List<int>();
		if (PC != null && PC.fightMainUI != null)
			PC.fightMainUI._TacticalSkill.LoadUseCard(cards);
		if (guideMatch)
			FightGuideAction.Show();
		if (_FightFragmentInfo != null)
			NGUITools.SetActive(_FightFragmentInfo.gameObject, true);
		else
			PC.InitData();
	}

	/// <summary>
	/// The replay's start: as startFight, without cards.
	/// </summary>
	public void startAutoFight(GameObject go)
	{
		startFight(go);
	}

	/// <summary>
	/// Called by PlayerController as a fragment ends: the goal goes to the scorer and the goal list;
	/// the score itself counts in endFight, once the goal has been shown.
	/// </summary>
	public void countGoal(bool isGoal)
	{
		FragmentData f = fragmentData[curF];
		UseTeam att = f.isSelf ? myTeam : rivalTeam;
		UseTeam def = f.isSelf ? rivalTeam : myTeam;
		if (!isGoal)
		{
			att.changeMorale(DataConfig.moraleShootFail);
			return;
		}
		att.changeMorale(DataConfig.moraleShootSuc);
		att.power += DataConfig.powerShootSuc;
		def.changeMorale(DataConfig.moraleSaveFail);
		def.power += DataConfig.powerSaveFail;
		if (autoFlag)
			return;
		Players scorer = Scorer(f);
		if (scorer != null)
			att.statisticsPlayers(scorer.id, "goalNum");
		goals.Add((scorer != null ? scorer.name : att.teamName) + "-" + (f.isSelf ? "my" : "rival") + "-" + f.time);
	}

	/// <summary>
	/// The last attacker who kicked the ball, else the last of the attack's ball players.
	/// </summary>
	Players Scorer(FragmentData f)
	{
		if (PC != null && PC.ballFly != null && PC.ballFly.goKickPerson != null)
		{
			Team team = f.isSelf ? PC.T1 : PC.T2;
			// Looked up among the players, as the kicker may be the Soccer root.
			PersonAi kicker = team == null ? null : team.arrPai.Values.FirstOrDefault(p => p != null && p.transform == PC.ballFly.goKickPerson);
			if (kicker != null && kicker.fp != null)
				return kicker.fp.players;
		}
		FightPlayers last = fpAtt.LastOrDefault(p => f.playersProcess.Contains(p.position)) ?? fpAtt.FirstOrDefault();
		return last != null ? last.players : null;
	}

	/// <summary>
	/// Called by PlayerController once a fragment's players are gone: counts the goal, wears the
	/// buffs down a round and starts the next fragment, or ends the match after the last.
	/// </summary>
	public void endFight(bool isGoal)
	{
		if (finished)
			return;
		FragmentData f = fragmentData[curF];
		AutoFragmentData a = AutoFragment;
		// A replay keeps the recorded goals.
		if (a != null)
			isGoal = a.isGoal;
		if (isGoal)
		{
			if (f.isSelf)
				myScore++;
			else
				rivalScore++;
		}
		WearBuffs(myTeam);
		WearBuffs(rivalTeam);
		RefreshMorale();

		if (curF + 1 >= fragmentData.Count)
		{
			finishMatch();
			return;
		}
		SetFragment(curF + 1);
		if (guideMatch)
			GuideAt();
		PC.InitData();
	}

	static void WearBuffs(UseTeam t)
	{
		Action<List<Buff>> wear = (list) =>
		{
			foreach (Buff b in list)
				if (b.keepRound > 0)
					b.keepRound--;
			list.RemoveAll(b => b.keepRound == 0);
		};
		wear(t.buffs);
		foreach (var p in t.players)
			wear(p.Value.buffs);
	}

	/// <summary>
	/// The guide's next talk (FightGuideAction.Show) as a fragment starts: once when the rival
	/// first leads (he is strong), once when we first lead.
	/// </summary>
	void GuideAt()
	{
		if (!guideBehind && rivalScore > myScore)
		{
			guideBehind = true;
			FightGuideAction.Show();
		}
		else if (!guideLead && myScore > rivalScore)
		{
			guideLead = true;
			FightGuideAction.Show();
		}
	}

	/// <summary>
	/// The end: the guide's match goes on to its last talk (and so to Login); a replay shows its
	/// report; a played match sends fightResult with the score and both teams, then shows the win
	/// or the defeat screen.
	/// </summary>
	void finishMatch()
	{
		finished = true;
		Time.timeScale = 1;
		if (guideMatch)
		{
			FightGuideAction.Show();
			return;
		}
		if (autoFlag)
		{
			if (_FightResultView != null)
				NGUITools.SetActive(_FightResultView.gameObject, true);
			return;
		}
		PlayerData.isFightFail = myScore < rivalScore;
		FightResultReq req = new FightResultReq();
		req.name = "fightResult";
		req.score = Tools.encrypt_1(myScore + ":" + rivalScore);
		req.battleId = PlayerData.fightResp.battleId;
		req.fragmentId = fragmentData.Count;
		req.myPlayers = PlayersOf(myTeam);
		req.rivalPlayers = PlayersOf(rivalTeam);
		req.mySkillNum = myTeam.skillReleaseNum;
		List<object> reqs = new List<object>();
		reqs.Add(req);
		NetWorkBase.NetWorkFunc.Req(reqs, delegate(Response data)
		{
			if (!PlayerData.isAC)
			{
				Dialog.Show("数据传输不正确，需要马上重新登录避免数据损坏！", "确定", string.Empty, delegate(bool value) { Tools.quitEsc(); });
				return;
			}
			if (myScore > rivalScore || PlayerData.tempData.module == 6)
			{
				NGUITools.SetActive(_FightResultView.gameObject, true);
				if (PlayerData.roleGrowthResp != null && _RoleAE != null)
					NGUITools.SetActive(_RoleAE.gameObject, true);
			}
			else
				NGUITools.SetActive(_FightResultView._FightEndView._FightFailResult.gameObject, true);
		}, false, true);
	}

	static List<PlayersData> PlayersOf(UseTeam t)
	{
		List<PlayersData> list = new List<PlayersData>();
		foreach (var item in t.players)
		{
			PlayersData p = new PlayersData();
			Tools.CopyData<PlayersData, Players>(p, item.Value);
			list.Add(p);
		}
		return list;
	}

	#endregion

	#region skills

	/// <summary>
	/// A skill or a tactic card of fp's side: it costs the side power (the skill's power x 10),
	/// moves morale and power (addMinusType/addMinusNum on the own side, changeType/changeNum on the
	/// rival) and lays its buff on the own side, or with ids (the players a skill hit) on them.
	/// </summary>
	public void startSkill(string skillId, FightPlayers fp, List<string> ids = null)
	{
		if (skillId == null || !PlayerData.dataConfig.Skill.ContainsKey(skillId))
			return;
		SkillConf skill = PlayerData.dataConfig.Skill[skillId];
		UseTeam own = fp != null && fp.myTeam != null ? fp.myTeam : myTeam;
		UseTeam other = own == myTeam ? rivalTeam : myTeam;
		int cost;
		if (int.TryParse(skill.power, out cost))
			own.power = Math.Max(0, own.power - cost * 10);
		own.skillReleaseNum++;
		Change(own, skill.addMinusType, skill.addMinusNum);
		Change(other, skill.changeType, skill.changeNum);
		if (!string.IsNullOrEmpty(skill.buff) && PlayerData.dataConfig.Buffer.ContainsKey(skill.buff))
		{
			if (ids != null)
				other.skillHandle(skill.buff, ids.Where(id => other.players.Values.Any(p => p.id == id)).ToList());
			else if (skill.addBuffObj == "rival" || skill.addBuffObj == "enemy")
				other.skillHandle(skill.buff);
			else
				own.skillHandle(skill.buff);
		}
		if (fragmentData.Count > curF)
			fragmentData[curF].isSkill = true;
		RefreshMorale();
		if (PC != null && PC.fightMainUI != null)
		{
			PC.fightMainUI.ShowBuff();
			PC.fightMainUI.SetPower(myTeam.power, rivalTeam.power);
		}
	}

	static void Change(UseTeam t, string type, string num)
	{
		int n;
		if (string.IsNullOrEmpty(type) || !int.TryParse(num, out n))
			return;
		if (type == "morale")
			t.changeMorale(n);
		else if (type == "power")
			t.power = Math.Max(0, t.power + n);
	}

	/// <summary>
	/// The skill a side can use now, or string.Empty: one of its players' skills (the focused
	/// player's first) that fits the moment (an attack skill while the side attacks, a defence
	/// skill while it defends; a tackle skill only against a carrier) and that its power pays for.
	/// A replay uses autoFightSkill instead.
	/// </summary>
	public string isSkillSelf(bool isSelf = true)
	{
		if (autoFlag || !ready || myTeam == null || fragmentData.Count <= curF || PC == null)
			return string.Empty;
		UseTeam team = isSelf ? myTeam : rivalTeam;
		bool attacking = fragmentData[curF].isSelf == isSelf;
		List<Players> order = new List<Players>();
		if (PC.focus != null)
		{
			PersonAi pai = isSelf ? PC.focus.T1 : PC.focus.T2;
			if (pai != null && pai.fp != null)
				order.Add(pai.fp.players);
		}
		order.AddRange(team.players.Values);
		foreach (Players p in order)
		{
			if (string.IsNullOrEmpty(p.skills))
				continue;
			foreach (string s in ExtString.Split(p.skills, ";"))
			{
				string tid = s.Trim();
				if (tid == string.Empty || !PlayerData.dataConfig.Skill.ContainsKey(tid))
					continue;
				if (Fits(PlayerData.dataConfig.Skill[tid], attacking) && team.isSkill(tid))
					return tid;
			}
		}
		return string.Empty;
	}

	bool Fits(SkillConf skill, bool attacking)
	{
		string trigger = skill.trigger == null ? string.Empty : skill.trigger.Trim().ToLower();
		if (skill.res == "shandianchanqiu" && (PC.ballFly == null || PC.ballFly.transform.parent == null || PC.ballFly.transform.parent == PC.ballFly.soccerRoot))
			return false;
		if (trigger == "att" || trigger == "attack" || trigger == "进攻")
			return attacking;
		if (trigger == "def" || trigger == "defend" || trigger == "防守")
			return !attacking;
		if (attackRes.Contains(skill.res))
			return attacking;
		if (defendRes.Contains(skill.res))
			return !attacking;
		return true;
	}

	/// <summary>
	/// A replay's skill for this fragment, once, from its skillProcessIndex round on.
	/// </summary>
	public AutoFightSkill autoFightSkill()
	{
		AutoFragmentData a = AutoFragment;
		if (a == null || autoSkillUsed || a.skillId <= 0 || autoRound < a.skillProcessIndex)
			return null;
		if (!PlayerData.dataConfig.Skill.ContainsKey(a.skillId.ToString()))
			return null;
		autoSkillUsed = true;
		AutoFightSkill s = new AutoFightSkill();
		s.type = "skill";
		s.id = a.skillId.ToString();
		s.isMy = a.isSkillMy;
		return s;
	}

	/// <summary>
	/// Each round of a replay: morale and power as recorded, and the recorded tactic card at its
	/// round.
	/// </summary>
	public void autoFightRefresh()
	{
		AutoFragmentData a = AutoFragment;
		int round = autoRound++;
		if (a == null)
			return;
		if (a.myMoraleList != null && round < a.myMoraleList.Count)
			myTeam.morale = a.myMoraleList[round];
		if (a.rivalMoraleList != null && round < a.rivalMoraleList.Count)
			rivalTeam.morale = a.rivalMoraleList[round];
		if (a.myPowerList != null && round < a.myPowerList.Count)
			myTeam.power = a.myPowerList[round];
		if (a.rivalPowerList != null && round < a.rivalPowerList.Count)
			rivalTeam.power = a.rivalPowerList[round];
		RefreshMorale();
		// The guide's next talk as our skill falls due, before the round's steps would play it.
		if (guideMatch && a.skillId > 0 && a.isSkillMy && autoRound == a.skillProcessIndex)
			FightGuideAction.Show();
		if (!autoCardPlayed && a.cardId > 0 && round >= a.cardProcessIndex && PlayerData.dataConfig.Items.ContainsKey(a.cardId.ToString()))
		{
			autoCardPlayed = true;
			ItemConf card = PlayerData.dataConfig.Items[a.cardId.ToString()];
			List<FightPlayers> side = (a.isCardMy == fragmentData[curF].isSelf) ? fpAtt : fpDef;
			startSkill(card.effect, side.FirstOrDefault());
			if (PC != null && PC.fightMainUI != null)
				PC.fightMainUI._FightBuffUI.ShowBuffName(card.name, !a.isCardMy);
		}
		if (PC != null && PC.fightMainUI != null)
		{
			PC.fightMainUI.SetPower(myTeam.power, rivalTeam.power);
			PC.fightMainUI.MoraleRefresh();
		}
	}

	#endregion
}

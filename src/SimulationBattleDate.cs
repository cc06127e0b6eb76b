/*
 * Builds a canned BattleData without server input: two identical teams, eight goal strings, ten
 * fragments with a random side flag and success-rate strings of "87".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SimulationBattleDate {
		public SimulationBattleDate(){}
		public static BattleData getBattleData(){
				BattleData battleData = new BattleData();
				AutoUseTeam myTeam = new AutoUseTeam();
				myTeam.fightPoint = 1000;
				myTeam.formationName = "4-4-2-B";
				myTeam.id = "1";
				myTeam.level=11;
				myTeam.shirtLogo ="manchen";
				myTeam.teamLogo = 1;
				myTeam.teamName="皇马";
				myTeam.players = new Dictionary<string, Players>();
				// One Players object with two buffs, tid 1 and 2, is created once and reused for
				// every slot.
				Players player = new Players();
				player.id = "1";
				player.tid = 1;
				player.name = "1";
				player.level = 1;
				player.star = 1;
				player.ability = 1;
				player.energy = 80;
				Buff buff = new Buff();
				buff.tid = 1;
				Buff buff1 = new Buff();
				buff1.tid = 2;
				List<Buff> buffs= new List<Buff>();
				buffs.Add(buff);
				buffs.Add(buff1);
				player.buffs = buffs;

				// The same instance fills all eleven position keys here and again in the rival
				// team, so changing one slot's player changes every slot on both teams;
				// Dictionary.Add throws on a repeated key, so each position key must be unique.
				myTeam.players.Add("RCB",player);
				myTeam.players.Add("RSB",player);
				myTeam.players.Add("FW",player);
				myTeam.players.Add("ST",player);
				myTeam.players.Add("LDMF",player);
				myTeam.players.Add("GK",player);
				myTeam.players.Add("LSB",player);
				myTeam.players.Add("LCB",player);
				myTeam.players.Add("LAMF",player);
				myTeam.players.Add("RDMF",player);
				myTeam.players.Add("RAMF",player);

				// The rival team repeats every value of myTeam, including the same id, name and
				// logo.
				AutoUseTeam rivalTeam = new AutoUseTeam();
				rivalTeam.fightPoint = 1000;
				rivalTeam.formationName = "4-4-2-B";
				rivalTeam.id = "1";
				rivalTeam.level=11;
				rivalTeam.shirtLogo ="manchen";
				rivalTeam.teamLogo = 1;
				rivalTeam.teamName="皇马";
				// Each team gets its own dictionary, though both hold the shared player.
				rivalTeam.players = new Dictionary<string, Players>();
				rivalTeam.players.Add("RCB",player);
				rivalTeam.players.Add("RSB",player);
				rivalTeam.players.Add("FW",player);
				rivalTeam.players.Add("ST",player);
				rivalTeam.players.Add("LDMF",player);
				rivalTeam.players.Add("GK",player);
				rivalTeam.players.Add("LSB",player);
				rivalTeam.players.Add("LCB",player);
				rivalTeam.players.Add("LAMF",player);
				rivalTeam.players.Add("RDMF",player);
				rivalTeam.players.Add("RAMF",player);

				battleData.myTeam = myTeam;
				battleData.rivalTeam = rivalTeam;

				// Goals alternate sides, "my" at 10, 30, 50 and 70 and "rival" at 20, 40, 60 and
				// 80, four per side.
				List<string> goals = new List<string>();
				goals.Add("阿强-my-10");
				goals.Add("阿强-rival-20");
				goals.Add("阿强-my-30");
				goals.Add("阿强-rival-40");
				goals.Add("阿强-my-50");
				goals.Add("阿强-rival-60");
				goals.Add("阿强-my-70");
				goals.Add("阿强-rival-80");
				battleData.goals = goals;
				battleData.autoFragmentData = new List<AutoFragmentData>();
				// Ten fragments, each with tid 1, aTid 3, time 10, isDef false, an empty TacticsId
				// and empty process lists.
				for(int i=0;i<10;i++){
						AutoFragmentData auto = new AutoFragmentData();
						auto.tid = 1;
						// Random.value lies between 0 and 1, so isSelf is true about half the time
						// and differs between calls.
						auto.isSelf = UnityEngine.Random.value > 0.5;
						auto.aTid = 3;
						auto.AIProcess = new List<AIData>();
						AIData aIData = new AIData();
						aIData.ai = "P3";
						aIData.step = 1;
						aIData.position = new Vector3Double(0,0,0);
						auto.playersProcess = new List<string>();
						auto.idProcess = new List<int>();
						auto.isDef = false;
						auto.time = 10;
						auto.TacticsId = string.Empty;
						battleData.autoFragmentData.Add(auto);
 				}
				// All six success-rate strings are "87" for both sides.
				battleData.myPassSucPev = "87";
				battleData.myShootSucPev = "87";
				battleData.myThroughSucPev = "87";

				battleData.rivalPassSucPev = "87";
				battleData.rivalShootSucPev = "87";
				battleData.rivalThroughSucPev = "87";
				return battleData;
		}
}

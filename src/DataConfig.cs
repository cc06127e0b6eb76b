/*
 * Holds the game's configuration: constant power and morale values for each action outcome and
 * three box prices, then per-instance string-keyed tables of row objects and a few fixed
 * client-side arrays. The row classes are plain field holders whose values are all strings, so any
 * number or flag in them arrives as text that readers must parse. A new DataConfig has every table
 * empty; nothing in this code fills them.
 */
using UnityEngine;
using System.Collections.Generic;

			public class DataConfig{	
				/// <summary>
				/// Power constants come in Suc/Fail pairs per action; for pass, through and shoot
				/// they are 2 and 3, so the failure value is one more than the success value.
				/// </summary>
				public const int powerPassSuc =2;
				public const int powerPassFail =3;
					
				public const int powerThroughSuc =2;
				public const int powerThroughFail =3;
					
				public const int powerShootSuc =2;
				public const int powerShootFail =3;
					
				/// <summary>
				/// The goalkeeper pairs reverse that order: GKAttack and Save are 3 on success and
				/// 2 on failure.
				/// </summary>
				public const int powerGKAttackSuc =3;
				public const int powerGKAttackFail =2;
					
				public const int powerSaveSuc =3;
				public const int powerSaveFail =2;
					
				/// <summary>
				/// Shovel and steals are 5 on success and 0 on failure, the only zero entries among
				/// the power constants.
				/// </summary>
				public const int powerShovelSuc =5;
				public const int powerShovelFail =0;
					
				public const int powerStealsSuc =5;
				public const int powerStealsFail =0;
					
				/// <summary>
				/// Morale constants are positive on success and negative on failure; every failure
				/// value is -1 except the two goalkeeper pairs.
				/// </summary>
				public const int moralePassSuc =1;
				public const int moralePassFail =-1;
					
				public const int moraleThroughSuc =2;
				public const int moraleThroughFail =-1;
					
				/// <summary>
				/// Shoot, GKAttack and Save share the largest morale success value, 5, while pass
				/// has the smallest at 1.
				/// </summary>
				public const int moraleShootSuc =5;
				public const int moraleShootFail =-1;
					
				/// <summary>
				/// GKAttack and Save failures are -4, four times the -1 of the other actions.
				/// </summary>
				public const int moraleGKAttackSuc =5;
				public const int moraleGKAttackFail =-4;
					
				public const int moraleSaveSuc =5;
				public const int moraleSaveFail =-4;
					
				public const int moraleShovelSuc =2;
				public const int moraleShovelFail =-1;
					
				public const int moraleStealsSuc =2;
				public const int moraleStealsFail =-1;
					
				/// <summary>
				/// Three box price tiers; the third, 980, is 20 less than ten times the second.
				/// </summary>
				public const int openBoxMoney1 = 10;
				public const int openBoxMoney2 = 100;
				public const int openBoxMoney3 = 980;
		
				//服务端配置
				public Dictionary<string,TacticsConf> Tactics = new Dictionary<string,TacticsConf>();
				/// <summary>
				/// Each table is an instance field created empty, so lookups on a fresh DataConfig
				/// find nothing until entries are added.
				/// </summary>
				public Dictionary<string,ActionConf> Action = new Dictionary<string,ActionConf>();
				/// <summary>
				/// ActionPlayer maps each key to a list of AIConf rows rather than to
				/// ActionPlayerConf, so one key can hold several rows.
				/// </summary>
				public Dictionary<string,List<AIConf>> ActionPlayer = new Dictionary<string,List<AIConf>>();
				public Dictionary<string,AILibConf> AILib = new Dictionary<string,AILibConf>();
				public Dictionary<string,FormationConf> Formation = new Dictionary<string,FormationConf>();
				public Dictionary<string,BufferConf> Buffer = new Dictionary<string,BufferConf>();
				public Dictionary<string,SkillConf> Skill = new Dictionary<string,SkillConf>();
				public Dictionary<string,PlayerConf> Players = new Dictionary<string,PlayerConf>();
				/// <summary>
				/// Roles reuses PlayerConf, the same row type as Players, but in a separate table.
				/// </summary>
				public Dictionary<string,PlayerConf> Roles = new Dictionary<string,PlayerConf>();
				public Dictionary<string,ItemConf> Items = new Dictionary<string,ItemConf>();
				public Dictionary<string,EquipmentSetConf> EquipmentSets = new Dictionary<string,EquipmentSetConf>();
				public Dictionary<string,EquipmentUpgradeConf> EquipmentUpgrades = new Dictionary<string,EquipmentUpgradeConf>();
				public Dictionary<string,LevelsConf> Levels = new Dictionary<string,LevelsConf>();
				public Dictionary<string,TeamConf> Teams = new Dictionary<string,TeamConf>();
				public Dictionary<string,EquipConf> Equips = new Dictionary<string,EquipConf>();
				/// <summary>
				/// Exp and PlayerExp both hold ExpConf rows, kept in separate tables.
				/// </summary>
				public Dictionary<string,ExpConf> Exp = new Dictionary<string,ExpConf>();
				public Dictionary<string,ExpConf> PlayerExp = new Dictionary<string,ExpConf>();
				/// <summary>
				/// This field has the same name as its value type.
				/// </summary>
				public Dictionary<string,PlayerAbilityConf> PlayerAbilityConf = new Dictionary<string,PlayerAbilityConf>();
				public Dictionary<string,TaskConf> Task = new Dictionary<string,TaskConf>();
				public Dictionary<string,RewardConf> Reward = new Dictionary<string,RewardConf>();
				public Dictionary<string,ShopConf> Shop = new Dictionary<string,ShopConf>();
				public Dictionary<string,SignRewardConf> SignReward = new Dictionary<string,SignRewardConf>();
				public Dictionary<string,VipConf> Vip = new Dictionary<string,VipConf>();
				public Dictionary<string,ExChangeConf> ExChange = new Dictionary<string,ExChangeConf>();
				public Dictionary<string,ContactConf> Contact = new Dictionary<string, ContactConf>();
				public Dictionary<string,CombatBalanceConf> CombatBalance = new Dictionary<string, CombatBalanceConf>();
				public Dictionary<string,TIPSConf> tIPSConf = new Dictionary<string, TIPSConf>();
				public Dictionary<string,SevenDaysConf> SevenDays = new Dictionary<string, SevenDaysConf>();
					
				//前端配置	
				public BattleData guideBattle;
				/// <summary>
				/// These arrays are built per instance with fixed contents: eight head names here,
				/// then twelve hair names and eight skin colour names.
				/// </summary>
				public string[] headArray = new string[] {"head0001","head0009","head0003","head0004","head0005","head0006","head0007","head0008"};
				public string[] hairArray = new string[] {"duanfa","changfa","guangtou","baozhatou","a","b","c","d","e","f","g","i"};
				public string[] skinColorArray = new string[] {"skin0001_1","skin0002_2","skin0003_3","skin0006_4","skin0013_1","skin0014_2","skin0021_3","skin0022_4"};
				/// <summary>
				/// Seven position labels, each an abbreviation followed by a Chinese name in
				/// parentheses, so code needing only the abbreviation must cut at the parenthesis.
				/// </summary>
				public string[] positionArray = new string[] {"FW(前锋)","SMF(边中场)","AMF(前腰)","DMF(后腰)","CB(中后卫)","SB(边后卫)","GK(守门员)"};
				/// <summary>
				/// Eight garment resource names; "manchen" is also the shirtLogo given to both
				/// teams in the simulated battle data.
				/// </summary>
				public string[] sportsGarmentArray = new string[] {"RealMadrid","Bayern","Dortmund","Liverpool","Chelsea","ACmilan","basa","manchen"};
				/// <summary>
				/// Nine ascending numbers from 100 to 150000 stored as strings, so a caller must
				/// parse them before comparing; string order would put "1500" before "250".
				/// </summary>
				public string[] soulArray = new string[] {"100","250","600","1500","3750","10000","25000","60000","150000"};
			}
		
		
			#region 战斗配置表
			/// <summary>
			/// Tactics row; as in every row class here, each field is a string that starts null.
			/// </summary>
			public class TacticsConf
			{
				public string tid;//表格id
				public string childTypeInfo;
				public string mainType;
				public string childType;
				public string require;
				public string levelLimit;
				public string targetDefTactics;
				public string alldefend;
				public string allattack;
				public string res;
			}
			/// <summary>
			/// Action row; besides its own id and name it carries tactics id, name, level and type,
			/// plus AI and extraAI strings.
			/// </summary>
			public class ActionConf
			{
				public string tid;//表格id
				public string actionType;
				public string name;
				public string tacticsId;
				public string tacticsName;
				public string tacticsLevel;
				public string AI;
				public string numberLimit;
				public string tacticsType;
				public string extraAI;
			}
			
			/// <summary>
			/// Row type with group, position and AI fields plus extra variants of each; the
			/// ActionPlayer table above stores AIConf lists, not this type.
			/// </summary>
			public class ActionPlayerConf
			{
				public string tid;//表格id
				public string group;
				public string initPosition;
				public string AI;
				public string aiName;
				public string extraRules;
				public string extraGroup;
				public string extraInitPosition;
				public string extraAi;
				public string follow;
			}
			
			
			/// <summary>
			/// AI row with twenty numbered slots, AI0 to AI19, held as separate fields rather than
			/// an array, so code reading them by index has to map each number to its field.
			/// </summary>
			public class AIConf
			{
				public string tid;//表格id
				public string attDef;
				public string extraRules;
				public string players;
				public string initPosition;
				public string initAI;
				public string AI0;
				public string AI1;
				public string AI2;
				public string AI3;
				public string AI4;
				public string AI5;
				public string AI6;
				public string AI7;
				public string AI8;
				public string AI9;
				public string AI10;
				public string AI11;
				public string AI12;
				public string AI13;
				public string AI14;
				public string AI15;
				public string AI16;
				public string AI17;
				public string AI18;
				public string AI19;
			}
			
			/// <summary>
			/// AI library row holding aiName with target, pass type and ability strings.
			/// </summary>
			public class AILibConf
			{
				public string tid;//表格id
				public string aiName;
				public string moveTarget;
				public string playerTarget;
				public string passType;
				public string addAbility;
				public string minusStrength;
			}
			
			/// <summary>
			/// Formation row; its shoot, pass, through, defen and save fields also appear by the
			/// same names in BufferConf, PlayerConf, ContactConf and CombatBalanceConf.
			/// </summary>
			public class FormationConf
			{
				public string tid;//表格id
				public string name;
				public string top;
				public string mid;
				public string after;
				public string keeper;
				public string openLevel;
				public string effect;
				public string matchNum;
				public string require;
				public string levelLimit;
				public string info;
				public string shoot;
				public string pass;
				public string through;
				public string defen;
				public string save;
			}
			
			#endregion
		
		
		
			#region Buffer配置表 Skill配置表
			/// <summary>
			/// Buff row with flat stat fields, six ...Rate fields and keepRound, all strings.
			/// </summary>
			public class BufferConf
			{
				public string tid;//表格id
				public string name;
				public string type;
				public string keepRound;
				public string strength;
				public string energy;
				public string shoot;
				public string pass;
				public string through;
				public string defen;
				public string save;
				public string morale;
				public string throughRate;
				public string passRate;
				public string shootRate;
				public string stealsRate;
				public string shovelRate;
				public string saveRate;
				public string assets;
				public string res;
				/// <summary>
				/// The only field in these row classes with an initial value; every other field
				/// starts null.
				/// </summary>
				public string quality = "0"; //品质(来自物品的buff才有,决定icon和名字颜色)
			}
			
			/// <summary>
			/// Skill row; buff is a string field, so any link from a skill to BufferConf entries is
			/// carried as text.
			/// </summary>
			public class SkillConf
			{
				public string tid;//表格id
				public string name;
				public string type;
				public string addMinusType;
				public string addMinusNum;
				public string changeType;
				public string changeNum;
				public string buff;
				public string addBuffObj;
				public string power;
				public string trigger;
				public string res;
				public string statistics;
				public string info;
				public string pause;
			}
			#endregion
			
			#region PlayerConf配置表
			/// <summary>
			/// Player row type used by both the Players and Roles tables; appearance, stats, skills
			/// and price all live here as strings.
			/// </summary>
			public class PlayerConf
			{
				public string tid;//表格id
				public string head;
				public string hair;
				public string skin;
				public string skinColor;
				public string name;
				public string quality;
				public string exp;
				public string level;
				public string star;
				public string strength;
				public string shoot;
				public string through;
				public string pass;
				public string defen;
				public string save;
				public string explosive;
				public string position;
				public string character;
				public string skills;
				public string price;
				public string resID;
				public string source;
				public string isPokedex;
				public string contact;
			}



			#endregion
		
			#region ContactConf配置表
			/// <summary>
			/// Contact row; its stat fields and six ...Rate fields match BufferConf's by name,
			/// while it has no energy or keepRound field.
			/// </summary>
			public class ContactConf
			{
				public string tid;//表格id
				public string name;
				public string groups;
				public string info;
				public string limit;
				public string type;
				
				
				public string strength;
				public string shoot;
				public string pass;
				public string through;
				public string defen;
				public string save;
				
				public string morale;
				public string throughRate;
				public string passRate;
				public string shootRate;
				public string stealsRate;
				public string shovelRate;
				public string saveRate;
				public string res;
			}
        	#endregion
			
			#region 道具配置表
			/// <summary>
			/// Three-field row shared by the Exp and PlayerExp tables.
			/// </summary>
			public class ExpConf {
				public string tid;
				public string exp;
				public string money;
			}
			
			/// <summary>
			/// Item row; name, type, quality, price, info and resID share their names with
			/// EquipConf fields.
			/// </summary>
			public class ItemConf
			{
				public string tid;//表格id
				public string name;
				public string type;
				public string effect;
				public string equipEffect;
				public string bigType;
				public string quality;
				public string price;
				public string info;
				public string resID;
				public string canSell;
				public string order;
				public string overlay;
			}
			
			/// <summary>
			/// Equipment row; compared with ItemConf it has no effect, bigType, canSell, order or
			/// overlay fields and adds equipmentSet.
			/// </summary>
			public class EquipConf
			{
				public string tid;//表格id
				public string name;
				public string type;
				public string quality;
				public string price;
				public string info;
				public string resID;
				public string equipmentSet;
			}
			
			/// <summary>
			/// Equipment set row with three separate fields, set2, set3 and set4, rather than a
			/// list.
			/// </summary>
			public class EquipmentSetConf
			{
				public string tid;//表格id
				public string name;
				public string equipment;
				public string set2;
				public string set3;
				public string set4;
			}
			
			/// <summary>
			/// Upgrade row; money, needItem and the two counts sit beside two percentage strings.
			/// </summary>
			public class EquipmentUpgradeConf
			{
				public string tid;// 表格id
				public string money;
				public string needItem;
				public string count;
				public string soldcount;
				public string attribPrecent; //属性增加百分比
				public string rareAttribPrecent; //完美属性增加百分比
			}

			#endregion
		
			#region 关卡表(心愿任务表)
			
			/// <summary>
			/// Level row; teamID and players, like every field, are strings that readers must parse
			/// or look up themselves.
			/// </summary>
			public class LevelsConf
			{
				public string tid;//表格id
				public string mapID; //地图ID
				public string mapName; //地图名称
				public string levelID; //关卡ID
				public string levelName; //关卡标题
				public string levelType; //关卡类型
				public string replaceID; //替代关卡ID
				public string teamID; //对手ID
				public string character; //英雄人物特征
				public string weights; //人物特征权重
				public string pow; //体力消耗
				public string cards; //推荐卡牌
				public string rules; //规则
				public string consume; //道具消耗
				public string raids; //扫荡
				public string challenge; //可挑战
				public string players; //关卡联赛对手
				public string reward; //奖励
				public string summary; //描述
			}
			#endregion
		
			#region 队伍信息配置表
			/// <summary>
			/// Team row; level, exp and the two level fields are strings, not numbers, like all
			/// fields in these row classes.
			/// </summary>
			public class TeamConf{
				public string tid;//表格id
				public string name;// 队伍名
				public string level;// 等级
				public string exp;//经验
				public string formation;// 队伍阵型
				public string formationLevel;// 阵型等级
				public string tatics;// 队伍战术
				public string taticsLevel;// 战术等级
				public string playConf;// 球员ID
				public string shirtLogo;// 球衣
				public string teamLogo;// 队徽
			}
			#endregion
		
			#region 转生配置表
			/// <summary>
			/// Player ability row; levelLimit, starSpend, levelSpend and addExp all arrive as
			/// strings.
			/// </summary>
			public class PlayerAbilityConf
			{
				public string tid;//表格id
				public string levelLimit;
				public string exp;   					//转生前所需技术经验
				public string starSpend;
				public string levelSpend;
				public string addExp;
			}
			#endregion
		
			#region 任务表
			/// <summary>
			/// Task row; orderid is a string, so sorting tasks by it as text would put "10" before
			/// "9".
			/// </summary>
			public class TaskConf
			{
				public string tid;//表格id
				public string classid;                     //类型
				public string orderid;        //顺序
				public string name;        //标题
				public string summary;        //任务说明
				public string taskType;        //任务类型
				public string condition;        //任务条件
				public string count;        //任务条件
				public string openCondition;        //任务开放
				public string duration;        //有效时限
				public string rewardid;        //奖励
				public string resId;        //图标
			}
			#endregion
		
			#region 奖励表
			/// <summary>
			/// Reward row; item, equip and star rewards each come with their own probability field,
			/// iProb, eProb and sProb.
			/// </summary>
			public class RewardConf
			{
				public string tid;//表格ID
				public string source;			//来源
				public string rid;				//随机表id
				public string weights;			//权值
				public string star;				//星级上限
				public string exp;				//经验
				public string money;			//游戏币
				public string itemId;			//道具
				public string count;			//道具数量
				public string iProb;			//出现概率
				public string equip;			//装备
				public string eId;				//装备类型
				public string eProb;			//出现概率
				public string starId;			//球员
				public string starCount;		//数量
				public string sProb;			//出现概率
				public string rmb;				//钻石
				public string energy;			//体力
			}
			#endregion
		
			#region 商店表 VIP表
			/// <summary>
			/// Shop row with both money and rmb price fields and two limits, allMax and singleMax.
			/// </summary>
			public class ShopConf
			{
				public string tid;//表格id
				public string sid;
				public string name;//名称
				public string type;//类型
				public string count;//数量
				public string tag;//标签
				public string mark;//标记
				public string money;
				public string rmb;
				public string allMax;
				public string singleMax;
				public string info;
			}
			
			/// <summary>
			/// SignReward row holding singNum and two reward id fields, rewardID and rewardID2.
			/// </summary>
			public class SignRewardConf
			{
				public string tid;
				public string singNum;
				public string rewardID;
				public string rewardID2;
			}
			
			/// <summary>
			/// VIP row of string fields, from spend to moneyCount.
			/// </summary>
			public class VipConf
			{
				public string tid;//表格id
				public string spend;
				public string shop;
				public string rank;
				public string friend;
				public string bag;
				public string player;
				public string elite;
				public string summary;
				public string starcraft;
				public string energyCount;
				public string moneyCount;
			}
			#endregion
		
			#region 兑换表
				/// <summary>
				/// Exchange row with just an id and a cost string.
				/// </summary>
				public class ExChangeConf
				{
				public string tid;//表格id
				public string cost;
			}
			#endregion
		
			#region 组合基础配置表
				/// <summary>
				/// Row pairing two position fields, myPos and teamMatePos, with the five stat
				/// fields shared with FormationConf.
				/// </summary>
				public class CombatBalanceConf
				{
				public string tid;//表格id
				public string myPos;
				public string teamMatePos;
				public string shoot;
				public string through;
				public string pass;
				public string defen;
				public string save;
			}
			#endregion
			
			#region TIPS
				/// <summary>
				/// Tip row stored in the tIPSConf table; content is its only field besides tid.
				/// </summary>
				public class TIPSConf
				{
				public string tid;//表格id
				public string content;
			}
			#endregion
			
			#region 七天节日礼包表
				/// <summary>
				/// Seven-day row with a day field plus RewardConf's fixed reward fields, exp
				/// through energy, without that table's weights or probabilities.
				/// </summary>
				public class SevenDaysConf
				{
				public string tid;
				public string day;
				public string exp;
				public string money;
				public string itemId;
				public string count;
				public string equip;
				public string starId;
				public string rmb;
				public string energy;
			}
			#endregion

/*
 * A static grab-bag of helpers for a Unity/NGUI football game, covering window switching, hashing
 * and RSA encryption, substitute selection, stat and equipment arithmetic, reward display, colour
 * and time formatting, and logout reset. Most methods read or write the shared static PlayerData
 * and use its dataConfig tables to look up item, equip and player templates by template id.
 * PlayersChoose builds a fallback order of position codes from topChoose, midChoose and
 * afterChoose, then takes the first unused player it finds. UISwitch records a window in
 * _lastWindow so that UISwitchBack can later restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using ICSharpCode.SharpZipLib.GZip;

public static class Tools
{
		/// <summary>
		/// The window hidden by the last UISwitch or UISwitchBack; it stays null until UISwitch
		/// runs, so UISwitchBack needs a prior UISwitch.
		/// </summary>
		private static GameObject _lastWindow = null;

		/// <summary>
		/// Hides c, remembers it for UISwitchBack, and shows the child named n under the scene
		/// object named fatherName.
		/// </summary>
		public static void UISwitch (GameObject c, string n, string fatherName = "Main")
		{
				_lastWindow = c;
				c.SetActive (false);
				GameObject.Find (fatherName).transform.Find (n).gameObject.SetActive (true);
		}

		/// <summary>
		/// Reshows the remembered window and remembers c in its place, so calling it twice in a row
		/// swaps back and forth between the same two windows.
		/// </summary>
		public static void UISwitchBack (GameObject c)
		{
				_lastWindow.SetActive (true);
				_lastWindow = c;
				c.SetActive (false);
		}

		/// <summary>
		/// Unlike UISwitch this leaves _lastWindow untouched, so a later UISwitchBack returns to
		/// the window recorded before this call.
		/// </summary>
		public static void UISwitchExChange (GameObject c, string n)
		{
				c.SetActive (false);
				GameObject.Find ("Main").transform.FindChild (n).gameObject.SetActive (true);
		}
	
		/// <summary>
		/// Returns the MD5 digest of the UTF-8 bytes as 32 lowercase hex digits; the "x" format
		/// drops a leading zero (byte 0x0a gives "a"), so PadLeft restores it to "0a".
		/// </summary>
		public static string Encrypt (string strPwd)
		{
				MD5 md5 = new MD5CryptoServiceProvider ();
				byte[] pswBytes = System.Text.Encoding.UTF8.GetBytes (strPwd);
				byte[] cryPwdBytes = md5.ComputeHash (pswBytes);
				md5.Clear ();
				string cryPwd = string.Empty;
				for (int i = 0; i < cryPwdBytes.Length; i++) {
						cryPwd += cryPwdBytes [i].ToString ("x").PadLeft (2, '0');
				}
				return cryPwd;
		}
		//选替补
		private static List<string> _arrGoalSound = new List<string> (){ "sound_goal", "goal_2", "goal_3", "goal_4" };

		/// <summary>
		/// Marks the first free player found at pos or along a fallback chain as used and returns a
		/// clone of it. The group containing pos (forwards, midfielders, backs) is tried first, and
		/// isAtt orders the other two groups. For example, "ST" with isAtt true and tT "左边路" yields
		/// RFW, LFW, FW, RST, LST, ST, then LSMF…RDMF, then LSB, RSB, LCB, RCB, CB. An unknown pos
		/// leaves the list empty, so only pos itself is tried. A tT outside the listed tactic names
		/// adds no midfield or back codes.
		/// </summary>
		public static Players PlayersChoose (string pos, Dictionary<string, Players> players, bool isAtt, string tT, bool minusEnergy = false)
		{
				int poolId = 0;
				
				List<string> chooseList = new List<string> ();
				switch (pos) {
				case "RFW":
				case "LFW":
				case "FW":
				case "RST":
				case "LST":
				case "ST":
						poolId = 1;
						break;
						
				case "RAMF":
				case "LAMF":
				case "AMF":
				case "RSMF":
				case "LSMF":
				case "RDMF":
				case "LDMF":
				case "DMF":
						poolId = 2;
						break;
						
				case "RSB":
				case "LSB":
				case "RCB":
				case "LCB":
				case "CB":
						poolId = 3;
						break;
				}
				if (poolId == 1) {
						topChoose (chooseList);
						if (isAtt) {
								midChoose (chooseList, tT, isAtt);
								afterChoose (chooseList, tT);
						} else {
								afterChoose (chooseList, tT);
								midChoose (chooseList, tT, isAtt);
						}
				} else if (poolId == 2) {
						midChoose (chooseList, tT, isAtt);
						if (isAtt) {
								topChoose (chooseList);
								afterChoose (chooseList, tT);
						} else {
								afterChoose (chooseList, tT);
								topChoose (chooseList);
						}						
				} else if (poolId == 3) {
						afterChoose (chooseList, tT);
						if (isAtt) {
								topChoose (chooseList);
								midChoose (chooseList, tT, isAtt);
						} else {
								midChoose (chooseList, tT, isAtt);
								topChoose (chooseList);
						}						
				}
				int num = 0;
				while (true) {
						// Same test as a key lookup: true when the dictionary holds an entry for
						// the current pos.
						var r = players.Where (n => {
								return n.Key == pos;
						});
						if (r.Any () && !players [pos].use) {
								// The flag is set on the shared dictionary entry, so later calls
								// skip this player, while the caller gets a clone.
								players [pos].use = true;
								return players [pos].Clone ();
						} else {
								if (num >= chooseList.Count) {
										break;
								}
								pos = chooseList [num];
								num++;
						}
				}
				// Returned when pos and every fallback code are missing or already used.
				return new Players ();
		}

		private static void topChoose (List<string> l)
		{
				l.Add ("RFW");
				l.Add ("LFW");
				l.Add ("FW");
				l.Add ("RST");
				l.Add ("LST");
				l.Add ("ST");
		}

		private static void midChoose (List<string> l, string tT, bool isAtt)
		{
				if (isAtt) {
						if (tT == "左边路") {
								l.Add ("LSMF");
								l.Add ("RSMF");
								l.Add ("LAMF");
								l.Add ("AMF");
								l.Add ("RAMF");
								l.Add ("LDMF");
								l.Add ("DMF");
								l.Add ("RDMF");
						} else if (tT == "右边路") {
								l.Add ("RSMF");
								l.Add ("LSMF");
								l.Add ("RAMF");
								l.Add ("AMF");
								l.Add ("LAMF");
								l.Add ("RDMF");
								l.Add ("DMF");
								l.Add ("LDMF");
						} else if (tT == "中路" || tT == "防守反击" || tT == "定位球战术") {
								l.Add ("AMF");
								l.Add ("RAMF");
								l.Add ("LAMF");
								l.Add ("RSMF");
								l.Add ("LSMF");
								l.Add ("DMF");
								l.Add ("RDMF");
								l.Add ("LDMF");
						} 
				} else {
						if (tT == "左边路") {
								l.Add ("LSMF");
								l.Add ("RSMF");
								l.Add ("LDMF");
								l.Add ("RDMF");
								l.Add ("DMF");
								l.Add ("LAMF");
								l.Add ("AMF");
								l.Add ("RAMF");
						} else if (tT == "右边路") {
								l.Add ("RSMF");
								l.Add ("LSMF");
								l.Add ("RDMF");
								l.Add ("LDMF");
								l.Add ("DMF");
								l.Add ("RAMF");
								l.Add ("AMF");
								l.Add ("LAMF");
						} else if (tT == "中路" || tT == "防守反击" || tT == "定位球战术") {
								l.Add ("DMF");
								l.Add ("RDMF");
								l.Add ("LDMF");
								l.Add ("RSMF");
								l.Add ("LSMF");
								l.Add ("AMF");
								l.Add ("RAMF");
								l.Add ("LAMF");
						} 
				}
		}

		private static void afterChoose (List<string> l, string tT)
		{
				if (tT == "左边路") {
						l.Add ("LSB");
						l.Add ("RSB");
						l.Add ("LCB");
						l.Add ("RCB");
						l.Add ("CB");
				} else if (tT == "右边路") {
						l.Add ("RSB");
						l.Add ("LSB");
						l.Add ("RCB");
						l.Add ("LCB");
						l.Add ("CB");
				} else if (tT == "中路" || tT == "防守反击" || tT == "定位球战术") {
						l.Add ("CB");
						l.Add ("LCB");
						l.Add ("RCB");
						l.Add ("LSB");
						l.Add ("RSB");
				} 
		}

		/// <summary>
		/// num is either a flat bonus such as "10", which gives v + 10, or a multiplier ending in
		/// "f" such as "1.5f", which gives Math.Round(1.5 * 40) = 60 for v = 40.
		/// </summary>
		public static int countPreAndValue (int v, string num)
		{
				if (num.IndexOf ("f") == -1) {
						v += int.Parse (num);
				} else {
						num = num.Replace ("f", string.Empty);
						v = (int)Math.Round (float.Parse (num) * v);
				}
				return v;
		}

		/// <summary>
		/// Adds the four equipment slots' stats to the player's base stats. With isModify the
		/// passed player itself is changed and returned. Otherwise the public fields are copied
		/// into a new Players first, so the caller's object keeps its base values.
		/// </summary>
		public static Players countEquipPlayer (Players player, bool isModify = false)
		{
				Players countP = new Players ();
				if (isModify) {
						countP = player;
				} else {
						CopyData (countP, player);
				}
				countP.strength += countP.huwan.strength + countP.qiushan.strength + countP.qiuxie.strength + countP.hutui.strength;
				countP.shoot += countP.huwan.shoot + countP.qiushan.shoot + countP.qiuxie.shoot + countP.hutui.shoot;
				countP.through += countP.huwan.through + countP.qiushan.through + countP.qiuxie.through + countP.hutui.through;
				countP.pass += countP.huwan.pass + countP.qiushan.pass + countP.qiuxie.pass + countP.hutui.pass;
				countP.defen += countP.huwan.defen + countP.qiushan.defen + countP.qiuxie.defen + countP.hutui.defen;
				countP.save += countP.huwan.save + countP.qiushan.save + countP.qiuxie.save + countP.hutui.save;
				return countP;
		}

		/// <summary>
		/// Random.Range with ints excludes the upper bound, so every index 0..Count-1 can be
		/// picked; the list must be non-empty.
		/// </summary>
		public static T randomArray<T> (List<T> a)
		{
				return a [UnityEngine.Random.Range (0, a.Count)];
		}

		/// <summary>
		/// RSA-encrypts s with PKCS#1 padding under the public key from the fight response and
		/// returns Base64. The key string holds the modulus and exponent as decimal numbers
		/// separated by ':'. It also stores that key in PlayerData.fightKey as a side effect.
		/// ProcessBlock handles one block, so the UTF-8 bytes must fit within the modulus size
		/// minus the padding overhead.
		/// </summary>
		public static string encrypt_1 (string s)
		{
				PlayerData.fightKey = PlayerData.fightResp.key;
				string[] keys = PlayerData.fightKey.Split (':');
				BigInteger n1 = new BigInteger (keys [0]);
				BigInteger e = new BigInteger (keys [1]);
				
				RsaKeyParameters pub1 = new RsaKeyParameters (false, n1, e);
				IAsymmetricBlockCipher cipher1 = new Pkcs1Encoding (new RsaEngine ());
				cipher1.Init (true, pub1);
				
				string originalMessage = s;
				byte[] source = System.Text.Encoding.GetEncoding ("utf-8").GetBytes (originalMessage);
				byte[] enBytes = cipher1.ProcessBlock (source, 0, source.Length);
				string encryptedString = Convert.ToBase64String (enBytes);
				return encryptedString;
		}

		public static void Write (string text, string name)
		{
		}

		/// <summary>
		/// Fills reward slots under go named name followed by a running index (name0, name1, …) in
		/// a fixed order: exp, money, rmb, items, equips, players, then player cards. Each shown
		/// entry takes the next slot, so go must have at least that many children. Items of type
		/// "经验卡" show only a "card" sprite with no label, and player rewards go through CardShow
		/// after being copied into a PlayerConf.
		/// </summary>
		public static void showReward (Reward reward, string name, GameObject go)
		{
				int num = 0;
				if (reward.exp > 0) {
						var it = go.transform.FindChild (name + num).gameObject;
						var item = it.transform.FindChild ("item").gameObject;	
						NGUITools.SetActive (item, true);
						UISprite icon = item.gameObject.GetComponent<UISprite> ();
						UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
						icon.spriteName = "1002";
						label.text = "经验 ×" + reward.exp;
						num ++;
				}
				if (reward.money > 0) {
						var it = go.transform.FindChild (name + num).gameObject;
						var item = it.transform.FindChild ("item").gameObject;	
						NGUITools.SetActive (item, true);
						UISprite icon = item.gameObject.GetComponent<UISprite> ();
						UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
						icon.spriteName = "1001";
						label.text = "金钱 ×" + reward.money;
						num ++;
				}
				if (reward.rmb > 0) {
						var it = go.transform.FindChild (name + num).gameObject;
						var item = it.transform.FindChild ("item").gameObject;	
						NGUITools.SetActive (item, true);
						UISprite icon = item.gameObject.GetComponent<UISprite> ();
						UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
						icon.spriteName = "1003";
						label.text = "宝石 ×" + reward.rmb;
						num ++;
				}
				if (reward.items != null) {
						foreach (Item i in reward.items) {
								var it = go.transform.FindChild (name + num).gameObject;
								var data = PlayerData.dataConfig.Items [i.tid.ToString ()];
								if (data.type == "经验卡") {
										var card = it.transform.FindChild ("card").gameObject;
										NGUITools.SetActive (card, true);
										UISprite icon = card.gameObject.GetComponent<UISprite> ();
										icon.spriteName = data.resID;
								} else {
										var item = it.transform.FindChild ("item").gameObject;	
										NGUITools.SetActive (item, true);
										UISprite icon = item.gameObject.GetComponent<UISprite> ();
										UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
										icon.spriteName = data.resID;								
										label.text = data.name + " ×" + i.num;
								}
								num ++;
						}
				}
				if (reward.equips != null) {
						foreach (Equip i in reward.equips) {
								var it = go.transform.FindChild (name + num).gameObject;
								var item = it.transform.FindChild ("item").gameObject;	
								NGUITools.SetActive (item, true);
								UISprite icon = item.gameObject.GetComponent<UISprite> ();
								var data = PlayerData.dataConfig.Equips [i.tid.ToString ()];
								UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
								icon.spriteName = data.resID;
								label.text = data.name;
								num ++;
						}
				}
				if (reward.players != null) {
						foreach (Players i in reward.players) {
								var it = go.transform.FindChild (name + num).gameObject;
								var player = it.transform.FindChild ("player").gameObject;
								NGUITools.SetActive (player, true);
								CardShow cs = player.GetComponent<CardShow> ();
								cs.Init (CopyData (new PlayerConf (), i));
								num ++;
						}
				}
				if (reward.playerCards != null) {
						foreach (CardPlayer i in reward.playerCards) {
								var it = go.transform.FindChild (name + num).gameObject;
								var item = it.transform.FindChild ("item").gameObject;	
								NGUITools.SetActive (item, true);
								UISprite icon = item.gameObject.GetComponent<UISprite> ();
								var data = PlayerData.dataConfig.Players [i.tid.ToString ()];
								UILabel label = item.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
								icon.spriteName = data.resID;
								label.text = data.name + " ×" + i.num;
								num ++;
						}
				}
		}

		/// <summary>
		/// Copies every public field of t2 onto the field of t with the same name and returns t for
		/// chaining. Fields only on one side are ignored, and null source values leave the target
		/// unchanged. Int, double, bool and string targets are converted through ToString and
		/// Parse, so a string "5" can fill an int field. Fields of any other type are assigned
		/// as-is and must already be compatible. Properties are not copied.
		/// </summary>
		public static T CopyData<T, T2> (T t, T2 t2)
		{
				//以t为准
				var dictPlayer = t2.GetType ().GetFields ().ToDictionary (d => d.Name);
				foreach (var field in t.GetType().GetFields()) {
						//判断名字是否相同
						if (dictPlayer.ContainsKey (field.Name)) {
								object value = dictPlayer [field.Name].GetValue (t2);
								if (value == null) {
										continue;
								}
								//对值处理
								if (field.FieldType == Type.GetType ("System.Int32")) {
										value = int.Parse (value.ToString ()); 
								} else if (field.FieldType == Type.GetType ("System.Double")) {
										value = double.Parse (value.ToString ()); 
								} else if (field.FieldType == Type.GetType ("System.Boolean")) {
										value = bool.Parse (value.ToString ()); 
								} else if (field.FieldType == Type.GetType ("System.String")) {
										value = value.ToString (); 
								}
								field.SetValue (t, value);
						}
				}
				return t;
		}
		//按钮效果
		public static void ButtonEnable (GameObject go, bool v)
		{
				// Turning off the collider stops the button from receiving input; the
				// zero-duration tween sets its tint immediately.
				go.collider.enabled = v;
				TweenColor.Begin (go, 0, v == true ? Color.white : Color.gray);
		}
		//星星颜色
		public static Color StarColor (int star)
		{
				// Bands of two stars each: below 2 white, 2–3 green, 4–5 blue, 6–7 purple, 8–9
				// gold, and 10 or more white again.
				if (star < 2) {
						return Color.white;
				} else if (star < 4) {
						return new Color (0.016f, 0.793f, 0.234f); //绿色
				} else if (star < 6) {
						return new Color (0.016f, 0.593f, 1f); //蓝色
				} else if (star < 8) {
						return new Color (0.777f, 0.016f, 1f); //紫色
				} else if (star < 10) {
						return new Color (1f, 0.937f, 0f); //金色
				} else {
						return Color.white;
				}
		}
		//lable颜色
		public static string QColor (int q, int type = 0)
		{
				// Returns an NGUI inline colour tag for quality q; type 1 picks a lighter shade
				// for qualities 2 to 4 only.
				if (q <= 1) {
						return "[ffffff]";
				} else if (q <= 2) {// 绿色
						if (type == 1) { 
								return "[36ff82]";
						}
						return "[04cb3c]";
				} else if (q <= 3) {// 蓝色
						if (type == 1) { 
								return "[40d0ff]";
						}
						return "[0498ff]";
				} else if (q <= 4) {// 紫色
						if (type == 1) { 
								return "[e279f9]";
						}
						return "[c704ff]";
				} else if (q <= 5) {// 金色
						return "[fff005]";
				} else if (q <= 6) {// 橙色
						return "[f89800]";
				} else {// 白色
						return "[ffffff]";
				}
		}
		//位置对应图标
		public static string getIcon (string pos)
		{
				string icon = string.Empty;
				// Order matters: "RST" contains "ST" and maps to "13" before the back checks run,
				// while "RSB" matches only "SB" and gets "11". Codes matching nothing get "14".
				if (pos.IndexOf ("FW") != -1 || pos.IndexOf ("ST") != -1) {
						icon = "13";
				} else if (pos.IndexOf ("SMF") != -1 || pos.IndexOf ("AMF") != -1 || pos.IndexOf ("DMF") != -1) {
						icon = "12";
				} else if (pos.IndexOf ("CB") != -1 || pos.IndexOf ("SB") != -1) {
						icon = "11";
				} else {
						icon = "14";
				}
				return icon;
		}
		//时间显示转换
		public static string getTime (int t)
		{
				string str = string.Empty;
				int m = 0;
				int s = 0;
				// Formats seconds as mm:ss with minutes uncapped; for example 125 gives "02:05",
				// 45 gives "00:45", and 3700 gives "61:40".
				if (t >= 60) {
						m = Mathf.FloorToInt (t / 60);
						if (m < 10) {
								str = "0" + m;
						} else {
								str = string.Empty + m;
						}
				} else {
						str = "00";
				}
				s = t % 60;
				if (s < 10) {
						str += ":0" + s;
				} else {
						str += ":" + s;
				}
				return str;
		}
		//超时退出
		public static void timeOut (bool b)
		{
				quitEsc ();
		}
		//被挤下线退出
		public static void otherLogin (bool b)
		{
				// Logs out of the Android SDK before the common reset, unlike timeOut.
				AndroidSDK.Logout ();
				quitEsc ();
		}
		//退出重置状态
		public static void quitEsc ()
		{
				// Replaces the cached role, map, sign-in and task data with empty objects so that
				// the next login starts clean. The statements after LoadLevel still run within
				// this call.
				PlayerData.roleInfo = new RoleInfoResp ();
				PlayerData.maps = new Dictionary<string, LevelData> ();
				PlayerData.signResp = new SignResp ();
				PlayerData.taskResp = new TaskResp ();
				GameMapView._mapIndex = 0;
				HomeCtor.openPage = string.Empty;
				Application.LoadLevel ("Login");	
				//第一引导在主页退出
				if (PlayerData.getGuideResp.step == 1) {
						PlayerData.getGuideResp.step = 0;
				}
				// Points later requests back at the master server address.
				CommParameter.ServerIP = CommParameter.ServerMasterIP;
		}
		//规则解析
		public static string getRuleTxt (List<string> rules)
		{
				// Joins the text for rule codes "1" to "7" with commas, so ["1","5"] gives
				// "敌方体力不减,本场比赛不允许使用必杀". Null gives "无" and an empty list gives "". An unknown code
				// adds no text but still gets its separating comma.
				string str = string.Empty;
				if (rules != null) {
						for (int i =0; i < rules.Count; i++) {
								switch (rules [i]) {
								case "1":
										str += "敌方体力不减";
										break;
								case "2":
										str += "本方体力不减";
										break;
								case "3":
										str += "敌方球队阵容为镜像模式";
										break;
								case "4":
										str += "敌方本场比赛0进球";
										break;
								case "5":
										str += "本场比赛不允许使用必杀";
										break;
								case "6":
										str += "本场比赛不允许使用卡牌";
										break;
								case "7":
										str += "本场比赛需要使用3次必杀";
										break;
								}
								if (i < rules.Count - 1) {
										str += ",";
								}
						}
				} else {
						str = "无";
				}
				return str;
		}
		//体力检测
		public static int energyBuff (Players p, bool flag = false)
		{
				// Higher strength widens the energy bands. With strength 40 the limits are 80 and
				// 70, so energy 85 returns 1, 75 returns 2, and 60 returns 3. With flag set,
				// levels 2 and 3 also scale the player through PlayerData.countPlayer by 0.85 and
				// 0.5.
				int result = 1;
				double p1 = 100 - p.strength * 0.5;
				double p2 = 100 - p.strength * 0.75;
				if (p.energy > p1) {
						result = 1;
				} else if (p.energy <= p1 && p.energy >= p2) {
						result = 2;
						if (flag) {
								PlayerData.countPlayer (p, 0.85f);
						}
				} else if (p.energy < p2) {
						result = 3;
						if (flag) {
								PlayerData.countPlayer (p, 0.5f);
						}
				}
				return result;
		}

		/// <summary>
		/// Depth-first, pre-order walk: act runs on a transform before any of its children.
		/// </summary>
		public static void TransformErgodic (this Transform transform, Action<Transform> act)
		{
				act (transform);
				foreach (Transform item in transform) {
						TransformErgodic (item, act);
				}
		}

		/// <summary>
		/// Concatenates every ASCII digit wherever it appears, so "a1b2" gives 12. The string needs
		/// at least one digit, and the result must fit in an int.
		/// </summary>
		public static int getStrNum (string str)
		{
				int num = 0;
				string n = null;
				foreach (char c in str) {
						if (c >= 48 && c <= 57) {
								n += c;
						}
				}
				num = int.Parse (n);
				return num;
		}

		/// <summary>
		/// Reparents go under root, then resets its local scale and position so it sits at root's
		/// origin at unit scale. Returns go for chaining.
		/// </summary>
		public static GameObject Binding (this GameObject go, GameObject root)
		{
				go.transform.parent = root.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				return go;
		}

		public static string GetGoalSound ()
		{
				return _arrGoalSound [UnityEngine.Random.Range (0, _arrGoalSound.Count)];	
		}

		/// <summary>
		/// Whole days and up show days, hours and minutes only, so 90061 gives 1天1小时1分钟. Under an
		/// hour 125 gives 2分钟5秒, and otherwise 3725 gives 1小时2分钟5秒.
		/// </summary>
		public static string getTimeChinese (int time)
		{
				if (time >= 86400) {
						int d = Mathf.FloorToInt (time / 86400);
						int h = Mathf.FloorToInt (time % 86400 / 3600);
						int m = Mathf.FloorToInt (time % 3600 / 60);
						int s = Mathf.FloorToInt (time % 60);
						return d + "天" + h + "小时" + m + "分钟";
				} else if (time < 3600) {
						int m = Mathf.FloorToInt (time / 60);
						int s = Mathf.FloorToInt (time % 60);
						return m + "分钟" + s + "秒";
				} else {
						int h = Mathf.FloorToInt (time / 3600);
						int m = Mathf.FloorToInt (time % 3600 / 60);
						int s = Mathf.FloorToInt (time % 60);
						return h + "小时" + m + "分钟" + s + "秒";
				}
		}

		/// <summary>
		/// Quality is compared as the string "5". The gold-card effect runs only when at least one
		/// such player was rewarded, and it receives just those players.
		/// </summary>
		public static void goldCardAE (Reward reward)
		{
				if (reward.players != null) {
						List<Players> p = new List<Players> ();
						foreach (Players i in reward.players) {
								if (i.quality == "5") {
										p.Add (i);
								}
						}
				
						if (p.Count > 0) {
								GoldCardAE.players = p;
								Toast.ShowGoldCard ();
						}
				}

		}

		/// <summary>
		/// True when at least two of the four equipped slots belong to the same set as e. Empty
		/// slots (tid 0) are skipped, e itself counts only if it sits in one of those slots, and an
		/// equip with an empty set name always returns false.
		/// </summary>
		public static bool isSuitEquipEffect (Players p, Equip e)
		{
				bool b = false;
				int sameCount = 0;
				string suitName = PlayerData.dataConfig.Equips [e.tid.ToString ()].equipmentSet;
				if (suitName != string.Empty) {
						if (p.huwan.tid != 0 && PlayerData.dataConfig.Equips [p.huwan.tid.ToString ()].equipmentSet == suitName) {
								sameCount ++;
						}
						if (p.hutui.tid != 0 && PlayerData.dataConfig.Equips [p.hutui.tid.ToString ()].equipmentSet == suitName) {
								sameCount ++;
						}
						if (p.qiushan.tid != 0 && PlayerData.dataConfig.Equips [p.qiushan.tid.ToString ()].equipmentSet == suitName) {
								sameCount ++;
						}
						if (p.qiuxie.tid != 0 && PlayerData.dataConfig.Equips [p.qiuxie.tid.ToString ()].equipmentSet == suitName) {
								sameCount ++;
						}
				}
				if (sameCount >= 2) {
						b = true;
				}
				return b;
		}
}

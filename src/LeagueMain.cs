/*
 * Shows the league main page: a round title, the player's win, draw and loss counts, points and
 * rank, today's remaining matches, the next opponent's card and one row per league fixture. Every
 * enable rebuilds all of it from PlayerData.leagueDataResp and PlayerData.leagueNextRoundResp and
 * rebinds the buttons. Button handlers send requests through NetWorkBase.NetWorkFunc.Req and act
 * in the response callback: they load the Fight scene, open the sibling Score view after setting
 * its type, or open the help dialog. The back button hides the League root and switches to
 * MainHall.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueMain : MonoBehaviour {
	
	/// <summary>
	/// UIGrid is the parent of the fixture rows, and _ItemModel is the template cloned once per
	/// entry in leagueData.
	/// </summary>
	public Transform UIGrid;
	public GameObject _ItemModel;
	
	private GameObject goPa;
	private GameObject back;
	
	private UILabel roundTxt;
	private UILabel infoTxt;
	private UILabel remainTxt;
	
	private UILabel fpTxt;
	private UILabel nameTxt;
	private UILabel lvTxt;
	private UILabel rankTxt;
	private UILabel scoreTxt;
	
	private UISprite logo;
	
	private GameObject nextBtn;
	private GameObject rankBtn;
	private GameObject oldRankBtn;
	private GameObject helpBtn;
	
	private UIScrollView ScrollView;
	private UIScrollBar ScrollBar;
	private GameObject scoreView;
	
	private GameObject infoTip;
	private GameObject nextRound;
	
	void Awake() {
		ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
		ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
		
		// goPa is the League root that backHandle hides, and scoreView is its "Score" child, which
		// the rank buttons activate.
		goPa = GameObject.Find("Main").transform.FindChild("League").gameObject;
		back = GameObject.Find("back");
		
		roundTxt = transform.FindChild("dynamic/mid/roundTxt").GetComponent<UILabel>();
		infoTxt = transform.FindChild("dynamic/mid/infoTxt").GetComponent<UILabel>();
		remainTxt = transform.FindChild("dynamic/mid/remainTxt").GetComponent<UILabel>();
		
		fpTxt = transform.FindChild("dynamic/nextRound/fpTxt").GetComponent<UILabel>();
		nameTxt = transform.FindChild("dynamic/nextRound/nameTxt").GetComponent<UILabel>();
		lvTxt = transform.FindChild("dynamic/nextRound/lvTxt").GetComponent<UILabel>();
		rankTxt = transform.FindChild("dynamic/nextRound/rankTxt").GetComponent<UILabel>();
		scoreTxt = transform.FindChild("dynamic/nextRound/scoreTxt").GetComponent<UILabel>();
		nextBtn = transform.FindChild("dynamic/nextRound/nextBtn").gameObject;
		logo = transform.FindChild("dynamic/nextRound/logo").GetComponent<UISprite>();
		
		infoTip = transform.FindChild("dynamic/infoTip").gameObject;
		nextRound = transform.FindChild("dynamic/nextRound").gameObject;
		
		rankBtn = transform.FindChild("dynamic/btn/rankBtn").gameObject;
		oldRankBtn = transform.FindChild("dynamic/btn/oldRankBtn").gameObject;
		helpBtn = transform.FindChild("dynamic/btn/helpBtn").gameObject;
		scoreView = GameObject.Find("Main").transform.FindChild("League").FindChild("Score").gameObject;
	}
	
	void OnEnable() {
		
		// LeagueScore binds the same "back" object to its own handler, and assigning onClick
		// replaces the earlier delegate, so this page rebinds it on every enable.
		UIEventListener.Get(back).onClick = backHandle;
		
		roundTxt.text = "第"+PlayerData.leagueDataResp.roundNum+"届"+PlayerData.leagueDataResp.getLevelTxt(PlayerData.leagueDataResp.leagueLevel)+"联赛";
		
		// getRecord codes are 1 for wins, 3 for draws and 2 for losses, which is why the calls run
		// in the order 1, 3, 2.
		infoTxt.text = "[ff0000]胜[-] " +getRecord(1)+
						" [009fff]平[-] "+getRecord(3)+
						" [F08080]负[-] " +getRecord(2)+
			"   [40a070]比赛积分[-] "+PlayerData.leagueDataResp.score+
			"[1aa0d0] 比赛排名[-] "+PlayerData.leagueDataResp.ranking;
		
		remainTxt.text = "今日剩余场次 [ff0000]"+PlayerData.leagueDataResp.remainingNum;
		
		// With no matches left, only the info tip is shown and the next-round card, with its
		// button binding, is skipped.
		if(PlayerData.leagueDataResp.remainingNum <= 0) {
			NGUITools.SetActive(infoTip,true);
			NGUITools.SetActive(nextRound,false);
		}else{
			NGUITools.SetActive(infoTip,false);
			NGUITools.SetActive(nextRound,true);
			
			logo.spriteName = PlayerData.leagueNextRoundResp.teamLogo+"";
			fpTxt.text = "战斗力 "+PlayerData.leagueNextRoundResp.fightPoint;
			nameTxt.text = PlayerData.leagueNextRoundResp.teamName;
			lvTxt.text = "LV."+PlayerData.leagueNextRoundResp.level;
			rankTxt.text = "比赛排名 "+PlayerData.leagueNextRoundResp.ranking;
			scoreTxt.text = "比赛积分 "+PlayerData.leagueNextRoundResp.score;
			UIEventListener.Get(nextBtn).onClick = nextHandle;
		}
		UIEventListener.Get(rankBtn).onClick = rankHandle;
		UIEventListener.Get(oldRankBtn).onClick = oldRankHandle;
		UIEventListener.Get(helpBtn).onClick = helpHandle;
		
		// ExtString.clear runs on UIGrid before new rows are instantiated into it, so enabling the
		// page again rebuilds the list from the current data.
		ExtString.clear(UIGrid);
		List<LeagueData> leagueData = PlayerData.leagueDataResp.leagueData;
		int column = 0;
		int horX = -201;
		int verY = -393;
		int horY = 81;
		int index = 0;
		
		float scorllBarY = 19;
		foreach (LeagueData data in leagueData) {
			// Every row shares x = -393 and steps down 201 units per entry: index 0 sits at y 81,
			// index 1 at -120 and index 2 at -321.
			int tx = verY;
			int ty = horY+horX*index;
			
			GameObject go = Instantiate(_ItemModel) as GameObject;
			go.transform.parent = UIGrid;
			go.transform.localPosition = new Vector3(tx, ty, 0);
			go.transform.localScale = Vector3.one;
			go.name = "item"+index;
			
			UISprite hlogo = go.transform.FindChild("left/logoL").GetComponent<UISprite>();
			UISprite alogo = go.transform.FindChild("left/logoR").GetComponent<UISprite>();
			UILabel hname = go.transform.FindChild("left/logoL/name").GetComponent<UILabel>();
			UILabel aname = go.transform.FindChild("left/logoR/name").GetComponent<UILabel>();
			UILabel s = go.transform.FindChild("left/roundTxt").GetComponent<UILabel>();
			
			// The left half puts the player's team on the home side with homeScore, and the right
			// half swaps the teams and uses awayScore; getRecord reads the scores the same way.
			hlogo.spriteName = PlayerData.roleInfo.teamLogo+"";
			alogo.spriteName = data.teamLogo+"";
			hname.text = PlayerData.roleInfo.teamName;
			aname.text = data.teamName;
			
			// An empty score string marks a fixture that has not been played yet.
			s.text = data.homeScore == string.Empty ? "未赛" : data.homeScore;
			
			UISprite hlogo2 = go.transform.FindChild("right/logoL").GetComponent<UISprite>();
			UISprite alogo2 = go.transform.FindChild("right/logoR").GetComponent<UISprite>();
			UILabel hname2 = go.transform.FindChild("right/logoL/name").GetComponent<UILabel>();
			UILabel aname2 = go.transform.FindChild("right/logoR/name").GetComponent<UILabel>();
			UILabel s2 = go.transform.FindChild("right/roundTxt").GetComponent<UILabel>();
			
			hlogo2.spriteName = data.teamLogo+"";
			alogo2.spriteName = PlayerData.roleInfo.teamLogo+"";
			hname2.text = data.teamName;
			aname2.text = PlayerData.roleInfo.teamName;
			s2.text = data.awayScore == string.Empty ? "未赛" : data.awayScore;
			
			// 19 acts as a "not found yet" marker, so scorllBarY records the index of the first
			// fixture whose home leg is unplayed.
			if(data.homeScore == string.Empty && scorllBarY == 19) {
				scorllBarY = index;
			}
			
			index++;
		}
		
		// If the first unplayed fixture has index 5, the value is 0.0588 * 4 = 0.2352; if none is
		// found, the marker stays 19 and the value is 0.0588 * 18 = 1.0584.
		ScrollBar.value = 0.0588f*(scorllBarY-1);
	}
	
	void nextHandle(GameObject go) {
		// remainingNum is checked again at click time, because the counter is only lowered locally
		// after a successful fight response.
		if(PlayerData.leagueDataResp.remainingNum <= 0) {
			Toast.Show("此届联赛挑战场次已完!");
			return;
		}
		
		// The match number and module are stored in tempData first and then copied into the fight
		// request.
		PlayerData.tempData.matchNum = "11";
		PlayerData.tempData.module = 6;
		
		FightReq fightReq = new FightReq();
		fightReq.name = "fight";
		fightReq.matchNum = PlayerData.tempData.matchNum;
		fightReq.module = PlayerData.tempData.module;
		
		PlayerData.autoFlag = false;
		
		LeagueNextRoundRep leagueNextRoundReq = new LeagueNextRoundRep();
		leagueNextRoundReq.name = "leagueNextRound";
		
		// The fight request and the next-round request go out as one batch, and a single callback
		// handles both responses.
		List<object> reqs = new List<object>(){fightReq,leagueNextRoundReq};
		NetWorkBase.NetWorkFunc.Req(reqs,
			(Response data) => {
				// The local counter is lowered by one so the page agrees with the server before
				// the Fight scene loads.
				PlayerData.leagueDataResp.remainingNum--;
				HomeCtor.openPage = "League";
				Application.LoadLevel("Fight");
			}, false, true);
	}
	
	void rankHandle(GameObject go) {
		LeagueRankRep req = new LeagueRankRep();
		req.name = "leagueRank";
		req.type = 1;
		
		// LeagueScore.type is set before scoreView is activated, because its OnEnable reads type
		// when it builds the table and decides whether to overwrite the main page's ranking.
		System.Action<Response> f = delegate{
			
			LeagueScore s = scoreView.GetComponent<LeagueScore>();
			s.type = 1;
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(scoreView,true);
		};
		
		List<object> reqs = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
	}
	
	void oldRankHandle(GameObject go) {
		LeagueRankRep req = new LeagueRankRep();
		req.name = "leagueRank";
		req.type = 2;
		
		System.Action<Response> f = delegate{
			
			LeagueScore s = scoreView.GetComponent<LeagueScore>();
			s.type = 2;
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(scoreView,true);
		};
		
		List<object> reqs = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
	}
	
	void helpHandle(GameObject go) {
		GameObject goHelp = GameObject.Find("Main").transform.FindChild("League").FindChild("DialogHelp").gameObject;
		NGUITools.SetActive(goHelp,true);
	}
	
	/// <summary>
	/// type 1 counts wins, type 2 losses and type 3 draws, each scanning both legs of every fixture
	/// in leagueDataResp.leagueData.
	/// </summary>
	string getRecord(int type) {
		int sum = 0;
		
		if(type == 1) {
			foreach (LeagueData data in PlayerData.leagueDataResp.leagueData) {
				int h = 0;
				int a = 0;
				// A non-empty score is split on ":" into home and away goals, so "3:1" gives h = 3
				// and a = 1 and counts as a win for the player at home.
				if(data.homeScore != string.Empty) {
					string[] ss = ExtString.Split(data.homeScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h > a)
						sum++;
				}
				// In the away leg the opponent is listed first, so the player wins when h < a;
				// "0:2" counts as a win here.
				if(data.awayScore != string.Empty) {
					string[] ss = ExtString.Split(data.awayScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h < a)
						sum++;
				}
			}
		}else if(type == 2) {
			foreach (LeagueData data in PlayerData.leagueDataResp.leagueData) {
				int h = 0;
				int a = 0;
				
				if(data.homeScore != string.Empty) {
					string[] ss = ExtString.Split(data.homeScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h < a)
						sum++;
				}
				if(data.awayScore != string.Empty) {
					string[] ss = ExtString.Split(data.awayScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h > a)
						sum++;
				}
			}
		}else if(type == 3) {
			foreach (LeagueData data in PlayerData.leagueDataResp.leagueData) {
				int h = 0;
				int a = 0;
				if(data.homeScore != string.Empty) {
					string[] ss = ExtString.Split(data.homeScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h == a)
						sum++;
				}
				if(data.awayScore != string.Empty) {
					string[] ss = ExtString.Split(data.awayScore,":");
					h = int.Parse(ss[0]);
					a = int.Parse(ss[1]);
					if(h == a)
						sum++;
				}
			}
		}
		
		
		// A type other than 1, 2 or 3 leaves sum at 0 and returns "0".
		return sum.ToString();
	}

	/// <summary>
	/// The League root is hidden before switching to MainHall, and the league track is removed
	/// before the hall music starts looping.
	/// </summary>
	void backHandle(GameObject go) {
		NGUITools.SetActive(goPa,false);
		Tools.UISwitch(gameObject,"MainHall","Main");
		SoundDrive.RemoveSound("联赛");
		SoundDrive.Play("大厅背景音乐截取", -1f, 0.4f, true);
	}
}

/*
 * Builds the league standings table from PlayerData.leagueRankResp each time it is enabled, with
 * one row per team, a 1-based rank, and a button that opens that team's detail view. The type
 * field tells this view which table it shows, and it must be set before activation because
 * OnEnable reads it. Row buttons fetch rival data and pass the team into the Info view. On back,
 * the league data is reloaded when the player's score in the current table differs from the main
 * page's score, and then the main view is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueScore : MonoBehaviour {
	
	public Transform UIGrid;
	public GameObject _ItemModel;
	
	[HideInInspector]
	public int type;
	
	private UIScrollView ScrollView;
	private UIScrollBar ScrollBar;
	
	private GameObject back;
	private GameObject mainView;
	private GameObject infoView;
	
	/// <summary>
	/// self holds the row flagged isSelf, which backHandle compares against the main page's score.
	/// </summary>
	private LeagueRankData self;
	
	void Awake() {
		back = GameObject.Find("back");
		mainView = GameObject.Find("Main").transform.FindChild("League").FindChild("Main").gameObject;
		infoView = GameObject.Find("Main").transform.FindChild("League").FindChild("Info").gameObject;
		ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
		ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
	}
	
	void OnEnable() {
		// This rebinding replaces the back handler that LeagueMain set on the same object.
		UIEventListener.Get(back).onClick = backHandle;
		
		ExtString.clear(UIGrid);
		List<LeagueRankData> leagueRankData = PlayerData.leagueRankResp.leagueRankData;
		int column = 0;
		int horX = -114;
		int verY = 0;
		int horY = 0;
		int index = 0;
		foreach (LeagueRankData data in leagueRankData) {
			// Rows share x = 0 and step down 114 units, so index 2 sits at y = -228.
			int tx = verY;
			int ty = horY+horX*index;
			
			GameObject go = Instantiate(_ItemModel) as GameObject;
			go.transform.parent = UIGrid;
			go.transform.localPosition = new Vector3(tx, ty, 0);
			go.transform.localScale = Vector3.one;
			go.name = "item"+index;
			
			UISprite hlogo = go.transform.FindChild("logoR").GetComponent<UISprite>();
			UILabel name = go.transform.FindChild("nameTxt").GetComponent<UILabel>();
			UILabel info = go.transform.FindChild("infoTxt").GetComponent<UILabel>();
			UILabel score = go.transform.FindChild("scoreTxt").GetComponent<UILabel>();
			UILabel goal = go.transform.FindChild("goalTxt").GetComponent<UILabel>();
			UILabel netted = go.transform.FindChild("nettedTxt").GetComponent<UILabel>();
			GameObject srank = go.transform.FindChild("Rank").gameObject;
			GameObject btn = go.transform.FindChild("infoBtn").gameObject;
			
			hlogo.spriteName = data.teamLogo+"";
			name.text = data.teamName;
			info.text = "[ff0000]胜[-] "+data.win+" [009fff]平[-] "+data.draw+" [F08080]负[-] "+data.loss+"  ";
			score.text = data.score.ToString();
			goal.text = "进球数 [ffff00]"+data.goal;
			netted.text = "净胜球 [00a000]"+(data.goal-data.fumble);
			
			RankView.Rank rank = new RankView.Rank(srank);
			UIEventListener.Get(btn).onClick = infoHandle;
			
			// index is raised before SetNumber, so the first row shows rank 1 while its object
			// name stays "item0".
			index++;
			rank.SetNumber(index);
			
			if(data.isSelf) {
				self = data;
				// The player's own rank from the current table overwrites the value shown on the
				// main page.
				if(type == 1) PlayerData.leagueDataResp.ranking = index;
			}
		}
		
		ScrollBar.value = 0f;
	}
	
	void infoHandle(GameObject go) {
		// The button's parent row is named "item" plus its index, so Substring(4) recovers the
		// index: "item12" gives 12, which selects the entry in leagueRankData.
		int id = int.Parse(go.transform.parent.name.Substring(4));
		
		RivalLeagueDataRep req = new RivalLeagueDataRep();
		req.name = "rivalLeagueData";
		req.type = type;
		req.id = PlayerData.leagueRankResp.leagueRankData[id].id;
		
		// The team's logo, name and id are copied into LeagueInfo before infoView is activated.
		System.Action<Response> f = delegate{
			
			LeagueInfo info = infoView.GetComponent<LeagueInfo>();
			info.teamLogo = PlayerData.leagueRankResp.leagueRankData[id].teamLogo;
			info.teamName = PlayerData.leagueRankResp.leagueRankData[id].teamName;
			info.id = PlayerData.leagueRankResp.leagueRankData[id].id;
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(infoView,true);
		};
		
		List<object> reqs = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
	}
	
	void backHandle(GameObject go) {
		
		// The league data is refetched only for the current table (type 1), and only when the
		// player's row was found and its score differs from leagueDataResp.score; otherwise the
		// view returns straight to the main page.
		if(self != null && PlayerData.leagueDataResp.score != self.score && type == 1) {
			LeagueDataRep req = new LeagueDataRep();
			req.name = "leagueData";
			
			System.Action<Response> f = delegate{
				
				NGUITools.SetActive(gameObject,false);
				NGUITools.SetActive(mainView,true);
			};
			
			List<object> reqs = new List<object>(){req};
			NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
		}else{
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(mainView,true);
		}
	}
}

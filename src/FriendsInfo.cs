/*
 * Shows a detail panel for another player's team, opened from the friends list, a star-craft view
 * or the league board. Each time it is enabled it takes its data from PlayerData
 * (lookStarPlayerResp when isStar, else lookFriendResp) and fills the card box, labels and contact
 * box. The fight button checks the remaining match count and sends a fightFriend request. The
 * reply then builds PlayerData.fightResp and loads the Fight scene. The back button hides the
 * panel and re-shows whichever view opened it, so callers must set friendInfo, isStar, starType,
 * isLeague and flag before activating it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class FriendsInfo : MonoBehaviour {
	/// <summary>
	/// Used only by backHandle on the star path: starType 1 returns to infoRank, starType 2 to
	/// infoMain.
	/// </summary>
	public StarCraftView _StarCraftView;

	
	public FightFormationCom FC;
	
	/// <summary>
	/// Set by the opening view before activation; it supplies the fight point label, the id sent in
	/// the fight request, and level, team name and logo for PlayerData.fightResp.
	/// </summary>
	public FriendData friendInfo;
	
	[HideInInspector]
	public LookFriendResp data = new LookFriendResp();
	
	[HideInInspector]
	public bool isStar  = false;
	
	[HideInInspector]
	public int starType = 0;
	
	[HideInInspector]
	public bool isLeague = false;
	
	void Awake() {
		
	}
	
	/// <summary>
	/// Static, so all instances share it; it is rebuilt from this panel's "CardLeft" child on every
	/// OnEnable.
	/// </summary>
	static ChangePlayerView.CardBox _CardLeft;
	
	void OnEnable() {
		_CardLeft = new ChangePlayerView.CardBox(transform.Find("CardLeft").gameObject, null, 0);
		_CardLeft.AddChild();
		_CardLeft.ShowFocusInChild(false);
		
		GameObject back = GameObject.Find("back");
		// Assigning onClick replaces any handler another view left on the shared "back" object.
		UIEventListener.Get(back).onClick = backHandle;
		
		if(isStar) {
			data = PlayerData.lookStarPlayerResp;
		} else {
			data = PlayerData.lookFriendResp;
		}
		
		// The remaining match count is shown only for ordinary friends, not for star or league
		// entries.
		if(!isStar && !isLeague) {
			UILabel remain = transform.FindChild("Labels").FindChild("remain").gameObject.GetComponent<UILabel>();
			remain.text = "剩余切磋次数 [ffff00]"+PlayerData.roleInfo.frFightNum;
		}
		
		_CardLeft.SetData(data.fmName, data.teamResp.players, FC.gameObject);
		// Tapping a card calls selHandle with a position key that indexes data.teamResp.players.
		_CardLeft.bc = selHandle;
		
		UILabel Lv = transform.FindChild("Labels").FindChild("Lv").gameObject.GetComponent<UILabel>();
		UILabel Team = transform.FindChild("Labels").FindChild("Team").gameObject.GetComponent<UILabel>();
		UILabel Pow = transform.FindChild("Labels").FindChild("Pow").gameObject.GetComponent<UILabel>();
		
		UILabel rank1 = transform.FindChild("Labels").FindChild("rank1").gameObject.GetComponent<UILabel>();
		UILabel rank2 = transform.FindChild("Labels").FindChild("rank2").gameObject.GetComponent<UILabel>();
		UILabel rank3 = transform.FindChild("Labels").FindChild("rank3").gameObject.GetComponent<UILabel>();
		UILabel rank4 = transform.FindChild("Labels").FindChild("rank4").gameObject.GetComponent<UILabel>();
		UILabel rank5 = transform.FindChild("Labels").FindChild("rank5").gameObject.GetComponent<UILabel>();
		
		
		Lv.text = "LV."+data.fmLevel;
		Team.text = "当前阵型 [ffff00]"+data.fmName+"[-]";
		Pow.text = friendInfo.fightPoint.ToString();
		
		// A ranking of 0 is shown as "-".
		rank1.text = data.ranking==0 ? "-" : data.ranking.ToString();
		rank2.text = data.cup1WinRate+"%";
		rank3.text = data.cup2WinRate+"%";
		rank4.text = data.cup3WinRate+"%";
		rank5.text = data.fightWinRate+"%";
		
		
		
		
		GameObject FightButton = transform.FindChild("Buttons").FindChild("FightButton").gameObject;
		// flag is copied from the list's current tab by FriendsListView, so the fight button is
		// hidden for suggested players.
		if(flag) {
			NGUITools.SetActive(FightButton,flag);
			UIEventListener.Get(FightButton).onClick = fightHandle;
		} else {
			NGUITools.SetActive(FightButton,flag);
		}
		
		if(!isStar) {
			List<int> _ids = new List<int>();
			// A contact id is kept when at least limit of the team's players list it in their
			// config. Example: limit "3" with three players listing that tid adds it; two does
			// not.
			foreach (KeyValuePair<string,ContactConf> t in PlayerData.dataConfig.Contact) {
				var ls = from n in data.teamResp.players where PlayerData.dataConfig.Players[n.Value.tid.ToString()].contact.IndexOf(t.Value.tid)!=-1 select n;
				var fc = int.Parse(t.Value.limit);
				if(ls.Count()>=fc ) {
					_ids.Add(int.Parse(t.Value.tid));
				}
			}
			ContactShow cs = transform.FindChild("ContactBox").GetComponent<ContactShow>();
			cs._ids = _ids;
			cs.type = 5;
			// The static players list must be set before init runs.
			ContactShow.players = data.teamResp.players;
			cs.init();
		}
	}
	
	public void selHandle(string pos) {
		Players p = data.teamResp.players[pos];
		// Players without appearance data get hair, head, skin and color from their config. This
		// writes into the shared response object, so the fill happens only once per response.
		if(p.hair == string.Empty || p.hair == null) {
			PlayerConf pc = PlayerData.dataConfig.Players[p.tid.ToString()];
			p.hair = pc.hair;
			p.head = pc.head;
			p.skin = pc.skin;
			p.color = pc.skinColor;
		}
		PlayerInfoView.Show(data.teamResp.players[pos]);
	}
	
	[HideInInspector]
	public bool flag = true;
	
	void fightHandle(GameObject b) {
		// The check uses the locally kept count, before any request is sent.
		if(PlayerData.roleInfo.frFightNum<=0) {
			Toast.Show("今日切磋次数已用完!");
			return ;
		}
		fightStart(true);
	}
	
	void fightStart(bool b) {
		FightFriendReq req = new FightFriendReq();
		req.name = "fightFriend";
		req.id = friendInfo.id;
		// isAuto is the inverse of b; the fight button passes true, so the request is a manual
		// fight.
		req.isAuto = !b;
		List<object> l = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(l, (Response data)=>{
			// The counter is decremented on the client in the reply callback, and the label is
			// refreshed to match.
			PlayerData.roleInfo.frFightNum--;
			UILabel remain = transform.FindChild("Labels").FindChild("remain").gameObject.GetComponent<UILabel>();
			remain.text = "剩余切磋次数 [ffff00]"+PlayerData.roleInfo.frFightNum;
			if(b) {
				fightHandle();
			} else {
				autoFightHandle();
			}
		});
	}
	
	/// <summary>
	/// Combines fields from PlayerData.fightFriendResp, read after the fightFriend reply, with
	/// lookFriendResp and friendInfo into a fresh PlayerData.fightResp for the Fight scene.
	/// </summary>
	void fightHandle() {
		PlayerData.tempData.matchNum = "11";
		PlayerData.tempData.module = 4;
		
		PlayerData.fightResp = new FightResp();
		PlayerData.fightResp.tactical = PlayerData.fightFriendResp.tactical;
		PlayerData.fightResp.teamResp = PlayerData.lookFriendResp.teamResp;
		PlayerData.fightResp.rivalId = PlayerData.fightFriendResp.rivalId;
		PlayerData.fightResp.level = friendInfo.level;
		PlayerData.fightResp.key = PlayerData.fightFriendResp.key;
		
		PlayerData.fightResp.teamName = friendInfo.teamName;
		PlayerData.fightResp.teamLogo = friendInfo.teamLogo;
		PlayerData.fightResp.shirtLogo = PlayerData.fightFriendResp.shirtLogo;
		
		PlayerData.fightResp.formationName = PlayerData.lookFriendResp.fmName;
		PlayerData.fightResp.battleId = PlayerData.fightFriendResp.battleId;
		PlayerData.fightResp.cardsId = PlayerData.fightFriendResp.cardsId;
		PlayerData.fightResp.fmLevel = PlayerData.lookFriendResp.fmLevel;
		PlayerData.fightResp.fmTid = PlayerData.fightFriendResp.fmTid;
		
		// FriendsListView.OnEnable checks this value to reopen this friend's detail after the
		// fight.
		HomeCtor.openPage = "Friends";
		
		PlayerData.autoFlag = false;
		Application.LoadLevel("Fight");
	}
	
	void autoFightHandle() {
		
	}
	
	void backHandle(GameObject b) {
		// The panel is hidden first, then the view it was opened from is re-shown.
		NGUITools.SetActive(gameObject, false);
		if(isStar) {
			if(starType == 1) {
				_StarCraftView.infoRank();
			} else if(starType == 2) {
				_StarCraftView.infoMain();
			}
		} else if(isLeague) {
			// Opened from the leaderboard (Leaderboard/FriendInfo), the board is still showing under it.
			if(transform.parent.name == "League")
				NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("League").FindChild("Info").gameObject, true);
		} else {
			NGUITools.SetActive(GameObject.Find("Main").transform.FindChild("Friends").FindChild("FriendList").gameObject, true);
		}
	}
}

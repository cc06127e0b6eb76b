/*
 * Shows another player's star from PlayerData.lookStarResp and the starPlayerData that
 * StarCraftView.lookStar assigns before activating this view, and works out the cost to challenge
 * it. The fight button checks money and stamina, then sends a fight request. On response it
 * removes the opponent, deducts stamina, saves and swaps the formation, and sets HomeCtor.openPage
 * so StarCraftView.OnEnable restores the formation after the Fight scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarPopLookView : MonoBehaviour
{
	public StarCraftView _StarCraftView;
	public StarPlayerData starPlayerData;

	/// <summary>
	/// Challenge cost worked out in OnEnable and checked against starMoney in FightButtonHandle.
	/// </summary>
	int spendMoney;

	void Awake(){
		//返回
		GameObject back = transform.FindChild ("back").gameObject;
		UIEventListener.Get (back).onClick = backHandle;
	}

	/// <summary>
	/// Children are looked up and handlers rebound on every enable, because the displayed player
	/// changes each time.
	/// </summary>
	void OnEnable ()
	{
		//队长信息
		Transform content = transform.FindChild ("Content");
		UILabel nameTxt = content.FindChild ("nameTxt").GetComponent<UILabel> ();
		UILabel rankTxt = content.FindChild ("rankTxt").GetComponent<UILabel> ();
		GameObject lookInfo = content.FindChild ("lookInfo").gameObject;

		UISprite teamLogo = content.FindChild ("teamLogo").GetComponent<UISprite> ();
		UISprite starLogo = content.FindChild ("starLogo").GetComponent<UISprite> ();
		UILabel fpTxt = content.FindChild ("fpTxt").GetComponent<UILabel> ();
		UILabel rankingTxt = content.FindChild ("rankingTxt").GetComponent<UILabel> ();
		UILabel ruleTxt = content.FindChild ("ruleTxt").GetComponent<UILabel> ();

		UILabel socreTxt  = content.FindChild ("socreTxt").GetComponent<UILabel> ();
		UILabel moneyTxt  = content.FindChild ("moneyTxt").GetComponent<UILabel> ();
		UILabel spendTxt  = content.FindChild ("spendTxt").GetComponent<UILabel> ();

		GameObject FightButton = content.FindChild ("FightButton").gameObject;

		LookStarResp p = PlayerData.lookStarResp;
		nameTxt.text = starPlayerData.name;
		rankTxt.text = p.rankSocre.ToString();
		teamLogo.spriteName = p.teamLogo.ToString();
		starLogo.spriteName = "联盟名称边框"+p.starLogo.ToString();
		fpTxt.text = "战斗力 "+starPlayerData.fightPoint.ToString();
		rankingTxt.text = "联盟排名："+ p.ranking.ToString();
		ruleTxt.text = "特殊条件："+ Tools.getRuleTxt(p.rules);

		socreTxt.text = "[ffff00]可掠夺勋章：[-]"+p.getRankSocre.ToString();
		moneyTxt.text = "[ffff00]可掠夺星元：[-]"+p.getStarMoney.ToString();
		// The cost is a quarter of the lootable money, rounded, with a floor of 100. For example,
		// 1000 gives 250, and 300 gives 75, which is raised to 100. Mathf.RoundToInt rounds halves
		// to even, so 402 gives 100.5, which becomes 100.
		int moneySpend = Mathf.RoundToInt(p.getStarMoney* 0.25f);
		if(moneySpend < 100){
			moneySpend = 100;
		}
		spendTxt.text = "消耗星元："+moneySpend.ToString();
		spendMoney = moneySpend;

		// Computer opponents get a null click handler, so tapping lookInfo does nothing for them.
		if(starPlayerData.isComputer){
			UIEventListener.Get (lookInfo).onClick = null;
		}else{
			UIEventListener.Get (lookInfo).onClick = lookInfoHandle;
		}

		UIEventListener.Get (FightButton).onClick = FightButtonHandle;
	}

	//查看队长信息
	void lookInfoHandle(GameObject btn){
		// After the response, StarCraftView.lookStarPlayerMainHandle hides this popup and shows
		// FriendsInfo with starType 2.
		LookStarPlayerReq star = new LookStarPlayerReq();
		star.name = "lookStarPlayer";
		star.id = starPlayerData.pid;
		List<object> list = new List<object>{ 
			star
		}; 
		
		NetWorkBase.NetWorkFunc.Req ( list, (Response data) => { 
			_StarCraftView.lookStarPlayerMainHandle();
		},false,true);
	}

	//挑战
	void FightButtonHandle(GameObject btn){
		if(PlayerData.starCraftResp.starMoney < spendMoney){
			Toast.Show("星元不足!");
			return;
		}

		//判断所有的队员体力 是否足够
		foreach(KeyValuePair<string,StarFriendData> StarFriend in PlayerData.starCraftResp.team.playersBuff){
			if(StarFriend.Value.power <= 0){
				Toast.Show("球员体力不足 ， 请去球队管理恢复体力!");
				return;
			}
		}

		// The values stored here are also the formation key the callback uses, so they must be set
		// before the request.
		PlayerData.tempData.matchNum = "11";
		PlayerData.tempData.module = 5;
		
		FightReq fight = new FightReq ();
		fight.name = "fight"; 
		fight.matchNum = PlayerData.tempData.matchNum;
		fight.module = PlayerData.tempData.module;
		fight.starId = starPlayerData.id.ToString();
		PlayerData.autoFlag = false;
		List<object> list = new List<object>{ 
			fight
		}; 
		NetWorkBase.NetWorkFunc.Req ( list, (Response data) => {
			//移除对方
			PlayerData.starCraftResp.starPlayers.Remove(starPlayerData);
			//减体力
			foreach(KeyValuePair<string,StarFriendData> f in PlayerData.starCraftResp.team.players){
				if(!f.Value.isSelf){
					f.Value.power -= 10;
				}
			}
			foreach(KeyValuePair<string,StarFriendData> f in PlayerData.starCraftResp.team.playersBuff){
				if(!f.Value.isSelf){
					f.Value.power -= 10;
				}
			}
			
			HomeCtor.openPage = "StarCraft";
			
			// The current formation must be copied into the Temp slots before it is overwritten.
			// StarCraftView.OnEnable copies them back when openPage is "StarCraft".
			PlayerData.playersFormation[PlayerData.tempData.matchNum].playersTemp = PlayerData.playersFormation[PlayerData.tempData.matchNum].players;
			PlayerData.playersFormation[PlayerData.tempData.matchNum].fightPointTemp = PlayerData.playersFormation[PlayerData.tempData.matchNum].fightPoint;
			PlayerData.playersFormation[PlayerData.tempData.matchNum].players = PlayerData.starCraftResp.team.getPlayers ();
			PlayerData.playersFormation[PlayerData.tempData.matchNum].fightPoint = PlayerData.starCraftResp.team.fightPoint;
			Application.LoadLevel ("Fight");
		},false,true); 
	}

	//隐藏
	void backHandle(GameObject btn){
		// Restores the main alliance panels and hides this popup.
		_StarCraftView.lookStarBackHandle();
	}
}

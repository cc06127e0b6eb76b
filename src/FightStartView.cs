/*
 * Builds the pre-match screen: team names, formation lists, level, logo, fight power and formation
 * labels for both sides, two buff boxes, and three tactical card slots. setData is the normal
 * path. It collects the player's card items, picks the cards to use, fills the panels and sends
 * the chosen cards to the server. setAutoData fills the same panels from a BattleData, with no
 * cards and no request. Awake decides from PlayerData which buttons are wired, and
 * selectTacticalHandle opens SelectTacticalView with the card items and the same useCard list
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FightStartView : MonoBehaviour {
	public FightFormationCom LeftFC;
	public FightFormationCom RightFC;
	public GameObject startFight;
	public UILabel teamNameL;
	public UILabel teamNameR;
	public GameObject selectTacticalBtn;
	public SelectTacticalView _SelectTacticalView;

	/// <summary>
	/// Card items from PlayerData.getCardItemList, set in setData. selectTacticalHandle reads this
	/// list, so setData must run first.
	/// </summary>
	List<Item> items;
	[HideInInspector]
	public List<int> selCard = new List<int>();
	[HideInInspector]
	public List<int> useCard = new List<int>();
	UISprite card0;
	UISprite card1;
	UISprite card2;
	/// <summary>
	/// One entry per owned card unit: an item with num 2 adds its tid twice.
	/// </summary>
	List<int> cardsId = new List<int>();
	/// <summary>
	/// Slot sprites in the order tM, tR, tL; entry i of useCard is drawn in cards[i].
	/// </summary>
	List<UISprite> cards = new List<UISprite>();
	[HideInInspector]
	public bool autoFlag;
	public FightCtor _FightCtor;
	public TimeView _TimeView;

	void Awake () {
		autoFlag = PlayerData.autoFlag;
		// The tactical card button gets a click handler only outside auto mode and when the guide
		// step is not 0.
		if(autoFlag || PlayerData.getGuideResp.step == 0)
		{
		}else
		{
			UIEventListener.Get(selectTacticalBtn).onClick = selectTacticalHandle;
		}

		GameObject back_btn = GameObject.Find("back_btn");
		// The back button works only for modules 2, 4, 11 and 12; for every other module it is
		// hidden.
		if(PlayerData.tempData.module == 2 || PlayerData.tempData.module == 4 || PlayerData.tempData.module == 11 ||
		   PlayerData.tempData.module == 12)
			UIEventListener.Get(back_btn).onClick = backHandle;
		else
			NGUITools.SetActive(back_btn , false);
	}
	void testHandle(GameObject go){
		// Random.Range with ints excludes the upper bound, so this is 3 or 4. The score string
		// before Tools.encrypt_1 is therefore 3:0 or 4:1.
		int _socre = UnityEngine.Random.Range(3 , 5);
		string score = Tools.encrypt_1(_socre + ":" + (_socre - 3));
		FightResultReq req = new FightResultReq();
		req.name = "fightResult";
		req.score = score;
		req.battleId = PlayerData.fightResp.battleId;
		req.myPlayers = new List<PlayersData>();
		req.rivalPlayers = new List<PlayersData>();
		// Each team's players are converted to PlayersData through Tools.CopyData and setNum
		// before going into the request.
		foreach(KeyValuePair<string , Players> pair in _FightCtor.myTeam.players){
			PlayersData _p = new PlayersData();
			Tools.CopyData<PlayersData , Players>(_p , pair.Value);
			_p.setNum();
			req.myPlayers.Add(_p);
		}
		foreach(KeyValuePair<string , Players> pair in _FightCtor.rivalTeam.players){
			PlayersData _p = new PlayersData();
			Tools.CopyData<PlayersData , Players>(_p , pair.Value);
			_p.setNum();
			req.rivalPlayers.Add(_p);
		}
		req.mySkillNum = 1;
		List<object> reqs;
		reqs = new List<object>();
		reqs.Add(req);
		NetWorkBase.NetWorkFunc.Req(reqs , delegate(Response data){
			// When PlayerData.isAC is set, the result view replaces this one, along with the role
			// growth view when roleGrowthResp is set. Otherwise a dialog is shown, and its button
			// calls Tools.quitEsc.
			if(PlayerData.isAC){
				NGUITools.SetActive(gameObject , false);
				NGUITools.SetActive(_FightCtor._FightResultView.gameObject , true);
				if(PlayerData.roleGrowthResp!=null)
				NGUITools.SetActive(_FightCtor._RoleAE.gameObject , true);
			}
			else
				Dialog.Show("数据传输不正确，需要马上重新登录避免数据损坏！" , "确定" , string.Empty , delegate(bool value){Tools.quitEsc();});
		} , false , true);
	}
	void backHandle(GameObject go){
		if(PlayerData.tempData.module == 2){
		}
		// Loads the Main scene and cancels any Invoke calls pending on this component.
		Application.LoadLevel("Main");
		CancelInvoke();
	}
	public void TimeDisable(){
		NGUITools.SetActive(_TimeView.gameObject , false);
	}
	void showCard(){
		// When the fight response names cards, useCard becomes that same list object. Otherwise it
		// takes the first three owned cards; for example, tids [7, 7, 9, 9] give 7, 7, 9. Slots
		// without a card are hidden.
		useCard.Clear();
		if(PlayerData.fightResp.cardsId != null){
			useCard = PlayerData.fightResp.cardsId;
			swCards(useCard);
		}else{
			for(int i=0;i<3;i++){
				UISprite card = cards[i];
				if(i < cardsId.Count){
					useCard.Add(cardsId[i]);
					card.spriteName = ""+PlayerData.dataConfig.Items[cardsId[i]+""].resID;
					NGUITools.SetActive(card.gameObject , true);
				}else{
					NGUITools.SetActive(card.gameObject , false);
				}
			}
		}
	}
	/// <summary>
	/// Shows the first three ids of the given list in the slots, looking up each sprite by id in
	/// the item config, and hides empty slots. The cards list must already be filled by setData.
	/// </summary>
	public void swCards(List<int> useCard){
		for(int i=0;i<3;i++){
			UISprite card = cards[i];
			if(i < useCard.Count){
				card.spriteName = ""+PlayerData.dataConfig.Items[useCard[i]+""].resID;
				NGUITools.SetActive(card.gameObject , true);
			}else{
				NGUITools.SetActive(card.gameObject , false);
			}
		}
	}
	public void setData(UseTeam myTeam , UseTeam rivalTeam){
		// The slots are found by name only here, so any path into showCard or swCards needs
		// setData to have run first.
		card0 = GameObject.Find("tM").GetComponent<UISprite>();
		card1 = GameObject.Find("tR").GetComponent<UISprite>();
		card2 = GameObject.Find("tL").GetComponent<UISprite>();
		
		cards.Add(card0);
		cards.Add(card1);
		cards.Add(card2);
		items = PlayerData.getCardItemList();
		for(int i = 0 ; i < items.Count ; i++){
			for(int j = 0 ; j < items[i].num ; j++){
				cardsId.Add(items[i].tid);
			}
		}
		showCard();
		for(int i=0;i<useCard.Count;i++){
			selCard.Add(i);
		}
		// Module 5 takes the left team name from starCraftResp. The left formation name likewise
		// comes from starCraftResp.fmName when HomeCtor.openPage is StarCraft.
		if(PlayerData.tempData.module == 5)
			teamNameL.text = PlayerData.starCraftResp.name;
		else
			teamNameL.text = PlayerData.roleInfo.teamName;
		teamNameR.text = PlayerData.fightResp.teamName;
		Formation _useFormation = PlayerData.getUseFormation();
		FormationConf _useFormationConf = PlayerData.dataConfig.Formation[_useFormation.tid+""];
		if(HomeCtor.openPage=="StarCraft")
			LeftFC.setData(PlayerData.starCraftResp.fmName , myTeam.players);
		else
			LeftFC.setData(_useFormationConf.name , myTeam.players);
		RightFC.setData(PlayerData.fightResp.formationName , rivalTeam.players);
		Transform leftInfo = transform.FindChild("leftInfo");
		UISprite _leftLogo = leftInfo.FindChild("logo").GetComponent<UISprite>();
		UILabel _leftFp = leftInfo.FindChild("fpTxt").GetComponent<UILabel>();
		UILabel _leftFt = leftInfo.FindChild("fmTxt").GetComponent<UILabel>();
		UILabel _leftLv = leftInfo.FindChild("lvTxt").GetComponent<UILabel>();
		
		_leftLv.text = "Lv." + _FightCtor.myTeam.level;
		_leftLogo.spriteName = _FightCtor.myTeam.teamLogo.ToString();
		_leftFp.text = "战斗力 " + _FightCtor.myTeam.fightPoint.ToString();
		_leftFt.text = "当前阵型 " + _FightCtor.myTeam.formationName;
		
		Transform rightInfo = transform.FindChild("rightInfo");
		UISprite _rightLogo = rightInfo.FindChild("logo").GetComponent<UISprite>();
		UILabel _rightFp = rightInfo.FindChild("fpTxt").GetComponent<UILabel>();
		UILabel _rightFt = rightInfo.FindChild("fmTxt").GetComponent<UILabel>();
		UILabel _rightLv = rightInfo.FindChild("lvTxt").GetComponent<UILabel>();
		
		_rightLv.text = "Lv." + _FightCtor.rivalTeam.level;
		_rightLogo.spriteName = _FightCtor.rivalTeam.teamLogo.ToString();
		_rightFp.text = "战斗力 " + _FightCtor.rivalTeam.fightPoint.ToString();
		_rightFt.text = "当前阵型 " + _FightCtor.rivalTeam.formationName;

		// The chosen cards are sent as a selectPlayerCard request for this battle only when there
		// is at least one; the response is ignored.
		if(useCard.Count > 0){
			SelectPlayerCardReq _SelectPlayerCardReq = new SelectPlayerCardReq();
			_SelectPlayerCardReq.name = "selectPlayerCard";
			_SelectPlayerCardReq.cardsId = useCard.ToArray();
			_SelectPlayerCardReq.battleId = PlayerData.fightResp.battleId;
			List<object> reqs = new List<object>();
			reqs.Add(_SelectPlayerCardReq);
			NetWorkBase.NetWorkFunc.Req(reqs , delegate(Response data) {  } , true , true);
		}


		ContactShow Left = transform.FindChild ("ContactBoxL").GetComponent<ContactShow> ();
		ContactShow Right = transform.FindChild ("ContactBoxR").GetComponent<ContactShow> ();

		// Each buff box reads its own team's cAllBuffs and needs _fc, _ids and type set before
		// init.
		Left._fc = _FightCtor;
		Left._ids = _FightCtor.myTeam.cAllBuffs;
		// The type value 3 marks this team's buff box and 4 the rival's.
		Left.type = 3;
		Left.init ();
		
		Right._fc = _FightCtor;
		Right._ids = _FightCtor.rivalTeam.cAllBuffs;
		Right.type = 4;
		Right.init ();
	}
	/// <summary>
	/// Fills the same panels as setData, but takes team and formation names from the auto battle
	/// data. It leaves out the card slots and the server request.
	/// </summary>
	public void setAutoData(UseTeam myTeam , UseTeam rivalTeam , BattleData autoBattle){
		teamNameL.text = autoBattle.myTeam.teamName;
		teamNameR.text = autoBattle.rivalTeam.teamName;
		LeftFC.setData(autoBattle.myTeam.formationName , myTeam.players);
		
		RightFC.setData(autoBattle.rivalTeam.formationName , rivalTeam.players);
		
		Transform leftInfo = transform.FindChild("leftInfo");
		UISprite _leftLogo = leftInfo.FindChild("logo").GetComponent<UISprite>();
		UILabel _leftFp = leftInfo.FindChild("fpTxt").GetComponent<UILabel>();
		UILabel _leftFt = leftInfo.FindChild("fmTxt").GetComponent<UILabel>();
		UILabel _leftLv = leftInfo.FindChild("lvTxt").GetComponent<UILabel>();
		
		_leftLv.text = "Lv." + _FightCtor.myTeam.level;
		_leftLogo.spriteName = _FightCtor.myTeam.teamLogo.ToString();
		_leftFp.text = "战斗力 " + _FightCtor.myTeam.fightPoint.ToString();
		_leftFt.text = "当前阵型 " + _FightCtor.myTeam.formationName;
		
		Transform rightInfo = transform.FindChild("rightInfo");
		UISprite _rightLogo = rightInfo.FindChild("logo").GetComponent<UISprite>();
		UILabel _rightFp = rightInfo.FindChild("fpTxt").GetComponent<UILabel>();
		UILabel _rightFt = rightInfo.FindChild("fmTxt").GetComponent<UILabel>();
		UILabel _rightLv = rightInfo.FindChild("lvTxt").GetComponent<UILabel>();
		
		_rightLv.text = "Lv." + _FightCtor.rivalTeam.level;
		_rightLogo.spriteName = _FightCtor.rivalTeam.teamLogo.ToString();
		_rightFp.text = "战斗力 " + _FightCtor.rivalTeam.fightPoint.ToString();
		_rightFt.text = "当前阵型 " + _FightCtor.rivalTeam.formationName;

		
		ContactShow Left = transform.FindChild ("ContactBoxL").GetComponent<ContactShow> ();
		ContactShow Right = transform.FindChild ("ContactBoxR").GetComponent<ContactShow> ();
		
		Left._fc = _FightCtor;
		Left._ids = _FightCtor.myTeam.cAllBuffs;
		Left.type = 3;
		Left.init ();
		
		Right._fc = _FightCtor;
		Right._ids = _FightCtor.rivalTeam.cAllBuffs;
		Right.type = 4;
		Right.init ();
	}

	/// <summary>
	/// Opens SelectTacticalView with the same useCard list object, so both views hold one list.
	/// With no card items, only a toast is shown.
	/// </summary>
	void selectTacticalHandle(GameObject go){
		Debug.Log("selectTacticalHandle");
		if(items.Count > 0){
			NGUITools.SetActive(gameObject , false);
			NGUITools.SetActive(_SelectTacticalView.gameObject , true);
			_SelectTacticalView.useCard = useCard;
			_SelectTacticalView.setData(items);
		}else{
			Toast.Show("没有战术卡牌！");
		}
	}


}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds a main player (leftPlayer) and a material to fuse into it, which is either another player
/// (rightPlayer) or an item (rightCard); the fuse button sends both to the server and then
/// refreshes the left side.
/// </summary>
public class UpgradeStar : MonoBehaviour {
	public Players leftPlayer;
	public ChangePlayerView _ChangePlayerView;
	public PopSelPlayerView _PopSelPlayerView;
	Transform leftItem;
	Transform rightItem;
	public Players rightPlayer;
	UILabel moneyTxt;
	UILabel useMoneyTxt;
	GameObject rightPlayerModel;
	GameObject goPa;
	/// <summary>
	/// When set, the fuse request sends this item's tid instead of rightPlayer's id, and showPlayer
	/// shows the item's name and masks the stats with "??".
	/// </summary>
	public Item rightCard;
	public GameObject _PlayerModel;
	[HideInInspector]public Transform _PlayerShowL;
	[HideInInspector]public GameObject playerItemL;
	
	[HideInInspector]public Transform _PlayerShowR;
	[HideInInspector]public GameObject playerItemR;
	/// <summary>
	/// Caches scene lookups once; OnEnable and the Invoke callbacks rely on guangxingdian and the
	/// two show anchors being found here.
	/// </summary>
	void Awake(){
		goPa = GameObject.Find("Main").transform.FindChild("Player").gameObject;
		_PlayerShowL = transform.FindChild("Camera/PlayerShowLeft");
		_PlayerShowR = transform.FindChild("Camera/PlayerShowRight");
		guangxingdian = transform.FindChild("guangxingdian").gameObject;
	}
	/// <summary>
	/// Runs each time the view is shown, so the previous material card is cleared and the left
	/// player is rebuilt from current data.
	/// </summary>
	void OnEnable () {
		OpenGuideAction.Show("GuideUpgradePlayer");
		rightCard = null;
		// Looks the player up again in roleInfo by the id selected in ChangePlayerView, so later
		// changes to that list are picked up; First throws if no player has that id.
		leftPlayer = PlayerData.roleInfo.players.Where (n => n.id == _ChangePlayerView._selectCard.players.id).First ();
		// Equipment is applied before countAbility, so the shown ability includes equipment.
		leftPlayer = Tools.countEquipPlayer(leftPlayer,false);
		PlayerData.countAbility(leftPlayer,"");
		GameObject btnBack = GameObject.Find ("back");
		UIEventListener.Get (btnBack).onClick = backHandle;
		GameObject btn1 = transform.FindChild ("dynamic").FindChild ("pageBtn").FindChild ("btn1").gameObject;
		GameObject btn2 = transform.FindChild ("dynamic").FindChild ("pageBtn").FindChild ("btn2").gameObject;
		UIEventListener.Get (btn1).onClick = btn1Handle;
		UIEventListener.Get (btn2).onClick = btn2Handle;

		leftItem = transform.FindChild ("dynamic").FindChild ("leftItem");
		showPlayer(leftItem, leftPlayer);
		rightItem = transform.FindChild ("dynamic").FindChild ("rightItem");
		NGUITools.SetActive(rightItem.gameObject,false);

		GameObject selPlayerBtn = transform.FindChild ("dynamic").FindChild ("selPlayerBtn").gameObject;
		UIEventListener.Get (selPlayerBtn).onClick = selPlayerBtnHandle;
		GameObject fuseBtn = transform.FindChild ("dynamic").FindChild ("fuseBtn").gameObject;
		UIEventListener.Get (fuseBtn).onClick = fuseBtnHandle;

		StarDrive star = transform.FindChild ("dynamic").FindChild ("Star").gameObject.GetComponent<StarDrive> ();
		// Shows the star the player would reach, and the cost is read from the config entry for
		// that star, e.g. a 3-star player shows 4 stars and uses key "4".
		star.SetStar (leftPlayer.star + 1);
		moneyTxt = transform.FindChild ("dynamic").FindChild ("moneyTxt").gameObject.GetComponent<UILabel> ();
		useMoneyTxt = transform.FindChild ("dynamic").FindChild ("useTxt").gameObject.GetComponent<UILabel> ();
		moneyTxt.text = "[ffff00]"+PlayerData.roleInfo.money;
		useMoneyTxt.text = "花费[ffff00]"+PlayerData.dataConfig.PlayerAbilityConf [(leftPlayer.star + 1) + ""].starSpend;
		rightPlayerModel = transform.FindChild ("Camera").FindChild ("PlayerShowRight").gameObject;
		rightPlayerModel.SetActive (false);
		transform.FindChild ("dynamic").FindChild ("selPlayerBtn").gameObject.GetComponent<UISprite> ().alpha = 1f;
		// Builds the left 3D model; the right model is built only after a material is picked.
		showPlayerL ();
	}
	/// <summary>
	/// Destroys any earlier model first, so re-enabling the view never leaves two models under the
	/// anchor.
	/// </summary>
	void showPlayerL(){
		if(playerItemL != null){
			Destroy(playerItemL);
		}
		playerItemL = Instantiate(_PlayerModel) as GameObject;
		playerItemL.transform.parent = _PlayerShowL;
		playerItemL.transform.localPosition = new Vector3(0,0,0);
		playerItemL.transform.localRotation = new Quaternion(0,0,0,0);
		playerItemL.transform.localScale = new Vector3(1,1,1);
		playerItemL.GetComponent<PersonLooks>().SetPlayer(PlayerData.getPlayersLook(leftPlayer));
		playerItemL.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
	}
	void showPlayerR(){
		if(playerItemR != null){
			Destroy(playerItemR);
		}
		playerItemR = Instantiate(_PlayerModel) as GameObject;
		playerItemR.transform.parent = _PlayerShowR;
		playerItemR.transform.localPosition = new Vector3(0,0,0);
		playerItemR.transform.localRotation = new Quaternion(0,0,0,0);
		playerItemR.transform.localScale = new Vector3(1,1,1);
		playerItemR.GetComponent<PersonLooks>().SetPlayer(PlayerData.getPlayersLook(rightPlayer));
		playerItemR.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
	}
	/// <summary>
	/// A fuse needs rightPlayer to be set even when a card is the material, because rightCard is
	/// only checked inside this branch.
	/// </summary>
	void fuseBtnHandle(GameObject b){
		if (rightPlayer != null) {
			int levelLimit = int.Parse(PlayerData.dataConfig.PlayerAbilityConf[(leftPlayer.star)+""].levelLimit);
			int Spend = int.Parse(PlayerData.dataConfig.PlayerAbilityConf[(leftPlayer.star+1)+""].starSpend);
			// Checks money against the cost for star+1, the same key used for the cost label in
			// OnEnable.
			if(Spend>PlayerData.roleInfo.money){
				Toast.Show("金钱不足！");
				return;
			}
			UpgradeStarReq rr = new UpgradeStarReq();
			rr.name = "upgradeStar";
			rr.mainId = leftPlayer.id;
			// A card takes precedence: only one of itemId or materialId is filled.
			if (rightCard != null) {
				rr.itemId = rightCard.tid;
			} else {
				rr.materialId = rightPlayer.id;
			}
			List<object> tempL = new List<object>();
			tempL.Add (rr);
			// The callback runs only when the response arrives; the timings fit the 4.3 s flash:
			// the right model hides at 3.5 s and the left panel refreshes at 4.5 s. Invoke uses
			// method names, so renaming those methods breaks the timers.
			NetWorkBase.NetWorkFunc.Req (tempL, 
			                             (Response data) =>{
				MyEffect.AddUI(gameObject,"UpgradeStar/flash",4.3f);
				moneyTxt.text  = "[ffff00]"+PlayerData.roleInfo.money;
				Invoke("setRightPlayerModel",3.5f);
				Invoke("setRightPlayerInfo",4.5f);
				transform.FindChild ("dynamic").FindChild ("selPlayerBtn").gameObject.GetComponent<UISprite> ().alpha = 1f;
				NGUITools.SetActive(rightItem.gameObject,false);

				// Fetches the player again by id so the panel shows the upgraded record;
				// setRightPlayerInfo reads this field when its timer fires.
				leftPlayer = PlayerData.roleInfo.players.Where (n => n.id == leftPlayer.id).First ();
				leftPlayer = Tools.countEquipPlayer(leftPlayer,false);
				if (rightCard != null) {
					// Removes one used card from the local list: the first entry with that tid
					// loses one, is dropped when it reaches zero, and the loop stops so only one
					// unit is used.
					for (int i=0; i<PlayerData.roleInfo.items.Count; i++) {
						if(PlayerData.roleInfo.items[i].tid==rightCard.tid){
							PlayerData.roleInfo.items[i].num--;
							if(PlayerData.roleInfo.items[i].num == 0){
								PlayerData.roleInfo.items.RemoveAt(i);
							}
							break;
						}
					}
					rightCard = null;
				} else {
					PlayerData.roleInfo.players.Remove (rightPlayer);
				}
				// Clearing the material means the next fuse needs a new selection.
				rightPlayer = null;
			},false ,true);
		} else {
			Toast.Show ("请先选择被融合的球员!");
		}
	}
	GameObject guangxingdian;
	/// <summary>
	/// Runs 4.5 s after a fuse: shows the highlight, redraws the left panel and hides the highlight
	/// again after 1 s.
	/// </summary>
	public void setRightPlayerInfo(){
		guangxingdian.SetActive (true);
		showPlayer (leftItem, leftPlayer);
		Invoke ("setGuangxingdian",1.0f);
		// The highlight moves 30 units right for every two stars, e.g. star 4 or 5 gives x = -456
		// + 30 = -426; other star values leave the position unchanged.
		float pp = 30;
		switch (leftPlayer.star) {
		case 2:
		case 3:
			guangxingdian.transform.localPosition = new Vector3(-456,-174,0);
			break;
		case 4:
		case 5:
			guangxingdian.transform.localPosition = new Vector3(-456+pp,-174,0);
			break;
		case 6:
		case 7:
			guangxingdian.transform.localPosition = new Vector3(-456+pp*2,-174,0);
			break;
		case 8:
		case 9:
			guangxingdian.transform.localPosition = new Vector3(-456+pp*3,-174,0);
			break;
		default:
			break;
		}
	}
	public void setGuangxingdian(){
		guangxingdian.SetActive (false);
	}
	public void setRightPlayerModel(){
		rightPlayerModel.SetActive (false);
	}
	/// <summary>
	/// Called after a material is chosen; the select button is dimmed and the right panel and model
	/// are shown for rightPlayer.
	/// </summary>
	public void selPlayerBackFun(){
		transform.FindChild ("dynamic").FindChild ("selPlayerBtn").gameObject.GetComponent<UISprite> ().alpha = 0.1f;
		NGUITools.SetActive(rightItem.gameObject,true);
		rightPlayerModel.SetActive (true);
		showPlayer (rightItem, rightPlayer);
		showPlayerR ();//被融合球员模型
	}
	void selPlayerBtnHandle(GameObject b){
		List<Players> cards = new List<Players> ();
		// A player qualifies as material when it has the same tid and star as the main player and
		// is a different player.
		var sameIdPlayers = from n in PlayerData.roleInfo.players where n.tid==leftPlayer.tid && n.star == leftPlayer.star && leftPlayer.id!=n.id select n;
		bool hasCard = false;
		bool isRole = false;
		IEnumerable<Item> cardItem;
		// If the main player is the role itself, only items of that type with tid 117 are offered;
		// otherwise items of that type with any other tid.
		if (leftPlayer.id == PlayerData.roleInfo.rid) {
			cardItem = from n in PlayerData.roleInfo.items where PlayerData.dataConfig.Items[n.tid+""].type == "模拟卡" && n.tid == 117 select n;
			isRole = true;
		} else {
			cardItem = from n in PlayerData.roleInfo.items where PlayerData.dataConfig.Items[n.tid+""].type == "模拟卡" && n.tid != 117 select n;
		}
		List<Item> rightItem = cardItem.ToList();
		if (cardItem.Any()) {
			foreach(Item inn in rightItem){
				// A card counts when tid minus 99 is at least the main player's star, e.g. tid 103
				// against a 4-star player gives 4 >= 4.
				if(inn.tid-99 >= leftPlayer.star){
					hasCard = true;
					break;
				}
			}
		}
		if (sameIdPlayers.Any() || hasCard) {
			cards = sameIdPlayers.ToList();
			//去除阵容已经上阵的球员
			foreach(var n in PlayerData.playersFormation["11"].players){
				var _n = n;
				var tempList = from ii in cards where ii.id == _n.Value.id select ii;
				if(tempList.Any()){
					cards.Remove(tempList.First());
				}
			}
			//去除租借来的球员
			for(int i=0;i<cards.Count;i++){
				if(cards[i].leaseNum!=null){
					cards.Remove(cards[i]);
					i--;
				}
			}
			// Even with no players left, a usable card is enough to open the picker.
			if(cards.Count<=0 && !hasCard){
				Toast.Show("没有需要的球员!");
				return;
			}
			int[] starsRecord = new int[8];
			List<Item> tempCard = new List<Item>();
			// For the role each unit becomes its own one-unit entry, capped at 8 entries in total,
			// and these items are not checked against the star.
			if(isRole){
				foreach(Item inn in rightItem){
					for(int nn=0;nn<inn.num;nn++){
						if(tempCard.Count>=8)break;
						Item item0 = new Item();
						item0.tid = inn.tid;
						item0.num = 1;
						tempCard.Add(item0);
					}
				}
			}else{
				// Otherwise each qualifying tid gives one entry whatever its count, e.g. an item
				// with num 3 yields a single entry, because starsRecord marks that tid as seen.
				foreach(Item inn in rightItem){
					if(inn.tid-99 >= leftPlayer.star){
						for(int nn=0;nn<inn.num;nn++){
							int star = inn.tid-99;
							if(starsRecord[star-1]>0) continue;
							starsRecord[star-1] ++;
							Item item0 = new Item();
							item0.tid = inn.tid;
							item0.num = 1;
							tempCard.Add(item0);
						}
					}
				}
			}
			// Hands both lists to the picker and swaps views; the picker is expected to set
			// rightPlayer or rightCard and call selPlayerBackFun.
			_PopSelPlayerView.cards = tempCard;
			_PopSelPlayerView.players = cards;
			NGUITools.SetActive (gameObject, false);
			NGUITools.SetActive (_PopSelPlayerView.gameObject, true);
		} else {
			Toast.Show ("没有需要的球员或卡片!");
		}
	}
	/// <summary>
	/// Fills a panel from a player; the rightCard check reads the field rather than the panel, so
	/// while a card is selected any panel drawn here shows the card name and "??" stats.
	/// </summary>
	void showPlayer(Transform go,Players player){
		UILabel nameTxt = go.FindChild ("nameTxt").gameObject.GetComponent<UILabel>();
		UILabel fightPointTxt = go.FindChild ("info").FindChild ("fightPointTxt").gameObject.GetComponent<UILabel>();
		UILabel levelTxt = go.FindChild ("info").FindChild ("levelTxt").gameObject.GetComponent<UILabel>();
		if (rightCard!=null) {
						ItemConf ic = PlayerData.dataConfig.Items [rightCard.tid + ""];
						nameTxt.text = Tools.QColor (int.Parse (ic.quality), 0) + ic.name;
				} else {
						nameTxt.text = Tools.QColor (int.Parse (player.quality), 0) + player.name;
				}
		fightPointTxt.text = player.ability+"";
		levelTxt.text = "LV."+player.level;
		ExpCom exp = go.FindChild ("info").FindChild ("exp").gameObject.GetComponent<ExpCom> ();
		exp.SetExp (player);
		StarDrive star = go.FindChild ("Star").gameObject.GetComponent<StarDrive> ();
		star.SetStar (player.star);
		Transform pColums = go.FindChild ("propTxt");
		UILabel strengthTxt = pColums.FindChild ("strength").gameObject.GetComponent<UILabel>();
		UILabel shootTxt = pColums.FindChild ("shoot").gameObject.GetComponent<UILabel>();
		UILabel throughTxt = pColums.FindChild ("through").gameObject.GetComponent<UILabel>();
		UILabel passTxt = pColums.FindChild ("pass").gameObject.GetComponent<UILabel>();
		UILabel defenTxt = pColums.FindChild ("defen").gameObject.GetComponent<UILabel>();
		UILabel saveTxt = pColums.FindChild ("save").gameObject.GetComponent<UILabel>();
		if (rightCard != null) {
			strengthTxt.text = "??";
			shootTxt.text =  "??";
			throughTxt.text =  "??";
			passTxt.text =  "??";
			defenTxt.text =  "??";
			saveTxt.text =  "??";
		}else{
			strengthTxt.text = player.strength+"";
			shootTxt.text = player.shoot+"";
			throughTxt.text = player.through+"";
			passTxt.text = player.pass+"";
			defenTxt.text = player.defen+"";
			saveTxt.text = player.save+"";
		}

	}
	
	/// <summary>
	/// Drops the selected material, hides the Player root and returns to the ChangePlayer page,
	/// refreshing it so any fused or removed players show correctly.
	/// </summary>
	void backHandle(GameObject b){
		rightPlayer = null;
		NGUITools.SetActive (goPa, false);
		Tools.UISwitch (gameObject, "ChangePlayer", "Main");
		_ChangePlayerView.UpdatePage ();
	}
	/// <summary>
	/// Switches to the equipment view under Main/Player, leaving the current state as it is.
	/// </summary>
	void btn1Handle(GameObject b){
		NGUITools.SetActive (gameObject,false);
		NGUITools.SetActive (GameObject.Find("Main").transform.FindChild("Player").FindChild("UpEquip").gameObject,true);
	}
	//升级
	void btn2Handle(GameObject b){
		NGUITools.SetActive (gameObject,false);
		NGUITools.SetActive (GameObject.Find("Main").transform.FindChild("Player").FindChild("UpgradeLevel").gameObject,true);
	}
}

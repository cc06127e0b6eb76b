/*
 * Shows a popup of reward tiles built from PlayerData.generalReward each time the object is
 * enabled. OnEnable clears UIGrid and walks the reward's sections in a fixed order: exp, energy,
 * money, rmb, items, equips, players, then player cards. It asks createItem for one tile per
 * entry, passing a shared running index that fixes each tile's grid slot. Each tile is a copy of
 * _ItemModel on which one child (item, card or player) is switched on and filled. Clicking back or
 * Mask hides the popup, and for types 1, 2 and 3 it also hands control back to the star craft
 * view, the mail view or the bag view.
 */
using UnityEngine;
public class StarPopRewardView : MonoBehaviour
{
	public StarCraftView _StarCraftView;
	
	public Transform UIGrid;
	
	public GameObject _ItemModel;

	public int type;//0获得奖励，1星际争霸战斗胜利之后 ，2 邮箱奖励
	
	void Awake(){
		GameObject back = transform.FindChild("back").gameObject;
		GameObject mask = transform.FindChild("Mask").gameObject;
		UIEventListener.Get(back).onClick = backHandle;
		UIEventListener.Get(mask).onClick = backHandle;
	}
	
	void OnEnable(){
		// Old tiles are removed first so a reopened popup does not stack new tiles on the previous
		// ones; the scroll bar, found by name anywhere in the scene, is moved back near its start.
		ExtString.clear(UIGrid);
		if(GameObject.Find("Scroll Bar") != null){
			GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>().value = 0.01f;
		}
		
		Reward reward = PlayerData.generalReward;
		// i is the next free grid slot; every section below increments it once per tile it
		// creates, so tiles follow the section order with no gaps.
		int i = 0;
		//exp
		if(reward.exp>0){
			GameObject item = createItem(i);
			GameObject oi = item.transform.FindChild("item").gameObject;
			NGUITools.SetActive(oi,true);
			UISprite bg = oi.gameObject.GetComponent<UISprite>();
			UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			bg.spriteName = "1002";
			txt.text = "经验 ×"+ reward.exp;
			
			i++;
		}
		//energy
		if(reward.energy>0){
			GameObject item = createItem(i);
			GameObject oi = item.transform.FindChild("item").gameObject;
			NGUITools.SetActive(oi,true);
			UISprite bg = oi.gameObject.GetComponent<UISprite>();
			UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			bg.spriteName = "体力道具";
			txt.text = "体力 ×"+ reward.energy;
			
			i++;
		}
		//money
		if(reward.money>0){
			GameObject item = createItem(i);
			GameObject oi = item.transform.FindChild("item").gameObject;
			NGUITools.SetActive(oi,true);
			UISprite bg = oi.gameObject.GetComponent<UISprite>();
			UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			bg.spriteName = "1001";
			txt.text = "金钱 ×"+ reward.money;
			i++;
		}
		//rmb
		if(reward.rmb>0){
			GameObject item = createItem(i);
			GameObject oi = item.transform.FindChild("item").gameObject;
			NGUITools.SetActive(oi,true);
			UISprite bg = oi.gameObject.GetComponent<UISprite>();
			UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			bg.spriteName = "1003";
			txt.text = "宝石 ×"+ reward.rmb;
			i++;
		}
		//items
		if(reward.items != null){
			foreach(Item itID in reward.items){
				if(itID.num<=0){continue;}
				// Items whose config overlay is "1" get one tile showing the count; any other item
				// gets one tile per unit, so num 3 yields three tiles without counts.
				if(PlayerData.dataConfig.Items[itID.tid.ToString()].overlay == "1"){
					GameObject item = createItem(i);
					ItemConf it = PlayerData.dataConfig.Items[itID.tid.ToString()];
					GameObject oi = item.transform.FindChild("item").gameObject;
					NGUITools.SetActive(oi,true);
					UISprite bg = oi.gameObject.GetComponent<UISprite>();
					UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					bg.spriteName = it.resID;
					txt.text = Tools.QColor(int.Parse(it.quality),0)+it.name+"×"+ itID.num;
					
					i++;
				}else{
					for(int j = 0;j<itID.num;j++){
						GameObject item = createItem(i);
						ItemConf it = PlayerData.dataConfig.Items[itID.tid.ToString()];
						// Items of config type 经验卡 use the card child, which only gets a sprite
						// and no name label.
						if(it.type == "经验卡"){
							GameObject oi = item.transform.FindChild("card").gameObject;
							NGUITools.SetActive(oi,true);
							UISprite bg = oi.gameObject.GetComponent<UISprite>();
							bg.spriteName = it.resID;
						}else{
							GameObject oi = item.transform.FindChild("item").gameObject;
							NGUITools.SetActive(oi,true);
							UISprite bg = oi.gameObject.GetComponent<UISprite>();
							UILabel txt = oi.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
							bg.spriteName = it.resID;
							txt.text = Tools.QColor(int.Parse(it.quality),0)+it.name;
						}
						i++;
					}
				}
			}
		}
		//equip
		if(reward.equips != null){
			foreach(Equip id in reward.equips){
				GameObject it = createItem(i);
				GameObject item = it.transform.FindChild("item").gameObject;
				NGUITools.SetActive(item,true);
				UISprite bg = item.gameObject.GetComponent<UISprite>();
				EquipConf iconf = PlayerData.dataConfig.Equips[id.tid.ToString()];
				UILabel txt = item.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
				bg.spriteName = iconf.resID;
				txt.text = Tools.QColor(int.Parse(iconf.quality),0)+iconf.name;
				i ++;
				
				GameObject itemS = item.transform.FindChild("suit").gameObject;
				UISprite lS = item.transform.FindChild("level/num0").GetComponent<UISprite>();
				UISprite lM = item.transform.FindChild("level/num1").GetComponent<UISprite>();
				itemS.SetActive(true);
				item.transform.FindChild("level").gameObject.SetActive(true);
				// The suit marker is switched on first and hidden again when the config has no
				// equipment set.
				if(iconf.equipmentSet == string.Empty){
					itemS.SetActive(false);
				}
				// Level is drawn with two digit sprites: num0 holds the ones digit and num1 a
				// leading "1" only when level exceeds 9, e.g. level 12 sets num0 to "2" and num1
				// to "1", while level 7 sets num0 to "7" and hides num1.
				if(id.level > 9){
					lS.spriteName = (id.level-10).ToString();
					lM.spriteName = "1";
					lM.gameObject.SetActive(true);
				}else{
					lS.spriteName = id.level.ToString();
					lM.gameObject.SetActive(false);
				}
			}
		}
		//players
		if(reward.players != null){
			foreach(Players pd in reward.players){
				GameObject it = createItem(i);
				GameObject player = it.transform.FindChild("player").gameObject;
				NGUITools.SetActive(player,true);
				CardShow cs = player.GetComponent<CardShow>();
				cs.Init(Tools.CopyData<PlayerConf,Players>(new PlayerConf(),pd));
				i++;
			}
		}
		//playerCards
		if(reward.playerCards != null){
			foreach(CardPlayer pc in reward.playerCards){
				// Each player card entry yields num tiles, one per copy.
				for(int j = 0;j<pc.num;j++){
					GameObject it = createItem(i);
					GameObject item = it.transform.FindChild("item").gameObject;
					NGUITools.SetActive(item,true);
					UISprite bg = item.gameObject.GetComponent<UISprite>();
					PlayerConf p = PlayerData.dataConfig.Players[pc.tid.ToString()];
					UILabel txt = item.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					bg.spriteName = p.resID;
					txt.text = p.name;
					i ++;
				}
			}
		}
		
		Tools.goldCardAE(PlayerData.generalReward);
	}
	
	/// <summary>
	/// Places tile i in a five-column grid starting at (-1147, 104), with tiles 172 units apart
	/// across and 252 down; i/5 is integer division, so i = 7 lands in column 2, row 1 at (-803,
	/// -148). The copy is named item plus its index.
	/// </summary>
	private GameObject createItem(int i){
		int x = 172;
		int y = -252;
		int startX = -1147;
		int startY = 104;
		
		int poX = startX +x*(i%5);
		float poY = startY+y*Mathf.Floor(i/5);
		
		GameObject go = GameObject.Instantiate(_ItemModel) as GameObject;
		go.transform.parent = UIGrid;
		go.transform.localPosition = new Vector3(poX,poY,0);
		go.transform.localScale = new Vector3(1,1,1);
		go.name = "item"+i;
		return go;
	}
	
	/// <summary>
	/// Hides the popup first, then notifies the view that opened it; type 3 calls setCollider(true)
	/// on the Bag object's BagView, and type 0 only hides.
	/// </summary>
	private void backHandle(GameObject b){
		NGUITools.SetActive(gameObject,false);
		if(type ==1){
			_StarCraftView.rewardBcHandle();
		}else if(type == 2){
			GameObject.Find("Mail").GetComponent<MailView>().setCollider(true);
		}else if(type == 3){
			GameObject.Find("Bag").GetComponent<BagView>().setCollider(true);
		}
	}
}

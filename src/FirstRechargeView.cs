/*
 * Shows the single reward of a first-recharge activity as one horizontal row of cards. init stores
 * the data, shows its content text, wires the button and clears UIGrid. It then walks the reward's
 * categories in the same fixed order as the cumulative view: exp, energy, money, rmb, items,
 * equips, heroes, hero cards. For each entry it asks createItem for a fresh clone of _ItemModel,
 * using the running count nn as both the clone's index and its horizontal position. Unlike the
 * cumulative view, every entry gets its own clone rather than a slot inside a shared row.
 */
using UnityEngine;
using LitJson;

#pragma warning disable 0219

public class FirstRechargeView : MonoBehaviour {
	
	public GameObject _ItemModel;
	public Transform UIGrid;
	
	/// <summary>
	/// Holds the activity passed to the most recent init.
	/// </summary>
	FirstRechargeActivity data;
	
	void Awake()
	{
	}
	
	void OnEnable()
	{

	}
	
	public void init(FirstRechargeActivity _data)
	{
		/// 增加点击事件
		data = _data;

		UILabel rule = transform.FindChild ("rule").GetComponent<UILabel> ();
		// The activity's content text is shown without changes in the "rule" label.
		rule.text = data.content;
		GameObject btn = transform.FindChild ("btn").gameObject;
		// Assigning with "=" replaces any earlier handler, so repeated init calls leave a single
		// click action.
		UIEventListener.Get(btn).onClick = delegate (GameObject go) {
			Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
		};
		// The activity has a single reward; if it is null, the first field access throws.
		Reward reward = data.reward;
		// nn counts created cards and is passed to createItem, so the nth card is placed nth from
		// the left.
		int nn = 0;
		// 物品柜员
		ExtString.clear (UIGrid);
		// 经验
		if (reward.exp > 0)
		{
			// Each category fills the "item" child of its own clone.
			GameObject g1 = createItem(nn);
			GameObject g2 = g1.transform.FindChild("item").gameObject;
			NGUITools.SetActive(g2, true);
			UISprite spr2 = g2.gameObject.GetComponent<UISprite>();
			UILabel lanme2 = g2.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			
			spr2.spriteName = "1002";
			lanme2.text = "经验 ×" + reward.exp;
			nn++;
		}
		// 体力
		if (reward.energy > 0)
		{
			GameObject g2 = createItem(nn);
			GameObject g3 = g2.transform.FindChild("item").gameObject;
			NGUITools.SetActive(g3, true);
			UISprite spr3 = g3.gameObject.GetComponent<UISprite>();
			UILabel lanme3 = g3.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			
			spr3.spriteName = "体力道具";
			lanme3.text = "体力 ×" + reward.energy;
			nn++;
		}
		// 金钱
		if (reward.money > 0)
		{
			GameObject g3 = createItem(nn);
			GameObject g5 = g3.transform.FindChild("item").gameObject;
			NGUITools.SetActive(g5, true);
			UISprite spr5 = g5.gameObject.GetComponent<UISprite>();
			UILabel lanme5 = g5.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			
			spr5.spriteName = "1001";
			lanme5.text = "金钱 ×" + reward.money;
			nn++;
		}
		// 钻石
		if (reward.rmb > 0)
		{
			GameObject g4 = createItem(nn);
			GameObject g6 = g4.transform.FindChild("item").gameObject;
			NGUITools.SetActive(g6, true);
			UISprite spr6 = g6.gameObject.GetComponent<UISprite>();
			UILabel lanme6 = g6.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
			
			spr6.spriteName = "1003";
			lanme6.text = "宝石 ×" + reward.rmb;
			nn++;
		}
		// 道具
		if (reward.items != null)
		{
			foreach (Item _item in reward.items)
			{
				// Items with num <= 0 get no card and do not advance the position.
				if(_item.num<=0){continue;}
				// An overlay of "1" gives one card labelled with the count; otherwise each unit
				// gets its own card, so 3 units produce three clones.
				if (PlayerData.dataConfig.Items [_item.tid.ToString ()].overlay == "1") 
				{						
					GameObject g7 = createItem(nn);
					ItemConf itemconf7 = PlayerData.dataConfig.Items[_item.tid.ToString()];
					GameObject g8 = g7.transform.FindChild("item").gameObject;
					NGUITools.SetActive(g8, true);
					UISprite spr8 = g8.gameObject.GetComponent<UISprite>();
					UILabel lanme8 = g8.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					
					spr8.spriteName = itemconf7.resID;
					// int.Parse on quality throws FormatException if the config text is not
					// numeric.
					lanme8.text = Tools.QColor(int.Parse(itemconf7.quality),0) + itemconf7.name + "×" + _item.num;						
					
					nn++;
				} 
				else 
				{
					for(int i = 0; i < _item.num; i++)
					{
						GameObject g7 = createItem(nn);
						ItemConf itemconf7 = PlayerData.dataConfig.Items[_item.tid.ToString()];
						// Items of type "经验卡" show only a sprite on the "card" child, with no
						// label.
						if (itemconf7.type == "经验卡") 
						{
							GameObject g8 = g7.transform.FindChild("card").gameObject;
							NGUITools.SetActive(g8, true);
							UISprite spr8 = g8.gameObject.GetComponent<UISprite>();
							
							spr8.spriteName = itemconf7.resID;
						} else 
						{
							GameObject g8 = g7.transform.FindChild("item").gameObject;
							NGUITools.SetActive(g8, true);
							UISprite spr8 = g8.gameObject.GetComponent<UISprite>();
							UILabel lanme8 = g8.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
							
							spr8.spriteName = itemconf7.resID;
							lanme8.text = Tools.QColor(int.Parse(itemconf7.quality),0) + itemconf7.name;
						}
						nn++;
					}
				}
			}
		}
		// 装备
		if (reward.equips != null)
		{
			foreach (Equip _item in reward.equips)
			{
				GameObject g9 = createItem(nn);
				GameObject g10 = g9.transform.FindChild("item").gameObject;
				NGUITools.SetActive(g10, true);
				UISprite spr10 = g10.gameObject.GetComponent<UISprite>();
				EquipConf equipconf = PlayerData.dataConfig.Equips[_item.tid.ToString()];
				UILabel lanme10 = g10.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
				
				spr10.spriteName = equipconf.resID;
				lanme10.text = Tools.QColor(int.Parse(equipconf.quality),0) + equipconf.name;
				nn++;
				
				GameObject suit = g10.transform.FindChild("suit").gameObject;
				UISprite num0 = g10.transform.FindChild("level/num0").GetComponent<UISprite>();
				UISprite num1 = g10.transform.FindChild("level/num1").GetComponent<UISprite>();
				suit.SetActive(true);
				g10.transform.FindChild("level").gameObject.SetActive(true);
				// The suit marker is hidden when equipmentSet is empty.
				if (equipconf.equipmentSet == string.Empty)
				{
					suit.SetActive(false);
				}
				// Level 15 gives num1 "1" and num0 "5"; levels of 9 or below hide num1.
				if (_item.level > 9)
				{
					num0.spriteName = (_item.level - 10).ToString();
					num1.spriteName = "1";
					num1.gameObject.SetActive(true);
				}
				else
				{
					num0.spriteName = _item.level.ToString();
					num1.gameObject.SetActive(false);
				}
			}
		}
		// 武将
		if (reward.players != null)
		{
			foreach (Players players in reward.players)
			{
				GameObject g11 = createItem(nn);
				// Heroes use the clone's "player" child, filled by CardShow.
				GameObject g12 = g11.transform.FindChild("player").gameObject;
				NGUITools.SetActive(g12, true);
				CardShow show = g12.GetComponent<CardShow>();
				show.Init(PlayerData.dataConfig.Players[players.tid.ToString()]);
				nn++;
			}
		}
		// 武将卡
		if (reward.playerCards != null)
		{
			foreach (CardPlayer playerCard in reward.playerCards)
			{
				// Each hero card unit gets its own clone.
				for(int i = 0; i < playerCard.num; i++)
				{
					GameObject g11 = createItem(nn);
					GameObject g12 = g11.transform.FindChild("item").gameObject;
					NGUITools.SetActive(g12, true);
					UISprite spr12 = g12.gameObject.GetComponent<UISprite>();
					PlayerConf playerconf = PlayerData.dataConfig.Players[playerCard.tid.ToString()];
					UILabel lanme12 = g12.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					
					spr12.spriteName = playerconf.resID;
					lanme12.text = playerconf.name;
					nn++;
				}
			}
		}
	}

	/// <summary>
	/// Places card i at x = -341 + 188·i, y = -321, so i = 3 lands at x = 223; the clone is named
	/// "item" plus i.
	/// </summary>
	private GameObject createItem(int i)
	{
		int _cardW = 188; 	// 横向间隔
		int _cardX = -341;
		int _cardY = -321;
		int _x = _cardX + _cardW * i;
		int _y = _cardY;
		// 生成奖励
		GameObject _item = Instantiate (_ItemModel) as GameObject;
		// Setting parent keeps world coordinates, so local position and scale are set right after
		// it.
		_item.transform.parent = UIGrid;
		_item.transform.localPosition = new Vector3 (_x, _y, 0);
		_item.transform.localScale = new Vector3 (1, 1, 1);
		_item.name = "item" + (i);
		return _item;
	}

	/// <summary>
	/// Repeats the button's parent switch from "Recharge" to "Main" in the GameObject-parameter
	/// shape of an NGUI click handler.
	/// </summary>
	private void um(GameObject go)
	{
		Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
	}
}

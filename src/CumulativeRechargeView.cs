/*
 * Builds the scrolling list of reward rows for a cumulative-recharge activity, one row per entry
 * in the activity's rewards. Awake finds the scene's scroll view and scroll bar by name, and init
 * needs that to have happened because it resets the scroll bar. init stores the data, wires the
 * button, shows the recharged total and clones _ItemModel once per reward, stacked downward. Each
 * row shows its threshold from data.nums (same index) as digit sprites and marks it reached when
 * data.num meets it. It then fills the row's slots "reward0", "reward1", … in a fixed category
 * order, one shared counter choosing the next slot.
 */
using UnityEngine;
using LitJson;

#pragma warning disable 0219

public class CumulativeRechargeView : MonoBehaviour {
    /// <summary>
    /// Both are looked up by scene-wide object name in Awake rather than assigned in the inspector.
    /// </summary>
    UIScrollView ScrollView;
    UIScrollBar ScrollBar;

	/// <summary>
	/// Prefab cloned per reward row; init looks up its children by name, so renaming any of them in
	/// the prefab breaks init.
	/// </summary>
	public GameObject _ItemModel;
	public Transform UIGrid;

	CumulativeRechargeActivity data;

    void Awake()
    {
        // GameObject.Find returns null when no active object has that name, and GetComponent on
        // null then throws.
        ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
        ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
    }

    void OnEnable()
    {

    }

    /// <summary>
    /// Assigning onClick with "=" replaces any earlier handler, so calling init again does not
    /// stack click handlers.
    /// </summary>
    public void init(CumulativeRechargeActivity _data)
    {
        /// 增加点击事件
        data = _data;
		GameObject btn = transform.FindChild("btn").gameObject;
		UIEventListener.Get(btn).onClick = delegate (GameObject go) {
			Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
		};
		// 当前已充值
		UILabel num = transform.FindChild("num").GetComponent<UILabel> ();
		// [ffff00] is an NGUI colour tag, so the amount after it is drawn in yellow.
		num.text = "当前已充值：[ffff00]" + data.num.ToString();
		// Row o sits at x = -333, y = 202 - 170·o; for example the third row (o = 2) lands at y =
		// -138.
		int _cardW = -170; 	// 纵向间隔
		int _cardX = -333;
		int _cardY = 202 ;
		// 物品柜员
		ExtString.clear (UIGrid);
		ScrollBar.value = 0;
		// o indexes both the row and data.nums, so data.nums needs at least as many entries as
		// data.rewards or indexing throws.
		int o = 0;
		foreach (Reward _reward in data.rewards) {
			int _x = _cardX;
			int _y = _cardY + _cardW * o ;
			// 生成奖励
			GameObject _item = Instantiate (_ItemModel) as GameObject;
			_item.transform.parent = UIGrid;
			_item.transform.localPosition = new Vector3 (_x, _y, 0);
			// Setting parent keeps the world transform, so local position and scale are set
			// explicitly afterwards.
			_item.transform.localScale = new Vector3 (1, 1, 1);
			_item.name = "item" + (o);

			#region 设置角标

			UILabel lName = _item.transform.FindChild ("lName").GetComponent<UILabel> ();
			// When the total is below the threshold, lName keeps whatever text the prefab holds.
			if (data.num >= data.nums [o]) {
				lName.text = "已达成";
			}
			// All four digit groups are hidden first, then exactly one is re-enabled according to
			// the threshold's size.
			_item.transform.FindChild ("num1000").gameObject.SetActive(false);
			_item.transform.FindChild ("num100").gameObject.SetActive(false);
			_item.transform.FindChild ("num10").gameObject.SetActive(false);
			_item.transform.FindChild ("num").gameObject.SetActive(false);



			int i0;
			int i1;
			int i2;
			// 设置标示
			if ((int)data.nums [o] > 999 && (int)data.nums [o] < 10000) {
				_item.transform.FindChild ("num1000").gameObject.SetActive(true);
				i0 = data.nums [o] / 1000;
				i1 = (data.nums [o] - 1000 * i0) / 100;
				i2 = ((data.nums [o] - 1000 * i0) - (i1 * 100)) / 10;
				int i3 = (data.nums [o] - 1000 * i0) - (i1 * 100) - (i2 * 10);
				_item.transform.FindChild ("num1000/num0").GetComponent<UISprite> ().spriteName = i3.ToString();
				_item.transform.FindChild ("num1000/num1").GetComponent<UISprite> ().spriteName = i2.ToString();
				_item.transform.FindChild ("num1000/num2").GetComponent<UISprite> ().spriteName = i1.ToString();
				_item.transform.FindChild ("num1000/num3").GetComponent<UISprite> ().spriteName = i0.ToString();
			} else if ((int)data.nums [o] > 99 && (int)data.nums [o] < 1000) {
				_item.transform.FindChild ("num100").gameObject.SetActive(true);
				i0 = data.nums [o] / 100;
				i1 = (data.nums [o] - 100 * i0) / 10;
				i2 = (data.nums [o] - 100 * i0) - (i1 * 10);
				_item.transform.FindChild ("num100/num0").GetComponent<UISprite> ().spriteName = i2.ToString();
				_item.transform.FindChild ("num100/num1").GetComponent<UISprite> ().spriteName = i1.ToString();
				_item.transform.FindChild ("num100/num2").GetComponent<UISprite> ().spriteName = i0.ToString();			
			} else if ((int)data.nums [o] > 9 && (int)data.nums [o] < 100) {
				_item.transform.FindChild ("num10").gameObject.SetActive(true);
				i0 = data.nums [o] / 10;
				i1 = (data.nums [o] - 10 * i0);
				_item.transform.FindChild ("num10/num0").GetComponent<UISprite> ().spriteName = i1.ToString();
				_item.transform.FindChild ("num10/num1").GetComponent<UISprite> ().spriteName = i0.ToString();					
			} else {
				_item.transform.FindChild ("num").gameObject.SetActive(true);
				i0 = data.nums [o];
				_item.transform.FindChild ("num/num0").GetComponent<UISprite> ().spriteName = i0.ToString();					
			}
			#endregion
			Reward reward = _reward;
			// nn is the next free slot, so slot positions depend on which categories are present:
			// exp and money with no energy put money in reward1.
			int nn = 0;
			// 经验
			if (reward.exp > 0)
			{
				// If the prefab has fewer reward slots than the row has entries, FindChild returns
				// null and .gameObject throws.
				GameObject g1 = _item.transform.FindChild("reward" + nn).gameObject;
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
				GameObject g2 = _item.transform.FindChild("reward" + nn).gameObject;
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
				GameObject g3 = _item.transform.FindChild("reward" + nn).gameObject;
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
				GameObject g4 = _item.transform.FindChild("reward" + nn).gameObject;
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
				// Entries with num <= 0 are skipped and use no slot.
				for (int ii = 0,ij = reward.items.Count; ii<ij; ii++)
				{
					Item item = reward.items[ii];
					if(item.num<=0){continue;}

					// Items whose config overlay is "1" take one slot with the count in the label;
					// any other item takes one slot per unit, so 3 units use three slots.
					if (PlayerData.dataConfig.Items [item.tid.ToString ()].overlay == "1") 
					{						
						GameObject g7 = _item.transform.FindChild("reward" + nn).gameObject;
						ItemConf itemconf7 = PlayerData.dataConfig.Items[item.tid.ToString()];
						GameObject g8 = g7.transform.FindChild("item").gameObject;
						NGUITools.SetActive(g8, true);
						UISprite spr8 = g8.gameObject.GetComponent<UISprite>();
						UILabel lanme8 = g8.transform.FindChild("txt").gameObject.GetComponent<UILabel>();

						spr8.spriteName = itemconf7.resID;
						// quality is parsed with int.Parse, which throws FormatException on
						// non-numeric config text.
						lanme8.text = Tools.QColor(int.Parse(itemconf7.quality),0) + itemconf7.name + "×" + item.num;						

						nn++;
					} 
					else 
					{
						for(int jj = 0; jj < item.num; jj++)
						{
							GameObject g7 = _item.transform.FindChild("reward" + nn).gameObject;
							ItemConf itemconf7 = PlayerData.dataConfig.Items[item.tid.ToString()];
							// Items of type "经验卡" use the slot's "card" child and show only a
							// sprite, with no label.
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
				foreach (Equip equip in reward.equips)
				{
					GameObject g9 = _item.transform.FindChild("reward" + nn).gameObject;
					GameObject g10 = g9.transform.FindChild("item").gameObject;
					NGUITools.SetActive(g10, true);
					UISprite spr10 = g10.gameObject.GetComponent<UISprite>();
					EquipConf equipconf = PlayerData.dataConfig.Equips[equip.tid.ToString()];
					UILabel lanme10 = g10.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					
					spr10.spriteName = equipconf.resID;
					lanme10.text = Tools.QColor(int.Parse(equipconf.quality),0) + equipconf.name;
					nn++;

					// The suit marker stays on only when the equipment's equipmentSet is
					// non-empty.
					GameObject suit = g10.transform.FindChild("suit").gameObject;
					UISprite num0 = g10.transform.FindChild("level/num0").GetComponent<UISprite>();
					UISprite num1 = g10.transform.FindChild("level/num1").GetComponent<UISprite>();
					suit.SetActive(true);
					g10.transform.FindChild("level").gameObject.SetActive(true);
					if (equipconf.equipmentSet == string.Empty)
					{
						suit.SetActive(false);
					}
					// Levels above 9 use two sprites: level 12 gives num1 "1" and num0 "2"; lower
					// levels hide num1.
					if (equip.level > 9)
					{
						num0.spriteName = (equip.level - 10).ToString();
						num1.spriteName = "1";
						num1.gameObject.SetActive(true);
					}
					else
					{
						num0.spriteName = equip.level.ToString();
						num1.gameObject.SetActive(false);
					}
				}
			}
			// 武将
			if (reward.players != null)
			{
				foreach (Players players in reward.players)
				{
					// Heroes use the slot's "player" child, filled by CardShow from the hero
					// config.
					GameObject g11 = _item.transform.FindChild("reward" + nn).gameObject;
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
					// One slot per card unit, as with items whose overlay is not "1".
					for(int i = 0; i < playerCard.num; i++)
					{
						GameObject g11 = _item.transform.FindChild("reward" + nn).gameObject;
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
			// o advances only after a row is fully built, keeping it aligned with data.nums.
			o++;
		}
    }

	/// <summary>
	/// Performs the same parent switch as the button delegate and has the GameObject-parameter
	/// shape of an NGUI click handler.
	/// </summary>
	private void ul(GameObject go)
	{
		Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
	}
}

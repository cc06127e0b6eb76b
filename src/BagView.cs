/*
 * Runs the bag screen. It copies the player's items, equipment and player cards from
 * PlayerData.roleInfo into four tab lists, lays the chosen tab out as a grid of cloned cells, and
 * fills that tab's detail panel for the selected cell. The shared fields type (tab) and curPos
 * (cell) drive the flow OnEnable → handleData → showData → showContent, and every tab, cell and
 * button click changes them and redraws. Selling, using, claiming and upgrading go through network
 * requests, pop views or a screen switch. After a request succeeds, handleData and showData
 * rebuild the lists and grid, and setCollider turns cell clicks off while a popup is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Equip fields plus a stack count; handleData builds one per item, equipment or player card
/// through ExtString.Merge so every tab can be drawn from the same type.
/// </summary>
public class BagItem : Equip{
	public int num;
}

public class BagView : MonoBehaviour {
	/// <summary>
	/// 数据
	/// </summary>
	public List<Item> items;
	/// <summary>
	/// Together with items, these are the lists handleData takes from PlayerData.roleInfo;
	/// updateBagNum counts all three, treating a null list as empty.
	/// </summary>
	public List<Equip> equips;
	public List<CardPlayer> playerCards;
	
	/// <summary>
	/// The four tab lists, reached by index through getData: 0 equipment, 1 special items, 2 card
	/// items, 3 player cards; handleData clears and refills them.
	/// </summary>
	public List<BagItem> equipItems = new List<BagItem>();
	public List<BagItem> specialItems = new List<BagItem>();
	public List<BagItem> cardItems = new List<BagItem>();
	public List<BagItem> playerItems = new List<BagItem>();

	public Transform UIGrid;
	public GameObject _ItemModel;

	/// <summary>
	/// Cell clone whose "ef" child is shown as the selection mark; showData resets it and
	/// itemHandle moves it.
	/// </summary>
	private GameObject curItemMc;
	/// <summary>
	/// Current tab index 0..3; it decides which list getData returns and which branch showData,
	/// showContent and the button handlers take.
	/// </summary>
	public int type;
	/// <summary>
	/// Index of the selected cell within the current tab's list; showData clamps it to the last
	/// index when the list has shrunk.
	/// </summary>
	private int curPos;
	
	/// <summary>
	/// The highlighted tab sprite and the visible detail panel, kept so the next showData can reset
	/// the tab and hide the panel before picking new ones.
	/// </summary>
	private UISprite curBtn;
	private GameObject curRightContent;
	
	/// <summary>
	/// Set by showContent for tab 0 so suitBtnHandle knows which equipment's set to show.
	/// </summary>
	public BagItem curEquip;

	public PopSellView _popSellView;
	public PopComposeView _popComposeView;
	public PopPlayerView _popPlayerView;
	
	private UIScrollView ScrollView;
	private UIScrollBar ScrollBar;
	private StarPopRewardView _PopRewardView;
	public GameObject _Content;

	/// <summary>
	/// Caches the scroll view, the scroll bar, the reward popup and the dynamic content root, then
	/// binds all four tab buttons to btnHandle.
	/// </summary>
	private void Awake() {
		ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
		ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
		_PopRewardView = transform.FindChild("pop/PopReward").GetComponent<StarPopRewardView>();
		_Content = transform.FindChild("dynamic").gameObject;
		// The names must match the "btn" + index parsing in btnHandle.
		for(int i=0; i<4; i++){
			GameObject mc = GameObject.Find("btn"+i);
			UIEventListener.Get(mc).onClick = btnHandle;
		}
	}

	/// <summary>
	/// Rebinds the back button, rebuilds the lists, and opens the first non-empty tab with the
	/// first cell selected and the scroll bar at the top.
	/// </summary>
	void OnEnable() {
		GameObject mc = GameObject.Find("back");
		UIEventListener.Get(mc).onClick = backHandle;
		handleData();
		// Tabs are tried in order 0..3; if all four are empty, type keeps its old value and
		// showData draws an empty grid with the detail panel hidden.
		if (getData(0).Count > 0) {
			type = 0;
		} else if (getData(1).Count > 0) {
			type = 1;
		} else if (getData(2).Count > 0) {
			type = 2;
		} else if (getData(3).Count > 0) {
			type = 3;
		}
		curPos = 0;
		
		showData(type);
		ScrollBar.value = 0;
	}

	/// <summary>
	/// Shows used/maximum bag slots as the combined count of items, equipment and player cards
	/// against Limit.bagMax.
	/// </summary>
	private void updateBagNum() {
		UILabel txt = GameObject.Find("numItemTxt").GetComponent<UILabel>();
		int total = (items != null ? items.Count : 0) + (equips != null ? equips.Count : 0) + (playerCards != null ? playerCards.Count : 0);
		// At or over the limit the text gets the NGUI colour prefix [ff0000]; for example 50 of 50
		// shows red while 49 of 50 does not.
		if (total >= Limit.bagMax) {
			txt.text = "[ff0000]"+total + "/" + Limit.bagMax;
		} else {
			txt.text = total + "/" + Limit.bagMax;
		}
	}
	
	void btnHandle(GameObject mc) {
		// Button names are "btn" plus the tab index, so Substring(3) gives 0..3.
		int id = int.Parse(mc.name.Substring(3));
		// An empty tab only shows a toast; type, curPos and the grid stay as they were.
		if (getData(id).Count > 0) {
			curPos = 0;
			type = id;
			showData(type);
			ScrollBar.value = 0;
		} else {
			Toast.Show("还没获得此类道具");
		}
	}

	
	/// <summary>
	/// Rebuilds the grid for tab pos and selects curPos. Callers pass type, so the cell branches
	/// below, which test type, match the list being drawn.
	/// </summary>
	void showData(int pos) {
		// The newly chosen tab button gets sprite phb24 at width 144; the previous one is put back
		// to phb25 at width 132.
		GameObject btnMc = transform.FindChild("dynamic/btn/btn" + pos).gameObject;
		if (curBtn != null) {
			curBtn.spriteName = "phb25";
			curBtn.width = 132;
		}
		curBtn = btnMc.GetComponent<UISprite>();
		curBtn.spriteName = "phb24";
		curBtn.width = 144;
		if (curRightContent != null) {
			NGUITools.SetActive(curRightContent, false);
		}
		curRightContent = transform.FindChild("dynamic/rightContent"+pos).gameObject;
		NGUITools.SetActive(curRightContent, true);
		// Clears the grid's old cells before the new clones are added.
		ExtString.clear(UIGrid);
		
		curItemMc = null;
		
		// Cells sit four to a row, 157 apart across and 200 down. For count 5: posX = 130 +
		// 157*(5%4) = 287, posY = -130 - 200*1 = -330.
		int _w = 157;
		int _h = -200;
		int _x = 130;
		int _y = -130;
		int num = 12;
		
		List<BagItem> len = getData(pos);
		int count = 0;
		
		foreach (BagItem item in len) {
			float _lx = Mathf.Floor(count / num);
			int posX = _x + _w * (count % 4);
			float posY = _y + _h * Mathf.Floor(count / 4);
			GameObject clone = Instantiate(_ItemModel) as GameObject;
			clone.transform.parent = UIGrid;
			clone.transform.localPosition = new Vector3(posX, posY, 0);
			clone.transform.localScale = new Vector3(0.8f, 0.8f, 1);
			// The "item" + index name is what itemHandle parses to get the list index back.
			clone.name = "item" + count;
			
			// Equipment cells show name and level only; item and player cells add "×" and the
			// stack count after the name.
			if (type == 0) {
				GameObject cloneChild = clone.transform.FindChild("item").gameObject;
				NGUITools.SetActive(cloneChild, true);
				UISprite bg = cloneChild.gameObject.GetComponent<UISprite>();
				EquipConf _data = PlayerData.dataConfig.Equips[item.tid+""];
				UILabel txt = cloneChild.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
				bg.spriteName = _data.resID;
				txt.text = Tools.QColor(int.Parse(_data.quality), 0) + _data.name;
				// Equipment of the special type skips the set mark and the level digits entirely.
				if (_data.type != "特殊装备类") {
					GameObject _suitMc = cloneChild.transform.FindChild("suit").gameObject;
					UISprite _levelMc = cloneChild.transform.FindChild("level/num0").GetComponent<UISprite>();
					UISprite _levelMc2 = cloneChild.transform.FindChild("level/num1").GetComponent<UISprite>();
					_suitMc.SetActive(true);
					cloneChild.transform.FindChild("level").gameObject.SetActive(true);
					if (_data.equipmentSet == string.Empty) {
						_suitMc.SetActive(false);
					}
					// Levels are drawn as digit sprites with only a one for tens: level 12 gives
					// num0 "2" and num1 "1", while level 7 gives num0 "7" with num1 hidden.
					if (item.level > 9) {
						_levelMc.spriteName = (item.level - 10) + "";
						_levelMc2.spriteName = "1";
						_levelMc2.gameObject.SetActive(true);
					} else {
						_levelMc.spriteName = item.level + "";
						_levelMc2.gameObject.SetActive(false);
					}
				}
			} else if (type == 3) {
				GameObject cloneChild = clone.transform.FindChild("item").gameObject;
				NGUITools.SetActive(cloneChild, true);
				UISprite bg = cloneChild.gameObject.GetComponent<UISprite>();
				PlayerConf _data = PlayerData.dataConfig.Players[item.tid+""];
				UILabel txt = cloneChild.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
				bg.spriteName = _data.resID;
				txt.text = Tools.QColor(int.Parse(_data.quality), 0) +_data.name+" ×"+item.num;
			} else {
				ItemConf _data = PlayerData.dataConfig.Items[item.tid+""];
				GameObject cloneChild = clone.transform.FindChild("item").gameObject;
				NGUITools.SetActive(cloneChild, true);
				UISprite bg = cloneChild.gameObject.GetComponent<UISprite>();
				UILabel txt = cloneChild.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
				bg.spriteName = _data.resID;
				txt.text = Tools.QColor(int.Parse(_data.quality), 0) + _data.name+" ×"+item.num;
			}
			UIEventListener.Get(clone).onClick = itemHandle;
			// Marks the cell at curPos; if curPos is past the end, the last cell is marked
			// instead. For example, curPos 4 in a list now 4 long marks cell 3.
			if (count == curPos || (count == len.Count-1 && curItemMc == null)) {
				curItemMc = clone;
			}
			count++;
		}
		// Clamps curPos to match that fallback so showContent reads the marked entry; on an empty
		// list it becomes -1 but is not used.
		if (curPos >= len.Count) {
			curPos = len.Count - 1;
		}
		// The detail panel is only shown when the tab has at least one entry.
		if (len.Count > 0) {
			showContent(curPos);
			GameObject selectMc = curItemMc.transform.FindChild("ef").gameObject;
			NGUITools.SetActive(selectMc, true);
			setActiveContent(true);
		} else {
			setActiveContent(false);
		}
		if (getData(pos).Count >= num) {
			float _pos = Convert.ToSingle(curPos) / (getData(pos).Count-1);
		}
	}
	
	/// <summary>
	/// Cell click: "item7".Substring(4) gives index 7, which moves the "ef" mark to this cell and
	/// redraws the detail panel for it.
	/// </summary>
	void itemHandle(GameObject mc) {
		int id = int.Parse(mc.name.Substring(4));
		if (curItemMc != null) {
			GameObject selectMc = curItemMc.transform.FindChild("ef").gameObject;
			NGUITools.SetActive(selectMc, false);
		}
		curItemMc = mc;
		GameObject selectMc2 = curItemMc.transform.FindChild("ef").gameObject;
		NGUITools.SetActive(selectMc2, true);
		
		curPos = id;
		showContent(curPos);
	}
	
	void setActiveContent(bool b) {
		NGUITools.SetActive(curRightContent, b);
	}
	
	/// <summary>
	/// Fills the current tab's detail panel for entry id of getData(type); id must be a valid
	/// index. It also rebinds the panel buttons each time, since their state depends on the entry.
	/// </summary>
	void showContent(int id) {
		List<BagItem> len = getData(type);
		BagItem data = len[id];
		if (type == 0) {
			curEquip = data;
			EquipConf _data = PlayerData.dataConfig.Equips[data.tid+""];
			UILabel pricetxt = curRightContent.transform.FindChild("moneyTxt").GetComponent<UILabel>();
			UILabel nametxt = curRightContent.transform.FindChild("nameTxt").GetComponent<UILabel>();
			UISprite iconmc = curRightContent.transform.FindChild("item").GetComponent<UISprite>();
			// 卖出
			GameObject btnLeftMc = curRightContent.transform.FindChild("btnLeft").gameObject;
			// 升级
			GameObject btnRightMc = curRightContent.transform.FindChild("btnRight").gameObject;
			// 套装
			GameObject suitBtnMc = curRightContent.transform.FindChild("suitBtn").gameObject;
			UILabel txt0 = curRightContent.transform.FindChild("Txt/txt0").GetComponent<UILabel>();
			UILabel txt1 = curRightContent.transform.FindChild("Txt/txt1").GetComponent<UILabel>();
			UILabel txt2 = curRightContent.transform.FindChild("Txt/txt2").GetComponent<UILabel>();
			UILabel txt3 = curRightContent.transform.FindChild("Txt/txt3").GetComponent<UILabel>();
			UILabel txt4 = curRightContent.transform.FindChild("Txt/txt4").GetComponent<UILabel>();
			UILabel txt5 = curRightContent.transform.FindChild("Txt/txt5").GetComponent<UILabel>();
			UILabel txt6 = curRightContent.transform.FindChild("Txt/txt6").GetComponent<UILabel>();
			nametxt.text = Tools.QColor(int.Parse(_data.quality), 0) + _data.name;
			iconmc.spriteName = _data.resID;
			txt0.text = data.strength + "";
			txt1.text = data.shoot + "";
			txt2.text = data.through + "";
			txt3.text = data.pass + "";
			txt4.text = data.defen + "";
			txt5.text = data.save + "";
			// Only the first non-zero rate in this order is shown, as a percentage; for example
			// shootPre 0.15 shows 15%.
			if (data.shootPre != 0) {
				txt6.text = "[853cff]射门成功率[-]  "+ "[ffff00]"+data.shootPre*100 +"%[-]";
			} else if (data.passPre != 0) {
				txt6.text = "[853cff]传球成功率[-]  "+ "[ffff00]"+data.passPre*100 +"%[-]";
			} else if (data.throughPre != 0) {
				txt6.text = "[853cff]突破成功率[-]  "+ "[ffff00]"+data.throughPre*100 +"%[-]";
			} else if (data.tacklePre != 0) {
				txt6.text = "[853cff]铲球成功率[-]  "+ "[ffff00]"+data.tacklePre*100 +"%[-]";
			} else if (data.headOffPre != 0) {
				txt6.text = "[853cff]拦截成功率[-]  "+ "[ffff00]"+data.headOffPre*100 +"%[-]";
			} else if (data.savePre != 0) {
				txt6.text = "[853cff]扑救成功率[-]  "+ "[ffff00]"+data.savePre*100 +"%[-]";
			} else {
				txt6.text = "无";
			}
				

			UIEventListener.Get(btnLeftMc).onClick = btnLeftHandle;
			UIEventListener.Get(btnRightMc).onClick = btnRightHandle;
			
			GameObject _suitMc = curRightContent.transform.FindChild("suit").gameObject;
			UISprite _levelMc = curRightContent.transform.FindChild("level/num0").GetComponent<UISprite>();
			UISprite _levelMc2 = curRightContent.transform.FindChild("level/num1").GetComponent<UISprite>();
			
			// Equipment without a set hides the set mark and greys the set button (rwl6) with no
			// click handler.
			if (_data.equipmentSet == string.Empty) {
				_suitMc.SetActive(false);
				suitBtnMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(suitBtnMc).onClick = null;
			} else {
				_suitMc.SetActive(true);
				suitBtnMc.GetComponent<UISprite>().spriteName = "xx1";
				UIEventListener.Get(suitBtnMc).onClick = suitBtnHandle;
			}
			// Same digit split as the grid cells: level 10 shows num0 "0" with num1 "1".
			if (data.level > 9) {
				_levelMc.spriteName = (data.level - 10) + "";
				_levelMc2.spriteName = "1";
				_levelMc2.gameObject.SetActive(true);
 			} else {
				_levelMc.spriteName = data.level + "";
				_levelMc2.gameObject.SetActive(false);
			}
			
			UISprite moneyMc = curRightContent.transform.FindChild("moneyMc").GetComponent<UISprite>();
			// The currency icon depends on level: below 5 uses 1009, 5–9 uses 1010, 10 and up uses
			// 1011.
			if (data.level < 5) {
				moneyMc.spriteName = "1009";
			} else if (data.level < 10) {
				moneyMc.spriteName = "1010";
			} else {
				moneyMc.spriteName = "1011";
			}
			
			// Special equipment hides the level and set mark, shows price 0 and greys both sell
			// and upgrade; other equipment gets both buttons active.
			if (_data.type == "特殊装备类") {
				_suitMc.SetActive(false);
				curRightContent.transform.FindChild("level/").gameObject.SetActive(false);
				pricetxt.text = "0";
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnRightMc).onClick = null;
				
				btnLeftMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnLeftMc).onClick = null;
			} else {
				curRightContent.transform.FindChild("level/").gameObject.SetActive(true);
				// The sell price is the soldcount of the EquipmentUpgrades entry keyed by the
				// item's level.
				pricetxt.text = PlayerData.dataConfig.EquipmentUpgrades[data.level+""].soldcount;
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl3";
				UIEventListener.Get(btnRightMc).onClick = btnRightHandle;
				
				btnLeftMc.GetComponent<UISprite>().spriteName = "rwl3";
				UIEventListener.Get(btnLeftMc).onClick = btnLeftHandle;
			}
		} else if (type == 1) {
			ItemConf _data = PlayerData.dataConfig.Items[data.tid+""];
			UILabel moneytxt = curRightContent.transform.FindChild("moneyTxt").GetComponent<UILabel>();
			UILabel numtxt = curRightContent.transform.FindChild("numTxt").GetComponent<UILabel>();
			UILabel nametxt = curRightContent.transform.FindChild("nameTxt").GetComponent<UILabel>();
			UILabel infotxt = curRightContent.transform.FindChild("infoTxt").GetComponent<UILabel>();
			UISprite iconmc = curRightContent.transform.FindChild("item").GetComponent<UISprite>();
			GameObject btnLeftMc = curRightContent.transform.FindChild("btnLeft").gameObject;
			GameObject btnRightMc = curRightContent.transform.FindChild("btnRight").gameObject;
			
			moneytxt.text = _data.price;
			numtxt.text = "×" + data.num;
			nametxt.text = Tools.QColor(int.Parse(_data.quality), 0) + _data.name;
			iconmc.spriteName = _data.resID;
			infotxt.text = _data.info;
			// When canSell is "1" the sell button gets rwl6 and no handler; any other value gives
			// xx1 and btnLeftHandle.
			if (_data.canSell == "1") {
				btnLeftMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnLeftMc).onClick = null;
			} else {
				btnLeftMc.GetComponent<UISprite>().spriteName = "xx1";
				UIEventListener.Get(btnLeftMc).onClick = btnLeftHandle;
			}
			
			// Only items of the bag-usable type get an active use button.
			if (_data.type != "背包可用类") {
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnRightMc).onClick = null;
			} else {
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl3";
				UIEventListener.Get(btnRightMc).onClick = btnRightHandle;
			}
		} else if (type == 2) {
			ItemConf _data = PlayerData.dataConfig.Items[data.tid+""];
			UILabel moneytxt = curRightContent.transform.FindChild("moneyTxt").GetComponent<UILabel>();
			UILabel numtxt = curRightContent.transform.FindChild("numTxt").GetComponent<UILabel>();
			UILabel infotxt = curRightContent.transform.FindChild("infoTxt").GetComponent<UILabel>();
			CardView cardView = curRightContent.transform.FindChild("cardBig").GetComponent<CardView>();
			GameObject btnLeftMc = curRightContent.transform.FindChild("btnLeft").gameObject;
			
			moneytxt.text = _data.price;
			numtxt.text = "×" + data.num;
			// The card tab draws the item through CardView, which looks the tid up in the item
			// config.
			cardView.setData(data.tid);
			infotxt.text = _data.info;
			
			if (_data.canSell == "1") {
				btnLeftMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnLeftMc).onClick = null;
			} else {
				btnLeftMc.GetComponent<UISprite>().spriteName = "xx1";
				UIEventListener.Get(btnLeftMc).onClick = btnLeftHandle;
			}
		} else if (type == 3) {
			PlayerConf _data = PlayerData.dataConfig.Players[data.tid+""];
			UILabel moneytxt = curRightContent.transform.FindChild("moneyTxt").GetComponent<UILabel>();
			UILabel soulTxt = curRightContent.transform.FindChild("soulTxt").GetComponent<UILabel>();
			UILabel numtxt = curRightContent.transform.FindChild("numTxt").GetComponent<UILabel>();
			
			Transform playerMc = curRightContent.transform.FindChild("player");
			GameObject btnLeftMc = curRightContent.transform.FindChild("btnLeft").gameObject;
			GameObject btnRightMc = curRightContent.transform.FindChild("btnRight").gameObject;
			UILabel txt0 = curRightContent.transform.FindChild("Txt/txt0").GetComponent<UILabel>();
			UILabel txt1 = curRightContent.transform.FindChild("Txt/txt1").GetComponent<UILabel>();
			UILabel txt2 = curRightContent.transform.FindChild("Txt/txt2").GetComponent<UILabel>();
			UILabel txt3 = curRightContent.transform.FindChild("Txt/txt3").GetComponent<UILabel>();
			UILabel txt4 = curRightContent.transform.FindChild("Txt/txt4").GetComponent<UILabel>();
			UILabel txt5 = curRightContent.transform.FindChild("Txt/txt5").GetComponent<UILabel>();
			UILabel txt6 = curRightContent.transform.FindChild("Txt/txt6").GetComponent<UILabel>();
			
			CardShow cardshow = playerMc.GetComponent<CardShow>();
			cardshow.Init(_data);
			// soulArray is indexed by star minus one, so a 1-star player reads entry 0; the same
			// entry is parsed below as the amount needed.
			soulTxt.text = PlayerData.dataConfig.soulArray[int.Parse(_data.star)-1];
			moneytxt.text = _data.price;
			numtxt.text = "×"+data.num;
			txt0.text = _data.strength+"";
			txt1.text = _data.shoot+"";
			txt2.text = _data.through+"";
			txt3.text = _data.pass+"";
			txt4.text = _data.defen+"";
			txt5.text = _data.save+"";
			
			if (_data.skills != string.Empty) {
				txt6.text = PlayerData.dataConfig.Skill[_data.skills].name;
			} else {
				txt6.text = "无";
			}
			
			// position holds one or two positions split by ";": "A;B" fills both badges, "A" hides
			// the second.
			string[] arr = ExtString.Split(_data.position, ";");
			GameObject pos1 = curRightContent.transform.FindChild("Txt/pos1").gameObject;
			GameObject pos2 = curRightContent.transform.FindChild("Txt/pos2").gameObject;
			pos1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(arr[0]);
			pos1.transform.FindChild("Content").GetComponent<UILabel>().text = arr[0];
			if (arr.Length > 1) {
				NGUITools.SetActive(pos2, true);
				pos2.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(arr[1]);
				pos2.transform.FindChild("Content").GetComponent<UILabel>().text = arr[1];
			} else {
				NGUITools.SetActive(pos2, false);
			}

			// The claim button is only active when the owned count of item 14 reaches the star's
			// soulArray requirement.
			int needItem = int.Parse(PlayerData.dataConfig.soulArray[int.Parse(_data.star)-1]);
			int nowItem = PlayerData.getItem(14).num;
			if (needItem > nowItem) {
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl6";
				UIEventListener.Get(btnRightMc).onClick = null;
			} else {
				btnRightMc.GetComponent<UISprite>().spriteName = "rwl3";
				UIEventListener.Get(btnRightMc).onClick = btnRightHandle;
			}
			
			
			// Selling is always offered on the player tab, whatever the owned count.
			UIEventListener.Get(btnLeftMc).onClick = btnLeftHandle;
		}
	}
	
	/// <summary>
	/// Opens the set popup for curEquip and shows its 2-, 3- and 4-piece bonuses; for example set2
	/// "0.05" reads +5%.
	/// </summary>
	void suitBtnHandle(GameObject mc) {
		GameObject suitPop = transform.FindChild("dynamic/rightContent0/suitPop").gameObject;
		suitPop.SetActive(true);
		UILabel titleTxt = suitPop.transform.FindChild("title").GetComponent<UILabel>();
		UILabel txt2 = suitPop.transform.FindChild("txt2").GetComponent<UILabel>();
		UILabel txt3 = suitPop.transform.FindChild("txt3").GetComponent<UILabel>();
		UILabel txt4 = suitPop.transform.FindChild("txt4").GetComponent<UILabel>();

		EquipConf _data = PlayerData.dataConfig.Equips[curEquip.tid+""];
		EquipmentSetConf suitData = PlayerData.dataConfig.EquipmentSets[_data.equipmentSet];
		titleTxt.text = suitData.name;
		txt2.text = "（2）套装：射门、突破、传球、防守、扑救[ffff00]+" + (float.Parse(suitData.set2) * 100) + "%";
		txt3.text = "（3）套装：射门、突破、传球、防守、扑救[ffff00]+" + (float.Parse(suitData.set3) * 100) + "%";
		txt4.text = "（4）套装：射门、突破、传球、防守、扑救[ffff00]+" + (float.Parse(suitData.set4) * 100) + "%";
		
		// Clicking anywhere on the popup closes it; assigning onClick replaces the earlier
		// delegate rather than adding one on each opening.
		UIEventListener.Get(suitPop).onClick = delegate(GameObject go) {
			suitPop.SetActive(false);
		};
	}
	
	/// <summary>
	/// Sell button. Equipment is sold one at a time straight through a sellItem request; other tabs
	/// open _popSellView with the selected entry.
	/// </summary>
	void btnLeftHandle(GameObject mc) {
		if (type == 0) {
			BagItem item = getData(type)[curPos];
			// Quality 5 and up asks for confirmation first, and the prompt wording differs for
			// exactly 5 and for above 5; lower qualities sell at once.
			if (item.quality >= 5) {
				string tip = item.quality > 5 ? "套装" : "金色装备";
				Dialog.Show("是否确定要卖出" + tip + "?", "确定", "退出", delegate(bool value) {
						if (value) {
							SellItemReq req = new SellItemReq();
							req.name = "sellItem";
							req.num = 1;
							req.id = item.id;
							req.type = 1;
							List<object> reqs = new List<object>(){req};
							NetWorkBase.NetWorkFunc.Req(reqs, (Response data) => {
								Toast.Show("获得材料[ffff00]"+int.Parse(PlayerData.dataConfig.EquipmentUpgrades[item.level+""].soldcount));
								SoundDrive.Play("出售");
								handleData();
								showData(type);
							}, false, true);
						}
					}, false);
			} else {		
				// Same request as the confirmed path. On success it shows the soldcount for the
				// item's level, plays the sale sound and rebuilds from PlayerData.
				SellItemReq req = new SellItemReq();
				req.name = "sellItem";
				req.num = 1;
				req.id = item.id;
				req.type = 1;
				List<object> reqs = new List<object>(){req};
				NetWorkBase.NetWorkFunc.Req(reqs, (Response data) => {
					Toast.Show("获得材料[ffff00]"+int.Parse(PlayerData.dataConfig.EquipmentUpgrades[item.level+""].soldcount));
					SoundDrive.Play("出售");
					handleData();
					showData(type);
				}, false, true);
			}
		} else {
			// Cell clicks are disabled while the sell popup is open; setCollider(true) rebuilds
			// them later.
			setCollider(false);
			_popSellView.bagItem = getData(type)[curPos];
			NGUITools.SetActive(_popSellView.gameObject, true);
		}
	}
	
	/// <summary>
	/// Use or upgrade button, based on the tab. Tab 0 hands the equipment to EquipUpgradView and
	/// switches screens, tab 1 uses an item, tab 3 claims a player, and tab 2 does nothing.
	/// </summary>
	void btnRightHandle(GameObject mc) {
		BagItem bagItem = getData(type)[curPos];
		if (type == 0) {
			//装备升级
			EquipUpgradView.equip = getData(type)[curPos];
			Tools.UISwitch(this.gameObject, "EquipUpgrad", "Main");
		} else if (type == 1) {
			// Item 16 is refused while energy is above 99, so no request is sent.
			if (bagItem.tid == 16 && PlayerData.roleInfo.energy > 99) {
				Toast.Show("球队能量已满，请消耗部分后再试!");
				return;
			}
			UseItemReq req = new UseItemReq();
			req.name = "useItem";
			req.tid = bagItem.tid;
			req.type = 1;
			List<object> reqs = new List<object>(){req};
			NetWorkBase.NetWorkFunc.Req(reqs, (Response data) => {
				handleData();
				showData(type);
				// After a successful use, tids 2000–4999 open the reward popup (type 3) with cell
				// clicks disabled; other tids only get a toast.
				if (bagItem.tid >= 2000 && bagItem.tid <= 4999) {
					setCollider(false);
					_PopRewardView.type = 3;
					NGUITools.SetActive(_PopRewardView.gameObject, true);
				} else {
					string toast = "使用成功！";
					Toast.Show(toast);
				}
				// Items 15 and 17 make PlayerData recompute the fight point after use.
				if (bagItem.tid == 15 || bagItem.tid == 17) {
					PlayerData.calculateFightPoint();
				}
				SoundDrive.Play("使用");
			}, false, true);
		} else if (type == 3) {
			//领球员
			if (Limit.BagFull()) {
				Toast.Show(Limit.FullMessage);
				return;
			}
			// Reached only when the bag isn't full. This sends useItem with type 2, then hands the
			// first generalReward player to _popPlayerView and shows it with cell clicks disabled.
			UseItemReq req = new UseItemReq();
			req.name = "useItem";
			req.tid = bagItem.tid;
			req.type = 2;
			List<object> reqs = new List<object>(){req};
			NetWorkBase.NetWorkFunc.Req(reqs, (Response data) => {
				handleData();
				showData(type);
				_popPlayerView.player = PlayerData.generalReward.players[0];
				setCollider(false);
				NGUITools.SetActive(_popPlayerView.gameObject, true);
				SoundDrive.Play("使用");
			}, false, true);
		}
	}
	
	/// <summary>
	/// 返回首页
	/// </summary>
	public void backHandle(GameObject mc) {
		//返回
		Tools.UISwitch(this.gameObject, "MainHall", "Main");
	}

	/// <summary>
	/// Rebuilds the four tab lists from PlayerData.roleInfo and refreshes the slot counter; it runs
	/// again after every successful request so the grid matches the server's latest state.
	/// </summary>
	private void handleData() {
		items = PlayerData.roleInfo.items;
		equips = PlayerData.roleInfo.equips;
		playerCards = PlayerData.roleInfo.playerCards;
		cardItems.Clear();
		specialItems.Clear();
		equipItems.Clear();
		playerItems.Clear();
		if (items != null) {
			foreach (Item item in items) {
				Debug.Log(item.tid);
				// Item 14 never gets a cell; its count is read directly through
				// PlayerData.getItem(14) for the player claim check.
				if (item.tid == 14) {
					continue;
				}
				ItemConf _config = PlayerData.dataConfig.Items[item.tid+""];
				BagItem _item = new BagItem();
				ExtString.Merge(_item, item);
				// Items whose bigType is neither the card type nor the special type are left out
				// of every tab.
				switch (_config.bigType) {
					case "卡牌类":
						cardItems.Add(_item);
						break;
					case "特殊类":
						specialItems.Add(_item);
						break;
				}
			}
		}
		if (equips != null) {
			foreach (Equip item in equips) {
				BagItem _item = new BagItem();
				ExtString.Merge(_item, item);
				equipItems.Add(_item);
			}
		}
		if (playerCards != null) {
			foreach (CardPlayer item in playerCards) {
				BagItem _item = new BagItem();
				ExtString.Merge(_item, item);
				playerItems.Add(_item);
			}
		}
		updateBagNum();
	}
	
	/// <summary>
	/// Maps a tab index to its live list (0 equipment, 1 special, 2 card, 3 player); any other
	/// index gets a fresh empty list.
	/// </summary>
	private List<BagItem> getData(int pos) {
		List<BagItem> data = new List<BagItem>();
		switch (pos) {
			case 0:
				data = equipItems;
				break;
			case 1:	
				data = specialItems;
				break;
			case 2:
				data = cardItems;
				break;
			case 3:
				data = playerItems;
				break;
		}
		return data;
	}
	
	/// <summary>
	/// false disables every grid cell's BoxCollider while a popup is open; true rebuilds the data
	/// and grid, which makes new cells with their colliders as the model has them.
	/// </summary>
	public void setCollider(bool flag) {
		if (flag) {
			handleData();
			showData(type);
		} else {
			foreach (Transform item in UIGrid.transform) {
				item.GetComponent<BoxCollider>().enabled = flag;
			}
		}
	}
}

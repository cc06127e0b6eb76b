/*
 * Builds the exchange popup for one exchange activity. It shows the player's balance of the
 * activity's currency item, then clones one row per exchange option and fills each row's price and
 * reward preview from the item, equipment and player configs. Clicking a row's button gets the row
 * index back from the clone's name, checks the shown balance against the price and sends an
 * "exchangeActivity" request. On response it opens the shared reward popup and refreshes the
 * balance. init must run before any click, because the handler reads the activity stored there.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityExchangePopView : MonoBehaviour {
	private StarPopRewardView _PopRewardView;
	private UIScrollView ScrollView;
	private UIScrollBar ScrollBar;
	public GameObject _ItemModel;
	public Transform UIGrid;
	/// <summary>
	/// Set by init; exChangeHandle indexes its list by row number.
	/// </summary>
	private ExchangeActivity data ;

	private void Awake()
	{
		// The reward popup must sit under "PopReward", two levels above this object.
		_PopRewardView = transform.parent.parent.FindChild("PopReward").GetComponent<StarPopRewardView>();
		// GameObject.Find searches the whole scene by name and returns only active objects, so
		// both must be active when Awake runs.
		ScrollView = GameObject.Find ("Scroll View").GetComponent<UIScrollView> ();
		ScrollBar = GameObject.Find ("Scroll Bar").GetComponent<UIScrollBar> ();
		GameObject back = transform.FindChild("back").gameObject;
		UIEventListener.Get(back).onClick = backHandle;
	
	}

	void OnEnable()
	{
	}

	public void init(ExchangeActivity _data)
	{
		data = _data;
		//顶部信息
		UILabel txt = transform.FindChild ("txt").GetComponent<UILabel>();
		// itemId is a string key into the config, while getItem takes it parsed as an int.
		ItemConf itemConf = PlayerData.dataConfig.Items [data.itemId];
		txt.text = "剩余" + itemConf.name;
		UILabel numTxt = transform.FindChild ("numTxt").GetComponent<UILabel>();
		numTxt.text = PlayerData.getItem(int.Parse(data.itemId)).num.ToString();
		UISprite sprite = transform.FindChild ("pic").GetComponent<UISprite>();
		// The header and every row's price icon use the currency item's resID with an "x" suffix.
		sprite.spriteName = itemConf.resID + "x";

		// Rows go in one horizontal line at x = -223 + 360 * num, y = 262; the third row (num 2)
		// lands at x = 497.
		int offsetX = 360;
		int startX = -223;
		int startY = 262;

		ExtString.clear (UIGrid);
		// The scroll bar is reset only when there are more than three rows; otherwise its value is
		// left as it was.
		if (data.list.Count > 3) {
			ScrollBar.value = 0;		
		}
		int num=0;
		foreach (ExchangeConf cdata in data.list) {
			int x = startX+offsetX*num;
			int y = startY;

			GameObject item  = Instantiate(_ItemModel) as GameObject;
			item.transform.parent = UIGrid;
			item.transform.localPosition = new Vector3(x,y,0);
			item.transform.localScale = new Vector3(1,1,1);
			// exChangeHandle reads this name back with Substring(4), so "item12" becomes index 12;
			// renaming the clone breaks the lookup.
			item.name = "item"+num;

			GameObject Btn = item.transform.FindChild("content/Btn").gameObject; 
			// All rows share one handler and are told apart only by the clone's name.
			UIEventListener.Get(Btn).onClick = exChangeHandle;

			UISprite item_sprite = item.transform.FindChild("content/sprite").GetComponent<UISprite>();
			item_sprite.spriteName = itemConf.resID + "x";
			UILabel money = item.transform.FindChild("content/moneyTxt").GetComponent<UILabel>();
			money.text = cdata.num.ToString();
			Reward reward = cdata.reward;
			if (reward.items != null) {
				foreach (Item _item in reward.items) {
					// Reward entries with zero or negative amounts are not shown.
					if (_item.num <= 0) {
						continue;
					}
					// For stackable items (overlay "1") the row shows the quality-colored name
					// followed by "×" and the count; other items take the per-unit branch below.
					if (PlayerData.dataConfig.Items [_item.tid.ToString()].overlay == "1") {
						GameObject _reward = item.transform.FindChild("reward").gameObject;
						ItemConf _itemConf = PlayerData.dataConfig.Items [_item.tid.ToString()];
						GameObject __reward = _reward.transform.FindChild("item").gameObject; 
						NGUITools.SetActive(__reward,true);
						UISprite __sprite = __reward.gameObject.GetComponent<UISprite>();
						UILabel __txt = __reward.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
						__sprite.spriteName = _itemConf.resID;
						__txt.text = Tools.QColor(int.Parse(_itemConf.quality),0) + _itemConf.name + "×" + _item.num;
					}else{
						for (int i = 0; i < _item.num; i++) {
							GameObject _reward = item.transform.FindChild("reward").gameObject;
							ItemConf _itemConf = PlayerData.dataConfig.Items [_item.tid.ToString()];
							// Items whose config type equals this string fill the "card" child
							// with a sprite only; all others fill the "item" slot with a colored
							// name and no count.
							if(_itemConf.type == "经验卡"){
								GameObject cardSprite = _reward.transform.FindChild("card").gameObject; 
								NGUITools.SetActive(cardSprite,true);
								UISprite _sprite = cardSprite.gameObject.GetComponent<UISprite>();
								_sprite.spriteName = _itemConf.resID;
							}else{
								GameObject __reward = _reward.transform.FindChild("item").gameObject; 
								NGUITools.SetActive(__reward,true);
								UISprite __sprite = __reward.gameObject.GetComponent<UISprite>();
								UILabel __txt = __reward.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
								__sprite.spriteName = _itemConf.resID;
								__txt.text = Tools.QColor(int.Parse(_itemConf.quality),0) + _itemConf.name;
							}
						}
					}
				}
			}
			if (reward.equips != null)
			{
				foreach (Equip equip in reward.equips)
				{


					GameObject _reward = item.transform.FindChild("reward").gameObject;
					GameObject __reward = _reward.transform.FindChild("item").gameObject; 
					NGUITools.SetActive(__reward,true);
					UISprite __sprite = __reward.gameObject.GetComponent<UISprite>();
					EquipConf _equipConf = PlayerData.dataConfig.Equips [equip.tid.ToString()];
					UILabel __txt = __reward.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
					__sprite.spriteName = _equipConf.resID;
					__txt.text =Tools.QColor(int.Parse(_equipConf.quality),0) + _equipConf.name;
					//重要！装备进阶 level 为 10,11,12
					//判断有无套装
					GameObject suitwu = __reward.transform.FindChild("suit").gameObject;
					UISprite levelten = __reward.transform.FindChild("level/num0").GetComponent<UISprite>();
					UISprite levelone = __reward.transform.FindChild("level/num1").GetComponent<UISprite>();
					// The suit marker is shown first and then hidden again when the equipment has
					// no set.
					suitwu.SetActive(true);
					__reward.transform.FindChild("level").gameObject.SetActive(true);
					if(_equipConf.equipmentSet == string.Empty){
						suitwu.SetActive(false);
					}

					// Levels above 9 use two digit sprites: level 12 sets num0 to "2" and shows
					// num1 as "1". Levels 0–9 show num0 only.
					if(equip.level>9){
						levelten.spriteName = (equip.level-10).ToString();
						levelone.spriteName = "1";
						levelone.gameObject.SetActive(true);
					}else{
						levelten.spriteName = equip.level.ToString();;
						levelone.gameObject.SetActive(false);
					}


				}
			}

			// Player rewards use the "player" child and are drawn by CardShow from the Players
			// config.
			if (reward.players != null)
			{

				foreach (Players _player in reward.players)
				{
					GameObject _reward = item.transform.FindChild("reward").gameObject;
					GameObject __reward = _reward.transform.FindChild("player").gameObject;
					NGUITools.SetActive(__reward,true); 
					CardShow _CardShow = __reward.GetComponent<CardShow> ();
					_CardShow.Init(PlayerData.dataConfig.Players[_player.tid.ToString()]);
					
				}
			}

			// Player cards fill the "item" slot with the plain name, without a quality color.
			if (reward.playerCards != null)
			{
				foreach (CardPlayer _player in reward.playerCards)
				{
					for(int i=0;i<_player.num;i++){
						GameObject _reward = item.transform.FindChild("reward").gameObject;
						GameObject __reward = _reward.transform.FindChild("item").gameObject; 
						NGUITools.SetActive(__reward,true);
						UISprite __sprite = __reward.gameObject.GetComponent<UISprite>();
						PlayerConf _equipConf = PlayerData.dataConfig.Players[_player.tid.ToString()];
						UILabel __txt = __reward.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
						__sprite.spriteName = _equipConf.resID;
						__txt.text =_equipConf.name;
					}		
					
				}
			}

			num++;
		}
	}

	private void exChangeHandle(GameObject b)
	{
		// The button's parent's parent is the row clone (Btn → content → row). This relies on
		// data.list keeping the same order it had at init.
		int id = int.Parse((b.transform.parent.parent.name).Substring (4));
		ExchangeConf eConf = data.list [id];
		UILabel numTxt = transform.FindChild ("numTxt").GetComponent<UILabel>();
		// Compares against the balance text on screen, not fresh player data; the callback
		// rewrites that text after a successful exchange.
		if(int.Parse(numTxt.text) < eConf.num){
			Toast.Show(PlayerData.dataConfig.Items[data.itemId].name + "不足!");
			return;
		}
		ExchangeActivityReq reqData = new ExchangeActivityReq ();
		reqData.name = "exchangeActivity";
		// exchangeId picks the option, while id identifies the activity itself.
		reqData.exchangeId= eConf.id;
		reqData.id= data.id;
		List<object> dataArray = new List<object>() { reqData };
		NetWorkBase.NetWorkFunc.Req(dataArray, (Response go) =>
		{
			NGUITools.SetActive(_PopRewardView.gameObject, true);
			numTxt.text = PlayerData.getItem(int.Parse(data.itemId)).num.ToString();
			
		}, false, true);	
	}

	private void backHandle(GameObject b)
	{
		// Only hides the popup; its rows stay until the next init rebuilds them.
		gameObject.SetActive (false);
	}
}

/*
 * Shows the post-match result screen: team logos, the score, up to three stars set by the goal
 * margin, fireworks, and a grid of reward tiles that fade in one by one. Awake fills the fixed
 * parts, then either starts the reward sequence at once or stores flashHandler in LevelView.bc
 * when PlayerData.generalLUReward is set. flashHandler schedules the star animation, then either
 * jumps to the fight-end view in auto mode or builds the reward grid through showReward and
 * createItem. After that, flashCard fades the tiles in on a timer and finally calls
 * Tools.goldCardAE. On every enable after the first, OnEnable redraws the stars as a static set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightResultView : MonoBehaviour {
	public FightCtor _FightCtor;
	public GameObject endFight;
	public FightEndView _FightEndView;
	public Transform UIGrid;
	public GameObject _ItemModel;

	/// <summary>
	/// Root of the animated star effect (XX_Ain). Awake hides it, flashStart switches it on, and
	/// later OnEnable calls hide it again.
	/// </summary>
	GameObject starMc;
	public GameObject yanhua1;
	public GameObject yanhua2;
	public GameObject yanhua3;
	/// <summary>
	/// False only until the first OnEnable. After that, OnEnable shows the static stars instead of
	/// scheduling the scene loader.
	/// </summary>
	bool isPlay;
	/// <summary>
	/// Static stars that OnEnable shows for margins above 0, 1 and 2.
	/// </summary>
	GameObject starMc1;
	GameObject starMc2;
	GameObject starMc3;
	/// <summary>
	/// Reward tiles in creation order. showReward resets the list, createItem appends to it, and
	/// flashCard fades the tiles in by index.
	/// </summary>
	List<GameObject> flashGo;
	/// <summary>
	/// Index of the next tile in flashGo that flashCard will fade in.
	/// </summary>
	int flashCur;

	void Awake(){
		starMc1 = transform.FindChild("star1").gameObject;
		starMc2 = transform.FindChild("star2").gameObject;
		starMc3 = transform.FindChild("star3").gameObject;

		starMc1.SetActive(false);
		starMc2.SetActive(false);
		starMc3.SetActive(false);

		UISprite _logoRight = GameObject.Find("myLogo").GetComponent<UISprite>();
		UISprite _logoLeft = GameObject.Find("rivalLogo").GetComponent<UISprite>();
		UILabel _socre = GameObject.Find("socre").GetComponent<UILabel>();

		GameObject report_btn = GameObject.Find("report_btn");
		GameObject go_btn = GameObject.Find("go_btn");
		starMc = transform.FindChild("XX_Ain").gameObject;
		GameObject xx_L = transform.FindChild("XX_Ain/xx_L").gameObject;
		GameObject xx_Z = transform.FindChild("XX_Ain/xx_Z").gameObject;
		GameObject xx_R = transform.FindChild("XX_Ain/xx_R").gameObject;

		_logoRight.spriteName = "" + _FightCtor.myTeam.teamLogo;
		_logoLeft.spriteName = "" + _FightCtor.rivalTeam.teamLogo;
		_socre.text = _FightCtor.myScore + " - " + _FightCtor.rivalScore;

		// Goal margin seen from this side; it drives the stars and the fireworks. A margin of 2
		// hides only xx_R, so xx_L and xx_Z stay visible; a margin of 0 or less hides all three.
		int n = _FightCtor.myScore - _FightCtor.rivalScore;
		starMc.SetActive(false);
		if(n < 3){
			xx_R.SetActive(false);
		}
		if(n < 2)
			xx_Z.SetActive(false);
		if(n < 1)
			xx_L.SetActive(false);
		
		UIEventListener.Get(report_btn).onClick = reportHandle;
		UIEventListener.Get(go_btn).onClick = backHandle;

		// With no PlayerData.generalLUReward, the win sound, reward sequence and fireworks start
		// now. Otherwise flashHandler is stored in LevelView.bc and nothing plays until it is
		// invoked from there.
		if(PlayerData.generalLUReward == null){
			if(_FightCtor.autoFlag){
				// reportHandle ignores its argument, so passing null jumps straight to the
				// fight-end view.
				reportHandle(null);
			}else{
				
			}
			if(n > 0)
				SoundDrive.Play("sound_win");

			//金钱奖励动画开始
			flashHandler();

			// Fireworks start at 0.5, 0.8 and 1.1 seconds, one per goal of margin, up to three.
			if(n > 0)
				Invoke("yanhua1Handle" , 0.5f);
			if(n > 1)
				Invoke("yanhua2Handle" , 0.8f);
			if(n > 2)
				Invoke("yanhua3Handle" , 1.1f);
		}else{
			LevelView.bc = flashHandler;
		}

		// For module 6 the score is written into PlayerData.leagueDataResp.leagueData. It goes
		// into the slot at 9 - remainingNum if that slot's homeScore is still empty, and into the
		// slot at 18 - remainingNum otherwise; with remainingNum 4 that is index 5, or else 14.
		if(PlayerData.tempData.module == 6){
			if(PlayerData.leagueDataResp.leagueData[9 - PlayerData.leagueDataResp.remainingNum].homeScore == string.Empty)
				PlayerData.leagueDataResp.leagueData[9 - PlayerData.leagueDataResp.remainingNum].homeScore = _FightCtor.myScore + ":" + _FightCtor.rivalScore;
			else
				PlayerData.leagueDataResp.leagueData[18 - PlayerData.leagueDataResp.remainingNum].homeScore = _FightCtor.myScore + ":" + _FightCtor.rivalScore;
			// League points are 3 for a win, 1 for a draw and 0 for a loss.
			PlayerData.leagueDataResp.score += (_FightCtor.myScore > _FightCtor.rivalScore ? 3 : (_FightCtor.myScore == _FightCtor.rivalScore ? 1 : 0));
		}
	}
	/// <summary>
	/// These handlers are called by name through Invoke, so renaming one breaks its string call.
	/// </summary>
	public void yanhua1Handle(){
		yanhua1.SetActive(true);
	}
	public void yanhua2Handle(){
		yanhua2.SetActive(true);
	}
	public void yanhua3Handle(){
		yanhua3.SetActive(true);
	}
	/// <summary>
	/// Entry point of the reward sequence, called from Awake or later through LevelView.bc. The
	/// star animation starts 0.3 seconds later via Invoke, and the reward grid is built only
	/// outside auto mode.
	/// </summary>
	public void flashHandler () {
		Invoke("flashStart" , 0.3f);
		if(_FightCtor.autoFlag){
			reportHandle(null);
		}else{
			showReward();
		}
	}
	/// <summary>
	/// Shows the animated stars, plays the win sound and schedules fireworks by margin, using the
	/// same steps as Awake.
	/// </summary>
	void flashStart(){
		starMc.SetActive(true);
		int n = _FightCtor.myScore - _FightCtor.rivalScore;
		if(n > 0)
			SoundDrive.Play("sound_win");
		
		if(n > 0)
			Invoke("yanhua1Handle" , 0.5f);
		if(n > 1)
			Invoke("yanhua2Handle" , 0.8f);
		if(n > 2)
			Invoke("yanhua3Handle" , 1.1f);
	}
	/// <summary>
	/// Unity runs Awake before the first OnEnable, so the fields used here are already set. The
	/// first enable only schedules LoadSceneTools.start through WaitFunc.IEStart with 1.4 seconds.
	/// Later enables hide the fireworks and the animated stars and show starMc1 to starMc3 by
	/// margin; for example, a margin of 2 shows star1 and star2.
	/// </summary>
	void OnEnable(){
		if(isPlay){
			yanhua1.SetActive(false);
			yanhua2.SetActive(false);
			yanhua3.SetActive(false);
			int n = _FightCtor.myScore - _FightCtor.rivalScore;
			starMc.SetActive(false);
			if(n > 2)
				starMc3.SetActive(true);
			if(n > 1)
				starMc2.SetActive(true);
			if(n > 0)
				starMc1.SetActive(true);
		}
		else{
			isPlay = true;
			StartCoroutine(WaitFunc.IEStart(1.4f , delegate{
				LoadSceneTools.start();
			}))	;
		}
		
	}
	/// <summary>
	/// flashGo must be a fresh list before any createItem call, and the grid is cleared so repeated
	/// calls do not stack tiles. With no PlayerData.generalReward the method returns before the
	/// fade timer starts, so Tools.goldCardAE is not reached.
	/// </summary>
	void showReward(){
		flashGo = new List<GameObject>();
		ExtString.clear(UIGrid);
		if(PlayerData.generalReward == null){
			return;
		}

		Reward _Reward = PlayerData.generalReward;
		int _i = 0;
		// Each currency with a positive amount gets one tile. _i counts the tiles made so far and
		// fixes the next grid cell.
		if (_Reward.exp > 0) {
			GameObject _itemgo = createItem (_i);
			GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
			NGUITools.SetActive (itemgo, true);
			UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
			UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

			_icon.spriteName = "1002";
			_Num.text = "经验" + " ×" + _Reward.exp;
			_i++;
		}

		if (_Reward.money > 0) {
			GameObject _itemgo = createItem (_i);
			GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
			NGUITools.SetActive (itemgo, true);
			UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
			UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

			_icon.spriteName = "1001";
			_Num.text = "金钱" + " ×" + _Reward.money;
			_i++;
		}

		if (_Reward.rmb > 0) {
			GameObject _itemgo = createItem (_i);
			GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
			NGUITools.SetActive (itemgo, true);
			UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
			UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

			_icon.spriteName = "1003";
			_Num.text = "宝石" + " ×" + _Reward.rmb;
			_i++;
		}

		if (_Reward.starMoney > 0) {
			GameObject _itemgo = createItem (_i);
			GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
			NGUITools.SetActive (itemgo, true);
			UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
			UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

			_icon.spriteName = "星源";
			_Num.text = "星元" + " ×" + _Reward.starMoney;
			_i++;
		}

		if (_Reward.rankSocre > 0) {
			GameObject _itemgo = createItem (_i);
			GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
			NGUITools.SetActive (itemgo, true);
			UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
			UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

			_icon.spriteName = "勋章";
			_Num.text = "勋章" + " ×" + _Reward.rankSocre;
			_i++;
		}

		if (_Reward.items != null) {
			foreach (Item _item in _Reward.items) {
				GameObject _itemgo = createItem (_i);
				// Item, equip and player configs are keyed by the template id written as a string.
				ItemConf _ItemConf = PlayerData.dataConfig.Items [_item.tid + ""];
				// Items of type 经验卡 use the card child, which shows only an icon. All other items
				// use the item child, which has a name and count label.
				if (_ItemConf.type == "经验卡") {
					GameObject itemgo = _itemgo.transform.FindChild ("card").gameObject;
					NGUITools.SetActive (itemgo, true);
					
					UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
					
					_icon.spriteName = _ItemConf.resID;
				} else {
					GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
					NGUITools.SetActive (itemgo, true);
					
					UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
					UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
					
					_icon.spriteName = _ItemConf.resID;
					_Num.text = _ItemConf.name + " ×" + _item.num;
				}
				_i++;
			}
		}

		if (_Reward.equips != null) {
			foreach (Equip _equip in _Reward.equips) {
				GameObject _itemgo = createItem (_i);
				GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
				NGUITools.SetActive (itemgo, true);

				UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();

				EquipConf _EquipConf = PlayerData.dataConfig.Equips [_equip.tid + ""];
				UILabel _Name = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();
				_icon.spriteName = _EquipConf.resID;
				_Name.text = _EquipConf.name;
				_i++;

				GameObject suitgo = itemgo.transform.FindChild("suit").gameObject;
				UISprite _numLeft = itemgo.transform.FindChild("level/num0").GetComponent<UISprite>();
				UISprite _numRight = itemgo.transform.FindChild("level/num1").GetComponent<UISprite>();

				// The suit marker is shown first, then hidden again when the equip config has an
				// empty equipmentSet.
				suitgo.SetActive(true);
				itemgo.transform.FindChild("level").gameObject.SetActive(true);
				
				if(_EquipConf.equipmentSet == string.Empty){
					suitgo.SetActive(false);
				}
				
				// Levels above 9 use two sprites: num1 shows 1 and num0 shows level - 10, so level
				// 12 gives 1 and 2. Lower levels show only num0.
				if(_equip.level > 9){
					_numLeft.spriteName = ((_equip.level-10).ToString());
					_numRight.spriteName = "1";
					_numRight.gameObject.SetActive(true);
				}else{
					_numLeft.spriteName = _equip.level.ToString();
					_numRight.gameObject.SetActive(false);
				}
			}
		}
		if (_Reward.players != null) {
			foreach (Players _player in _Reward.players) {
				GameObject _itemgo = createItem (_i);
				GameObject itemgo = _itemgo.transform.FindChild ("player").gameObject;
				NGUITools.SetActive (itemgo, true);
				CardShow _CardShow = itemgo.GetComponent<CardShow> ();

				// The card view is initialised with what Tools.CopyData returns for a new
				// PlayerConf and the reward's Players entry.
				_CardShow.Init (Tools.CopyData<PlayerConf, Players> (new PlayerConf (), _player));
				_i++;
			}
		}

		if (_Reward.playerCards != null) {
			foreach (CardPlayer _item in _Reward.playerCards) {
				GameObject _itemgo = createItem (_i);
				GameObject itemgo = _itemgo.transform.FindChild ("item").gameObject;
				NGUITools.SetActive (itemgo, true);
				
				UISprite _icon = itemgo.gameObject.GetComponent<UISprite> ();
				PlayerConf _player = PlayerData.dataConfig.Players [_item.tid + ""];
				UILabel _Num = itemgo.transform.FindChild ("txt").gameObject.GetComponent<UILabel> ();

				_icon.spriteName = _player.resID;
				_Num.text = _player.name + " ×" + _item.num;
				_i++;
			}
		}



		// All tiles start transparent. flashCard then fades one in every 0.5 seconds after a 0.5
		// second delay, so 3 tiles start fading at 0.5, 1.0 and 1.5 seconds, and the timer stops
		// on the tick at 2.0.
		flashCur = 0;
		for(int i=0;i<flashGo.Count;i++){
			flashGo[i].GetComponent<UISprite>().alpha = 0;
		}
		InvokeRepeating("flashCard" , 0.5f , 0.5f);
	}
	/// <summary>
	/// Once flashCur passes the last tile, the repeating call cancels itself and hands the reward
	/// to Tools.goldCardAE. With no tiles this happens on the first tick.
	/// </summary>
	void flashCard(){
		if(flashCur >= flashGo.Count)
		{
			CancelInvoke("flashCard");
			//处理金卡
			Tools.goldCardAE(PlayerData.generalReward);
		}else{
			TweenAlpha.Begin(flashGo[flashCur] , 0.3f , 1);
			flashCur++;
		}
	}
	/// <summary>
	/// The grid is three columns wide, 151 apart, with rows 187 lower each time, starting from
	/// (138, 122). Tile 4 lands in column 1, row 1, at (289, -65). Each tile is added to flashGo,
	/// so showReward must have created that list first.
	/// </summary>
	GameObject createItem(int i){
		int spaceX = 151;
		int spaceY = -187;
		int startX = 138;
		int startY = 122;
		int xx = startX + (spaceX) * (i % 3) ;
		float yy = startY + (spaceY) * Mathf.Floor (i / 3);


		GameObject _ItemRoot = Instantiate(_ItemModel) as GameObject;
		_ItemRoot.transform.parent = UIGrid;
		_ItemRoot.transform.localPosition = new Vector3(xx , yy , 0f);
		_ItemRoot.transform.localScale = new Vector3(0.8f , 0.8f , 1f);
		_ItemRoot.name = "item" + i;
		flashGo.Add(_ItemRoot);
		return _ItemRoot;
	}
	
	/// <summary>
	/// Hides this view and shows the fight-end view.
	/// </summary>
	void reportHandle(GameObject go){
		NGUITools.SetActive(gameObject , false);
		NGUITools.SetActive(_FightEndView.gameObject , true);
	}
	/// <summary>
	/// Clears LevelView.bc so the stored flashHandler is not left behind, then starts the scene
	/// load.
	/// </summary>
	void backHandle(GameObject go){
		LevelView.bc = null;
		LoadSceneTools.StartLoad();
	}
}

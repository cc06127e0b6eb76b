/*
 * Runs a player growth screen that shows one player's growth stats, sliders, buttons, position
 * badges, stars and a rebuilt 3D model, all read from PlayerData. Each growth button sends a
 * "growth" request; the response updates that growth entry, swaps the shown player in
 * roleInfo.players for the returned role, recalculates fight points and calls Init again. The
 * static _thisPIV and _ps are shared by the static Show entry points and the nested Pop and
 * UseCard helpers. Those helpers toggle the model through showplayerItem, which showPlayer reads
 * each time it rebuilds the model.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ProtagonistUpgradeView : MonoBehaviour {

	public GameObject _PlayerModel;

	[HideInInspector]
	public Transform _PlayerShow;

	[HideInInspector]
	public GameObject playerItem;

    public StarDrive _StarDrive;

	private bool showplayerItem=true;
	
	/// <summary>
	/// Keyed by child object names. Init looks these names up as growth keys, so button and slider
	/// names must match keys in roleGrowth.growth, and the Txt children must include txt1 to txt6,
	/// nameTxt, fightPointTxt, pos1 and pos2.
	/// </summary>
	private Dictionary<string,Transform> _docButton = new Dictionary<string,Transform>();
	private Dictionary<string,Transform> _docExp = new Dictionary<string,Transform>();
	private Dictionary<string,Transform> _docTxt = new Dictionary<string,Transform>();


    /// <summary>
    /// Static cache of the view, so static Show and ShowLocal and the nested helpers can reach the
    /// instance.
    /// </summary>
    private static ProtagonistUpgradeView _thisPIV;
    /// <summary>
    /// The player currently displayed; it is replaced by the server's returned role after each
    /// successful growth request.
    /// </summary>
    private static Players _ps;

    public GameObject _Pop;    

	private DoubleTime doubleTime;
	private Pop _pop;
	private UseCard _useCard;
	
	void Awake(){

		// Dictionary.Add throws if two children share a name.
		foreach(Transform item in transform.Find("dynamic/Txt")){
			_docTxt.Add(item.name,item);
        }
		foreach(Transform item in transform.Find("dynamic/Exp")){
			_docExp.Add(item.name,item);
        }
        GameObject back = transform.Find("Buttons/back").gameObject;
        UIEventListener.Get(back).onClick = delegate(GameObject g)
        {
            Tools.UISwitch(this.gameObject,"MainHall","Main");
        };
        GameObject addOneEffect = transform.Find("Buttons/AddOne").gameObject;
        foreach (Transform item in transform.Find("Buttons/right"))
        {
            _docButton.Add(item.name, item);
            
            // g2 is the clicked button. Its name is sent as throughName and reused as the key into
            // roleGrowth.growth.
            UIEventListener.Get(item.gameObject).onClick = delegate(GameObject g2)
            {
                List<object> reqS = new List<object>() { 

                    new GrowthRep()
                    {
                        name = "growth",
                        throughName = g2.name
                    }
                };

                NetWorkBase.NetWorkFunc.Req(reqS, delegate(Response data)
                {
                   
                    addOneEffect.SetActive(true);
                    Debug.Log(g2.transform.position.y + " +1 y");
                    // The zero-duration tween snaps the "+1" effect to the button's height at x
                    // 48. The 0.8 s tween then floats it up 40 units, and it is hidden at 0.9 s,
                    // just after the float ends.
                    TweenPosition.Begin(addOneEffect, 0, new Vector3(48, g2.transform.localPosition.y, 0));
                    TweenPosition.Begin(addOneEffect, 0.8f, new Vector3(48, g2.transform.localPosition.y + 40, 0));

                    StartCoroutine(WaitFunc.IEStart(0.9f, delegate()
                        {
                            addOneEffect.SetActive(false);
                        }));

                    // PlayerData.growth is read here, after the request has completed.
                    PlayerData.roleGrowth.growth[g2.name] = PlayerData.growth.growth;

                    Players playerNew = PlayerData.growth.role;
                    // Must run before _ps is replaced, because Pop compares the old and new
                    // quality.
                    _pop.Show(_ps, playerNew);                 

                    // Reference comparison, so only entries that are the same object as _ps get
                    // the new player.
                    for (int i = 0; i < PlayerData.roleInfo.players.Count; i++)
                    {
                        if (PlayerData.roleInfo.players[i] == _ps)
                        {
                            PlayerData.roleInfo.players[i] = playerNew;

                        }
                    }
                    _ps = playerNew;

                    PlayerData.calculateFightPoint();
                    
                    
					Init();


                }, false, true);

            };
        }
        _PlayerShow = transform.FindChild("Camera/PlayerShow");

		doubleTime=new DoubleTime(transform.Find("doubleTime").gameObject);
		_pop=new Pop(transform.Find("Pop").gameObject,this);
		_useCard=new UseCard(gameObject.transform.Find("doubleTime/Button").gameObject);
    }
	
	void OnEnable () {
		// SingleOrDefault gives null when no player has isSelf set and throws when more than one
		// does.
		Show(PlayerData.roleInfo.players.Where(d=>d.isSelf).SingleOrDefault());
		Init();
	}

	void Update(){
		// Called every frame, so ShowTime's deltaTime accumulation acts as a running countdown.
		doubleTime.ShowTime(PlayerData.roleGrowth.doubleTime);
		doubleTime.SetActive(PlayerData.roleGrowth.doubleTime);
	}
	
    //  初始化
	void Init () {
		Action<string,string> strLbl=delegate(string s1,string s2) {
			_docTxt[s1].GetComponent<UILabel>().text=s2;
		};

		PlayerConf player=new PlayerConf();
		if (_ps.id==PlayerData.roleInfo.rid) {
			// The dictionary indexer throws if the tid string has no entry.
			player=PlayerData.dataConfig.Roles[_ps.tid+""];
		} else {
			player=PlayerData.dataConfig.Players[_ps.tid+""];
		}
        Dictionary<string, RoleGrowthItem> dicGrowth = PlayerData.roleGrowth.growth;
		// The six labels are only filled when growth data exists; the button and slider loops
		// below skip keys that dicGrowth does not hold.
		if (dicGrowth.Count > 0) {
			strLbl("txt1","耐力  [ffc600]"+dicGrowth["strength"].count+"[-]");
			strLbl("txt2","射门  [ffc600]"+dicGrowth["shoot"].count+"[-]");
			strLbl("txt3","突破  [ffc600]"+dicGrowth["through"].count+"[-]");
			strLbl("txt4","传球  [ffc600]"+dicGrowth["pass"].count+"[-]");
			strLbl("txt5","防守  [ffc600]"+dicGrowth["defence"].count+"[-]");
			strLbl("txt6","扑救  [ffc600]"+dicGrowth["save"].count+"[-]");	
		}
		foreach(KeyValuePair<string, Transform> t in _docButton) {
			if (!dicGrowth.ContainsKey(t.Key)) continue;
			t.Value.GetComponent<UISprite>().spriteName=(dicGrowth[t.Key].isMax)?"sc10":"灰按钮";
            t.Value.gameObject.collider.enabled = dicGrowth[t.Key].isMax;
		}
		foreach(KeyValuePair<string, Transform> t in _docExp) {
			if (!dicGrowth.ContainsKey(t.Key)) continue;
			// For example, progress 30 and max 120 give a slider value of 0.25 and the label
			// "30/120". A max of 0 shows a full slider and avoids dividing by zero.
			t.Value.GetComponent<UISlider>().value=(dicGrowth[t.Key].max==0)?1:(float)dicGrowth[t.Key].progress/(float)dicGrowth[t.Key].max;
			t.Value.Find("expTxt").GetComponent<UILabel>().text=dicGrowth[t.Key].progress+"/"+dicGrowth[t.Key].max;
	    }
		// int.Parse throws FormatException if quality is not numeric.
		strLbl("nameTxt",Tools.QColor(int.Parse(_ps.quality))+_ps.name+"[-]");
		strLbl("fightPointTxt",_ps.ability+"");
		SetPos(_ps);
        _StarDrive.SetStar(_ps.star);
		showPlayer();
		_useCard.Init();
	}

	//显示球员模型
	void showPlayer(){

        // Destroying the old model first keeps a single model under _PlayerShow across repeated
        // Init calls.
        if (playerItem != null)
        {
            Destroy(playerItem);
        }
        playerItem = Instantiate(_PlayerModel) as GameObject;
        playerItem.transform.parent = _PlayerShow;
        playerItem.transform.localPosition = new Vector3(0, 0, 0);
        playerItem.transform.localRotation = new Quaternion(0, 0, 0, 0);
        playerItem.transform.localScale = new Vector3(1, 1, 1);

        // PersonLooks receives a PlayerConf built from _ps by Tools.CopyData, then the role's
        // shirt logo.
        playerItem.GetComponent<PersonLooks>().SetPlayer(Tools.CopyData<PlayerConf, Players>(new PlayerConf(), _ps));
        playerItem.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);

        // Lets Pop and UseCard keep the newly built model hidden while their dialogs are open.
        playerItem.SetActive(showplayerItem);
       
    }

    //  判断球员位置
	void SetPos(Players _ps) {
		// The position string is split on ";". "ST;CF" fills both badges, while a single position
		// hides pos2.
		string[] posArray=ExtString.Split(_ps.position,";");
		GameObject pos1=transform.FindChild("dynamic/Txt/pos1").gameObject;
		GameObject pos2=transform.FindChild("dynamic/Txt/pos2").gameObject;
		
		pos1.GetComponent<UISprite>().spriteName="shjs"+Tools.getIcon(posArray[0]);
		pos1.transform.FindChild("Content").GetComponent<UILabel>().text=posArray[0];
		if (posArray.Length>1) {
			NGUITools.SetActive(pos2,true);
			pos2.GetComponent<UISprite>().spriteName="shjs"+Tools.getIcon(posArray[1]);
			pos2.transform.FindChild("Content").GetComponent<UILabel>().text=posArray[1];
		} else {
			NGUITools.SetActive(pos2,false);
		}
	}

    // 球员阵容调整 球员属性变更
    public static void ShowLocal(Players ps)
    {
        // The appearance for the player's own role comes from roleInfo, and for any other player
        // from the config entry for its tid. Show accepts the result, so StarFriendData is a
        // Players type.
        StarFriendData starDara = Tools.CopyData<StarFriendData, Players>(new StarFriendData(), ps);
        if (ps.id + "" == PlayerData.roleInfo.rid)
        {
            starDara.head = PlayerData.roleInfo.head;
            starDara.hair = PlayerData.roleInfo.hair;
            starDara.skin = PlayerData.roleInfo.skin;
            starDara.color = PlayerData.roleInfo.color;

        }
        else
        {
            PlayerConf conf = PlayerData.dataConfig.Players[starDara.tid + ""];
            starDara.head = conf.head;
            starDara.hair = conf.hair;
            starDara.skin = conf.skin;
            starDara.color = conf.skinColor;
        }
        Show(starDara);
    }


	//	显示球员
	public static void Show (Players ps) {
        // Unity's bool conversion also treats a destroyed object as missing, so the lookup runs
        // again after the view is destroyed.
        if (!_thisPIV)
        {
            _thisPIV = GameObject.Find("UI Root").transform.Find("Main/ProtagonistUpgrade").GetComponent<ProtagonistUpgradeView>();
        }
        _thisPIV.gameObject.SetActive(true);
        _ps = ps;
        _thisPIV.Init();       
    }

	//双倍时间
	class DoubleTime{
		public GameObject _go;
		public UISprite _title,_card;
		public UILabel _time;
		private int time=0;
		private float timer = -1f;
		
		public DoubleTime(GameObject go){
			_go=go;
			_time=_go.Binding<UILabel>("time");

		}

		public void SetActive(int t){
		}
		
		/// <summary>
		/// timer starts at -1 and grows by deltaTime. The remaining whole seconds are t minus
		/// timer; for t 60 after about 10 s, timer is near 9 and 51 is shown. Once timer passes t
		/// the method returns early, so the last text stays on screen.
		/// </summary>
		public void ShowTime(int t){
			if (timer > t)
            {
                return;
            }
			timer += Time.deltaTime;
			time=(int)(t - timer);
			if (time>0) {
				_time.text=Tools.getTimeChinese(time);
			} else {
				SetActive(time);
				_time.text="双倍成长未生效";
			}
		}
		
		/// <summary>
		/// Restores the starting value, so the next ShowTime calls count down from t again.
		/// </summary>
		public void initTime(){
			timer = -1f;
		}
	}


	//	提示框
	class Pop{
		public GameObject _go;
		public MonoBehaviour _father;
		private CardShow _cs1;
		private CardShow _cs2;
		private UISprite _Finger;
		public Pop(GameObject go,MonoBehaviour father){
			_go=go;
			_father=father;
			UIEventListener.Get(_go.transform.Find("Buttons/ButtonYes").gameObject).onClick=
			(g)=>{
				_go.SetActive(false);
                // Closing the popup restores the model hidden in Show and lets later rebuilds show
                // it again.
                ProtagonistUpgradeView._thisPIV.showplayerItem = true;
                ProtagonistUpgradeView._thisPIV.playerItem.SetActive(true);
			};
			
			_cs1=_go.transform.Find("C1").GetComponent<CardShow>();
			_cs2=_go.transform.Find("C2").GetComponent<CardShow>();
			_Finger=_go.Binding<UISprite>("Finger");
		}

		public void Show(Players pOld,Players pNew){
		
            // Nothing is shown unless the quality changed.
            if (pOld.quality == pNew.quality)
            {
                return;
            }
			_go.SetActive(true);
			_cs1.Init(pOld);
			_cs2.Init(pNew);
			// The Finger width snaps to 50 and then widens to 220 over 0.5 s.
			TweenWidth.Begin(_Finger,0,50);
			TweenWidth.Begin(_Finger,0.5f,220);
            ProtagonistUpgradeView._thisPIV.playerItem.SetActive(false);
            ProtagonistUpgradeView._thisPIV.showplayerItem = false;
		}
	}
	
	
	//	双倍
	class UseCard{
		public GameObject go;
		public UILabel cText;
	
		public UseCard(GameObject go){
			this.go=go;
			cText=go.Binding<UILabel>("CText");
			UIEventListener.Get(go).onClick=(g)=>{

                // The model is rebuilt hidden while the dialog is open; both dialog callbacks
                // rebuild it visible.
                ProtagonistUpgradeView._thisPIV.showplayerItem = false;
                ProtagonistUpgradeView._thisPIV.showPlayer();
				if (PlayerData.getItem(74).num > 0)
                {

					Action<bool> callback=(value)=>{
                        ProtagonistUpgradeView._thisPIV.showplayerItem = true;
                        ProtagonistUpgradeView._thisPIV.showPlayer();
						if (value) {

							UseItemReq reqData=new UseItemReq();
							reqData.name="useItem";
							reqData.tid=74;
							reqData.type=1;
							List<object> reqS=new List<object>() {
								reqData
							};
							
							// The chain runs useItem, then a roleGrowth refresh, then Init, so the
							// view redraws only after the refreshed growth data arrives.
							NetWorkBase.NetWorkFunc.Req(reqS, delegate(Response data) {
								
								List<object> reqSInfo=new List<object>() {
									new RoleGrowthRep()
									{
										name="roleGrowth"
										
									}
								};
								
								NetWorkBase.NetWorkFunc.Req(reqSInfo, delegate(Response data2) {
									
									ProtagonistUpgradeView._thisPIV.Init();
									
								}, false, true);
								
							}, false, true);
							
						} 

					};

					Dialog.Show("是否使用一张[ffff00]双倍熟练度卡[-]?","确定","取消",callback,false);
				} else
				{
					Action<bool> call = (value) =>
					{
						if (value)
						{
							// Switches to the Mall only when confirmed; the model is rebuilt
							// visible either way.
							Tools.UISwitch(_thisPIV.gameObject, "Mall", "Main");
						}
                        ProtagonistUpgradeView._thisPIV.showplayerItem = true;
                        ProtagonistUpgradeView._thisPIV.showPlayer();
					};
					
					Dialog.Show("[ffff00]双倍熟练度卡[-]不足,是否去商店购买?","确定","取消",call,false);
				}
				
			};
		}
		public void Init(){
            int num;
            // The label shows the current count of item 74, refreshed on every Init.
            num = PlayerData.getItem(74).num;
            cText.text = "双倍熟练度X" + num;
		}
	}


}

/*
 * Shows a detail panel for one player: stats, skill, positions, stars, experience, status,
 * contacts, a 3D model and four equipment slots. Show stores the player in the static _ps, finds
 * and caches the single view under "UI Root", activates it and then runs Init and
 * EquiItemPanel.init, which all read that shared _ps. Awake wires the buttons, indexes the text
 * labels by child name and hands the tooltip prefabs to EquiItem's statics. Each equipment slot
 * shows a tooltip while it is pressed and removes it on release.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfoView : MonoBehaviour
{
	#region prefabs
	/// <summary>
	/// Children of "dynamic/Txt" keyed by their object name; newTxt looks labels up here, so a
	/// missing name throws KeyNotFoundException and two children with the same name make Awake
	/// throw.
	/// </summary>
	private Dictionary<string, Transform> _docTxt = new Dictionary<string, Transform>();

	public GameObject _eqInfoModel;
	public GameObject _eqInfoSuitModel;
	public GameObject _PlayerModel;

	/// <summary>
	/// Cached view found by scene path on the first Show; later calls reuse it.
	/// </summary>
	private static PlayerInfoView _thisPIV;
	private static Players        _ps;

	//==================
	[HideInInspector]
	public Transform _PlayerShow;
	[HideInInspector]
	public GameObject playerItem;

	[HideInInspector]
	public GameObject _DialogHelp;
	public StarDrive _StarDrive;
	public ExpCom    _Exp;
	public UISprite  _State;
   
	/// <summary>
	/// Static so Show can reach it; it is assigned in Awake, so the view must have been activated
	/// once before init is called.
	/// </summary>
	public static EquiItemPanel _EquiItemPanel;
	#endregion

	void Awake()
	{
		_EquiItemPanel = new EquiItemPanel(transform.Find("装备").gameObject);
		_PlayerShow = transform.FindChild("Camera/PlayerShow");
		_DialogHelp = transform.FindChild("DialogHelp").gameObject;

		Transform panelTxt = transform.Find("dynamic/Txt").transform;
		
		// Only direct children are indexed, not deeper descendants.
		foreach(Transform t in panelTxt)
		{
			_docTxt.Add(t.name,t);
		}

		GameObject go = transform.Find("Buttons/back").gameObject;
		
		UIEventListener.Get(go).onClick = (GameObject g) =>
		{
			gameObject.SetActive(false);
		};
		
		GameObject helperGo = transform.Find("Buttons/Helper").gameObject;
		// The help dialog and the 3D model are toggled opposite each other, so the model is hidden
		// while the help is open.
		UIEventListener.Get(helperGo).onClick = (GameObject g) =>
		{
			_DialogHelp.gameObject.SetActive(true);
			_PlayerShow.gameObject.SetActive(false);
		};

		GameObject cancelGo = transform.Find("DialogHelp/ButtonCancel").gameObject;
		UIEventListener.Get(cancelGo).onClick = (GameObject g) =>
		{
			_DialogHelp.gameObject.SetActive(false);
			_PlayerShow.gameObject.SetActive(true);
		};
		
		// EquiItem instantiates its tooltips from these statics, so they must be set before any
		// slot is pressed.
		EquiItem._eqInfoModel = _eqInfoModel;
		EquiItem._eqInfoSuitModel = _eqInfoSuitModel;
		
	}

	void Init()
	{
		// Writes s2 into the UILabel on the child named s1.
		Action<string, string> newTxt = (s1, s2) => 
		{
			_docTxt[s1].GetComponent<UILabel>().text = s2;
		};
		
		string skillText = "无";
		string skillInfo = string.Empty;
		
		// With no skill the placeholder text stays in txt8 and txt9 is empty.
		if (_ps.skills != null && _ps.skills != string.Empty)
		{
			SkillConf skillConf = PlayerData.dataConfig.Skill[_ps.skills];

			skillText = "[ffff00]" + skillConf.name + "[-](消耗斗气" + skillConf.power + ")";
			skillInfo = "说明:" + skillConf.info;
		}
		
		PlayerConf pc = new PlayerConf();
		// The player's own role is read from the Roles config and hides the source line; any other
		// player comes from the Players config and shows its source in red.
		if (_ps.id == PlayerData.roleInfo.rid)
		{
			pc = PlayerData.dataConfig.Roles[_ps.tid + ""];
			NGUITools.SetActive(transform.FindChild("dynamic/Txt/infoTxt").gameObject, false);
		}
		else
		{
			pc = PlayerData.dataConfig.Players[_ps.tid + ""];
			NGUITools.SetActive(transform.FindChild("dynamic/Txt/infoTxt").gameObject, true);
			newTxt("infoTxt", "[ff0000]" + pc.source);

		}


		Dictionary<string,RoleGrowthItem> roleGrowth = PlayerData.roleGrowth.growth;

		// Growth counts are shown only for the player's own card when growth data exists;
		// otherwise the bracketed values are the config base values. The bracketed explosive value
		// comes from the config in both branches.
		if(_ps.isSelf && roleGrowth.Count > 0)
		{

			newTxt("txtb0","(" + roleGrowth["strength"].count + ")");
			newTxt("txtb1","(" + roleGrowth["shoot"].count + ")");
			newTxt("txtb2","(" + roleGrowth["through"].count + ")");
			newTxt("txtb3","(" + roleGrowth["pass"].count + ")");
			newTxt("txtb4","(" + roleGrowth["defence"].count + ")");
			newTxt("txtb5","(" + roleGrowth["save"].count + ")");
			newTxt("txtb6","(" + pc.explosive + ")");
		}
		else
		{
			newTxt("txtb0","(" + pc.strength + ")");
			newTxt("txtb1","(" + pc.shoot + ")");
			newTxt("txtb2","(" + pc.through + ")");
			newTxt("txtb3","(" + pc.pass + ")");
			newTxt("txtb4","(" + pc.defen + ")");
			newTxt("txtb5","(" + pc.save + ")");
			newTxt("txtb6","(" + pc.explosive + ")");
		}

		newTxt("txt0",_ps.strength + "");
		newTxt("txt1",_ps.shoot + "");
		newTxt("txt2",_ps.through + "");
		newTxt("txt3",_ps.pass + "");
		newTxt("txt4",_ps.defen + "");
		newTxt("txt5",_ps.save + "");
		newTxt("txt6",_ps.explosive + "");
		newTxt("txt7","" + _ps.character);
		newTxt("txt8",skillText);
		newTxt("txt9",skillInfo);


		newTxt("nameTxt",Tools.QColor(int.Parse(_ps.quality), 0) + _ps.name + "[-]");

		newTxt("Lv", "LV." + _ps.level + "");

		// A negative ability is computed once and written back into _ps, so reopening the same
		// object reuses it.
		if (_ps.ability < 0)
			_ps.ability = PlayerData.countAbility(_ps,string.Empty);
		
		newTxt("fightPointTxt", _ps.ability + "");
		
		SetPos(_ps);
		
		_StarDrive.SetStar(_ps.star);
		_Exp.SetExp(_ps);
		
		showPlayer();
		
		//状态

		_State.spriteName = "zt" + _ps.state;

		StarFriendData sf = new StarFriendData();
		ContactShow cs = transform.FindChild("ContactBox").GetComponent<ContactShow>();
		cs._ids = new List<int>();
		// Contacts are listed only for other players: "3;7" becomes the ids 3 and 7, and a
		// non-numeric entry makes int.Parse throw. The player's own card keeps an empty list.
		if(!_ps.isSelf)
		{
			string[] arrC = ExtString.Split(pc.contact, ";");

			foreach (string s in arrC){
				cs._ids.Add(int.Parse(s));
			}
		}

		cs.type = 1;
		cs.init ();
	}

	/// <summary>
	/// Replaces any earlier model, so only one stays under _PlayerShow.
	/// </summary>
	void showPlayer()
	{
		if (playerItem != null)
			Destroy(playerItem);
		
		playerItem = Instantiate(_PlayerModel) as GameObject;
		playerItem.transform.parent = _PlayerShow;
		playerItem.transform.localPosition = new Vector3(0, 0, 0);
		playerItem.transform.localRotation = new Quaternion(0, 0, 0, 0);
		playerItem.transform.localScale = new Vector3(1, 1, 1);
		
		// The player data is copied into a PlayerConf for PersonLooks, but the shirt logo always
		// comes from the player's own role.
		playerItem.GetComponent<PersonLooks>().SetPlayer(Tools.CopyData<PlayerConf, Players>(new PlayerConf(), _ps));
		playerItem.GetComponent<PersonLooks>().SetStyle(PlayerData.roleInfo.shirtLogo);
	}

	/// <summary>
	/// Position is a ";" separated list. The first entry always fills pos1, and the second fills
	/// pos2 only when it exists, so "A;B" shows two badges and "A" hides pos2. Later entries are
	/// ignored.
	/// </summary>
	private void SetPos(Players _ps)
	{
		string[] arr = ExtString.Split(_ps.position, ";");
		
		GameObject gosp1 = transform.FindChild("dynamic/Txt/pos1").gameObject;
		
		gosp1.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(arr[0]);
		gosp1.transform.FindChild("Content").GetComponent<UILabel>().text = arr[0];
		
		GameObject gosp2 = transform.FindChild("dynamic/Txt/pos2").gameObject;
		if (arr.Length > 1)
		{
			NGUITools.SetActive(gosp2, true);
			
			gosp2.GetComponent<UISprite>().spriteName = "shjs" + Tools.getIcon(arr[1]);
			gosp2.transform.FindChild("Content").GetComponent<UILabel>().text = arr[1];
		}
		else
		{
			NGUITools.SetActive(gosp2, false);
		}
	}
	
	/// <summary>
	/// Builds appearance data before showing: the player's own role takes head, hair, skin and
	/// color from roleInfo, and any other player takes them from its Players config entry.
	/// </summary>
	public static void ShowLocal(Players ps)
	{
		
		StarFriendData sf = Tools.CopyData<StarFriendData, Players>(new StarFriendData(), ps);
		if (ps.id + "" == PlayerData.roleInfo.rid)
		{
			sf.head = PlayerData.roleInfo.head;
			sf.hair = PlayerData.roleInfo.hair;
			sf.skin = PlayerData.roleInfo.skin;
			sf.color = PlayerData.roleInfo.color;
		}
		else
		{
			PlayerConf pc = PlayerData.dataConfig.Players[sf.tid + ""];
			sf.head = pc.head;
			sf.hair = pc.hair;
			sf.skin = pc.skin;
			sf.color = pc.skinColor;
		}
		
		Show(sf);
	}
	
	public static void Show(Players ps)
	{
		_ps = ps;
		
		if (!_thisPIV)
			_thisPIV = GameObject.Find("UI Root").transform.Find("Main/PlayerInfo").GetComponent<PlayerInfoView>();
		
		// Activating first lets Awake run on a first opening, so _docTxt and _EquiItemPanel exist
		// before Init and init use them.
		_thisPIV.gameObject.SetActive(true);
		_thisPIV.Init ();
		_EquiItemPanel.init();
	}

	public class EquiItemPanel
	{


		public List<EquiItem> _arrEquItem = new List<EquiItem>();

		public GameObject go;

		public EquiItemPanel(GameObject go)
		{
			this.go = go;
		}

		/// <summary>
		/// Rebuilds the four slots from the current _ps each time, in the fixed order huwan,
		/// qiushan, hutui, qiuxie.
		/// </summary>
		public void init()
		{

			_arrEquItem.Clear();

			_arrEquItem.Add(new EquiItem(go.transform.Find("itemModel1").gameObject,PlayerInfoView._ps.huwan));
			_arrEquItem.Add(new EquiItem(go.transform.Find("itemModel2").gameObject,PlayerInfoView._ps.qiushan));
			_arrEquItem.Add(new EquiItem(go.transform.Find("itemModel3").gameObject,PlayerInfoView._ps.hutui));
			_arrEquItem.Add(new EquiItem(go.transform.Find("itemModel4").gameObject,PlayerInfoView._ps.qiuxie));

		}
	}

	//==================
	public class EquiItem
	{

		public GameObject go;
		public Equip _equip;
		public GameObject _Effect;
		public bool isNull;
		private GameObject eqFlash;
		
		public static GameObject _eqInfoModel;
		public static GameObject _eqInfoSuitModel;

		public EquiItem(GameObject go, Equip p)
		{
			this.go = go;
			_equip = p;
			_Effect = go.transform.Find("tao").gameObject;


			init();
			// Assigning onPress replaces the handler left by the slot created for this object on
			// an earlier opening.
			UIEventListener.Get(go).onPress = itemPressHandle;
		}
		
		private void itemPressHandle(GameObject go,bool b)
		{
			if (b)
			{
				// A tooltip that already exists is kept, so a repeated press does not stack
				// copies.
				if(eqFlash != null)
					return;
				
				startEqInfo();

			}
			else
			{
				Destroy(eqFlash);
			}
		}
		
		private void startEqInfo()
		{
			float x = 0;
			float y = 0;

			// Items with an equipment set use the suit tooltip prefab; the others use the plain
			// one.
			if (PlayerData.dataConfig.Equips[_equip.tid + ""].equipmentSet == string.Empty)
			{
				eqFlash = Instantiate(_eqInfoModel) as GameObject;
			}
			else
			{
				eqFlash = Instantiate(_eqInfoSuitModel) as GameObject;
			}

			x = -100;
			y = -150;
			

			
			// The tooltip is placed at a fixed local offset under the panel and does not follow
			// the slot.
			eqFlash.transform.parent = GameObject.Find("Main/PlayerInfo").transform;
			eqFlash.transform.localPosition = new Vector3(x, y, 0);
			eqFlash.transform.localScale = new Vector3(1, 1, 1);
			
			eqFlash.name = "eqFlash";
			
			eqFlash.GetComponent<EquipInfoPop>().initData(_equip);
			
			
			
		}
		
		private void init()
		{
			Equip _b = _equip;
			// A tid of 0 marks an empty slot, which is hidden together with its set effect.
			isNull = _b.tid == 0;
			go.SetActive(!isNull);
			if (isNull)
			{
				_Effect.gameObject.SetActive (false);
				return;
			}
			GameObject item = go;
			NGUITools.SetActive(item, true);
			UISprite resImg = item.gameObject.GetComponent<UISprite>();

			EquipConf equipConf = PlayerData.dataConfig.Equips[_b.tid + ""];
			resImg.spriteName = equipConf.resID;
			
			
			GameObject suit = item.transform.FindChild("suit").gameObject;
			UISprite level1 = item.transform.FindChild("level/num0").GetComponent<UISprite>();
			UISprite level2 = item.transform.FindChild("level/num1").GetComponent<UISprite>();
			
			suit.SetActive(true);
			item.transform.FindChild("level").gameObject.SetActive(true);
			
			if (equipConf.equipmentSet == string.Empty)
				suit.SetActive(false);
			
			// Levels above 9 use two digit sprites: level 12 sets num0 to "2" and num1 to "1".
			// Levels 0 to 9 show num0 only.
			if (_b.level > 9)
			{
				level1.spriteName = (_b.level - 10).ToString();
				level2.spriteName = "1";
				level2.gameObject.SetActive(true);
			}
			else
			{
				level1.spriteName = _b.level.ToString();
				level2.gameObject.SetActive(false);
			}
			
			_Effect.SetActive (Tools.isSuitEquipEffect(PlayerInfoView._ps,_equip));
		}
		
	}
}

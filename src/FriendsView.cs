/*
 * Runs a two-page view. Page holds a set of tab buttons and a group of existing player items, and
 * Page2 shows a team as cards laid out by formation. The pages are kept in statics so that
 * handlers in the nested PlayerItem class can switch between them. Pressing an item's bt2 hides
 * Page, shows Page2 and passes it the team stored under key "11" with the current formation's
 * name. Page2's setData shows the cards and moves each one onto the matching slot for that
 * formation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class FriendsView : MonoBehaviour {
	public GameObject _Page1;
	public GameObject _Page2;
	
	/// <summary>
	/// Static so nested classes can reach the pages without a reference; another instance's Awake
	/// would overwrite them.
	/// </summary>
	static Page _page1;
	static Page2 _page2;
	
	void Awake() {
		_page1 = new Page(_Page1, this);
		_page2 = new Page2(_Page2, this);
		
		// Owned by the view but filled through Page2 via its _father reference.
		_CardLeft = new ChangePlayerView.CardBox(_Page2.transform.Find("CardLeft").gameObject, null, 0);
		_CardLeft.AddChild();
		_CardLeft.ShowFocusInChild(false);
		
		// Clicking a card on Page2 does nothing.
		_CardLeft.AddClick((ChangePlayerView.CardBase cgo) => {
			return ;
		});
	}
	
	ChangePlayerView.CardBox _CardLeft;
	
	private class Page {
		public GameObject go;
		public GameObject _BackButton;
		public GameObject _RButton;
		public GameObject _TopButton;
		public FriendsView _father;
		
		
		Dictionary<string, UISprite> _dicRButton;
		UISprite _ActiveButton;
		public GameObject _Item1;
		public Transform _GroupGo;
		List<PlayerItem> _arrPItem;
		
		public Page(GameObject go, FriendsView rv) {
			this.go = go;
			this._father = rv;
			_BackButton = go.transform.Find("Buttons/BackButton").gameObject;
			_RButton = go.transform.Find("Buttons/RButton").gameObject;
			_TopButton = go.transform.Find("Buttons/TopButton").gameObject;
			_GroupGo = go.transform.Find("Buttons/TopButton/UIScrool/Group");
			_Item1 = _TopButton.transform.Find("Item1").gameObject;
			
			_dicRButton = new Dictionary<string, UISprite>();
			// Each child of RButton becomes a tab keyed by its name; duplicate names make
			// Dictionary.Add throw.
			foreach(Transform t in _RButton.transform) {
				_dicRButton.Add(t.name, t.gameObject.GetComponent<UISprite>());
				UIEventListener.Get(t.gameObject).onClick = ClockButton;
			}
			// A child named "B1" must exist; it starts as the active tab.
			_ActiveButton = _dicRButton["B1"];
			UIEventListener.Get(_BackButton).onClick = (GameObject g) => {
				Tools.UISwitch(rv.gameObject, "MainHall", "Main");
			};
			
			_arrPItem = new List<PlayerItem>();
			
			// One PlayerItem wraps each child already under the group; no items are created here.
			foreach(Transform t in _GroupGo.transform) {
				_arrPItem.Add(new PlayerItem(t.gameObject));
			}
		}
		
		/// <summary>
		/// Restyles only when a different tab is clicked: the old one gets phb25, the new one phb24
		/// at width 144.
		/// </summary>
		private void ClockButton(GameObject go) {
			UISprite _CurrentButton =  _dicRButton[go.name];
			if(_ActiveButton != _CurrentButton) {
				_ActiveButton.spriteName = "phb25";
				_ActiveButton.width = 131;
				_CurrentButton.spriteName = "phb24";
				_CurrentButton.width = 144;
				_ActiveButton = _CurrentButton;
			}
		}
		
		private class PlayerItem {
			public GameObject go;
			
			public UILabel _Lv;
			public UILabel _Tpow;
			public UISprite _VIPLV;
			public UISprite _Logo;
			
			public GameObject bt1;
			
			public GameObject bt2;
	
			public PlayerItem(GameObject go) {
				this.go = go;
				_Lv = go.transform.Find("Lv").GetComponent<UILabel>();
				_Tpow = go.transform.Find("Pow").GetComponent<UILabel>();
				_VIPLV = go.transform.Find("VIPLV").GetComponent<UISprite>();
				_Logo = go.transform.Find("ite/Logo").GetComponent<UISprite>();
				bt1 = go.transform.Find("bt1").gameObject;
				bt2 = go.transform.Find("bt2").gameObject;
				UIEventListener.Get(bt2).onClick = (GameObject g) => {
					NGUITools.SetActive(_page1.go, false);
					NGUITools.SetActive(_page2.go, true);
					UseTeam team = PlayerData.playersFormation["11"];
					Formation useFormation = PlayerData.getUseFormation();
					FormationConf fc = PlayerData.dataConfig.Formation[useFormation.tid.ToString()];

					_page2.setData(fc.name, team.players);
				};
			}
		}
		
	}
	
	private class Page2 {
		public GameObject go;
		public GameObject _BackButton;
		public GameObject _players;
		public FriendsView _father;
		
		Dictionary<string, UISprite> _dicRButton;
		UISprite _ActiveButton;
		
		public Page2(GameObject go, FriendsView rv) {
			this.go = go;
			this._father = rv;
			_BackButton = go.transform.Find("Buttons/BackButton").gameObject;
			_players = go.transform.Find("players").gameObject;
			
			_dicRButton = new Dictionary<string, UISprite>();
			UIEventListener.Get(_BackButton).onClick = (GameObject g) => {
				NGUITools.SetActive(_page1.go, true);
				NGUITools.SetActive(_page2.go, false);
			};
		}
		
		public void setData(string fmName, Dictionary<string, Players> players) {
			_father._CardLeft.ShowCard(players.Values.ToList(), new List<int>());
			
			// The slot container is the child named after the formation with hyphens removed, e.g.
			// "4-4-2" becomes "442".
			Transform _TBox = _players.transform.FindChild(fmName.Replace("-", string.Empty));
			// Maps each card's players value to its transform; two cards with equal keys would
			// make ToDictionary throw.
			var ls = _father._CardLeft.arrCard.ToDictionary(d => d.players, d => d.go.transform);
			foreach(Transform t in _TBox) {
				// Each slot's name must be a key in players, and the card for that player is moved
				// to the slot's world position.
				ls[players[t.name]].position = t.position;
			}
		}
	}
}

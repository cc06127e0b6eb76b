/*
 * Shows a card atlas screen made of three parts: a scrolling list of every tactical card item from
 * config, a left box that shows the cards in use, and a detail panel with the selected card's
 * skill text and buff stats. Awake wires the back button, builds the three helper views, and then
 * calls setData, which seeds the static useCard list with card id 1 and displays it. Clicking a
 * card in the scroll list overwrites useCard[0], refreshes the left box and the details, and moves
 * the selection highlight. The nested CardScroll reaches _CardLeft and _Details through static
 * fields, so both must be assigned before any click.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class CardAtlasView : MonoBehaviour {
		[HideInInspector]
		public static List<int> useCard;
		private List<int> useCardClone;
		/// <summary>
		/// Static so that the click delegates built inside the nested CardScroll can call it
		/// without a reference to the view.
		/// </summary>
		static CardBox _CardLeft;
		CardScroll _CardRight;
		static Details _Details;
		void Awake () {
				GameObject back = transform.Find ("Buttons/back").gameObject;
				UIEventListener.Get (back).onClick = delegate(GameObject go) {
						Tools.UISwitchBack (gameObject);

				};
				_CardLeft = new CardBox (transform.Find ("CardLeft").gameObject);
				_CardRight = new CardScroll (transform.Find ("CardScroll").gameObject);

				_Details = new Details (transform.Find ("Detaillabels").gameObject);

				
				// Must run after _CardLeft and _Details are built, because it calls both of them
				// directly.
				setData();
	}
	/// <summary>
	/// Every call resets the selection to card id 1, whatever card was picked before.
	/// </summary>
	public void setData(){
		List<int> t = new List<int>();
				t.Add(1);
				useCard = t;
				
				_CardLeft.ShowCard (useCard); 
				// Item config is keyed by the id as a string, so the int is turned into text here,
				// for example 1 becomes "1".
				_Details.ShowDate (useCard[0] + string.Empty);
		
	}
		/// <summary>
		/// Builds one cloned row per tactical card and keeps the highlighted row in _cbOld, so that
		/// the next click can switch the highlight off again.
		/// </summary>
		private class CardScroll {

				public GameObject go;
				public GameObject _Item;
				public List<CardBase> arrCard = new List<CardBase> ();
				public UIPanel _UIScroll;
				public UITable _Group;
				public CardBase _cbOld;

				public CardScroll (GameObject go) {
						this.go = go;
						_Item = go.transform.Find ("Item").gameObject;
						_UIScroll = go.transform.Find ("UIScroll/UIScroll").GetComponent<UIPanel> ();
						_Group = go.transform.Find ("UIScroll/UIScroll/Group").GetComponent<UITable> ();
						InitData ();
				}
				public void InitData () {
						// Keeps items whose type matches the fixed card-type string and whose
						// order is non-empty, sorted numerically. Because of the numeric sort,
						// "10" comes after "9" rather than after "1". An order value that is not
						// an integer makes int.Parse throw.
						var items= from d in PlayerData.dataConfig.Items.Values where d.type == "战术卡片"&&d.order!=string.Empty orderby int.Parse(d.order) select d;
						foreach (var item in items) {
								GameObject goItem = Instantiate (_Item) as GameObject;
								// The clone is parented under the table and its scale and position
								// are reset, so UITable can lay it out from a known state.
								goItem.transform.parent = _Group.transform;
								goItem.transform.localScale = Vector3.one;
								goItem.transform.localPosition = Vector3.zero;
								CardBase cb = new CardBase (goItem);
								cb.Init (int.Parse(item.tid));
								goItem.SetActive (true);
								arrCard.Add (cb);
								// The old highlight is cleared before _cbOld is reassigned. The
								// new id goes into slot 0 of useCard, and then the left box and
								// details are redrawn from it.
								cb.clickAction = delegate (CardBase d) {
										_cbOld.ShowSelected (false);
										_cbOld = d;
										useCard [0] = d.cardId;
										
										_CardLeft.ShowCard (useCard); 
										d.ShowSelected (true);
										_Details.ShowDate (d.cardId + string.Empty);
								};
						}
						// Called once after all rows are added, so the table lays them out in a
						// single pass.
						_Group.Reposition ();
						// Requires at least one matching item, because index 0 is read directly.
						// The first card in the sort order starts highlighted.
						_cbOld = arrCard [0];
						_cbOld.ShowSelected (true);
				}
		}
		/// <summary>
		/// Each direct child of the box object becomes one card slot, in hierarchy order.
		/// </summary>
		private class CardBox {
				public GameObject go;
				public List<CardBase> arrCard;

				public CardBox (GameObject go) {
						this.go = go;
						arrCard = new List<CardBase> ();
						
						foreach (Transform item in go.transform) {
								arrCard.Add (new CardBase (item.gameObject));
						}
				}
				public void ShowSelect (List<int> useCard) {
						if (useCard == null) return;
						for (int i = 0; i < arrCard.Count; i++) {
								// Card ids are treated as 1-based slot positions here. For
								// example, useCard[0] = 3 highlights slot 2.
								arrCard [i].ShowSelected (i == useCard [0] - 1);
						}
				}
				/// <summary>
				/// Slot i shows useCard[i], and slots past the list's end are hidden and cleared.
				/// With useCard {5} and three slots, slot 0 shows card 5 and is highlighted because
				/// showId is 0, while slots 1 and 2 are hidden.
				/// </summary>
				public void ShowCard (List<int> useCard, int showId = 0) {
						if (useCard == null) return;
						for (int i = 0; i < arrCard.Count; i++) {
								arrCard [i].ShowSelected (i == showId);
								if (i < useCard.Count) {
										arrCard [i].uiSprite.gameObject.SetActive (true);
										arrCard [i].Init (useCard [i]);
								} else {
										arrCard [i].uiSprite.gameObject.SetActive (false);
										arrCard [i].Clear ();
								}
						}
				}
				/// <summary>
				/// Every slot gets the same callback, which receives the slot that was clicked.
				/// </summary>
				public void AddClick (System.Action<CardBase> clickAction) {
						for (int i = 0; i < arrCard.Count; i++) {
								arrCard [i].clickAction = clickAction;
						}
				}
		}
		private class Details {

				public GameObject go;
				public List<LabelItem> arrCard = new List<LabelItem> ();
				public UILabel summary;
				static Dictionary<string,int> di = new Dictionary<string, int>{
					{"1",1},{"2",7},{"3",2},{"4",3},{"5",4},
					{"6",5},{"7",6},{"8",7},{"9",9},{"10",8},{"11",10}
						};
				public Details (GameObject go) {
						this.go = go;
						for(int i = 0; i < 11; i++) {
							// Expects children named LabelItem1 to LabelItem11, and list index i
							// maps to LabelItem(i+1).
							arrCard.Add (new LabelItem (go.transform.Find ("LabelItem" + (i + 1)).gameObject));
						}
						summary =	go.transform.Find("summary").GetComponent<UILabel>();
				}
				/// <summary>
				/// Follows a chain of lookups: card id to item effect, then to skill config, then
				/// to the first buff id, then to buffer config. From a buff string such as "a|b;c",
				/// it takes the part before the first ';' and then the part before the first '|',
				/// giving "a".
				/// </summary>
				public void ShowDate (string cardId) {
						string effect = PlayerData.dataConfig.Items [cardId].effect;
				SkillConf t= PlayerData.dataConfig.Skill[effect];
				string bufferId= t.buff.Split(';')[0].Split('|')[0];
				BufferConf conf=	PlayerData.dataConfig.Buffer[bufferId];
				summary.text = t.info;
				// The row order is fixed here and must match the order of the labels in the scene.
				arrCard[0].SetValue(BuffEscape(conf.through));	
				arrCard[1].SetValue(BuffEscape(conf.defen));	
				arrCard[2].SetValue(BuffEscape(conf.strength));	
				arrCard[3].SetValue(BuffEscape(conf.save));	
				arrCard[4].SetValue(BuffEscape(conf.shootRate));	
				arrCard[5].SetValue(BuffEscape(conf.morale));	
				arrCard[6].SetValue(BuffEscape(conf.shoot));	
				arrCard[7].SetValue(BuffEscape(conf.throughRate));	
				arrCard[8].SetValue(BuffEscape(conf.pass));	
				arrCard[9].SetValue(BuffEscape(conf.passRate));	
				arrCard[10].SetValue(BuffEscape(conf.keepRound));	
				}
				/// <summary>
				/// "0" becomes empty text. A value containing 'f' is read as a multiplier: the 'f'
				/// is stripped, 1 is subtracted and the result is scaled to a rounded percentage.
				/// So "1.2f" gives "20%", "0.85f" gives "-15%" and "1f" gives "0%". Any other value
				/// is shown as it is.
				/// </summary>
				string BuffEscape(string value){
					string t = string.Empty;
					switch(value){
						case "0":break;
					default:
						if(value.Contains("f")){
							t = Mathf.RoundToInt((float.Parse(value.Replace("f",string.Empty))-1)*100)+"%";
						}else{
							t= value;
						}
						break;
					}
					return t;
				}
		}
	private	class LabelItem {
			public UILabel Lname;
			
			public UILabel Lvalue;
			public GameObject go;
			public LabelItem(GameObject go){
				this.go =go;
				Lname = go.transform.Find("Lname").GetComponent<UILabel>();
				Lvalue = go.transform.Find("Lvalue").GetComponent<UILabel>();
				
			}
			
		/// <summary>
		/// "0%" greys both labels. Empty text whitens only the name and leaves the value colour as
		/// it was. Any other text shows a white name with a yellow value.
		/// </summary>
		public void SetValue (string value) {
						Lvalue.text = value;
						if (value == "0%") {
								Lname.color = new Color (0.6f, 0.6f, 0.6f);
								Lvalue.color = new Color (0.6f, 0.6f, 0.6f);
						} else if (value == string.Empty) {
								Lname.color = Color.white;
						} else {
								Lname.color = Color.white;
								Lvalue.color = new Color (0.9f, 0.9f, 0);
						}
					}
		}
	/// <summary>
	/// Wraps one card sprite, with optional children Label, Lv and Selected; any child that is
	/// missing stays null and is skipped later.
	/// </summary>
	private	class CardBase {
			static GameObject _atlasGray;
			static UIAtlas _atlasNormal;
			public System.Action<CardBase> clickAction;
			public int cardCount;
			/// <summary>
			/// -1 marks an empty slot, and Clear sets it back to -1.
			/// </summary>
			public int cardId = -1;
			public UISprite uiSprite;
			public UISprite _Lv;
			public UISprite uiSelected;

			public UILabel label;
			public CardBase (GameObject go) {
					uiSprite = go.GetComponent<UISprite> ();
					Transform t = go.transform.Find ("Label");
					if (t != null) {
							label = t.GetComponent<UILabel> ();
					}
					Transform tLv = go.transform.Find ("Lv");
					if(tLv != null){
						_Lv = tLv.GetComponent<UISprite>();
					}
					Transform t1 = go.transform.Find ("Selected");
					if (t1 != null) {
							uiSelected = t1.GetComponent<UISprite> ();
					}
					// The closure reads clickAction at click time, so callers can assign or
					// replace the callback after construction.
					UIEventListener.Get(go).onClick = delegate (GameObject g) {
						if(clickAction != null){
							clickAction(this);
						}
					};
					

			}
			/// <summary>
			/// Sets the sprite from the item's resID and the level sprite to "lv" plus its quality.
			/// The count label is written unless cCount is -1, so the default 0 shows "x0".
			/// </summary>
			public void Init (int cId, int cCount = 0) {
					cardId = cId;
					var itemConf= PlayerData.dataConfig.Items[cId+string.Empty];
					cardCount = cCount;
					uiSprite.spriteName =itemConf.resID;
					if(_Lv){
						_Lv.spriteName = "lv"+itemConf.quality;
					}
					if (cardCount != -1&&label) {
						
							label.text = "x" + cardCount;
					}
			}
			public void Clear () {
					cardId = -1;
					cardCount = 0;
			}
			public void ShowSelected (bool b) {
					if (uiSelected) {
							uiSelected.gameObject.SetActive (b);
					}
			}
			/// <summary>
			/// On the first call from any card, clones the sprite's atlas and its material,
			/// switches the clone to the "Unlit/TGray" shader, and stores the original atlas in the
			/// static _atlasNormal. These statics are shared by all cards, so later calls only
			/// choose between the two atlases by b.
			/// </summary>
			public void ToGray (bool b) {
					if (_atlasGray == null) {
							_atlasGray = Instantiate (uiSprite.atlas.gameObject) as GameObject;
							_atlasNormal = uiSprite.atlas;
							uiSprite.atlas = _atlasGray.GetComponent<UIAtlas> ();
							Material mat = Instantiate (uiSprite.atlas.spriteMaterial) as Material;
							uiSprite.atlas.spriteMaterial = mat;
							uiSprite.atlas.spriteMaterial.shader = Shader.Find ("Unlit/TGray");
							uiSprite.atlas.spriteMaterial.SetFloat ("_TGray", 0);
					}
					if (uiSprite.atlas != _atlasGray) {
							uiSprite.atlas = _atlasGray.GetComponent<UIAtlas> ();
					}
					uiSprite.atlas = b ? _atlasGray.GetComponent<UIAtlas> () : _atlasNormal;
			}
		}
	}

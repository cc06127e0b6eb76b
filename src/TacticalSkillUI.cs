/*
 * Runs the in-fight tray of up to three tactical cards. LoadUseCard fills the slots from card ids.
 * Clicking a usable slot starts that card's skill on the focused player through FightCtor, fades
 * the slot out, refreshes power and buff displays, and after 0.2 s spawns particle effects. Init
 * and TacticalActive keep the tray sprite and its width and height tweens in step with whether any
 * slot can still be clicked and with team power. Each Item holds canUse, which SetBlack clears,
 * and Used, which is set 0.7 s after activation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class TacticalSkillUI : MonoBehaviour {
		public List<Item> arrItem = new List<Item>();
		public UISprite _Tray;
		public PlayerController _pc;
		public GameObject _zstz;
		/// <summary>
		/// Created on first access, so it exists whichever of Init, TacticalActive or Awake reaches
		/// it first.
		/// </summary>
		ZSTZ _ZSTZ {
				get {
						if (zSTZ == null) {
								zSTZ = new ZSTZ (_zstz);
						}
						return zSTZ;
				}
		}
		FightMainUI fightMainUI;
		int _CardCount;
		ZSTZ zSTZ;
		void Awake () {
				for (int i = 0; i < 3; i++) {
						Transform item = transform.Find ("item" + i);
						// A per-iteration copy, so each click closure refers to its own slot
						// rather than to the final loop value of 3.
						int itemId = i;
						arrItem.Add (new Item (item.GetComponent<UISprite> ()));
						UIEventListener.Get(item.gameObject).onClick = delegate {
								// A click does nothing if the slot is used, darkened, has no
								// focused player, or the focus has no T1.
								if (arrItem[itemId].Used) return;
								if (!arrItem[itemId].canUse) return;
								if (_pc.focus == null) return;
								if (_pc.focus.T1 == null) return;
								_pc._FightCtor.startSkill (arrItem[itemId].GetSkill (), _pc.focus.T1.fp);
								arrItem[itemId].ShowActive ();
								arrItem[itemId].SetBlack (true);
								// Power is read after startSkill, so the display shows the values
								// after the skill has begun.
								fightMainUI.SetPower (_pc._FightCtor.myTeam.power, _pc._FightCtor.rivalTeam.power);
								ItemConf item2 = arrItem[itemId].itemComf;

								SkillConf t= PlayerData.dataConfig.Skill[item2.effect];	
								fightMainUI._FightBuffUI.ShowBuffName(item2.name,false);
								FightMainUI.RefreshProgressBar(false,false);
								if(t.addMinusNum!=string.Empty||t.buff!=string.Empty){
									arrItem[itemId].go.StartCoroutine(WaitFunc.IEStart(0.2f,delegate {
										
										if(t.addMinusNum!=string.Empty){
										GameObject effect = MyEffect.AddUI(arrItem[itemId].go.gameObject,"fight/战术卡牌特效",0);
										// Start speed is reduced more for later slots: by 1, 1.9
										// and 2.8 for slots 0, 1 and 2.
										effect.particleSystem.startSpeed-=(itemId*0.9f+1);
										// Moved out from under the slot, so it is not deactivated
										// when SetUsed hides that slot.
										effect.transform.parent = transform.parent;
									}
									if(t.buff!=string.Empty){
									GameObject effect = MyEffect.AddUI(_zstz.gameObject,"fight/战术卡牌特效2",0);
									effect.transform.parent = transform.parent;
										fightMainUI.ShowBuff();
									}
									
								}));
								}
								// By this point ShowActive has disabled the clicked slot's
								// collider, so that slot no longer counts as available.
								Init();
						};
				}	
		}
	//卡牌设置
		void OnEnable() {
				foreach (var item in arrItem) {
						// The marker is found by name: slot "item2" uses its sibling "Active2".
						GameObject goActive = item.go.transform.parent.Find ("Active" + item.go.name.Replace ("item", string.Empty)).gameObject;
						goActive.SetActive(false);
				}
		}

		public void Init () {
				if (arrItem.Where (d => d.go.collider.enabled && d.go.gameObject.activeSelf).ToList ().Count > 0) {
						_Tray.gameObject.SetActive (true);
						_ZSTZ.go.spriteName = "zdzjm23";
				} else {
						_Tray.gameObject.SetActive (false);
						_ZSTZ.go.spriteName = "zdzjm23b";
				}
		}
		public void TacticalActive () {
				// The tray button pulses only if the tray sprite is in its active state, power is
				// above 10 and this panel is hidden. While the panel is shown, each slot's tweens
				// follow power alone.
				bool b = _ZSTZ.go.spriteName == "zdzjm23";
				if(_pc._FightCtor.myTeam==null){return;}
				bool b2 = _pc._FightCtor.myTeam.power > 10;
					b=b&&b2 && !gameObject.activeSelf;
				
				_ZSTZ.w.enabled = b;
				_ZSTZ.h.enabled = b;
				if (gameObject.activeSelf) {
						foreach (var item in arrItem) {
								item._zstz.w.enabled = b2;
								item._zstz.h.enabled = b2;
						}
				}
		}
		public void SetFightMainUI (FightMainUI f) {
				fightMainUI = f;
		}
		/// <summary>
		/// Calls Awake directly if it has not run yet, so the three slots exist. Widths 160, 270
		/// and 400 fit 1, 2 and 3 cards. Ids beyond the third are ignored.
		/// </summary>
		public void LoadUseCard (List<int> useCard) {
				if(arrItem.Count==0){
					Awake();
				}
				for (int i = 0; i < 3; i++) {
						if (i < useCard.Count) {
								arrItem[i].SetShow (true);
								arrItem[i].SetPic (string.Empty + PlayerData.dataConfig.Items [useCard [i] + string.Empty].resID);
								arrItem[i].SetUseCard (useCard[i]);
								arrItem[i].SetBlack (false);
						} else {
								arrItem[i].SetShow (false);
								arrItem[i].SetBlack (true);
						}
				}
				if (useCard.Count == 0) {
						_Tray.gameObject.SetActive (false);
						_zstz.GetComponent<UISprite> ().spriteName = "zdzjm23b";
				} else {
						_Tray.gameObject.SetActive (true);
						_zstz.GetComponent<UISprite> ().spriteName = "zdzjm23";
				}
				if (useCard.Count == 1) {
						_Tray.width = 160;
				} else if (useCard.Count == 2) {
						_Tray.width = 270;
				} else if (useCard.Count == 3) {
						_Tray.width = 400;
				}
				
		}
		/// <summary>
		/// Used slots stay dark even when b is false, so they remain unclickable.
		/// </summary>
		public void BlackAll(bool b){
			foreach (var item in arrItem) {
							item.SetBlack (b||item.Used);
				}
		}
	   public	class Item{
			public UISprite go;
			int useCard;
			public bool Used;
		   public bool canUse;
		   public ZSTZ _zstz;
		   public ItemConf itemComf;
			public Item (UISprite go) {
					this.go = go;
					_zstz = new ZSTZ(go.gameObject);
			}
			public void SetUseCard (int card) {
					useCard = card;
					itemComf = PlayerData.dataConfig.Items [useCard + string.Empty];
			}
			public void SetPic (string picName) {
					go.spriteName = picName;
			}
			public void SetShow (bool b) {
					go.gameObject.SetActive (b);
			}
			/// <summary>
			/// The collider is disabled at once, the alpha fades from 1 to 0 over 0.6 s, and after
			/// 0.7 s the slot is marked used and hidden.
			/// </summary>
			public void ShowActive () {
					GameObject goActive = go.transform.parent.Find ("Active" + go.name.Replace ("item", string.Empty)).gameObject;
					goActive.SetActive (true);
					TweenAlpha.Begin (go.gameObject, 0, 1);
					TweenAlpha.Begin (go.gameObject, 0.6f, 0);
					go.gameObject.collider.enabled = false;
					go.StartCoroutine(WaitFunc.IEStart(0.7f,delegate {
						SetUsed(true);
							
					}));

			}
			public string GetSkill () {
					return itemComf.effect;
			}
			public void SetBlack (bool b) {
					if (b) {
							TweenColor.Begin (go.gameObject, 0, new Color (0.5f, 0.5f, 0.5f));
					} else {
							TweenColor.Begin (go.gameObject, 0, Color.white);
					}
					// Darkening also blocks clicks, because the click handler checks canUse.
					this.canUse=!b;
			}
			public void SetUsed (bool b) {
					Used = b;
					SetShow (!b);
			}
		}
	    public class ZSTZ {
			public UISprite go;
			public TweenWidth w;
			public TweenHeight h;
			public ZSTZ(GameObject go){
				this.go = go.GetComponent<UISprite> ();
				w = go.GetComponent<TweenWidth> ();
				h = go.GetComponent<TweenHeight> ();
			}

		}
}

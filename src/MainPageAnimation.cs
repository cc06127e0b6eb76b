/*
 * Drives the main-hall panel tweens and the feature-unlock effects on the menu buttons.
 * PlayMainHall slides the left, right and bottom panels in or out, and EndMainHall plays the exit
 * slide before running a callback. Both do nothing while PlayerData.getGuideResp.step is below
 * 9999, though EndMainHall still runs its callback. The nested OpenMenu classes read
 * PlayerData.openMenu.arrMenu to decide which bottom and side buttons are shown and where they
 * sit. Buttons flagged to animate are queued in dicAnimationBitem, and a guide prefab may be shown
 * for the first entry in AddMenu.arrMenu. PlayAnimation then plays the queued items and empties
 * the queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 主大厅动画
/// </summary>
public class MainPageAnimation : MonoBehaviour
{
    /// <summary>
    /// 左中右底UI面板
    /// </summary>
    public GameObject _PLeft, _PRight, _PBottom;
    /// <summary>
    /// Static handle set in Awake. EndMainHall and the nested menu classes reach the panels through
    /// it, so they only work after this component has woken.
    /// </summary>
    public static MainPageAnimation _this;
	
	public OpenMenu openMenu;
	/// <summary>
	/// 唤醒控件 进行初始化
	/// </summary>
	void Awake()
	{
		// This must come before new OpenMenu(). The BButton and LButton constructors read
		// _this._PBottom and _this._PLeft, so reversing the order would dereference null.
		_this = this;
		openMenu = new OpenMenu ();	
	}
	
	
	void OnEnable()
	{
	}
	/// <summary>
	/// 玩主大厅动画
	/// </summary>
	/// <param name="start">If set to <c>true</c> start.</param>
	public void PlayMainHall(bool start=true)
	{
        // While the step is below 9999 no panel moves at all.
        if (PlayerData.getGuideResp.step < 9999)
        {
            return;
        }
		// Off-rest positions: left panel at x -1280, right panel pushed to x 110, bottom panel
		// dropped to y -120.
		Action<float> startAni = new Action<float> (t => 
		{
            TweenPosition.Begin(_PLeft,    t, new Vector3(-1280, 0, 0));
            TweenPosition.Begin(_PRight,   t, new Vector3(110, 0, 0));
            TweenPosition.Begin(_PBottom,  t, new Vector3(0, -120, 0));
		});
		
		// Rest positions: left at x -1171, right and bottom at their local origin.
		Action<float> endAni = new Action<float> (t => 
        {
            TweenPosition.Begin(_PLeft, t, new Vector3(-1171, 0, 0));
            TweenPosition.Begin(_PRight, t, Vector3.zero);
            TweenPosition.Begin(_PBottom, t,  Vector3.zero);
        });

        // With start true, the zero-duration call snaps each panel off-rest and the 0.25 s call
        // then slides it home. With start false the roles swap and the panels slide out. The 0.25
        // s matches the delay used in EndMainHall.
        if (start)
        {
            startAni(0);
            endAni(0.25f);
        }
        else
        {
            endAni(0);
            startAni(0.25f);
        }
    }

	public static void EndMainHall(Action act)
	{
        // While the step is below 9999 there is no exit slide to wait for, so a non-null act runs
        // at once.
        if (PlayerData.getGuideResp.step < 9999)
        {
            if (act != null)
            {
                act();
            }
            return;
        }

		_this.PlayMainHall (false);
		// Waits out the 0.25 s exit tween that PlayMainHall(false) just started, then hands act to
		// WaitFunc.IEStart.
		_this.StartCoroutine (WaitFunc.IEStart(0.25f, act));
	}
	/// <summary>
	/// The open menu.
	/// </summary>
	public class OpenMenu
	{
		/// <summary>
		/// Set by the constructor. BButton and LButton use it in initPosition to queue items into
		/// dicAnimationBitem.
		/// </summary>
		public static OpenMenu _thisOpenMenu;

		/// <summary>
		/// 动画存储(配合PlayerData.openMenu.arrMenu使用)
		/// </summary>
		public Dictionary<string,Bitem> dicAnimationBitem;

		/// <summary>
		/// 引导动画
		/// </summary>
		public static GameObject guideGo;
		/// <summary>
		/// 下方菜单
		/// </summary>
		public BButton bButton;
		/// <summary>
		/// 两测菜单
		/// </summary>
		public LButton lButton;
		/// <summary>
		/// Only ContainsKey is ever used, so this acts as the set of AddMenu keys that have a guide
		/// prefab under Prefabs/OpenMenu/.
		/// </summary>
		Dictionary<string,string> dic引导映射;
		public OpenMenu()
		{
			dicAnimationBitem = new Dictionary<string,Bitem> ();
			dic引导映射 = (new Dictionary<string,string>
			{
				{"排位赛","排位赛"},
				{"杯赛","杯赛"},
				{"背包","背包"},
				{"好友","好友"},
				{"球市","球市"},
				{"图鉴","图鉴"},
				{"突破","突破"},
			});
			bButton = new BButton ();
			lButton = new LButton ();
			_thisOpenMenu = this;
		}
		/// <summary>
		/// 添加菜单栏的存储.
		/// </summary>
		public static OpenMenuRep AddMenu = new OpenMenuRep();
		/// <summary>
		/// 播放菜单动画
		/// </summary>
		public void PlayAnimation()
		{
			// Order matters. Both initPosition calls fill dicAnimationBitem, PlayGuide snapshots
			// it, and PlayArrAni plays it and then clears it.
			bButton.initPosition ();
			lButton.initPosition ();
			PlayGuide ();
			PlayArrAni ();
		}
		void PlayGuide()
		{
			//是否开启报纸引导
			if (guideGo == null && AddMenu.arrMenu.Count > 0)
			{
                // Only the first entry in AddMenu.arrMenu's enumeration order is checked, so one
                // guide is shown at a time.
                string keyName = AddMenu.arrMenu.ToList()[0].Key;
                if (dic引导映射.ContainsKey(keyName))
                {
                    // The prefab is loaded by the server key itself, for example
                    // Prefabs/OpenMenu/杯赛.
                    GameObject go = Resources.Load<GameObject>("Prefabs/OpenMenu/"+keyName);
                    GameObject insGo = Instantiate(go) as GameObject;
                    insGo.transform.parent = MainHallView._this.transform;
                    insGo.transform.localPosition = Vector3.zero;
                    insGo.transform.localScale = Vector3.one;

                    GameObject Mask = insGo.transform.Find("Mask").gameObject;
                    // The copy is taken before PlayArrAni clears the dictionary. Without it the
                    // click handler would have no items whose effects it could remove.
                    List<Bitem> queuedItems = dicAnimationBitem.Values.ToList();
                    UIEventListener.Get(Mask).onClick = (g) =>
                    {
                        // Clicking the mask dismisses this key's guide, removes the unlock effects
                        // of the items queued when it opened, and destroys the guide.
                        AddMenu.arrMenu.Remove(keyName);
                        foreach (var item in queuedItems)
                        {
                            if (item.effectGo != null)
                            {
                                Destroy(item.effectGo);
                            }
                        }
                        Destroy(insGo);
                    };

                    // Because guideGo is static, no second guide appears while this one exists.
                    // Once destroyed, Unity's overloaded null comparison lets a later PlayGuide
                    // show the next key.
                    guideGo = insGo;
                }
			}
		}
		/// <summary>
		/// 播放菜单动画
		/// </summary>
		void PlayArrAni()
		{
			foreach (var arrMenu in dicAnimationBitem) 
			{
				arrMenu.Value.PlayAnimation();
			}
			// Clearing means each queued item plays only once per initPosition pass that queued
			// it.
			dicAnimationBitem.Clear();
		}
		/// <summary>
		/// 下方菜单
		/// </summary>
		public class BButton
		{
			UISprite basemap;
			Vector3 RootV3;
			Vector3 RootOffset;
			Dictionary<string,Bitem> dicBitem;
			#region 按钮映射
			Dictionary<string,string> dic按钮映射;
			#endregion
			public BButton()
			{
				// The first open button sits at (569, -310), and each later one is 115 units
				// further left.
				RootV3 = new Vector3(569, -310,0);
				RootOffset = new Vector3(115, 0, 0);
				//按钮映射，服务器➔客户端
				dic按钮映射 = (new Dictionary<string,string>
				{
					{"排位赛","Qualifying"},
					{"杯赛","Cup"},
					{"联赛","League"},
					{"星际联盟","InterstellarAlliance"},
					{"锦标赛","Championships"},
				});
				// The bottom backing sprite, resized in initPosition to fit the open buttons.
				basemap = MainPageAnimation._this._PBottom.Binding<UISprite> ("Basemap");
				init();
			}
			void init()
			{
				// Shared per-item action that attaches an OpenMenuEffect_1 instance under the
				// button. The effectGo check keeps repeated plays from stacking effects.
				Action<Vector3,Bitem> act = new Action<Vector3, Bitem>((oldPosition,bItem)=>
					{
						if (bItem.effectGo == null)
						{
							GameObject effect_Prefab = Resources.Load<GameObject>("Effect/Scene/OpenMenuEffect_1");
							GameObject effectGo = Instantiate(effect_Prefab) as GameObject;
							effectGo.transform.parent = bItem.go.transform;
							effectGo.transform.localPosition = Vector3.zero;
							effectGo.transform.localScale = Vector3.one;
							bItem.effectGo = effectGo;
						}
					});
				// Keyed by child name, and the weight sets the left-to-right order. Challenge,
				// Task, Tactical, Backpack and TeamManagement have no server mapping, so they keep
				// isOpen true from the constructor.
				dicBitem = (new List<Bitem>
				{
					new Bitem("Challenge",0,true,MainPageAnimation._this._PBottom){act = act},
					new Bitem("Qualifying",1,true,MainPageAnimation._this._PBottom){act = act},
					new Bitem("Cup",2,true,MainPageAnimation._this._PBottom){act = act,buttonName = "杯赛"},
					new Bitem("League",3,true,MainPageAnimation._this._PBottom){act = act,buttonName = "联赛"},
					new Bitem("InterstellarAlliance",4,true,MainPageAnimation._this._PBottom){act = act,buttonName = "星际联盟"},
					new Bitem("Championships",5,true,MainPageAnimation._this._PBottom){act = act,buttonName = "锦标赛"},
					new Bitem("Task",6,true,MainPageAnimation._this._PBottom){act =act },
					new Bitem("Tactical",7,true,MainPageAnimation._this._PBottom){act =act },
					new Bitem("Backpack",8,true,MainPageAnimation._this._PBottom){act =act },
					new Bitem("TeamManagement",9,true,MainPageAnimation._this._PBottom){act = act}
				}).ToDictionary(d=>d.go.name);
			}
			/// <summary>
			/// 根据服务数据，初始化按钮的位置和开关状态
			/// </summary>
			public void initPosition()
			{
				//链接服务器数据并播放开启动画
				foreach (var bMenu in dic按钮映射)
				{
					// Every server key in dic按钮映射 must exist in PlayerData.openMenu.arrMenu, or
					// the indexer throws.
					dicBitem[bMenu.Value].isOpen = PlayerData.openMenu.arrMenu[bMenu.Key].isOpen;
					if (PlayerData.openMenu.arrMenu[bMenu.Key].playAnimation)
					{
						// Dictionary.Add throws on a duplicate key. A key can only be added again
						// after PlayArrAni has cleared the queue.
						MainPageAnimation.OpenMenu._thisOpenMenu.dicAnimationBitem.Add(bMenu.Key,dicBitem[bMenu.Value]);
						// The animate flag stays set only while AddMenu still holds the key. Once
						// the guide click removes it, the next pass stops queuing that button.
						PlayerData.openMenu.arrMenu[bMenu.Key].playAnimation = MainPageAnimation.OpenMenu.AddMenu.arrMenu.ContainsKey(bMenu.Key);
					}
				}

                //显示的ICON
				foreach (var Bitem in dicBitem.Values)
				{
					//所有菜单初始化是否显示
					Bitem.go.SetActive(Bitem.isOpen);
				}
				// Only open buttons take a slot, ordered by weight. Hidden buttons leave no gap.
				List<KeyValuePair<string, Bitem>> dicOpenList = dicBitem.Where(d=>d.Value.isOpen==true).OrderBy(d=>d.Value.Weights).ToList();
				for (int i = 0; i < dicOpenList.Count; i++) 
				{
					//动态赋值位置，仅针对显示的菜单栏
					dicOpenList[i].Value.go.transform.localPosition = RootV3 - RootOffset * i;
				}
				// Example: 4 open buttons give a width of 160 + 115 × 3 = 505.
				basemap.width = 160 + (int)RootOffset.x * (dicOpenList.Count - 1);
			}
		}
		/// <summary>
		/// 两侧菜单
		/// </summary>
		public class LButton
		{
			UISprite basemap;
			Vector3 RootV3;
			Vector3 RootOffset;
			Dictionary<string,Bitem> dicBitem;
			#region 按钮映射
			Dictionary<string,string> dic按钮映射;
			#endregion
			public LButton()
			{
				// The first open side button sits at (580, 152), and each later one is 107 units
				// lower.
				RootV3 = new Vector3(580, 152,0);
				RootOffset = new Vector3(0, 107, 0);
				//按钮映射，服务器➔客户端
				dic按钮映射 = (new Dictionary<string,string>
				{
					{"好友","Friends"},
					{"球市","Exchange"},
					{"图鉴","PlayerAtlas"},
					{"突破","Growth"},
					});
				
				basemap = MainPageAnimation._this._PLeft.Binding<UISprite> ("ad");
				init();
			}
			void init()
			{
				// Same effect action as the bottom menu, attaching one OpenMenuEffect_1 per
				// button.
				Action<Vector3,Bitem> act = new Action<Vector3, Bitem>((oldPosition,bItem)=>
                {
                    if (bItem.effectGo == null)
                    {
                        GameObject effect_Prefab = Resources.Load<GameObject>("Effect/Scene/OpenMenuEffect_1");
                        GameObject effectGo = Instantiate(effect_Prefab) as GameObject;
                        effectGo.transform.parent = bItem.go.transform;
                        effectGo.transform.localPosition = Vector3.zero;
                        effectGo.transform.localScale = Vector3.one;
                        bItem.effectGo = effectGo;
                    }
				});
				dicBitem = (new List<Bitem>
				{
					new Bitem("Friends",0,true,MainPageAnimation._this._PLeft){act = act,buttonName = "好友"},
					new Bitem("Exchange",1,true,MainPageAnimation._this._PLeft){act = act,buttonName = "球市"},
					new Bitem("PlayerAtlas",2,true,MainPageAnimation._this._PLeft){act = act,buttonName = "图鉴"},
					new Bitem("Growth",3,true,MainPageAnimation._this._PLeft){act = act,buttonName = "突破"}
				}).ToDictionary(d=>d.go.name);
			}
			/// <summary>
			/// 根据服务数据，初始化按钮的位置和开关状态
			/// </summary>
			public void initPosition()
			{
				//链接服务器数据并播放开启动画
				foreach (var bMenu in dic按钮映射)
				{
					dicBitem[bMenu.Value].isOpen = PlayerData.openMenu.arrMenu[bMenu.Key].isOpen;
					if (PlayerData.openMenu.arrMenu[bMenu.Key].playAnimation)
					{
						MainPageAnimation.OpenMenu._thisOpenMenu.dicAnimationBitem.Add(bMenu.Key,dicBitem[bMenu.Value]);
						PlayerData.openMenu.arrMenu[bMenu.Key].playAnimation = MainPageAnimation.OpenMenu.AddMenu.arrMenu.ContainsKey(bMenu.Key);
					}
				}
				//显示的ICON
				foreach (var Bitem in dicBitem.Values)
				{
					//所有菜单初始化是否显示
					Bitem.go.SetActive(Bitem.isOpen);
				}
				List<KeyValuePair<string, Bitem>> dicOpenList = dicBitem.Where(d=>d.Value.isOpen==true).OrderBy(d=>d.Value.Weights).ToList();
				for (int i = 0; i < dicOpenList.Count; i++) 
				{
					//动态赋值位置，仅针对显示的菜单栏
					dicOpenList[i].Value.go.transform.localPosition = RootV3 - RootOffset*i;
				}
				// The backing sprite is hidden when no side button is open.
				basemap.enabled = dicBitem.Where(d=>d.Value.isOpen==true).Count() > 0;
				// Example: 3 open buttons give a height of 22 + 107 × 3 = 343.
				basemap.height = 20 + 2+(int)RootOffset.y * dicOpenList.Count;
			}
		}
		/// <summary>
		/// 菜单项
		/// </summary>
		public class Bitem
		{
			/// <summary>
			/// 子节点
			/// </summary>
			public GameObject go;
			/// <summary>
			/// 权重
			/// </summary>
			public int Weights;
			/// <summary>
			/// 是否开启
			/// </summary>
			public bool isOpen;
			/// <summary>
			/// 按钮文字
			/// </summary>
			public string buttonName = string.Empty;
			/// <summary>
			/// 记录菜单栏的位置
			/// </summary>
			Vector3 oldPosition;
			/// <summary>
			/// 动画节点
			/// </summary>
			public GameObject effectGo;
			/// <summary>
			/// 方法预留
			/// </summary>
			public Action<Vector3,Bitem> act;
			/// <summary>
			/// 构造函数
			/// </summary>
			/// <param name="name">节点名称</param>
			/// <param name="weights">权重</param>
			/// <param name="isOpen">是否显示</param>
			/// <param name="parent">父节点</param>
			public Bitem(string name,int weights,bool isOpen,GameObject parent)
			{
				// name must be a direct child of parent, or Find returns null and .gameObject
				// throws.
				go = parent.transform.Find(name).gameObject;
				this.Weights = weights;
				this.isOpen = isOpen;
			}

			/// <summary>
			/// 播放自身动画
			/// </summary>
			public void PlayAnimation()
			{
				// Records the first non-zero local position seen. A button resting at the origin
				// is re-read on each call.
				if (oldPosition == Vector3.zero)
				{
					oldPosition = go.transform.localPosition;
				}
				if (act != null)
				{
					act.Invoke(oldPosition,this);
				}
			}
		}
	}
}

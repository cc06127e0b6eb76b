/*
 * Runs the sign-in reward view. The inner Page clones a reward box for each SignReward row that
 * has a rewardID. It adds the right-hand card for the first row that has a rewardID2. It indexes
 * rewards whose source is SIGN by rid. InitData runs on each enable and after a claim: it
 * refreshes the signed-day label, the claim button, each card's display and the scroll position.
 * The claim button sends signReceive and then requests sign data again before redrawing.
 */
using System;
using LitJson;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SignView : MonoBehaviour {

	public GameObject _Page;
	
	private Page _page;

	void Awake()
	{
		_page = new Page(_Page, this);
	}

	private void GetRegistryData()
	{
		var signReq = new SignReq();
		signReq.name = "sign";

		var dataList = new List<object>()
		{
			signReq,
		};

		NetWorkBase.NetWorkFunc.Req(dataList, (Response data) =>
		{
			_page.InitData();
		}, false, true);
	}

	void OnEnable()
	{
		_page.InitData();
	}

	class Page
	{
		public class PlayerItem
		{
			public GameObject go;

			public SignRewardConf src;

			public PlayerItem(GameObject go, SignRewardConf src)
			{
				this.go = go;
				this.src = src;
			}

		}

		public GameObject go;

		public GameObject _BackButton;

		public GameObject _ReceiveButton;
		
		private Dictionary<string, UISprite> _dicRButton;

		private UISprite _ActiveButton;
	
		public GameObject _RightItem;

		public SignView _father;

		private GameObject _box; 

		UILabel _leiji1;

		UILabel _leiji2;

		public UITable _Group;
				
		private List<PlayerItem> _arrPItem = new List<PlayerItem>();

		SignRewardConf srConfig;

		UIScrollBar _UIScrollBar;

		private Dictionary<string, Scroll> _arrScroll = new Dictionary<string, Scroll>();

		private Dictionary<string, RewardConfigData> _arrRewardConfigData = new Dictionary<string, RewardConfigData>();	

		public Page(GameObject go, SignView rv)
		{
			this.go = go;

			this._father = rv;

			this._BackButton = go.transform.Find("Buttons/BackButton").gameObject;
			this._ReceiveButton = go.transform.Find ("Buttons/ReceiveButton").gameObject;

			this._leiji1 = go.transform.Find ("Info/Labels/leiji1").GetComponent<UILabel> ();
			this._leiji2 = go.transform.Find ("Info/Labels/leiji2").GetComponent<UILabel> ();
			_box = go.transform.Find("mallList/Box").gameObject;

			this._RightItem = go.transform.Find("Element/RMB").gameObject;
			this._Group = go.transform.Find ("mallList/UIScroll/item0/UIScroll/Group").gameObject.GetComponent<UITable> ();
			_UIScrollBar = go.transform.Find("mallList/UIScroll/item0/Scrollbar").gameObject.GetComponent<UIScrollBar>();
			// The boxes follow the enumeration order of SignReward.Values, and the UITable lays
			// them out on Reposition.
			var list = PlayerData.dataConfig.SignReward.Values.Where(d=>d.rewardID!= string.Empty);

			foreach(var src in list)
			{

				GameObject item = UnityEngine.Object.Instantiate(_box as UnityEngine.Object) as GameObject;
				
				item.transform.parent = _Group.transform;
				
				item.transform.transform.localScale = _box.transform.localScale;
				item.transform.transform.localPosition = Vector3.zero;
				
				item.SetActive(true);
				
				_arrPItem.Add(new PlayerItem(item, src));
				
			}

			_Group.Reposition();
			

			// Only the first row with a rewardID2 feeds the cumulative label and the right-hand
			// card.
			var srewList = PlayerData.dataConfig.SignReward.Values.Where (d => d.rewardID2 != string.Empty).ToList();

			if (srewList.Count > 0)
			{
				_leiji2.text = "累计[0088ff]"+srewList[0].singNum+"[-]天可得";
				srConfig = srewList[0];
			}

			// If no row has rewardID2, srConfig stays null and the right item gets no card.
			if (srConfig != null)
			{
				_arrPItem.Add(new PlayerItem(_RightItem, srConfig));
			}



			UIEventListener.Get(this._BackButton).onClick = (GameObject g) =>
			{
				Tools.UISwitch(rv.gameObject, "MainHall", "Main");
			};

			UIEventListener.Get(this._ReceiveButton).onClick = (GameObject g) =>
			{

				var signReq = new SignReceiveReq();
				signReq.name = "signReceive";
				signReq.tid = 32;
				
				var dataList = new List<object> () 
				{
					signReq,
				};

				NetWorkBase.NetWorkFunc.Req(dataList,(Response data) =>
				            {
							// The callback ignores its argument and reads the outcome from
							// PlayerData.signReceiveResp.
							Toast.Show("领取" + (PlayerData.signReceiveResp.success?"完成！":"失败！"));

					        Debug.Log (PlayerData.signReceiveResp.success?"领取完成！":"领取失败！");

					       var signReq1 = new SignReq ();
							signReq1.name = "sign";
							
							var dataList1 = new List<object> () 
							{
					    	    signReq1,
							};

							// Sign data is fetched again so that InitData redraws with the new
							// signNum and canReward.
							NetWorkBase.NetWorkFunc.Req(dataList1,(Response data1) => 
							                {
														InitData();
											}, false, true);

					// The reward animation is started right away and does not wait for the refresh
					// request.
					if (PlayerData.signReceiveResp.success)
					{
						Tools.goldCardAE(PlayerData.generalReward);
					}
				}, false, true);

			};

			var list1 = PlayerData.dataConfig.Reward.Values.ToList ();

			this.rew = list1.Where (d => d.source == "SIGN").ToList ();
			
			// With no SIGN rewards, the index stays empty, so RefreshCard later finds no config
			// and shows nothing on any card.
			if (this.rew.Count == 0)
			{
				Debug.LogWarning("未取到奖励配置");
				return;
				
			}
			
			foreach (var d in this.rew)
			{
				// Add throws if two SIGN rewards share an rid.
				this._arrRewardConfigData.Add(d.rid, new RewardConfigData(d));
			}

					 
		} 
		
		
		private List<RewardConf> rew = new List<RewardConf>();

		public void InitData()
		{

			this._leiji1.text = "已签到" + PlayerData.signResp.signNum + "天";

			// canReward sets both the button sprite and whether its collider accepts clicks.
			var v = PlayerData.signResp.canReward;

			this._ReceiveButton.GetComponent<UISprite>().spriteName = v ? "rwl3" : "rwl6";
		    this._ReceiveButton.collider.enabled = v;

			this.RefreshCard();

			this._Group.Reposition();

			var ts = _Group.transform.parent.GetComponent<UIPanel>();
			// Each row holds four days, so signNum 9 gives row (9 - 1) / 4 = 2, and signNum 0
			// gives row 0 because integer division truncates toward zero.
			var sign = (PlayerData.signResp.signNum - 1) / 4;

			var signNum =  0;
			// Being on the last row adds an extra 70 units of scroll.
			if ((PlayerData.dataConfig.SignReward.Count - 1) / 4 == sign )
			{
				signNum += 70;
			}
			var j = (PlayerData.dataConfig.SignReward.Count - 1) / 4;
			// The row is capped at j - 2. With 28 rewards, j = 6, so signNum 25 lands on row 6 and
			// is capped to 4, giving an offset of 70 + 4 * 185 = 810.
			if (sign >= j - 2)
			{
				sign = j -2;
			}
			signNum +=  sign * 185;

			// clipOffset and position move by opposite amounts, which scrolls the panel content
			// while its clip window stays on screen.
			ts.clipOffset = new Vector2 (0, -155f - signNum);
			ts.transform.localPosition = new Vector3 (0, 155 + signNum);

		}

		private void RefreshCard()
		{

			foreach(var play in this._arrPItem)
			{
				RewardData r = null;

				// rewardID takes precedence over rewardID2, and only the first RewardData of the
				// matched config is shown.
				if (this._arrRewardConfigData.ContainsKey(play.src.rewardID))

				{
					r = this._arrRewardConfigData[play.src.rewardID]._arrRD[0];

					r.Show(play.go);
					
					// A card counts as reached once signNum is at least its singNum, and int.Parse
					// throws if singNum is not numeric.
					r.ShowActive(int.Parse(play.src.singNum)<=PlayerData.signResp.signNum);
				}
					else if (this._arrRewardConfigData.ContainsKey(play.src.rewardID2))
				{
					// Cards matched by rewardID2 are shown but never given an active state.
					r = this._arrRewardConfigData[play.src.rewardID2]._arrRD[0];
					r.Show(play.go);
				}

			}

		}
		
	}
}

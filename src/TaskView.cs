/*
 * Task screen with one tab per child of Buttons/RButton, each tab owning a scrolling list of task
 * rows. Awake builds the nested Page, which maps every tab to a Scroll by child order and selects
 * 主线任务. Each OnEnable calls Page.InitData, which destroys the old rows and rebuilds every list
 * from PlayerData.taskResp. Each row is a PlayerItem whose claim button sends a taskReward
 * request, rebuilds the lists and opens the shared StarPopRewardView. ClickButton switches tabs by
 * hiding the old Scroll, restyling both buttons and showing the new one, and it toggles the
 * empty-list prompt.
 */
using System;
using System.Collections.Generic ;
using System.Linq;
using UnityEngine;

public class TaskView : MonoBehaviour
{
	public GameObject _Page;
	Page _page;
	
	StarPopRewardView _PopRewardView;
	
	public GameObject _prompt;

	void Awake()
	{
		// Page must exist before OnEnable, which calls its InitData.
		_page = new Page(_Page, this);
		_PopRewardView = transform.FindChild("PopReward").GetComponent<StarPopRewardView>();
		_prompt = transform.Find("Element/prompt").gameObject;
	}
	void GetTaskData()
	{
		TaskReq req = new TaskReq();
		req.name = "task";
		NetWorkBase.NetWorkFunc.Req(new List<object>{req},data=>{},false,true);
	}
	void OnEnable()
	{
		_page.InitData();
	}
	private class Page
	{
		public GameObject go;
		public GameObject _BackButton;
		public GameObject _RButton;
		public GameObject _TopButton;
		public TaskView _father;
		private Dictionary<string, LabelButton> _dicRButton;
		private List<PlayerItem> _arrPItem = new List<PlayerItem>();
		private Dictionary<string, Scroll> _arrScroll = new Dictionary<string, Scroll>();
		private LabelButton _ActiveButton;
		public GameObject _Item1;
		public UITable _GroupGo;
		public Page(GameObject go, TaskView rv)
		{
			this.go = go;
			_father = rv;
			_BackButton = go.transform.Find("Buttons/BackButton").gameObject;
			_RButton = go.transform.Find("Buttons/RButton").gameObject;
			_TopButton = go.transform.Find("Buttons/TopButton").gameObject;
			List<string> arrName = new List<string>();
			_Item1 = _TopButton.transform.Find("Item1").gameObject;

			//创建RButton
			_dicRButton = new Dictionary<string, LabelButton>();
			// Tab names come from the children's names and must match both the 主线任务/每日任务 keys used
			// below and the taskType values in the Task config.
			foreach(Transform a in _RButton.transform)
			{
				_dicRButton.Add(a.name, new LabelButton(a.gameObject));
				arrName.Add(a.name);
				UIEventListener.Get(a.gameObject).onClick = ClickButton;
			}
			//绑定返回按钮onclicked事件
			UIEventListener.Get(_BackButton).onClick = delegate(GameObject g)
			{
				Tools.UISwitch(rv.gameObject, "MainHall", "Main");
			};
			_arrScroll.Clear();
			// The tab at enumeration index a is paired with UIScroll/item{a}, so the order of
			// RButton's children decides which list each tab shows.
			for(int a = 0; a < arrName.Count; a++)
			{
				_arrScroll.Add(arrName[a], new Scroll(go.transform.Find("Buttons/TopButton/UIScroll/item" + a).gameObject));
			}
			//绑定初始按钮
			_ActiveButton = _dicRButton["主线任务"];
			_GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
			
			// A pending request to open on daily tasks is cleared as soon as it is acted on, here
			// or in InitData, so it is acted on once.
			if(HomeCtor.dailyTasks){
				HomeCtor.dailyTasks = false;
				ClickButton(_dicRButton["每日任务"].spriteGo.gameObject);
			}
		}
		public void InitData()
		{
			if(HomeCtor.dailyTasks){
				HomeCtor.dailyTasks = false;
				ClickButton(_dicRButton["每日任务"].spriteGo.gameObject);
			}
			//清空显示数据
			foreach(PlayerItem ite in _arrPItem)
			{
				// DestroyImmediate removes the old rows at once, so the Reposition and child
				// counts below see only the new rows.
				GameObject.DestroyImmediate(ite.go.gameObject);
			}
			_arrPItem.Clear();
			//创建负责显示的数据
			foreach(KeyValuePair<string, Scroll> a in _arrScroll)
			{
				bool isRound = false;
				_GroupGo = a.Value._GroupGo;
				// For each tab this selects open tasks whose config taskType equals the tab name,
				// with claimable ones first.
				var list = from TaskData data in PlayerData.taskResp.tasks where PlayerData.dataConfig.Task[data.tid + ""].taskType == a.Key && data.isOpen orderby data.canReward descending select data;
				foreach(TaskData td in list) {
					GameObject go = Instantiate(_Item1) as GameObject;
					go.transform.parent = _GroupGo.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.zero;
					NGUITools.SetActive(go, true);
					PlayerItem pi = new PlayerItem(go, td, _father);
					_arrPItem.Add(pi);
					if(td.canReward)
					{
						isRound = true;
					}
				}
				_GroupGo.Reposition();
				// The panel's clip offset and position are reset so the rebuilt list starts from
				// its origin.
				UIPanel panel = _GroupGo.transform.parent.GetComponent<UIPanel>();
				panel.clipOffset = Vector2.zero;
				panel.transform.position = Vector3.zero;
				
				// The tab's new marker shows when at least one of its tasks can be claimed.
				_dicRButton[a.Key].newLabel.gameObject.SetActive(isRound);
			}
			//显示当前选中的任务
			_GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
			_arrScroll[_ActiveButton.name].Show(true);
			_father._prompt.SetActive(_GroupGo.GetChildList().Count == 0);
		}
		private void ClickButton(GameObject go)
		{
			string buttonOneName = "phb25";
			string buttonTooName = "phb24";
			
			// Daily tasks are blocked below role level 10 before any state changes.
			if(go.name == "每日任务" && PlayerData.roleInfo.level < 10){
				Toast.Show("每日任务10级开启!");
				return;
			}
			// The outgoing button's idle sprite depends on which tab it is, with 每日任务 using a
			// different one; the selected button gets a wider sprite and its marker moves to
			// match.
			if(_ActiveButton.name == "每日任务"){
				buttonOneName = "rwl8";
			}
			LabelButton la = _dicRButton[go.name];
			// The list is hidden first and shown again, so a click on the already active tab just
			// refreshes its list and prompt.
			_arrScroll[_ActiveButton.name].Show(false);
			//判断是否选择了相同的按钮 没有则变换贴图和标签位置
			if(_ActiveButton != la)
			{

				_ActiveButton.spriteGo.spriteName = buttonOneName;
				_ActiveButton.spriteGo.width = 131;
				_ActiveButton.newLabel.localPosition = new Vector3(127, 30, 0);
				la.spriteGo.spriteName = buttonTooName;
				la.spriteGo.width = 144;
				la.newLabel.localPosition = new Vector3(140, 30, 0);
				_ActiveButton = la;
			}
			_GroupGo = _arrScroll[_ActiveButton.name]._GroupGo;
			_arrScroll[_ActiveButton.name].Show(true);
			_GroupGo.Reposition();
			_father._prompt.SetActive(_GroupGo.GetChildList().Count == 0);
		}
		private class LabelButton
		{
			public UISprite spriteGo;
			public Transform newLabel;
			public string name;
			public LabelButton(GameObject go)
			{
				name = go.name;
				spriteGo = go.GetComponent<UISprite>();
				newLabel = go.transform.Find("new").transform;
			}
		}
		private class PlayerItem
		{
			public GameObject go;
			public UILabel _Tname;
			public UILabel _Tpow;
			public UILabel _TContent;
			public UILabel _LTime;
			public UISprite _Round;
			public UISprite _Hot;
			public UISprite _ite;
			public TaskData _td;
			TaskConf configData;
			public TaskView _father;
			public List<UISprite> _Award = new List<UISprite>();
			public GameObject _AwardGo;
			RewardData _RDEnergy;
			public PlayerItem(GameObject go, TaskData td, TaskView rv)
			{
				this.go = go;
				_td = td;
				_father = rv;
				configData = PlayerData.dataConfig.Task[_td.tid + ""];
				_Tname = go.transform.Find("ite/LName").GetComponent<UILabel>();
				_Tpow = go.transform.Find("Tpow").GetComponent<UILabel>();
				_TContent = go.transform.Find("TContent").GetComponent<UILabel>();
				_LTime = go.transform.Find("LTime").GetComponent<UILabel>();
				_ite = go.transform.Find("ite").GetComponent<UISprite>();
				_Round = go.transform.Find("Round").GetComponent<UISprite>();
				_Hot = go.transform.Find("ite/Hot").GetComponent<UISprite>();
				_AwardGo = go.transform.Find("Award").gameObject;
				foreach(Transform a in _AwardGo.transform)
				{
					_Award.Add(a.GetComponent<UISprite>());
				}
				UIEventListener.Get(_Round.gameObject).onClick = delegate(GameObject g)
				{
					// A full bag opens the limit dialog and nothing is requested.
					if(Limit.BagFull())
					{
						DialogLimit.Show(_father.gameObject, null);
						return;
					}
					// qWork sends the claim; on response it rebuilds every row, including this
					// one, and opens the reward popup with type 0, whose OnEnable draws
					// PlayerData.generalReward. Rewards that contain energy are refused while role
					// energy is above 99.
					Action qWork = delegate()
					{
						TaskRewardReq req = new TaskRewardReq();
						req.name = "taskReward";
						req.tid = td.tid;
						NetWorkBase.NetWorkFunc.Req(new List<object>{req},delegate(Response data)
						{
							_father._page.InitData();
							_father._PopRewardView.type = 0;
							NGUITools.SetActive(_father._PopRewardView.gameObject,true);
						},false,true);
					};
					//判断是否能量任务
					if(_RDEnergy != null)
					{
						//判断是否能量已满
						if(PlayerData.roleInfo.energy > 99)
						{
							Toast.Show("当前能量已满，请消耗部分后再来领取");
						}
						else
						{
							qWork();
						}
					}
					else
					{
						qWork();
					}
				};
				// InitData runs once at construction; the click handler reads _RDEnergy, which
				// InitData sets, only when clicked later.
				InitData();
			}
			public void InitData()
			{
				_ite.spriteName = configData.resId;
				_Tname.text = configData.name;
				// Progress reads 已达成 once progress reaches the config count, else a white fraction
				// such as 3/5.
				_Tpow.text = _td.progress >= int.Parse(configData.count) ? "[38d601]已达成[-]" : "[ffffff]" + _td.progress + "/" + configData.count + "[-]";
				_TContent.text = configData.summary.Replace("XX", configData.count);
				
				// Remaining time is in seconds: 90000 gives 1 day (90000/86400) and 1 hour
				// (3600/3600); zero or less shows nothing.
				_LTime.text= _td.time>0?"剩余时间 : " +_td.time / 86400+"天"+_td.time % 86400 /3600+"小时":string.Empty;
				// The claim button is clickable only while the task can be claimed.
				_Round.collider.enabled = _td.canReward;
				_Round.spriteName = _td.canReward ? "rwl3" : "rwl6";
				// Uses the first Reward config entry with source TASK and this task's rewardid; if
				// there is none, the method returns early and leaves the award slots and _RDEnergy
				// as they were.
				var rList = PlayerData.dataConfig.Reward.Values.ToList().Where(d=>d.source == "TASK" && d.rid == configData.rewardid).ToList();
				if(rList.Count == 0)
				{
					UnityEngine.Debug.LogWarning("未取到奖励配置");
					return;
				}
				RewardConfigData rvd = new RewardConfigData(rList[0]);
				//获得非体力的显示内容
				var rcloDataList = rvd._arrRD.Where(d => d._itemType != 1).ToList();
				for(int i = 0; i < _Award.Count; i++)
				{
					if(i < rcloDataList.Count)
					{
						_Award[i].gameObject.SetActive(true);
						_Award[i].spriteName= rcloDataList[i].picName;
						int number= int.Parse(rcloDataList[i].count);
						// Counts above 10000 are shown in units of 万 with integer division, so
						// 25000 shows x2万 while 10000 stays x10000.
						if(number>10000){
							number /= 10000;
							_Award[i].transform.Find("TContent").GetComponent<UILabel>().text = "x" + number+"万 ";
						}else{
							_Award[i].transform.Find("TContent").GetComponent<UILabel>().text = "x" + number+" ";
						}
						
						
					}
					else
					{
						_Award[i].gameObject.SetActive(false);
					}
				}
				_Award[0].transform.parent.GetComponent<UITable>().Reposition();
				//能量任务组件
				var rcloDataList2 = rvd._arrRD.Where(d => d.name == "能量").ToList();
				if(rcloDataList2.Count > 0)
				{
					_RDEnergy = rcloDataList2[0];
				}
			}
		}
	}
}

/// <summary>
/// Wraps one tab's scroll view, finding its Scrollbar child and its UIScroll/Group table.
/// </summary>
public class Scroll
{
	public UIScrollView go;
	public UITable _GroupGo;
	public GameObject _Scrollbar;
	public Scroll(GameObject go)
	{
		this.go = go.GetComponent<UIScrollView>();
		_Scrollbar = go.transform.Find("Scrollbar").gameObject;
		_GroupGo = go.transform.Find("UIScroll/Group").GetComponent<UITable>();
		
	}
	/// <summary>
	/// Shows or hides a tab's list and scrollbar together.
	/// </summary>
	public void Show(bool b)
	{
		NGUITools.SetActive(_GroupGo.gameObject, b);
		NGUITools.SetActive(_Scrollbar.gameObject, b);
	}
}

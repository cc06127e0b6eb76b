using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 扫荡
/// </summary>
public class RewardView : MonoBehaviour
{
	#region 来往的按钮
	/// <summary>
	/// 返回
	/// </summary>
	public GameObject _buttonBack;

	/// <summary>
	/// 扫荡一次
	/// </summary>
	public GameObject _buttonOne;

	/// <summary>
	/// 扫荡10次
	/// </summary>
	public GameObject _buttonTen;
	#endregion
	#region 相关信息

	/// <summary>
	/// 关卡名称
	/// </summary>
    public UILabel _Pcard;

	public UILabel _ten;

    public UILabel _one;

    public UILabel _ten2;
    
	public UILabel _one2;

	public UILabel _Energy;

	public UILabel _EnergyCard;
	/// <summary>
	/// 关卡次数
	/// </summary>
	public UILabel _Frequency;
	/// <summary>
	/// 玩家资源条
	/// </summary>
	public PlayerInfoBar _playerInfoBar;
	#endregion
	/// <summary>
	/// 关卡信息
	/// </summary>
	public LevelData _levelData;
	/// <summary>
	/// 关卡详情
	/// </summary>
	public RaidsView _RaidsView;
	
	/// <summary>
	/// Item预设
	/// </summary>
	public GameObject _ItemGo;

	/// <summary>
	/// item排序
	/// </summary>
	public UITable _Group;

	/// <summary>
	/// 获取奖励之后的界面
	/// </summary>
	public StarPopRewardView _StarPopRewardView;

	public GameObject _cntentOne;

	public GameObject _cntentTen;

	/// <summary>
	/// Back hides this panel and shows RaidsView again for the same level. The one and ten buttons
	/// call Reward with 1 and 10. Awake also calls InitData, so _levelData must be set before this
	/// object is first activated.
	/// </summary>
	void Awake()
    {
		UIEventListener.Get(_buttonBack).onClick=delegate(GameObject go) {
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(_RaidsView.gameObject,true);
			_RaidsView.Show(_levelData);
		};
		UIEventListener.Get(_buttonOne).onClick=delegate(GameObject d) {
			Reward(1);
		};

		UIEventListener.Get(_buttonTen).onClick=delegate(GameObject d) {
			Reward(10);
		};
        InitData();
    }
	private void Reward(int count)
	{
        // A full bag stops the sweep and opens the limit dialog instead.
        if (Limit.BagFull())
        {
            DialogLimit.Show(GameMapView._ThisInst.gameObject, delegate(bool v) { if (v) gameObject.SetActive(false); });
            return;
        }
		MapRaidsReq req = new MapRaidsReq();
		req.name = "mapRaids";
		req.levelId = _levelData.tid;
		req.count = count;
        
		// The growth request is sent in the same batch as the sweep request.
		RoleGrowthRep growth = new RoleGrowthRep() { name = "roleGrowth" };

		NetWorkBase.NetWorkFunc.Req(new List<object>() { req, growth }, delegate(Response data)
		{
			Debug.Log("扫荡完成");
			// When the response arrives, costs, counts and buttons are rebuilt from PlayerData,
			// then the result popup opens.
			InitData();
			_StarPopRewardView.gameObject.SetActive(true);
		});
	}

	public void InitData()
    {
		// Each CententEffect looks up the "tili" and "shaodangjuan" children of one cost panel.
		CententEffect one = new CententEffect (_cntentOne);
		CententEffect ten = new CententEffect (_cntentTen);
		LevelsConf lc = PlayerData.dataConfig.Levels[_levelData.tid + ""];//基础数据
		// Elite and elite-boss levels hide the ten-sweep panel and move the single-sweep panel to
		// x = 170. All other levels show both panels.
		if (lc.levelType == "精英关" || lc.levelType == "精英BOSS关") {
			_cntentTen.gameObject.SetActive(false);
			_cntentOne.transform.localPosition = new Vector3 (170f, 0f, 0f);
				} else {
			_cntentTen.gameObject.SetActive (true);
			_cntentOne.transform.localPosition = Vector3.zero;
				}
		#region 次数
        _Energy.text = "剩余能量 [008bf6]" + PlayerData.roleInfo.energy + "[-]";

        // Items with tid 71 count as sweep tickets. With none, the count stays 0.
        List<Item> list = PlayerData.roleInfo.items.Where(d => d.tid == 71).ToList();

        int num = 0;

        if (list.Count > 0)
        {
            num = list[0].num;
        }
        _EnergyCard.text = "扫荡卷 [2bde02]" + num + "[-]";

        // If the level has no raids string, the method returns here. The cost labels, buttons,
        // info bar and reward items below then keep their earlier state.
        if(lc.raids==string.Empty){
            return;
        }
        string[] arrRaids = lc.raids.Split(';');

        // The first raids entry has the form "tickets|energy", and the ten-sweep cost is ten times
        // each value. For example, "1|6" means 1 ticket and 6 energy once, or 10 and 60 for ten.
        int raids1_num = int.Parse(ExtString.Split(arrRaids[0], "|")[0]);//卷个数
        int raids1_eng = int.Parse(ExtString.Split(arrRaids[0], "|")[1]);//能量个数
        int raids2_num = raids1_num * 10;//卷个数
        int raids2_eng = raids1_eng * 10;//能量个数

        bool inEnoug = PlayerData.roleInfo.energy >= raids1_eng;
        bool numEnoug = num >= raids1_num;

        bool inEnougTen = PlayerData.roleInfo.energy >= raids2_eng;
        bool numEnougTen = num >= raids2_num;

        // The "tili" child shows when energy is short, and the "shaodangjuan" child shows when
        // tickets are short.
        one.tili.SetActive(!inEnoug);
        one.shaodangjuan.SetActive(!numEnoug);


        ten.tili.SetActive( !inEnougTen);
        ten.shaodangjuan.SetActive(!numEnougTen);



        _one.text = "消耗能量 " + ( inEnoug?"[008bf6]":"[ff0000]") + raids1_eng + "[-]";

        _one2.text =  ( numEnoug? "[2bde02]" : "[ff0000]") + raids1_num + "[-]";

        _ten.text = "消耗能量 " + (inEnougTen ? "[008bf6]" : "[ff0000]") + raids2_eng + "[-]";

        _ten2.text =  (numEnougTen ? "[2bde02]" : "[ff0000]") + raids2_num + "[-]";

        #endregion
        #region 数据1
        _Frequency.text = _levelData.count==-1 ? string.Empty : "挑战次数" + _levelData.count + "/" + lc.challenge;
		#endregion 
		#region 按钮状态
		// A single sweep needs at least one remaining attempt (or -1), enough energy and enough
		// tickets. A ten-sweep needs at least ten remaining attempts and ten times the costs.
		Tools.ButtonEnable(_buttonOne, (_levelData.count > 0 || _levelData.count == -1) && PlayerData.roleInfo.energy >= raids1_eng &&    num >= raids1_num);
        Tools.ButtonEnable(_buttonTen, (_levelData.count > 9 || _levelData.count == -1) && PlayerData.roleInfo.energy >= raids2_eng && num >= raids2_num);
		#endregion
		_playerInfoBar.InitData();

		// Reward items left from an earlier sweep are destroyed on every refresh.
		foreach (var _b in arrItemBase)
		{
            GameObject.DestroyImmediate(_b.go.gameObject);
        }
		arrItemBase.Clear();
	}
	#region Item生成
	/// <summary>
	/// 显示获得的物品
	/// </summary>
	List<ItemBase> arrItemBase=new List<ItemBase>();

	private class ItemBase
	{
		public GameObject go;

		public ItemBase(GameObject go)
		{
			this.go = go;
		}

		public void InitData(RewardData rd)
		{
			rd.Show(go);
		}
	}
	private class CententEffect{
		public GameObject go;
		public GameObject tili;
		public GameObject shaodangjuan;
		public CententEffect(GameObject go){
			this.go=go;
			tili=go.transform.Find("tili").gameObject;
			shaodangjuan=go.transform.Find("shaodangjuan").gameObject;
		}

	}
	#endregion 结束
	/// <summary>
	/// 显示奖励
	/// </summary>
	void showReward()
	{
		// Nothing happens when there is no general reward. Otherwise the item list is rebuilt from
		// scratch.
		Reward _data = PlayerData.generalReward;
        if (_data == null)
		{
            return;
        }

		foreach (var _b in arrItemBase)
		{
            GameObject.DestroyImmediate(_b.go.gameObject);
        }
		arrItemBase.Clear();

		List<RewardData> list = RewardData.GetData();
		foreach (var _r in list)
		{
			// Each reward gets a clone of the prefab under the table, with the prefab's scale, and
			// RewardData.Show fills in the clone.
			GameObject b = GameObject.Instantiate(_ItemGo) as GameObject;
			b.transform.parent = _Group.transform;
			b.transform.transform.localScale = _ItemGo.transform.localScale;
			b.transform.transform.localPosition = Vector3.zero;
			b.SetActive(true);
			ItemBase r = new ItemBase(b);
			r.InitData(_r);
			arrItemBase.Add(r);
		}

		// Reposition lays out the new clones. The clip offset and the panel position are then
		// reset to zero.
		_Group.Reposition();

		UIPanel panel = _Group.transform.parent.GetComponent<UIPanel>();
		panel.clipOffset = Vector2.zero;
		panel.transform.position = Vector3.zero;

		// The shared reward is replaced with an empty one after it is shown.
		PlayerData.generalReward = new Reward();
    }
}	

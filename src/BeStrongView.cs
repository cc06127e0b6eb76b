/*
 * Shows five progress rows for the formation stored under key "11", and buttons that open other
 * screens. Awake links each row's go buttons to handlers, and several rows share a handler.
 * OnEnable runs each time the view becomes active: it recomputes each row from the formation's
 * players and writes the result to a bar and an "x/max" label. A handler either switches screens
 * at once through Tools.UISwitch, or sends a NetWorkBase request and switches inside the response
 * callback. Some handlers first check role level or a menu flag and show a Toast instead.
 */
using UnityEngine;

public class BeStrongView : MonoBehaviour {
	private 	UIScrollView ScrollView;
	private 	UIScrollBar ScrollBar;
	void  Awake (){
		// GameObject.Find searches the whole scene by name and returns only active objects, so
		// these two lookups are not limited to this view's children.
		ScrollView=GameObject.Find("Scroll View").GetComponent<UIScrollView>();
		ScrollBar=GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
		// The scroll position is reset only here in Awake, so showing the view again keeps
		// wherever the bar was left.
		ScrollBar.value=0;
		GameObject back = transform.FindChild("dynamic/back").gameObject;
		UIEventListener.Get(back).onClick = backHandle;

		// The paths item0 to item4 match the five rows that OnEnable fills. If the prefab
		// hierarchy changes, FindChild returns null and Awake throws at .gameObject.
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item0/bar0/goBtn").gameObject).onClick=EnterGameMap;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item0/bar1/goBtn").gameObject).onClick=enterOpenBox;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item0/bar2/goBtn").gameObject).onClick=enterExChange;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item0/bar3/goBtn").gameObject).onClick=EnterStarCraftMap;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item0/bar4/goBtn").gameObject).onClick=enterLease;

		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item1/bar0/goBtn").gameObject).onClick=enterLeague;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item1/bar1/goBtn").gameObject).onClick=EnterGameMap;
		
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item2/bar0/goBtn").gameObject).onClick=enterOpenBox;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item2/bar1/goBtn").gameObject).onClick=enterExChange;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item2/bar2/goBtn").gameObject).onClick=EnterGameMap;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item2/bar3/goBtn").gameObject).onClick=EnterStarCraftMap;

		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item3/bar0/goBtn").gameObject).onClick=EnterGameMap;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item3/bar1/goBtn").gameObject).onClick=enterMall;

		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item4/bar0/goBtn").gameObject).onClick=EnterGameMap;
		UIEventListener.Get(transform.FindChild("dynamic/Scroll/Scroll View/UIGrid/item4/bar1/goBtn").gameObject).onClick=enterMall;

	}
	void OnEnable(){
		// The formation's fightPoint goes to FightNum, which draws at most five digits.
		transform.FindChild ("dynamic/fightNum").GetComponent<FightNum> ().init (PlayerData.playersFormation ["11"].fightPoint);

		// Row 0 counts players whose quality parses above 3, out of a fixed 11. For example, four
		// players with quality "4" or "5" gives 4/11. int.Parse throws if a quality string is not
		// numeric.
		float playerExp = 0;
		float playerMax=11;
		foreach (Players pl in PlayerData.playersFormation ["11"].players.Values)
			if (int.Parse (pl.quality) > 3)
				playerExp++;
		
		float levelExp = 0;
		// Each of the 11 formation players can reach Limit.levelMax.
		float levelMax = Limit.levelMax * 11;
		
		// Row 1 sums the players' levels against the 11-player cap computed above.
		foreach (Players pl in PlayerData.playersFormation ["11"].players.Values)
			levelExp += pl.level;
		
		float lvExp = 0;
		// Row 2 sums star values against a fixed 99.
		float lvMax = 99;
		
		foreach (Players pl in PlayerData.playersFormation ["11"].players.Values)
			lvExp += pl.star;
		
		float zbExp = 0;
		// Row 3 counts filled equipment slots. Each player has 4 slots, and 11 players give 44. A
		// slot counts as filled when its tid is non-zero.
		float zbMax = 44;
		
		foreach (Players pl in PlayerData.playersFormation ["11"].players.Values) {
			zbExp += pl.huwan.tid!=0?1:0;
			zbExp += pl.qiushan.tid!=0?1:0;
			zbExp += pl.qiuxie.tid!=0?1:0;
			zbExp += pl.hutui.tid!=0?1:0;
		}
		
		float zbLvExp = 0;
		// Row 4 sums the levels of filled slots only, against a fixed 528. An empty slot adds 0
		// whatever its level field holds.
		float zbLvMax = 528;
		
		foreach (Players pl in PlayerData.playersFormation ["11"].players.Values) {
			zbLvExp += pl.huwan.tid!=0?pl.huwan.level:0;
			zbLvExp += pl.qiushan.tid!=0?pl.qiushan.level:0;
			zbLvExp += pl.qiuxie.tid!=0?pl.qiuxie.level:0;
			zbLvExp += pl.hutui.tid!=0?pl.hutui.level:0;
		}
		
		
		string item = "dynamic/Scroll/Scroll View/UIGrid/";
		// The counters are floats, so the ratios are real fractions and are not truncated by
		// integer division. The labels print floats with default formatting, for example "4/11".
		transform.FindChild (item + "item0/left/Exp").GetComponent<UIScrollBar>().barSize=playerExp/playerMax;
		transform.FindChild (item + "item0/left/Exp/num").GetComponent<UILabel>().text=playerExp+"/"+playerMax;
		transform.FindChild (item + "item1/left/Exp").GetComponent<UIScrollBar>().barSize=levelExp/levelMax;
		transform.FindChild (item + "item1/left/Exp/num").GetComponent<UILabel>().text=levelExp+"/"+levelMax;
		transform.FindChild (item + "item2/left/Exp").GetComponent<UIScrollBar>().barSize=lvExp/lvMax;
		transform.FindChild (item + "item2/left/Exp/num").GetComponent<UILabel>().text=lvExp+"/"+lvMax;
		transform.FindChild (item + "item3/left/Exp").GetComponent<UIScrollBar>().barSize=zbExp/zbMax;
		transform.FindChild (item + "item3/left/Exp/num").GetComponent<UILabel>().text=zbExp+"/"+zbMax;
		transform.FindChild (item + "item4/left/Exp").GetComponent<UIScrollBar>().barSize=zbLvExp/zbLvMax;
		transform.FindChild (item + "item4/left/Exp/num").GetComponent<UILabel>().text=zbLvExp+"/"+zbLvMax;
	}
	void EnterGameMap(GameObject button){
		Debug.Log ("进入关卡");
		// The map list is fetched only while PlayerData.maps is empty. In that case the screen
		// switches in the callback; otherwise it switches at once. The click sound plays right
		// away in both cases, without waiting for the reply.
		if (PlayerData.maps.Count == 0) {
			var gameMap = new GameMapReq ();
			gameMap.name = "gameMap";

			NetWorkBase.NetWorkFunc.Req (new System.Collections.Generic.List<object> () { gameMap },
			                 new System.Action<Response> ((Response data) => {
				Tools.UISwitch (gameObject, "GameMap", "Main");
			}), false, true);
				
		} else {
			Tools.UISwitch(gameObject,"GameMap","Main");
		}
		SoundDrive.Play ("sound_buttonClick");
	}
	void enterOpenBox(GameObject button){
		// openBoxInfo is requested on every click, and the switch happens only after the reply.
		var openbox=new OpenBoxInfoReq();
		openbox.name="openBoxInfo";
		NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>(){openbox},new System.Action<Response>((Response data)=>{
			Debug.Log("进入开箱子");
			Tools.UISwitch(gameObject,"OpenBox","Main");
		}),false,true);
		SoundDrive.Play ("sound_buttonClick");
	}
	void enterExChange(GameObject button){
		// A missing "球市" key makes the dictionary indexer throw. This handler plays no click
		// sound.
		if (PlayerData.openMenu.arrMenu ["球市"].isOpen) {
			Tools.UISwitch(gameObject,"ExChange","Main");
		} else {
			Toast.Show ("需要通过挑战赛第一章！");
		}
	}
	void EnterStarCraftMap(GameObject button){
		Debug.Log ("进入星球联盟");
		// Below level 25 a toast is shown. Otherwise the starCraft and notice requests go out
		// together in one Req call, and a single callback handles the switch.
		if (PlayerData.roleInfo.level<25)
			Toast.Show("您级别需要25级哦！");
		else{
			var cr = new StarCraftReq();
			cr.name = "starCraft";
			var nr = new NoticeReq();
			nr.name = "notice";
			NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>(){cr,nr},new System.Action<Response>((Response data)=>{
				Debug.Log ("进入星球联盟");
				Tools.UISwitch(gameObject,"StarCraft","Main");
			}),false,true);

		}
		SoundDrive.Play ("sound_buttonClick");

	}
	void enterLease(GameObject button){

		// At level 25 or above, if leaseResp already holds three or more players the screen
		// switches without a request; otherwise lease data is fetched first.
		if (PlayerData.roleInfo.level < 25) {
			Toast.Show ("球员租借25级开启!");
		}else if(PlayerData.leaseResp.players.Count>=3){
			Tools.UISwitch(gameObject,"Lease","Main");
		}else{
			var l = new LeaseRep();
			l.name = "lease";
			NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>(){l},new System.Action<Response>((Response data)=>{
				Tools.UISwitch(gameObject,"Lease","Main");
			}),false,true);
		}
	}
	public  void enterLeague(GameObject button){
		// The league entry takes two steps. After the leagueData reply, a non-zero date means the
		// player is already entered: a toast shows the level text and date, and no switch happens.
		// A zero date sends leagueNextRound, and the switch runs only in that second callback.
		if (PlayerData.roleInfo.level < 20) {
			Toast.Show("您级别需要20级哦！");
		}else{
			var  LeagueDataReq=new LeagueDataRep();
			LeagueDataReq.name="leagueData";
			NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>(){LeagueDataReq},new System.Action<Response>((Response data)=>{
				if(PlayerData.leagueDataResp.date!=0){
					Toast.Show("恭喜您已参加"+PlayerData.leagueDataResp.getLevelTxt(PlayerData.leagueDataResp.leagueLevel)+"联赛，此届联赛将于"+PlayerData.leagueDataResp.date+"号晚上10点开启！");
				}else{
					var  leagueNextRoundRep=new LeagueNextRoundRep();
					leagueNextRoundRep.name="leagueNextRound";
					NetWorkBase.NetWorkFunc.Req(new System.Collections.Generic.List<object>(){leagueNextRoundRep},new System.Action<Response>((Response data1)=>{
						Tools.UISwitch(gameObject,"League","Main");
					}),false,true);
				}
			}),false,true);
		}
		SoundDrive.Play ("sound_buttonClick");

	}
	
	public  void enterMall(GameObject button){
		// The static MallView.startPage is set before the switch.
		MallView.startPage = 1;
		Tools.UISwitch(gameObject,"Mall","Main");
		Debug.Log ("进入商店");
	}
	void backHandle(GameObject b){
		Tools.UISwitch(gameObject,"MainHall","Main");
	}
}

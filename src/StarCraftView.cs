/*
 * Runs the star alliance screen by turning its child panels on and off with NGUITools.SetActive,
 * mostly through paired open and back handlers. OnEnable picks a path from
 * PlayerData.starCraftResp.team: with no team it shows the creation flow, otherwise it shows the
 * main alliance panels and calls startTime. The handlers that send a request (creating the
 * alliance, viewing a star, opening the ranking) switch panels only inside the response callback.
 * startTime schedules a periodic starTiming request and a one-second idle countdown, which Update
 * resets on each left mouse press. backHandle and backHandleSw cancel those schedules and hide
 * every panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StarCraftView : MonoBehaviour
{
	public StarCraftCreateLogoView _StarCraftCreateLogoView; //创建星球图标界面
	public StarCraftCreateTeamView _StarCraftCreateTeamView; //创建管理队伍
	public StarCraftCreateView _StarCraftCreateView; //创建星球界面
	public StarCraftMainView _StarCraftMainView;//星球功能界面
	public StarCraftMapView _StarCraftMapView; //星际地图动画播放器
	public StarCraftNoticeView _StarCraftNoticeView; //星际联盟 公告战报界面
	public StarCraftPlayerInfoBar _StarCraftPlayerInfoBar;//星际联盟玩家信息条
	public StarCraftScienceView _StarCraftScienceView;//科技升级样式
	public StarCraftRankView _StarCraftRankView; //美日韩排名
	public StarCraftCallView _StarCraftCallView;//星际联盟召集令
	public StarPopRewardView _StarPopRewardView; //奖励统计弹窗
	public StarPopLookView _StarPopLookView;//查看星球弹窗
	public FriendsInfo _FriendsInfo; //查看球员信息
	
	/// <summary>
	/// Replaced by a new request each time the view is enabled with no team. CreateTeamReqHandle
	/// sends it, and createDeletePlayer then reads its players map.
	/// </summary>
	public CreateStarCraftReq _CreateStarCraftReq; //创建联盟请求
	public UIScrollView _ScrollView;

	public bool isLocation;

	/// <summary>
	/// Idle countdown in seconds. touchSever lowers it once per second, and Update and touchSever
	/// set it back to 120, so the reset value appears in three places.
	/// </summary>
	public int touchTime = 120;
	/// <summary>
	/// Seconds between starTiming requests, also used as the first delay. It is read only when
	/// startTime runs, so changing it later does not affect schedules already running.
	/// </summary>
	public int timing = 300;

	void OnEnable()
	{
		isLocation = true;
		//没有创建联盟
		if (PlayerData.starCraftResp.team == null) {
			NGUITools.SetActive (_StarCraftNoticeView.gameObject, true);
			NGUITools.SetActive (_StarCraftCreateView.gameObject, true);
			NGUITools.SetActive (_StarCraftMapView.gameObject, true);
			_CreateStarCraftReq = new CreateStarCraftReq();

		} else {
			OpenGuideAction.Show ("GuideStar");
			NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject, true);
			NGUITools.SetActive (_StarCraftNoticeView.gameObject, true);
			NGUITools.SetActive (_StarCraftMainView.gameObject, true);
		    NGUITools.SetActive (_StarCraftMapView.gameObject, true);
			startTime();
		}
		//排行榜 返回
		if (HomeCtor.openPage == "StarCraft") {
			HomeCtor.openPage = string.Empty;
			PlayerData.playersFormation[PlayerData.tempData.matchNum].players = PlayerData.playersFormation[PlayerData.tempData.matchNum].playersTemp;
			PlayerData.playersFormation[PlayerData.tempData.matchNum].fightPoint = PlayerData.playersFormation[PlayerData.tempData.matchNum].fightPointTemp;
		}
		// Each check clears openPage before acting. Because they run in sequence on the same
		// string, at most one of these three blocks matches per enable.
		if(HomeCtor.openPage == "StarCraftRank"){
			HomeCtor.openPage = string.Empty;
			rankingHandle ();
		}
		if(HomeCtor.openPage == "StarCraftScience"){
			HomeCtor.openPage = string.Empty;
			upgradeHandle ();
		}
		SoundDrive.RemoveSound ("大厅背景音乐截取");
		SoundDrive.Play ("星际联盟" , -1f , 0.4f , true);
	}

	//返回
	public void backHandle (bool b)
	{
		CancelInvoke ();
		NGUITools.SetActive (_StarCraftCreateLogoView.gameObject, false);
		NGUITools.SetActive (_StarCraftCreateTeamView.gameObject, false);
		NGUITools.SetActive (_StarCraftCreateView.gameObject, false);
		NGUITools.SetActive (_StarCraftMainView.gameObject, false);
		NGUITools.SetActive (_StarCraftMapView.gameObject, false);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject, false);
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject, false);
		NGUITools.SetActive (_StarCraftScienceView.gameObject, false);
		NGUITools.SetActive (_StarCraftRankView.gameObject, false);
		NGUITools.SetActive (_StarCraftCallView.gameObject, false);
		NGUITools.SetActive (_StarPopRewardView.gameObject, false);
		NGUITools.SetActive (_StarPopLookView.gameObject, false);
		NGUITools.SetActive (_FriendsInfo.gameObject, false);
		Tools.UISwitch (this.gameObject, "MainHall", "Main");
		SoundDrive.RemoveSound ("星际联盟");
		SoundDrive.Play ("大厅背景音乐截取" , -1f , 0.4f , true);
	}
	/// <summary>
	/// Same teardown as backHandle, but it deactivates this object instead of switching to the main
	/// hall, and it leaves the music unchanged.
	/// </summary>
	public void backHandleSw ()
	{
		CancelInvoke ();
		NGUITools.SetActive (_StarCraftCreateLogoView.gameObject, false);
		NGUITools.SetActive (_StarCraftCreateTeamView.gameObject, false);
		NGUITools.SetActive (_StarCraftCreateView.gameObject, false);
		NGUITools.SetActive (_StarCraftMainView.gameObject, false);
		NGUITools.SetActive (_StarCraftMapView.gameObject, false);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject, false);
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject, false);
		NGUITools.SetActive (_StarCraftScienceView.gameObject, false);
		NGUITools.SetActive (_StarCraftRankView.gameObject, false);
		NGUITools.SetActive (_StarCraftCallView.gameObject, false);
		NGUITools.SetActive (_StarPopRewardView.gameObject, false);
		NGUITools.SetActive (_StarPopLookView.gameObject, false);
		NGUITools.SetActive (_FriendsInfo.gameObject, false);
		NGUITools.SetActive (this.gameObject, false);
	}

	//创建联盟
	public void CreateStarHandle(){
		// A null friend list counts as zero friends, so the player needs at least 10 star friends
		// to move on to logo creation.
		if (PlayerData.starCraftResp.starFriends != null && PlayerData.starCraftResp.starFriends.Count >= 10) {
			NGUITools.SetActive (_StarCraftCreateLogoView.gameObject, true);
			NGUITools.SetActive (_StarCraftCreateView.gameObject, false);
			NGUITools.SetActive (_StarCraftMapView.gameObject, false);
			NGUITools.SetActive (_StarCraftNoticeView.gameObject, false);

		}else{
			Toast.Show("需要10个好友才能创建星际联盟!");
		}
	}

	//进入创建编辑队伍
	public void CreateTeamHandle(){
		// true marks the creation flow for the team view; manageHandle sets false for editing an
		// existing team.
		_StarCraftCreateTeamView.isCreate = true;
		NGUITools.SetActive (_StarCraftCreateLogoView.gameObject, false);
		NGUITools.SetActive (_StarCraftCreateTeamView.gameObject, true);
	}

	//创建联盟  请求
	public void CreateTeamReqHandle(){
		_CreateStarCraftReq.name = "createStarCraft";
		List<object> list = new List<object>{ 
			_CreateStarCraftReq
		}; 

		// The panel switch, timers and friend pruning happen only after the server responds. This
		// mirrors the team branch of OnEnable.
		NetWorkBase.NetWorkFunc.Req ( list, (Response data) => { 
					OpenGuideAction.Show ("GuideStar");
					NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , true);
					NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
					NGUITools.SetActive (_StarCraftMapView.gameObject , true);
					NGUITools.SetActive (_StarCraftMainView.gameObject , true);
					NGUITools.SetActive (_StarCraftCreateTeamView.gameObject , false);
					startTime();
					createDeletePlayer();
			},false,true);
	}

	//清除选过的队员
	void createDeletePlayer(){
		// Each selected player id other than the player's own rid is removed from the local
		// starFriends list. For example, with players {a: rid, b: "42"}, only the friend with id
		// "42" is removed. If no friend matches, FirstOrDefault yields null and Remove changes
		// nothing.
		foreach(KeyValuePair<string,string> player in _CreateStarCraftReq.players){
			if(player.Value != PlayerData.roleInfo.rid){
				StarFriendData deletePlayerData = PlayerData.starCraftResp.starFriends.Where(n => n.id == player.Value).FirstOrDefault();
				PlayerData.starCraftResp.starFriends.Remove(deletePlayerData);
			}
		}
	}

	//查看别人的星球
	public void lookStar(int id){
		LookStarReq star = new LookStarReq();
		star.name = "lookStar";
		star.id = id;
		List<object> list = new List<object>{ 
			star
		}; 
		
		// starPlayerData must be assigned before the popup is activated, because the popup's
		// OnEnable reads it at once. First throws if starPlayers has no entry with this id.
		NetWorkBase.NetWorkFunc.Req ( list, (Response data) => { 
			StarPlayerData starPlayerData = PlayerData.starCraftResp.starPlayers.Where(n => id == n.id).First();
			_StarPopLookView.starPlayerData = starPlayerData;
			NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , false);
			NGUITools.SetActive (_StarCraftNoticeView.gameObject , false);
			NGUITools.SetActive (_StarCraftMapView.gameObject , false);
			NGUITools.SetActive (_StarCraftMainView.gameObject , false);
			NGUITools.SetActive (_StarPopLookView.gameObject , true);
		},false,true);
	}

	//查看联盟返回
	public void lookStarBackHandle(){
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , true);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
		NGUITools.SetActive (_StarCraftMapView.gameObject , true);
		NGUITools.SetActive (_StarCraftMainView.gameObject , true);
		NGUITools.SetActive (_StarPopLookView.gameObject , false);
	}

	//管理队伍
	public void manageHandle(){
		// false marks the team view as editing the existing team rather than creating one.
		_StarCraftCreateTeamView.isCreate = false;
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , false);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , false);
		NGUITools.SetActive (_StarCraftMapView.gameObject , false);
		NGUITools.SetActive (_StarCraftMainView.gameObject , false);
		NGUITools.SetActive (_StarCraftCreateTeamView.gameObject , true);
	}

	//管理队伍返回
	public void manageBackHandle(){
		NGUITools.SetActive (_StarCraftCreateTeamView.gameObject , false);
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , true);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
		NGUITools.SetActive (_StarCraftMapView.gameObject , true);
		NGUITools.SetActive (_StarCraftMainView.gameObject , true);
	}

	//科技升级
	public void upgradeHandle(){
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , false);
		NGUITools.SetActive (_StarCraftMapView.gameObject , false);
		NGUITools.SetActive (_StarCraftMainView.gameObject , false);
		NGUITools.SetActive (_StarCraftScienceView.gameObject , true);
	}

	//科技升级返回
	public void upgradeBackHandle(){
		NGUITools.SetActive (_StarCraftScienceView.gameObject , false);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
		NGUITools.SetActive (_StarCraftMapView.gameObject , true);
		NGUITools.SetActive (_StarCraftMainView.gameObject , true);
	}

	//科技升级后 更新金棒
	public void upgradeMoney(){
		// "N0" adds group separators with no decimals, following the current culture, so 12345
		// shows as "12,345" under English formatting. rewardCallHandle writes the same label
		// without separators.
		_StarCraftPlayerInfoBar._Money.text = PlayerData.starCraftResp.starMoney.ToString ("N0");
	}

	//查看排行榜
	public void rankingHandle(){
		StarRankListReq list = new StarRankListReq();
		list.name = "starRankList";
		List<object> listReq = new List<object>{ 
			list
		}; 
		
		// The ranking panel opens only after the starRankList response arrives. OnEnable also
		// calls this when returning to "StarCraftRank".
		NetWorkBase.NetWorkFunc.Req ( listReq, (Response data) => { 
					NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , false);
			NGUITools.SetActive (_StarCraftNoticeView.gameObject , false);
			NGUITools.SetActive (_StarCraftMapView.gameObject , false);
			NGUITools.SetActive (_StarCraftMainView.gameObject , false);
			NGUITools.SetActive (_StarCraftRankView.gameObject , true);
		},false,true);
	}

	//排行榜返回
	public void rankingBackHandle(){
		NGUITools.SetActive (_StarCraftPlayerInfoBar.gameObject , true);
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
		NGUITools.SetActive (_StarCraftMapView.gameObject , true);
		NGUITools.SetActive (_StarCraftMainView.gameObject , true);
		NGUITools.SetActive (_StarCraftRankView.gameObject , false);
	}
	//查看排行榜其他联盟球队信息
	public void lookStarPlayerMainHandle(){
		// This is the path from the star popup, marked by starType 2; lookStarPlayerHandle is the
		// ranking path, marked by 1. infoMain returns from the path marked 2. Only fightPoint is
		// copied from PlayerData.lookStarPlayerResp into the new FriendData.
		_FriendsInfo.friendInfo = new FriendData ();
		_FriendsInfo.friendInfo.fightPoint = PlayerData.lookStarPlayerResp.fightPoint;
		_FriendsInfo.isStar = true;
		_FriendsInfo.starType = 2;
		NGUITools.SetActive (_StarPopLookView.gameObject , false);
		NGUITools.SetActive (_FriendsInfo.gameObject , true);
	}
	public void lookStarPlayerHandle(){
		_FriendsInfo.friendInfo = new FriendData ();
		_FriendsInfo.friendInfo.fightPoint = PlayerData.lookStarPlayerResp.fightPoint;
		_FriendsInfo.isStar = true;
		_FriendsInfo.starType = 1;
		NGUITools.SetActive (_StarCraftRankView.gameObject , false);
		NGUITools.SetActive (_FriendsInfo.gameObject , true);
	}
	public void infoRank(){
		NGUITools.SetActive (_StarCraftRankView.gameObject , true);
	}
	public void infoMain(){
		NGUITools.SetActive (_StarPopLookView.gameObject , true);
		NGUITools.SetActive (_FriendsInfo.gameObject , false);
	}

	//奖励统计
	public void rewardRankHandle(){
		// type 1 is the ranking reward tally; rewardCallHandle uses 0 for the call reward.
		_StarPopRewardView.type = 1;
		NGUITools.SetActive (_StarPopRewardView.gameObject , true);
	}

	//奖励统计关闭
	public void rewardBcHandle(){
		// Turns the ranking view's collider back on after the reward popup closes.
		_StarCraftRankView.setCollider(true);
	}

	//星际联盟召集令
	public void callHandle(){
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , false);
		NGUITools.SetActive (_StarCraftMapView.gameObject , false);
		NGUITools.SetActive (_StarCraftMainView.gameObject , false);
		NGUITools.SetActive (_StarCraftCallView.gameObject , true);
	}

	public void rewardCallHandle(){
		_StarPopRewardView.type = 0;
		NGUITools.SetActive (_StarPopRewardView.gameObject , true);
		// Refreshes both info bar labels from PlayerData.starCraftResp, with the money shown
		// without separators.
		_StarCraftPlayerInfoBar._rankSocre.text = PlayerData.starCraftResp.rankSocre.ToString ();
		_StarCraftPlayerInfoBar._Money.text = PlayerData.starCraftResp.starMoney.ToString ();
	}

	public void callBackHandle(){
		NGUITools.SetActive (_StarCraftNoticeView.gameObject , true);
		NGUITools.SetActive (_StarCraftMapView.gameObject , true);
		NGUITools.SetActive (_StarCraftMainView.gameObject , true);
		NGUITools.SetActive (_StarCraftCallView.gameObject , false);
	}

	//时间检测
	public void startTime(){
		// The first starTiming request goes out after timing seconds, then repeats every timing
		// seconds; with 300 that is at 300 s, 600 s, 900 s and so on. Each call adds new
		// schedules, and only CancelInvoke in the back handlers removes them.
		InvokeRepeating ("timingSever" , timing , timing);
		InvokeRepeating ("touchSever" , 1 , 1);
	}
	void Update () {
		//判断鼠标是否按下  按下则计时归位
		if(Input.GetKeyDown(KeyCode.Mouse0)){
			// Any left mouse press restarts the two-minute idle countdown.
			touchTime = 120;
		}
	}

	//操作计时
	public void touchSever(){
		// After 120 ticks with no press, about two minutes, the code sends starOffLine and ignores
		// the response. It then shows a dialog whose confirm button calls backHandle. Setting
		// touchTime back to 120 at zero keeps the equality check from being skipped, and the
		// countdown keeps running while the dialog is open.
		touchTime--;
		if(touchTime == 0){
			StarOffLineReq star = new StarOffLineReq();
			star.name = "starOffLine";
			List<object> list = new List<object>{ 
				star
			}; 
			
			NetWorkBase.NetWorkFunc.Req ( list, (Response data) => { 
				return;
			},false,true);

			Dialog.Show("太长时间没操作了 重新进入星球世界吧!" , "是" , string.Empty , backHandle , false);
			touchTime = 120;
		}
	}

	//每5分钟检测一次
	public void timingSever(){
		// Sends a starTiming request each timing interval and ignores the response.
		StarTimingReq star = new StarTimingReq();
		star.name = "starTiming";
		List<object> list = new List<object>{ 
			star
		}; 
		
		NetWorkBase.NetWorkFunc.Req ( list, (Response data) => { 
			return;
		},false,true);
	}

}

/*
 * Lists the player's friends or suggested players as a two-column grid built from a prefab, with
 * two tab buttons to switch between them. The statics type, vaule and frInfoId keep the tab,
 * scroll position and last opened index across deactivation. They also survive the Fight scene
 * reload, so returning restores the view or jumps to a friend's detail. Each item's buttons find
 * their entry by parsing the index from the item's name. Opening a detail waits for a lookFriend
 * reply, and add, delete and nickname search each send one request and update the UI in the
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsListView : MonoBehaviour {
	
	public Transform 		 UIGrid;
	public GameObject 	     _ItemModel;
	
	public GameObject 		 friendBtn;
	public GameObject 		 pushFriendBtn;
	
	public UILabel 			 friendNumTxt;
	
	private FriendsInfo 	_FriendsInfo;
	private UIScrollView 	ScrollView;
	
	/// <summary>
	/// Remembers the active tab ("friend" or "push") between activations; backHandle clears it.
	/// </summary>
	static string type = string.Empty;
	
	void Awake() {
		// goPa is the Friends root that backHandle hides.
		goPa = GameObject.Find("Main").transform.FindChild("Friends").gameObject;
		ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();
		_FriendsInfo = GameObject.Find("Main").transform.FindChild("Friends").FindChild("FriendInfo").gameObject.GetComponent<FriendsInfo>();
		ScrollBar = GameObject.Find("Scroll Bar").GetComponent<UIScrollBar>();
		NickName = transform.FindChild("Buttons/input/NickName").GetComponent<UIInput>();
	}
	
	List<FriendData> pushFriends;
	List<FriendData> friends;
	bool flag;
	int maxFriendNum;
	
	/// <summary>
	/// Static index into friends of the last opened detail, reused when returning from a fight.
	/// </summary>
	static int frInfoId;
	GameObject goPa;
	
	/// <summary>
	/// Scroll bar value saved when a detail opens, restored on the next enable and reset to 0 by
	/// backHandle.
	/// </summary>
	static float vaule = 0;
	
	void OnEnable() {
		friends = PlayerData.friendResp.friends;
		pushFriends = PlayerData.friendResp.pushFriends;
		maxFriendNum = Limit.friends;
		if(type == "friend") {
			// The count turns red only when it exactly equals the limit.
			if(friends.Count == maxFriendNum){
				friendNumTxt.text = "好友 [ff0000]"+friends.Count+"/"+maxFriendNum+"[-]";
			}else{
				friendNumTxt.text = "好友 "+friends.Count+"/"+maxFriendNum;
			}
			showList(friendBtn);
			ScrollBar.value = vaule;
		} else if(type == "push") {
			// The suggested tab always shows 0 as the friend count.
			friendNumTxt.text = "好友 0/"+maxFriendNum+string.Empty;
			showList(pushFriendBtn);
			ScrollBar.value = vaule;
		} else {
			// First open with no remembered tab: friends tab if the list exists, otherwise the
			// suggested tab.
			if(friends!=null){
				if(friends.Count == maxFriendNum){
					friendNumTxt.text = "好友 [ff0000]"+friends.Count+"/"+maxFriendNum+"[-]";
				}else{
					friendNumTxt.text = "好友 "+friends.Count+"/"+maxFriendNum;
				}
				showList(friendBtn);
			}
			else{
				friendNumTxt.text = "好友 0/"+maxFriendNum+string.Empty;
				showList(pushFriendBtn);
			}
		}
		
		GameObject back = GameObject.Find("back");
		UIEventListener.Get(back).onClick = backHandle;
		
		// Coming back from a fight, or from a mail that names a friend, goes straight to that
		// friend's detail. The list stays shown when the mail's friend is not found,
		// and the index refers to the friends list even when the fight began from the suggested
		// tab.
		if(HomeCtor.openPage == "Friends") {
			// frInfoId is static, so it still holds the fight's friend after the scene reload.
			bool found = MailView.mailTemp == null;
			if(MailView.mailTemp != null) {
				for (int i = 0; friends != null && i < friends.Count; i++) {
					if(friends[i].id == MailView.mailTemp.fid) {
						frInfoId = i;
						found = true;
						break;
					}
				}
				MailView.mailTemp = null;
			}
			HomeCtor.openPage = string.Empty;
			if(found && friends != null) {
				// frInfoId must be within friends' range here.
				_FriendsInfo.friendInfo = friends[frInfoId];
				_FriendsInfo.isStar = false;
				
				NGUITools.SetActive(gameObject, false);
				NGUITools.SetActive(_FriendsInfo.gameObject, true);
			}
		}
		
		GameObject goAdd = transform.FindChild("Buttons/addBtn").gameObject;
		UIEventListener.Get(goAdd).onClick = addBtnHandle;
	}

	public UIInput NickName;
	
	public void addBtnHandle(GameObject b) {
		// An empty name is rejected locally and no request is sent.
		if(NickName.value==string.Empty) {
			Toast.Show("请输入玩家名!");
			return ;
		}
		// Only checked when friends exists; with a null list the request is sent.
		if(friends!=null && friends.Count>=maxFriendNum) {
			Toast.Show("好友已达上限!");
			return ;
		}
		AddSeachFriendReq req = new AddSeachFriendReq();
		req.name = "addSeachFriend";
		req.friendName = NickName.value;
		
		List<object> l = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(l, (Response data)=>{
			// Success is read from PlayerData.addSeachFriendResp, not from the callback argument.
			if(PlayerData.addSeachFriendResp.result) {
				NickName.value = string.Empty;
				Toast.Show("好友请求已发送!");	
			} else {
				Toast.Show("无此用户,请检查用昵称!");
			}
		});
	}
	
	void backHandle(GameObject b) {
		// Resets the static tab and scroll so the next open starts on the default tab at the top.
		type = string.Empty;
		vaule = 0;
		NGUITools.SetActive(goPa, false);
		Tools.UISwitch(gameObject, "MainHall", "Main");
	}
	
	private UIScrollBar ScrollBar;
	
	/// <summary>
	/// Selects a tab, restyles both tab buttons and rebuilds the grid. The active tab gets sprite
	/// phb24 at width 144 and no click handler, so tapping it again does nothing. The other tab
	/// gets phb25 at width 132.
	/// </summary>
	void showList(GameObject b) {
		if(b == friendBtn) {
			flag = true;
			type = "friend";
		} else {
			flag = false;
			type = "push";
		}
		
		ScrollView.ResetPosition();
		
		// Old items are removed before rebuilding, so the item names below always start from
		// item0.
		ExtString.clear(this.UIGrid);
		if(flag) {
			UISprite sprite = friendBtn.GetComponent<UISprite>();
			sprite.spriteName = "phb24";
			sprite.width = 144;
			
			UISprite sprite2 = pushFriendBtn.GetComponent<UISprite>();
			sprite2.spriteName = "phb25";
			sprite2.width = 132;
		
			UIEventListener.Get(friendBtn).onClick = null;
			// Switching is refused with a toast when the target list is null.
			UIEventListener.Get(pushFriendBtn).onClick = delegate(GameObject go) {
				if(pushFriends!=null) {
					showList(go);
				} else {
					Toast.Show("没有推送好友信息!");
				}
			};
		} else {
			UISprite sprite = friendBtn.GetComponent<UISprite>();
			sprite.spriteName = "phb25";
			sprite.width = 132;
			
			UISprite sprite2 = pushFriendBtn.GetComponent<UISprite>();
			sprite2.spriteName = "phb24";
			sprite2.width = 144;
			
			UIEventListener.Get(friendBtn).onClick = delegate(GameObject go) {
				if(friends!=null) {
					showList(go);
				} else {
					Toast.Show("没有好友信息!");
				}
			};
			UIEventListener.Get(pushFriendBtn).onClick = null;
		}
		
		List<FriendData> arr = flag ? friends : pushFriends;
		
		int col_num = 2;
		int w = 488;
		
		int initX = -270;
		int initY = -350;
		
		int initH = 90;
		int h = -270;
		
		int n = 0;
		
		// A null list leaves the grid empty after the clear.
		if(arr==null) {
			return ;
		}
		
		foreach(FriendData d in arr) {
			// Two columns 488 apart and rows 270 apart from (-270, 90). Example: n=3 gives
			// x=-270+488*1=218 and y=90-270*1=-180.
			float x = initX+w*(n%col_num);
			float y = initH+h*Mathf.Floor(n/col_num);
			
			GameObject gameObject = Instantiate(_ItemModel) as GameObject;
			gameObject.transform.parent = UIGrid;
			gameObject.transform.localPosition = new Vector3(x, y, 0);
			gameObject.transform.localScale = new Vector3(1, 1, 1);
			// The handlers read the index back with Substring(4), which skips "item".
			gameObject.name = "item"+n;
			
			UILabel Lv = gameObject.transform.FindChild("Lv").gameObject.GetComponent<UILabel>();
			
			GameObject VIP = gameObject.transform.FindChild("VIPLV").gameObject;
			UILabel Pow = gameObject.transform.FindChild("Pow").gameObject.GetComponent<UILabel>();
			UISprite Logo = gameObject.transform.FindChild("ite").FindChild("Logo").gameObject.GetComponent<UISprite>();
			UILabel Name = gameObject.transform.FindChild("ite").FindChild("LName").gameObject.GetComponent<UILabel>();
			UILabel Tpow = gameObject.transform.FindChild("bt1").FindChild("Tpow").gameObject.GetComponent<UILabel>();
			GameObject bt1 = gameObject.transform.FindChild("bt1").gameObject;
			GameObject bt2 = gameObject.transform.FindChild("bt2").gameObject;
			
			Lv.text = "LV."+d.level;
			if(d.vip==0) {
				NGUITools.SetActive(VIP, false);
			} else {
				NGUITools.SetActive(VIP, true);
				UISprite vips = VIP.GetComponent<UISprite>();
				// The VIP badge sprite is "s" followed by the VIP level; level 0 hides the badge.
				vips.spriteName = "s"+d.vip;
			}
			
			Pow.text = "战斗力"+d.fightPoint;
			Logo.spriteName = d.teamLogo.ToString();
			Name.text = d.teamName;
			
			// bt1 deletes on the friends tab and adds on the suggested tab; bt2 always opens the
			// detail.
			Tpow.text = flag ? "删除好友" : "添加好友";
			
			UIEventListener.Get(bt2).onClick = infoFriendHandle;
			if(flag) {
				UIEventListener.Get(bt1).onClick = deleteFriendHandle;
			} else {
				UIEventListener.Get(bt1).onClick = addFriendHandle;
			}
			
			n++;
		}
	}
	
	void infoFriendHandle(GameObject b) {
		int id = int.Parse(b.transform.parent.name.Substring(4));
		
		// The index refers to whichever list the current tab shows.
		FriendData fd = (flag ? friends[id] : pushFriends[id]);
		
		LookFriendReq req = new LookFriendReq();
		req.name = "lookFriend";
		req.id = fd.id;
		frInfoId = id;
		List<object> l = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(l, (Response data)=>{
			// The scroll position is saved before the list is hidden, so OnEnable can restore it.
			vaule = ScrollBar.value;
			_FriendsInfo.friendInfo = fd;
			_FriendsInfo.isStar = false;
			// The tab state decides whether the detail shows its fight button.
			_FriendsInfo.flag = flag;
			NGUITools.SetActive(gameObject, false);
			NGUITools.SetActive(_FriendsInfo.gameObject, true);
		});
	}
	
	void addFriendHandle(GameObject b) {
		if(friends!=null && friends.Count>=maxFriendNum) {
			Toast.Show("好友已达上限!");
			return ;
		}
		
		// addFriendHandle is bound only on the suggested tab, so flag is false here and
		// pushFriends is indexed.
		int id = int.Parse(b.transform.parent.name.Substring(4));
		string userId = (flag ? friends[id].id : pushFriends[id].id);
		
		AddFriendReq req = new AddFriendReq();
		req.name = "addFriend";
		req.id = userId;
		List<object> l = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(l, (Response data)=>{
			Toast.Show("添加请求已发送!");
			
			// The button is changed in place instead of rebuilding the list, and its click is
			// removed so the request is not sent twice.
			b.transform.FindChild("Tpow").gameObject.GetComponent<UILabel>().text = "已添加";
			b.GetComponent<UISprite>().spriteName = "rwl6";
			UIEventListener.Get(b).onClick = null;
		});
	}
	
	void deleteFriendHandle(GameObject b) {
		// Nothing is sent unless the dialog is confirmed.
		Dialog.Show("是否确定要删除好友！", "确定", "取消", delegate(bool value) {
			if(value) {
				int id = int.Parse(b.transform.parent.name.Substring(4));
				string userId = (flag ? friends[id].id : pushFriends[id].id);
				
				DeleteFriendReq req = new DeleteFriendReq();
				req.name = "deleteFriend";
				req.id = userId;
				List<object> l = new List<object>(){req};
				NetWorkBase.NetWorkFunc.Req(l, (Response data)=>{
					Toast.Show("删除好友成功!");
					
					// The entry is removed by index and the grid is rebuilt, so item names are
					// renumbered to match the shortened list.
					friends.RemoveAt(id);
					
					friendNumTxt.text = "好友 "+friends.Count+"/"+maxFriendNum+"[-]";
					
					showList(friendBtn);
				});
			}
		});
	}
}

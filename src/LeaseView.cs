/*
 * Runs the player-lease screen with three fixed slots, each showing either a lease price and
 * button or the remaining lease count. Both of the player's currencies are shown on enable. A paid
 * refresh dialog charges an amount that rises with the daily refresh count and redraws the slots
 * after the server responds. Leasing checks money on the client first, then either marks the
 * player as leased locally or reloads the lease data, depending on the static isValid flag.
 * getSpendMoney prices a lease by quality, level and the shared lease count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Umeng;
using System.Linq;

public class LeaseView : MonoBehaviour {
		
	private GameObject DialogRefresh;
	private GameObject DialogHelp;
	private UILabel moneyTxt;
	private UILabel rmbTxt;

	/// <summary>
	/// isValid is static, so it is shared by every instance and decides how LeaseBtn's callback
	/// updates the slots.
	/// </summary>
	public static bool isValid = true;
	void Awake()
	{
		DialogRefresh=transform.Find("DialogRefresh").gameObject;
		DialogHelp=transform.Find("DialogHelp").gameObject;
		moneyTxt = transform.Find("dynamic/Labels/Money").GetComponent<UILabel>();
		rmbTxt = transform.Find("dynamic/Labels/RMB").GetComponent<UILabel>();

		GameObject back = transform.Find("back").gameObject;
		UIEventListener.Get(back).onClick = (go) =>
		{
			Tools.UISwitch(gameObject,"MainHall","Main");
		};
	}

	void OnEnable() {

		showItem ();
		GameObject refreshBtn =transform.transform.Find("dynamic/refreshBtn").gameObject;
		UIEventListener.Get(refreshBtn).onClick = refreshHandle;

		GameObject helper = transform.transform.Find("dynamic/Helper").gameObject;
		UIEventListener.Get(helper).onClick = HelperHandle;

		GameObject attentionBtn=transform.transform.Find("dynamic/AttentionBtn").gameObject;
		UIEventListener.Get(attentionBtn).onClick=AttentionHandle;
		// The "N0" format adds group separators and drops decimals, so 1234567 shows as
		// "1,234,567" in an invariant-style culture.
		moneyTxt.text = PlayerData.roleInfo.money.ToString("N0");
		rmbTxt.text = PlayerData.roleInfo.rmb.ToString("N0");
	}

	void HelperHandle (GameObject obj)
	{
		DialogHelp.SetActive(true);
		GameObject close=DialogHelp.transform.Find("Mask").gameObject;
		GameObject button=DialogHelp.transform.Find("ButtonCancel").gameObject;
		// Both the mask and the cancel button close the help dialog; the handlers are reassigned
		// on every open, which replaces the earlier ones.
		UIEventListener.Get(close).onClick = (go) =>
		{
			DialogHelp.SetActive(false);
	   };
		UIEventListener.Get(button).onClick = (go) =>
		{
			DialogHelp.SetActive(false);

		};
	}

	void refreshHandle(GameObject btn)
	{
		// A refresh is refused when every player is already leased.
		IEnumerable<Players> players = PlayerData.leaseResp.players.Where(n=>!n.lease);
		if (!players.Any()) {
			Toast.Show("租借位已满！");
			return;
		}

		DialogRefresh.SetActive(true);
		GameObject back=DialogRefresh.transform.Find("Back").gameObject;
		GameObject ok=DialogRefresh.transform.Find("OK").gameObject;
		UILabel spendTxt=DialogRefresh.transform.Find("spendTxt").GetComponent<UILabel>();
		UILabel refreshTxt=DialogRefresh.transform.Find("refreshTxt").GetComponent<UILabel>();
		refreshTxt.text="今日已刷新次数：[ffff00]"+PlayerData.leaseResp.refreshNum;
		// Integer division raises the cost by 10 for every five refreshes: counts 0 to 4 cost 10,
		// 5 to 9 cost 20, and 12 costs 30.
		spendTxt.text="花费[ffc600]"+(PlayerData.leaseResp.refreshNum/5*10+10);
		UIEventListener.Get(back).onClick = (go) =>
		{
			DialogRefresh.SetActive(false);
		};
		UIEventListener.Get(ok).onClick = (go) =>
		{
			// The cost is recomputed at click time with the same formula, and the gem balance is
			// checked before any request is sent.
			int value=PlayerData.leaseResp.refreshNum/5*10+10;
			if(PlayerData.roleInfo.rmb<value)
			{
				// Confirming hides this view and switches its parent to the Recharge page;
				// cancelling does nothing.
				Dialog.Show("宝石不足无法刷新，是否前往充值？","确定","取消",(value1)=>{

					if(value1)
					{
						NGUITools.SetActive(this.gameObject,false);
						Tools.UISwitch(this.gameObject.transform.parent.gameObject,"Recharge","Main");
					}
				},false);
			}
			else
			{
				// The purchase and its use are both reported to Umeng analytics with the refresh
				// cost before the request goes out.
				GA.Buy("10007",1,value);
				GA.Use("10007",1,value);
				LeaseRefreshRep req = new LeaseRefreshRep(){name = "leaseRefresh",};
				
				System.Action<Response> f = delegate{
					DialogRefresh.SetActive(false);
					showItem();
					rmbTxt.text = PlayerData.roleInfo.rmb.ToString("N0");
				};
				
				List<object> reqs = new List<object>(){req};
				NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
			}
		};
		
	}
	
	void AttentionHandle(GameObject btn)
	{
		Tools.UISwitch(gameObject,"ContactPokedex","Main");
	}
	
	void showItem() {
		LeaseResp resp = PlayerData.leaseResp;
		
		// Exactly three slots are filled from players[0..2], so resp.players must hold at least
		// three entries.
		for (int i = 0; i < 3; i++) {
			
			Players p = resp.players[i];
			Transform tf = transform.Find("dynamic/item"+i).transform;
			GameObject leaseGo = tf.transform.Find("Lease").gameObject;
			GameObject leaseingGo = tf.transform.Find("Leaseing").gameObject;
			CardShow playerGo = tf.transform.Find("player").GetComponent<CardShow>();
			playerGo.Init(p);
			
			// A leased player shows the Leaseing panel with the remaining count; any other player
			// shows the price and a lease button.
			if(p.lease == true) {
				leaseGo.SetActive(false);
				leaseingGo.SetActive(true);
				UILabel numtxt = tf.transform.Find("Leaseing/leaseNum").GetComponent<UILabel>();
				numtxt.text = "剩余次数 [ffff00]"+p.leaseNum;
			}else{
				leaseGo.SetActive(true);
				leaseingGo.SetActive(false);
				
				UILabel moneytxt = tf.transform.Find("Lease/moneyTxt").GetComponent<UILabel>();
				GameObject upBtn = tf.transform.Find("Lease/upBtn").gameObject;
				
				moneytxt.text = getSpendMoney(p).ToString();
				UIEventListener.Get(upBtn).onClick = LeaseBtn;
			}
		}
	}
	
	void LeaseBtn(GameObject go) {
		// The button sits under Lease inside a slot named "item" plus its index, so "item1" gives
		// 1.
		int index = int.Parse(go.transform.parent.parent.name.Substring(4));
		Players player = PlayerData.leaseResp.players[index];
		
		int needMoney = getSpendMoney(player);
		
		if(PlayerData.roleInfo.money < needMoney) {
			Toast.Show("金币不足！");
			return;
		}
		
		LeasePlayerRep req = new LeasePlayerRep();
		req.name = "leasePlayer";
		req.id = player.id;
		
		// With isValid set, the player is marked as leased locally with 20 uses and the money
		// label is reread; otherwise the full lease data is requested again before the slots are
		// redrawn.
		System.Action<Response> f = delegate{
			
			if(isValid) {
				player.lease = true;
				player.leaseNum = 20;
				
				showItem();
				moneyTxt.text = PlayerData.roleInfo.money.ToString("N0");
			}else{
				LeaseRep req1 = new LeaseRep();
				req1.name = "lease";
				
				System.Action<Response> f1 = delegate{
					
					showItem();
				};
				
				List<object> reqs1 = new List<object>(){req1};
				NetWorkBase.NetWorkFunc.Req(reqs1, f1, false, true);	
			}
		};

		List<object> reqs = new List<object>(){req};
		NetWorkBase.NetWorkFunc.Req(reqs, f, false, true);
	}

	int getSpendMoney(Players p)
	{
		
		int money = 0;
		int num = PlayerData.leaseResp.leaseNum;
		// The exponent is num - 3, clamped between 0 and 12: num 3 gives x = 1, num 5 gives x = 4,
		// and any num above 15 gives x = 4096.
		int x=System.Convert.ToInt32(Mathf.Pow(2,num>15?12:(num>3? num-3:0)));
		// Each quality adds a base times x plus a bonus per full ten levels; with x = 4, quality
		// "3" at level 37 costs 4000 + 3 * 50 = 4150, and an unlisted quality costs 0.
		switch (p.quality) {
		case "1":money = 200*x+p.level/10*10;break;
		case "2":money = 500*x+p.level/10*20;break;
		case "3":money = 1000*x+p.level/10*50;break;
		case "4":money = 2000*x+p.level/10*100;break;
		case "5":money = 5000*x+p.level/10*200;break;
		}
		
		return money;
	}
}

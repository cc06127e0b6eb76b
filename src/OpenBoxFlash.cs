/*
 * Animates a ten-card draw. OnEnable takes generalReward.players and calls flashStart every 0.5 s.
 * Each tick creates a copy of _model named "item"+n in a five-column grid and schedules flashShow
 * one second later to reveal that card. The OK and Again listeners are cleared while this runs and
 * restored after the tenth reveal. OK destroys the ten items, hides the panel and calls bc. Again
 * pays 980 for another draw, after currency and bag checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenBoxFlash : MonoBehaviour {

	private int curNum,curCardNum;
	public GameObject _model;
	private List<Players> players;
	public System.Action bc;

	private GameObject ok;
	private GameObject Again;
	private UILabel moneyTxt;
	private UILabel spendMoneyTxt;

	void Awake () {
		ok = transform.FindChild ("OK").gameObject;
		Again = transform.FindChild ("Again").gameObject;
		moneyTxt = transform.FindChild ("money").GetComponent<UILabel> ();
		spendMoneyTxt = transform.FindChild ("spendMoney").GetComponent<UILabel> ();
		UIEventListener.Get (ok).onClick = okHandle;
		UIEventListener.Get (Again).onClick = againHandle;


		// This is the same 980 that againHandle checks against rmb.
		spendMoneyTxt.text = 980 + "";
	}

	void okHandle(GameObject b){
		for (int i=0; i<10; i++) {
			// All ten items must exist here. The buttons stay without listeners until the tenth
			// reveal has run.
			Destroy(transform.FindChild("item"+i).gameObject);
		}
		NGUITools.SetActive(gameObject,false);
		if (bc != null) {
			bc();
		}
	}

	void againHandle(GameObject b){
		// If rmb is short, a dialog appears; on confirm, the items are cleared and the parent
		// switches to Recharge.
		if (PlayerData.roleInfo.rmb < 980) {
			Dialog.Show("宝石不足无法召唤，是否前往充值？","确定","取消",(bool value)=>{
				if(value){
					for (int i=0; i<10; i++) {
						Destroy(transform.FindChild("item"+i).gameObject);
					} 
					NGUITools.SetActive(gameObject,false);
					Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
				}
			},false);
		} else {

			// If the bag is full, confirming hides both this panel and its parent, and the return
			// skips the request.
			if(Limit.BagFull()){
				DialogLimit.Show(gameObject,(bool v)=>{
					if(v){
						for (int i=0; i<10; i++) {
							Destroy(transform.FindChild("item"+i).gameObject);
						} 
						NGUITools.SetActive(gameObject,false);
						NGUITools.SetActive(gameObject.transform.parent.gameObject,false);
					}
				});
				return;
			}

			var oCR = new OpenBoxCallReq ();
			oCR.name = "openBoxCall";
			oCR.type = 3;
			oCR.isSpend=true;
			
			NetWorkBase.NetWorkFunc.Req (new List<object> (){ oCR }, new System.Action<Response> ((Response data) => {

				// With a null reward nothing changes. Destroy is deferred to the end of the frame,
				// so the new item0 to item9 created from one second later do not clash with the
				// old names.
				if (PlayerData.openBoxCallResp.reward != null) {
					
					players = PlayerData.generalReward.players;
					moneyTxt.text = PlayerData.roleInfo.rmb.ToString ("N0");
					
					UIEventListener.Get (ok).onClick = null;
					UIEventListener.Get (Again).onClick = null;
					
					for (int i=0; i<10; i++) {
						Destroy(transform.FindChild("item"+i).gameObject);
					}
					
					curNum = 0;
					curCardNum = 0;
					
					SoundDrive.Play ("抽卡的礼花");
					InvokeRepeating ("flashStart", 1, 0.5f);
				}
			}), false, true);
		}
	}

	void OnEnable () {
		
		UIEventListener.Get (ok).onClick = null;
		UIEventListener.Get (Again).onClick = null;
		moneyTxt.text=PlayerData.roleInfo.rmb.ToString ("N0");
		players = PlayerData.generalReward.players;
		curNum = 0;
		curCardNum = 0;
		
		SoundDrive.Play ("抽卡的礼花");
		InvokeRepeating ("flashStart", 0.5f, 0.5f);
	}
	void  flashStart (){
		int lSpacingX=200;
		int lSpacingY=-240;
		// curNum 0 to 4 go in the row at y=60, and 5 to 9 at y=-180; x steps by 200 from 815. For
		// example, curNum 7 gives px=1215 and py=-180. curNum/5 is already integer division.
		int px =815+ lSpacingX*(curNum%5);
		float py =60+ lSpacingY*Mathf.Floor(curNum/5);
		GameObject lEffectName = Instantiate (_model)as GameObject;
		lEffectName.transform.parent = transform;
		lEffectName.transform.localPosition = new Vector3 (px, py, 0);
		lEffectName.transform.localScale = new Vector3 (1, 1, 1);
		lEffectName.name = "item" + curNum;
		curNum++;
		if (curNum >= 10) {
			CancelInvoke ("flashStart");
		}
		// Each tick queues its own flashShow call. The ten reveals therefore follow 0.5 s apart
		// and take curCardNum in order. players needs at least ten entries.
		Invoke ("flashShow", 1);
	}
	void  flashShow (){
	GameObject lTarget = transform.FindChild ("item" + curCardNum + "/player").gameObject;
		NGUITools.SetActive(lTarget,true);
		lTarget.GetComponent<CardShow>().Init(Tools.CopyData<PlayerConf,Players>(new PlayerConf(),players[curCardNum]));
		// quality is compared as a string: "4" shows the zi child, "5" shows jin.
		if(players[curCardNum].quality=="4"){
			NGUITools.SetActive(transform.FindChild("item"+curCardNum+"/zi").gameObject,true);
			
		}else if(players[curCardNum].quality=="5"){
			NGUITools.SetActive(transform.FindChild("item"+curCardNum+"/jin").gameObject,true);
		}
		curCardNum++;
		if (curCardNum >= 10) {
			CancelInvoke("flashShow");
			UIEventListener.Get (ok).onClick = okHandle;
			
			UIEventListener.Get (Again).onClick = againHandle;
		}
		
	}
}

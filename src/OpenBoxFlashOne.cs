/*
 * Draws a single card. OnEnable takes the first reward player, and after 0.5 s flashStart creates
 * _model as "item" at a fixed position with scale 1.5. One second later flashShow reveals the
 * card, marks it by quality and restores the buttons, whose listeners are cleared in the meantime.
 * type sets both the request type and the cost checked in againHandle.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenBoxFlashOne : MonoBehaviour {
	public GameObject _model;
	private Players players;
	public System.Action bc;
	
	private GameObject ok;
	private GameObject Again;
	private UILabel moneyTxt;
	private UILabel spendMoneyTxt;
	public int type;

	void  Awake (){
		ok=transform.FindChild("OK").gameObject;
		Again=transform.FindChild("Again").gameObject;
		moneyTxt=transform.FindChild("money").GetComponent<UILabel>();
		spendMoneyTxt=transform.FindChild("spendMoney").GetComponent<UILabel>();
		UIEventListener.Get(ok).onClick=okHandle;
		UIEventListener.Get(Again).onClick=againHandle;
	}
	void  okHandle (GameObject b){
		Destroy (transform.FindChild ("item").gameObject);
		NGUITools.SetActive(gameObject,false);
		if(bc!=null){
			bc();
		}
	}
	void  againHandle (GameObject b){
		// type 2 requires 100 rmb; any other type requires 10.
		int rmb=(type==2?100:10);
		if (PlayerData.roleInfo.rmb < rmb) {
			Dialog.Show("宝石不足无法召唤，是否前往充值？","确定","取消",(bool value)=>{
				if(value){
					Destroy(transform.FindChild("item").gameObject);
					NGUITools.SetActive(gameObject,false);
					Tools.UISwitch(gameObject.transform.parent.gameObject,"Recharge","Main");
				}
			},false);
		} else {

			if(Limit.BagFull()){
				DialogLimit.Show(gameObject,(bool v)=>{
					if(v){
						Destroy (transform.FindChild ("item").gameObject);
						NGUITools.SetActive(gameObject,false);
						NGUITools.SetActive(gameObject.transform.parent.gameObject,false);
					}
				});
				return;
			}

			var oCR=new OpenBoxCallReq();
			oCR.name="openBoxCall";
			oCR.type=type;
			oCR.isSpend=true;

			NetWorkBase.NetWorkFunc.Req(new List<object>(){oCR},new System.Action<Response>((Response data)=>{

				if(PlayerData.openBoxCallResp.reward!=null){
					
					players=PlayerData.generalReward.players[0];
					moneyTxt.text=PlayerData.roleInfo.rmb.ToString("N0");

					UIEventListener.Get(ok).onClick=null;
					UIEventListener.Get(Again).onClick=null;

					// The old item is destroyed before flashStart creates a new "item" 0.5 s
					// later. Because Destroy finishes at the end of the frame, flashShow finds
					// only the new item.
					Destroy(transform.FindChild("item").gameObject);
					
					Invoke("flashStart",0.5f);
				}
			}),false,true);

		}
	}
	void OnEnable () {
		
		// players[0] throws if the reward list is empty.
		players=PlayerData.generalReward.players[0];
		UIEventListener.Get(ok).onClick=null;
		UIEventListener.Get(Again).onClick=null;
		moneyTxt.text=PlayerData.roleInfo.rmb.ToString("N0");
		Invoke("flashStart",0.5f);
		if(type==1){
			spendMoneyTxt.text=10+"";
		}else{
			spendMoneyTxt.text=100+"";
		}
	}
	void flashStart(){
		int px=1851;
		int py=-94;
		var lEffectName=Instantiate(_model) as GameObject;	
		lEffectName.transform.parent=transform;
		lEffectName.transform.localPosition=new Vector3(px,py,0);
		lEffectName.transform.localScale=new Vector3(1.5f,1.5f,1);
		lEffectName.name="item";	
		Invoke("flashShow",1);
		// The sound plays as the card model appears, one second before the reveal.
		SoundDrive.Play ("抽卡的礼花");
	}
	void  flashShow (){
	GameObject lTarget = transform.FindChild ("item/player").gameObject;
		NGUITools.SetActive (lTarget, true);
		lTarget.GetComponent<CardShow> ().Init (Tools.CopyData<PlayerConf, Players> (new PlayerConf (), players));
		if (players.quality == "4") {
			NGUITools.SetActive (transform.FindChild ("item/zi").gameObject, true);
			
		} else if (players.quality == "5") {
			NGUITools.SetActive (transform.FindChild ("item/jin").gameObject, true);
		}
		UIEventListener.Get(ok).onClick = okHandle;
		UIEventListener.Get(Again).onClick = againHandle;
	}
}

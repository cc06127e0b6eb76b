/*
 * Confirmation popup that compares two star craft players side by side before a line-up change.
 * setData opens the panel, stores the caller's callback in ac, fills both cards and attribute
 * lists, and suffixes each right-hand value with its difference from the left. Closing with back
 * reports false to the callback. okBtn reports true only while PlayerData.starCraftResp.cpNum is
 * above zero; otherwise it shows a toast and never calls back.
 */
using System;
using UnityEngine;

public class StarTeamPopView : MonoBehaviour
{
	public StarCraftView _StarCraftView;
	
	/// <summary>
	/// Set by setData; both button handlers invoke it directly, so setData must run before either
	/// button is clicked.
	/// </summary>
	public Action<bool> ac;
	
	/// <summary>
	/// When true, the remaining-changes line is left empty.
	/// </summary>
	public bool isCreate;
	
	void Awake(){
		GameObject back = transform.FindChild("dynamic/back").gameObject;
		UIEventListener.Get(back).onClick = backHandle;
		GameObject okBtn = transform.FindChild("dynamic/okBtn").gameObject;
		UIEventListener.Get(okBtn).onClick = okBtnHandle;
	}
	
	void OnEnable(){
		
	}
	
	public void setData(StarFriendData lsf ,StarFriendData rsf,string s,Action<bool> backAction){
		NGUITools.SetActive(gameObject,true);
		ac = backAction;
		UILabel pos = transform.FindChild("dynamic/posTxt").GetComponent<UILabel>();
		UILabel num = transform.FindChild("dynamic/numTxt").GetComponent<UILabel>();
		
		GameObject playerLeft = transform.FindChild("dynamic/playerL").gameObject;
		CardShow lc = playerLeft.GetComponent<CardShow>();
		lc.Init(Tools.CopyData<PlayerConf,Players>(new PlayerConf(),lsf));
		GameObject playerRight = transform.FindChild("dynamic/playerR").gameObject;
		CardShow rc = playerRight.GetComponent<CardShow>();
		rc.Init(Tools.CopyData<PlayerConf,Players>(new PlayerConf(),rsf));
		
		Transform plAttributeL = transform.FindChild("dynamic/playerDataL");
		UILabel strengthTxtL = plAttributeL.FindChild("strengthTxt").GetComponent<UILabel>();
		UILabel shootTxtL = plAttributeL.FindChild("shootTxt").GetComponent<UILabel>();
		UILabel throughTxtL = plAttributeL.FindChild("throughTxt").GetComponent<UILabel>();
		UILabel passTxtL = plAttributeL.FindChild("passTxt").GetComponent<UILabel>();
		UILabel defenTxtL = plAttributeL.FindChild("defenTxt").GetComponent<UILabel>();
		UILabel saveTxtL = plAttributeL.FindChild("saveTxt").GetComponent<UILabel>();
		UILabel skillTxtL = plAttributeL.FindChild("skillTxt").GetComponent<UILabel>();
		
		strengthTxtL.text = lsf.strength.ToString();
		shootTxtL.text = lsf.shoot.ToString();
		throughTxtL.text = lsf.through.ToString();
		passTxtL.text = lsf.pass.ToString();
		defenTxtL.text = lsf.defen.ToString();
		saveTxtL.text = lsf.save.ToString();
		// A skill id is looked up in the Skill config only when present; null or empty leaves the
		// label blank.
		if(lsf.skills != string.Empty && lsf.skills != null){
			skillTxtL.text = PlayerData.dataConfig.Skill[lsf.skills].name;
		}else{
			skillTxtL.text = string.Empty;
		}
		
		Transform plAttributeR = transform.FindChild("dynamic/playerDataR");
		UILabel strengthTxtR = plAttributeR.FindChild("strengthTxt").GetComponent<UILabel>();
		UILabel shootTxtR  = plAttributeR.FindChild("shootTxt").GetComponent<UILabel>();
		UILabel throughTxtR = plAttributeR.FindChild("throughTxt").GetComponent<UILabel>();
		UILabel passTxtR = plAttributeR.FindChild("passTxt").GetComponent<UILabel>();
		UILabel defenTxtR = plAttributeR.FindChild("defenTxt").GetComponent<UILabel>();
		UILabel saveTxtR = plAttributeR.FindChild("saveTxt").GetComponent<UILabel>();
		UILabel skillTxtR = plAttributeR.FindChild("skillTxt").GetComponent<UILabel>();
		
		// Each right value is shown with the right-minus-left difference, e.g. right shoot 50
		// against left 45 gives "50" plus a green " +5".
		int sv = 0;
		sv = rsf.strength - lsf.strength;
		strengthTxtR.text = rsf.strength.ToString()+getSV(sv);
		sv = rsf.shoot - lsf.shoot;
		shootTxtR.text = rsf.shoot.ToString()+getSV(sv);
		sv = rsf.through - lsf.through;
		throughTxtR.text = rsf.through.ToString()+getSV(sv);
		sv = rsf.pass - lsf.pass;
		passTxtR.text = rsf.pass.ToString()+getSV(sv);
		sv = rsf.defen - lsf.defen;
		defenTxtR.text = rsf.defen.ToString()+getSV(sv);
		sv = rsf.save - lsf.save;
		saveTxtR.text = rsf.save.ToString()+getSV(sv) ;
		if(rsf.skills != string.Empty && rsf.skills != null){
			skillTxtR.text = PlayerData.dataConfig.Skill[rsf.skills].name;
		}else{
			skillTxtR.text = string.Empty;
		}
		
		pos.text = s;
		if(!isCreate){
			num.text = "今日剩余换阵次数"+PlayerData.starCraftResp.cpNum+"/"+Limit.startCraftChangePlayer;
		}else{
			num.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Returns NGUI colour-tagged text for a non-zero difference: 3 gives "[00ff00] +3[-]", -2
	/// gives "[7b32ae] -2[-]", and 0 gives an empty string.
	/// </summary>
	private string getSV(int v){
		string sv = string.Empty;
		if(v>0){
			sv = "[00ff00] +"+v+"[-]";
		}else if(v<0){
			sv = "[7b32ae] -"+Mathf.Abs(v)+"[-]";
		}
		return sv;
	}
	
	private void backHandle(GameObject b){
		NGUITools.SetActive(gameObject,false);
		ac(false);
	}
	
	private void okBtnHandle(GameObject b){
		NGUITools.SetActive(gameObject,false);
		// The popup is already hidden before this check, so when no changes remain the player sees
		// only the toast and ac is not called.
		if(PlayerData.starCraftResp.cpNum<=0){Toast.Show("今日换阵次数已经用完!");return;}
		ac(true);
	}
}

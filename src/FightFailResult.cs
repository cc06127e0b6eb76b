/*
 * Shows the loss screen with both logos and the score, and wires four buttons. btn0 starts a scene
 * load, btn1 swaps to _FightWeaklResult, btn2 swaps to the statistics panel, and btn3 sets
 * HomeCtor.openPage to "Tactics" before loading. In auto mode Awake goes straight to the
 * statistics panel, whose back button then loads Main.
 */
using UnityEngine;

public class FightFailResult : MonoBehaviour {
	
    public FightWeaklResult _FightWeaklResult;
    public FightEndView _FightEndView;
	public FightCtor _FightCtor;
	/// <summary>
	/// OnEnable calls LoadSceneTools.start only the first time the panel is enabled.
	/// </summary>
	public bool LoadOnce=true;
   	void Awake () {
			UISprite myLogo = GameObject.Find("myLogo").GetComponent<UISprite>();
			UISprite rivalLogo = GameObject.Find("rivalLogo").GetComponent<UISprite>();
			UILabel socreText = GameObject.Find("socre").GetComponent<UILabel>();
			myLogo.spriteName = string.Empty+_FightCtor.myTeam.teamLogo;
				rivalLogo.spriteName = string.Empty+_FightCtor.rivalTeam.teamLogo;
				socreText.text = _FightCtor.myScore+" - "+ _FightCtor.rivalScore;
		GameObject btn0 = transform.FindChild("dynamic/btn0").gameObject;
		UIEventListener.Get(btn0).onClick=btn0Handle;		
		GameObject btn1 = transform.FindChild("dynamic/btn1").gameObject;
		UIEventListener.Get(btn1).onClick=btn1Handle;	
		GameObject btn2 = transform.FindChild("dynamic/btn2").gameObject;
		UIEventListener.Get(btn2).onClick=btn2Handle;	
		GameObject btn3 = transform.FindChild("dynamic/btn3").gameObject;
		UIEventListener.Get(btn3).onClick=btn3Handle;	
		if(_FightCtor.autoFlag){
			btn2Handle(null);
		}
	}
	private void btn0Handle (GameObject b) {
		LoadSceneTools.StartLoad();
	}
	private void btn1Handle (GameObject b) {
    NGUITools.SetActive(gameObject,false);
    NGUITools.SetActive(_FightWeaklResult.gameObject,true);
	}
	private void btn2Handle (GameObject b) {
			NGUITools.SetActive(gameObject,false);
			NGUITools.SetActive(_FightEndView.gameObject,true);
	}
	private void btn3Handle (GameObject b) {
		// When coming from the "StarCraft" page, the formation for the current matchNum gets its
		// players back from playersTemp. openPage is cleared and then set to "Tactics".
		if(HomeCtor.openPage=="StarCraft"){
			HomeCtor.openPage=string.Empty;
			PlayerData.playersFormation[PlayerData.tempData.matchNum].players = PlayerData.playersFormation[PlayerData.tempData.matchNum].playersTemp;
			}
		HomeCtor.openPage = "Tactics";
		LoadSceneTools.StartLoad();
	}
	void OnEnable(){
			if(LoadOnce){
				LoadSceneTools.start();
				LoadOnce = false;
			}
	}
}

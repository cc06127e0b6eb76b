/*
 * Counts down from 30 once per second in friend, league and ladder modules or in auto fights, and
 * hides itself in other cases. At zero it hides itself and the tactical and atlas panels, then
 * starts the auto or normal fight.
 */
using UnityEngine;

public class TimeView : MonoBehaviour {
	private UILabel txt;
	public FightCtor _FightCtor;
	public GameObject _SelectTactical;
	public GameObject _CardAtlas;
	int time = 30;

	void Awake () {
		txt=transform.FindChild("timeTxt").GetComponent<UILabel>();
		if (PlayerData.tempData.module == NetWorkBase.ModuleType.FRIEND || 
			PlayerData.tempData.module == NetWorkBase.ModuleType.LEAGUE ||
			PlayerData.tempData.module == NetWorkBase.ModuleType.LADDER || 
			_FightCtor.autoFlag) {
			InvokeRepeating("timingHandle",1f,1f);
		} else {
			NGUITools.SetActive (gameObject, false);
		}
		txt.text = Tools.getTime (time); 
	}

	void timingHandle(){
		time--;
		txt.text = Tools.getTime (time); 
		if (time == 0) {
			CancelInvoke();
			NGUITools.SetActive (gameObject, false);
			NGUITools.SetActive (_SelectTactical, false);
			NGUITools.SetActive (_CardAtlas, false);
			if (_FightCtor.autoFlag) {
				_FightCtor.startAutoFight (null);
			} else {
				_FightCtor.startFight(null);
			}
		}
	}

	/// <summary>
	/// Disabling stops the repeating tick, so a hidden view stops counting.
	/// </summary>
	void OnDisable() {
		CancelInvoke ();
	}
}

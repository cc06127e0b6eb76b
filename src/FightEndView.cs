/*
 * Fills the post-match statistics panel: logos, score, team names, shoot, pass and through success
 * percentages, shot counts, ball control and a list of goal entries. Awake reads all of this from
 * _FightCtor and PlayerData and wraps the better value of each pair in NGUI's yellow colour
 * markup. backHandle picks the next screen: the Main scene in auto mode, otherwise the win or fail
 * result panel.
 */
using UnityEngine;
public class FightEndView : MonoBehaviour {
		public FightCtor _FightCtor;
		public FightResultView _FightResultView;
		public FightFailResult _FightFailResult;
		public FightWeaklResult _FightWeaklResult;
		public GameObject _GoalModeR;
		public GameObject _GoalModeL;
		public Transform UIGrid;
		void Awake () {
				// GameObject.Find searches the whole scene by name, so these objects must exist
				// and be active when Awake runs.
				GameObject backBtn = GameObject.Find ("back_btn");
				UIEventListener.Get (backBtn).onClick = backHandle;
				UISprite myLogo = GameObject.Find ("myLogo").GetComponent<UISprite> ();
				UISprite rivalLogo = GameObject.Find ("rivalLogo").GetComponent<UISprite> ();
				UILabel socreText = GameObject.Find ("socre").GetComponent<UILabel> ();
				// My logo comes from roleInfo and the rival's from fightResp, converted to text
				// for use as sprite names.
				myLogo.spriteName = string.Empty + PlayerData.roleInfo.teamLogo;
				rivalLogo.spriteName = string.Empty + PlayerData.fightResp.teamLogo;
				socreText.text = _FightCtor.myScore + " - " + _FightCtor.rivalScore;
				UILabel myShootText = GameObject.Find ("myShootText").GetComponent<UILabel> ();
				UILabel myPassText = GameObject.Find ("myPassText").GetComponent<UILabel> ();
				UILabel myThroughText = GameObject.Find ("myThroughText").GetComponent<UILabel> ();
				UILabel myControlText = GameObject.Find ("myControlText").GetComponent<UILabel> ();
				UILabel rivalShootText = GameObject.Find ("rivalShootText").GetComponent<UILabel> ();
				UILabel rivalPassText = GameObject.Find ("rivalPassText").GetComponent<UILabel> ();
				UILabel rivalThroughText = GameObject.Find ("rivalThroughText").GetComponent<UILabel> ();
				UILabel rivalControlText = GameObject.Find ("rivalControlText").GetComponent<UILabel> ();
				
				int myShootNum = _FightCtor.myTeam.shootSucPev ();
				int myPassNum = _FightCtor.myTeam.passSucPev ();
				int myThroughNum = _FightCtor.myTeam.throughSucPev ();
				
				myShootText.text = myShootNum.ToString () + "%";
				myPassText.text = myPassNum.ToString () + "%";
				myThroughText.text = myThroughNum.ToString () + "%";

				
				
				int rivalShootNum = _FightCtor.rivalTeam.shootSucPev ();
				int rivalPassNum = _FightCtor.rivalTeam.passSucPev ();
				int rivalThroughNum = _FightCtor.rivalTeam.throughSucPev ();

				rivalShootText.text = rivalShootNum.ToString () + "%";
				rivalPassText.text = rivalPassNum.ToString () + "%";
				rivalThroughText.text = rivalThroughNum.ToString () + "%";
				
				UILabel myNameText = GameObject.Find ("myNameText").GetComponent<UILabel> ();
				UILabel rivalNameText = GameObject.Find ("rivalNameText").GetComponent<UILabel> ();

				myNameText.text = _FightCtor.myTeam.teamName;
				rivalNameText.text = _FightCtor.rivalTeam.teamName;

				UILabel myShootNumText = GameObject.Find ("myShootNumText").GetComponent<UILabel> ();
				UILabel rivalShootNumText = GameObject.Find ("rivalShootNumText").GetComponent<UILabel> ();
				
				myShootNumText.text = _FightCtor.myTeam.getShootNum ().ToString ();
				rivalShootNumText.text = _FightCtor.rivalTeam.getShootNum ().ToString ();

				


				// "[ffff00]…[-]" is NGUI inline colour markup. The test is strict, so a tie
				// highlights the rival: 40 against 40 marks the rival's label.
				if (myShootNum > rivalShootNum) {
						myShootText.text = "[ffff00]" + myShootText.text + "[-]";
				} else {
						rivalShootText.text = "[ffff00]" + rivalShootText.text + "[-]";
				}
				if (myPassNum > rivalPassNum) {
						myPassText.text = "[ffff00]" + myPassText.text + "[-]";
				} else {
						rivalPassText.text = "[ffff00]" + rivalPassText.text + "[-]";
				}
				if (myThroughNum > rivalThroughNum) {
						myThroughText.text = "[ffff00]" + myThroughText.text + "[-]";
				} else {
						rivalThroughText.text = "[ffff00]" + rivalThroughText.text + "[-]";
				}
				// Parses the labels back to numbers. This works because they were just set to
				// plain integers, before any markup was added.
				if (int.Parse (myShootNumText.text) > int.Parse (rivalShootNumText.text)) {
						myShootNumText.text = "[ffff00]" + myShootNumText.text + "[-]";
				} else {
						rivalShootNumText.text = "[ffff00]" + rivalShootNumText.text + "[-]";
				}
				if (myThroughNum > rivalThroughNum) {
						myThroughText.text = "[ffff00]" + myThroughText.text + "[-]";
				} else {
						rivalThroughText.text = "[ffff00]" + rivalThroughText.text + "[-]";
				}
				// Ball control is the share of fragmentData entries flagged isSelf. fragmentData
				// must be non-empty because its count is the divisor.
				int ballKeepNum = 0;
				int deffenNum = _FightCtor.fragmentData.Count;
				for (int i = 0; i < deffenNum; i++) {
						if (_FightCtor.fragmentData [i].isSelf) {
								ballKeepNum++;
						}
				}
				// Uses integer division. For 7 of 9 fragments, 700/9 gives 77, so the labels show
				// "77%" and "23%".
				int ballPer = Mathf.FloorToInt ((100 * ballKeepNum / deffenNum));
				myControlText.text = ballPer + "%";
				rivalControlText.text = (100 - ballPer) + "%";
				// Exactly 50 highlights the rival.
				if (ballPer > 50) {
						myControlText.text = "[ffff00]" + myControlText.text + "[-]";
				} else {
						rivalControlText.text = "[ffff00]" + rivalControlText.text + "[-]";
				}



				ExtString.clear (UIGrid);
				int rX = 313;
				int lX = 236;
				int picH = 98;
				System.Collections.Generic.List<string> goals = _FightCtor.goals;
				int no = 0;
				// Each goal string splits on "-" into name, side and minute, so a name must not
				// contain "-". For example, "A-my-35" creates a left entry showing "35′".
				foreach (string aGoal in goals) {
						string[] data = ExtString.Split (aGoal, "-");
						string name = data [0];
						string myRival = data [1];
						string time = data [2];
						// Entries are stacked by hand, 25 units apart: y is 98, 73, 48 and so on.
						// Left goals sit at x 236 and all others at x 313.
						picH = 98 - 25 * no;
						GameObject aModeGoal;
						if (myRival == "my") {
								aModeGoal = GameObject.Instantiate (_GoalModeL) as GameObject;
								aModeGoal.transform.parent = UIGrid;
								aModeGoal.transform.localPosition = new Vector3 (lX, picH);
						} else {
								aModeGoal = GameObject.Instantiate (_GoalModeR) as GameObject;
								aModeGoal.transform.parent = UIGrid;
								aModeGoal.transform.localPosition = new Vector3 (rX, picH);
						}

						
						UILabel timeLabel = aModeGoal.transform.FindChild ("time").gameObject.GetComponent<UILabel> ();
						UILabel nameLabel = aModeGoal.transform.FindChild ("name").gameObject.GetComponent<UILabel> ();

						timeLabel.text = time + "′";
						nameLabel.text = name;
						aModeGoal.name = aGoal;
						aModeGoal.transform.localScale = new Vector3 (1, 1, 1);
						no++;
				}	

		}

		/// <summary>
		/// In auto mode the Main scene is loaded. Otherwise this panel hides and the win view opens
		/// if my score is higher or tempData.module is 6; every other case, draws included, opens
		/// the fail view.
		/// </summary>
		private void backHandle (GameObject b) {
				if (_FightCtor.autoFlag) {
						Application.LoadLevel ("Main");
				} else {
						NGUITools.SetActive (gameObject, false);
						if (_FightCtor.myScore > _FightCtor.rivalScore || PlayerData.tempData.module == 6) {
								NGUITools.SetActive (_FightResultView.gameObject, true);
						} else {
								NGUITools.SetActive (_FightFailResult.gameObject, true);
						}
				}
		}

}

/*
 * Fills the friendly-match result screen once, in Awake, from the stored fight response: both
 * logos, the score, the shooting, passing, through-ball and possession rates, and one row per
 * goal. In each pair of rates, the label of the side that wins the comparison is tinted
 * yellow-green. Goal rows are cloned from a left template for the player's goals or from a right
 * template otherwise, and stacked downward under UIGrid. The back button hides this view and shows
 * the result view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FrFightEndView : MonoBehaviour
{
	public FrFightResultView _FrFightResultView;
	public GameObject _GoalModeR, _GoalModeL;
	public Transform UIGrid;

	void Awake()
	{ 
		FightFriendResp response=PlayerData.fightFriendResp;
		GameObject back=GameObject.Find("back_btn");
		UIEventListener.Get(back).onClick=backHandle;

		GameObject analyse=GameObject.Find("analyse_btn");
		UIEventListener.Get(analyse).onClick=analyseHandle;

		UISprite mylogo=GameObject.Find("myLogo").GetComponent<UISprite >();
		UISprite rivallogo=GameObject.Find("rivalLogo").GetComponent<UISprite>();
		UILabel socreLabel=GameObject.Find("socre").GetComponent<UILabel >();
		UILabel myShootText=GameObject.Find("myShootText").GetComponent<UILabel >();
		UILabel myPassText=GameObject.Find("myPassText").GetComponent<UILabel >();
		UILabel myThroughText=GameObject.Find("myThroughText").GetComponent<UILabel >();
		UILabel myControlText=GameObject.Find("myControlText").GetComponent<UILabel >();
		UILabel rivalShootText=GameObject.Find("rivalShootText").GetComponent<UILabel >();
		UILabel rivalPassText=GameObject.Find("rivalPassText").GetComponent<UILabel >();
		UILabel rivalThroughText=GameObject.Find("rivalThroughText").GetComponent<UILabel >();
		UILabel rivalControlText=GameObject.Find("rivalControlText").GetComponent<UILabel >();

		// A sprite name is the logo index plus one, so teamLogo 0 uses sprite "1"; the rival logo
		// is read from fightResp, not from the friend response.
		mylogo.spriteName=""+(PlayerData.roleInfo.teamLogo+1);
		rivallogo.spriteName=""+(PlayerData.fightResp.teamLogo+1);

		socreLabel.text=response.myScore+" - "+response.rivalScore;

		//射门成功率
		string myShoot=response.myShootSucPev;
		string myPass=response.myPassSucPev;
		string myThrough=response.myThroughSucPev;
		myShootText.text=myShoot.ToString()+"%";
		myPassText.text=myPass.ToString()+"%";
		myThroughText.text=myThrough.ToString()+"%";

		string rivalShoot=response.rivalShootSucPev;
		string rivalPass=response.rivalPassSucPev;
		string rivalThrough=response.rivalThroughSucPev;
		rivalShootText.text=rivalShoot.ToString()+"%";
		rivalPassText.text=rivalPass.ToString()+"%";
		rivalThroughText.text=rivalThrough.ToString()+"%";

		// The rates arrive as strings and must parse as integers; on a tie the else branch runs,
		// so the rival label is the one tinted.
		if(int.Parse(myShoot)>int.Parse(rivalShoot))
		{
			// Color takes values from 0 to 1, so these components are divided by 255.
			myShootText.color=new Color(214/255f,251/255f,2/255f);
		}
		else
		{
			rivalShootText.color=new Color(214/255f,251/255f,2/255f);
		}
		if(int.Parse(myPass)>int.Parse(rivalPass))
		{
			myPassText.color=new Color(214/255f,251/255f,2/255f);
		}
		else
		{
			rivalPassText.color=new Color(214/255f,251/255f,2/255f);
		}
		if(int.Parse(myThrough)>int.Parse(rivalThrough))
		{
			myThroughText.color=new Color(214/255f,251/255f,2/255f);
		}
		else
		{
			rivalThroughText.color=new Color(214/255f,251/255f,2/255f);
		}

		//双方控制率
		myControlText.text=response.myControlPev+"%";
		rivalControlText.text=response.rivalControlPev+"%";
		// Possession is compared with 50 only: the player's label is tinted only above 50, and
		// exactly 50 tints the rival's.
		if(int.Parse(response.myControlPev)>50)
		{
			myControlText.color=new Color(214/255f,251/255f,2/255f);
		}
		else
		{
			rivalControlText.color=new Color(214/255f,251/255f,2/255f);
		}

		int rightStartX=313;
		int leftStartX=236;
		int startY=98;

		List<string> goal= response.goals;
		int i=0;
		foreach(string goalStr in goal)
		{
			// Each entry is read as name, team and minute separated by hyphens, so it needs at
			// least three fields.
			string[] goalArray=goalStr.Split('-');
			string name=goalArray[0];
			string team=goalArray[1];
			string time=goalArray[2];
			// Rows step down 25 units from 98, so the third goal, with i = 2, sits at y = 48.
			startY=98-25*i;

			GameObject item;
			// Only the exact team value "my" goes to the left column; any other value is drawn as
			// a rival goal.
			if(team=="my")
			{
				item= UnityEngine.Object.Instantiate(_GoalModeL) as GameObject;
				item.transform.parent=UIGrid;
				item.transform.localPosition=new Vector3(leftStartX,startY,0);
			}
			else
			{
				item= UnityEngine.Object.Instantiate(_GoalModeR) as GameObject;
				item.transform.parent=UIGrid;
				item.transform.localPosition=new Vector3(rightStartX,startY,0);
			}
			UILabel timeLabel=item.transform.FindChild("time").gameObject.GetComponent<UILabel>();
			UILabel nameLabel=item.transform.FindChild("name").gameObject.GetComponent<UILabel>();
			timeLabel.text=time+"′";
			nameLabel.text=name;
			item.name=goalStr;
			// Scale is reset after reparenting so the clone keeps unit size under the grid.
			item.transform.localScale=new Vector3(1,1,1);
			i++;
		}
	}

	private void backHandle(GameObject b)
	{
		NGUITools.SetActive(this.gameObject,false);
		NGUITools.SetActive(_FrFightResultView.gameObject,true);
	}

	private void analyseHandle(GameObject b)
	{
		Debug.Log("弱点分析");
		return;
	}
}

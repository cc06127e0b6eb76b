/*
 * Shows a tabbed activity screen. On each enable it gathers the started activities of four kinds
 * from PlayerData.activityData, sorts them by level, gives each one a button and opens the first,
 * if there is one. A button click maps the button's name back to its entry, highlights that button
 * and sets the title and time. It then hides the previous panel and initializes the panel for that
 * entry's type with the activity matched by id. bHandle relies on the button numbering that
 * OnEnable chooses.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ActivityView : MonoBehaviour
{
	ActivityResp datas;
	/// <summary>
	/// Number of started entries; exactly 7 makes the buttons start at btn0 instead of btn1.
	/// </summary>
	int count;
	/// <summary>
	/// Started activities of all four kinds, sorted by level; bHandle indexes it by button
	/// position.
	/// </summary>
	List<actData> levels = new List<actData> ();
	/// <summary>
	/// Highlighted button, reset to the other sprite when another button is picked.
	/// </summary>
	UISprite curBtn;
	GameObject curAct;

	void Awake ()
	{
		var backBtn = transform.FindChild ("frame/back").gameObject;
		UIEventListener.Get (backBtn).onClick = backHandle;

	}

	void OnEnable ()
	{
		datas = PlayerData.activityData;
		// Rebuilt on every enable, leaving out any activity whose isStart is false.
		levels.Clear ();
		foreach (FirstRechargeActivity o in datas.firstRecharges) {
			if (!o.isStart)
				continue;
			actData data = new actData ();
			data.id = o.id;
			data.level = o.level;
			data.name = o.name;
			data.time = o.time;
			data.type = 1;
			levels.Add (data);
		}
		foreach (CumulativeRechargeActivity o in datas.cumulativeRecharges) {
			if (!o.isStart)
				continue;
			actData data = new actData ();
			data.id = o.id;
			data.level = o.level;
			data.name = o.name;
			data.time = o.time;
			data.type = 2;
			levels.Add (data);
		}
		foreach (ContinuityLoginActivity o in datas.continuityLogins) {
			if (!o.isStart)
				continue;
			actData data = new actData ();
			data.id = o.id;
			data.level = o.level;
			data.name = o.name;
			data.time = o.time;
			data.type = 3;
			levels.Add (data);
		}
		foreach (ExchangeActivity o in datas.exchanges) {
			if (!o.isStart)
				continue;
			actData data = new actData ();
			data.id = o.id;
			data.level = o.level;
			data.name = o.name;
			data.time = o.time;
			data.type = 4;
			levels.Add (data);
		}
		// OrderBy is stable, so entries of equal level stay in kind order: first recharge,
		// cumulative, login, exchange.
		levels = levels.OrderBy (o => o.level).ToList ();
		count = levels.Count;
		Transform btns = transform.FindChild ("frame/btn");
		int c = 0;
		// Seven entries use btn0 to btn6; otherwise btn0 is hidden and entries start at btn1, so
		// three entries fill btn1 to btn3.
		if (count == 7) {
			btns.FindChild ("btn0").gameObject.SetActive (true);
		} else {
			btns.FindChild ("btn0").gameObject.SetActive (false);
			c = 1;
		}
		foreach (actData data in levels) {
			GameObject btn = btns.FindChild ("btn" + c).gameObject;
			btn.SetActive (true);
			UILabel label = btns.FindChild ("btn" + c + "/Label").gameObject.GetComponent<UILabel> ();
			label.text = data.name;
			UIEventListener.Get (btn).onClick = bHandle;
			c++;
		}
		// Hides buttons past the last used one: three entries hide btn4 to btn6, while seven hide
		// none.
		for (int i = count + 1; i < 7; i++) {
			btns.FindChild ("btn" + i).gameObject.SetActive (false);
		}

		// Opens the first activity; with no started activity nothing is opened.
		if (count == 7)
		{
			bHandle (btns.FindChild ("btn0").gameObject);
		}
		else if (count > 0)
		{
			bHandle (btns.FindChild ("btn1").gameObject);
		}

	}

	void bHandle (GameObject b)
	{
		// Takes the digits after "btn" and undoes OnEnable's offset; with five entries, btn2 gives
		// idx 1.
		int idx = int.Parse (b.name.Substring (3));
		if (count != 7)
			idx -= 1;
		actData data = levels [idx];
		if (curBtn != null) {
			curBtn.spriteName = "phb25";
		}
		curBtn = b.GetComponent<UISprite> ();
		curBtn.spriteName = "phb24";

		UISprite titlePic = transform.FindChild ("frame/titlePic").GetComponent<UISprite> ();
		UILabel timeLabel = transform.FindChild ("frame/time").GetComponent<UILabel> ();
		titlePic.spriteName = data.name;
		UISpriteData s = titlePic.atlas.GetSprite (data.name);
		titlePic.width = s.width;
		titlePic.height = s.height;
		titlePic.transform.localPosition = new Vector3 (titlePic.transform.localPosition.x, 298, titlePic.transform.localPosition.z);
		timeLabel.text = data.time;
		if (curAct != null) {
			curAct.SetActive (false);
		}

		switch (data.type) {
		case 1:
				curAct = transform.FindChild ("FirstRecharge").gameObject;
				curAct.SetActive (true);
				// The entry keeps only id and type, so the full activity is looked up again by id
				// in its source list.
				FirstRechargeActivity firstRecharge = datas.firstRecharges.Where (n => n.id == data.id).First ();
				curAct.GetComponent<FirstRechargeView> ().init (firstRecharge);
				break;
		case 2:
				curAct = transform.FindChild ("CumulativeRecharge").gameObject;
				curAct.SetActive (true);
				CumulativeRechargeActivity cumulativeRecharge = datas.cumulativeRecharges.Where (n => n.id == data.id).First ();
			curAct.GetComponent<CumulativeRechargeView> ().init (cumulativeRecharge);
				break;
		case 3:
                curAct = transform.FindChild("ContinuityLogin").gameObject;
				// Continuity login panels put the title at y 289 instead of the 298 set above.
				titlePic.transform.localPosition = new Vector3 (titlePic.transform.localPosition.x, 289, titlePic.transform.localPosition.z);
				curAct.SetActive (true);
				ContinuityLoginActivity c = datas.continuityLogins.Where (n => n.id == data.id).First ();
				curAct.GetComponent<ContinuityLoginView> ().init (c);
				break;
		case 4:
				curAct = transform.FindChild ("Exchange").gameObject;
				curAct.SetActive (true);
				ExchangeActivity exchange = datas.exchanges.Where (n => n.id == data.id).First ();
			curAct.GetComponent<ActivityExchangeView> ().init (exchange);
				break;
		}

	}

	void backHandle (GameObject b)
	{
		Tools.UISwitch (gameObject, "MainHall", "Main");
	}

}

/// <summary>
/// One started activity reduced to what the buttons need; type is 1 first recharge, 2 cumulative
/// recharge, 3 continuity login, 4 exchange, as set in OnEnable and switched on in bHandle.
/// </summary>
public class actData
{
	public int id;
	public int level;
	public string name;
	public string time;
	public int type;
}

/*
 * Builds a vertical list of formation rows by cloning the C1 template under Line, keyed by display
 * name. It marks one row at a time by tweening the alpha of that row's sActive child. AddLine
 * grows the background with each row. ShowActive fades every row's marker down before raising the
 * chosen one. Clear destroys all rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 阵线
/// </summary>
class Lineup : MonoBehaviour
{
	public GameObject go;	
	public Dictionary<string,GameObject>  dicCard;
	GameObject _cRoot;	
	UISprite _BG;
	Transform _Line;
	public int curId;
	
	public Lineup(GameObject go)
	{ 
		this.go = go;
		dicCard = new Dictionary<string, GameObject>();
		_cRoot = go.transform.Find("C1").gameObject;
		_BG = go.transform.Find("BG").GetComponent<UISprite>();
		_Line = go.transform.Find("Line");
	}
	
	
	public void AddLine(string name, string lv, Formation formation, Action<Formation> act)
	{
		GameObject card = UnityEngine.Object.Instantiate(_cRoot) as GameObject;
		NGUITools.SetActive(card,true);
		card.transform.parent = _Line;
		// Rows stack 45 units apart from y = -196, so the third row (Count 2 before adding) sits
		// at -106.
		card.transform.localPosition = new Vector3(-393f,-196f + (45 * dicCard.Count) ,0f);
		card.transform.localScale = Vector3.one;
		
		// Names are dictionary keys, so each name passed in must be unique or Add throws.
		dicCard.Add(name,card);
		// Count is read after Add, so the first row is named C1.
		card.name = "C" + dicCard.Count;
		card.transform.Find("Lname").GetComponent<UILabel>().text = name;
		card.transform.Find("Lv").GetComponent<UILabel>().text = "Lv" + lv;
		
		GameObject sActive = card.transform.Find("sActive").gameObject;
		UIEventListener.Get(sActive).onClick = (GameObject g) => 
		{

			ShowActive(name);


			// The callback runs only when the clicked formation differs from curId, and curId is
			// not updated here.
			if (this.curId != formation.tid && act != null)
			{
				act(formation);
			}
		};
		
		// With three rows the background height is 5 + 135 = 140.
		_BG.height = 5 + (45 * dicCard.Count);
	}
	
	
	void CloseAllActive()
	{
		foreach(GameObject go in dicCard.Values)
		{
			// The marker goes to alpha 0.005 rather than 0, with zero duration.
			TweenAlpha.Begin(go.transform.Find("sActive").gameObject, 0.00f , 0.005f);
		}
	}
	
	public void ShowActive(string name)
	{
		CloseAllActive();
		
		TweenAlpha.Begin(dicCard[name].transform.Find("sActive").gameObject, 0.05f , 1f);
	}
	
	public void Clear()
	{
		foreach(GameObject go in dicCard.Values)
		{
			UnityEngine.Object.Destroy(go);
		}
		dicCard.Clear();
	}
}

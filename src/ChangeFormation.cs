/*
 * Builds a formation picker from the player's saved formations and lets the player choose one
 * before leaving the screen. Awake clones one button per formation from the template, places them
 * two per column and highlights the one already in use. curPos is the selected index shared by
 * both click handlers: fmHandle moves the highlight to the clicked button, and backHandle either
 * sends a change request for the chosen formation or goes straight back.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeFormation : MonoBehaviour {
	private UILabel infoTxt;

	public GameObject _fmMode;
	public Transform UIGrid;
	void Awake()
	{
		GameObject back = GameObject.Find("back");
		UIEventListener.Get(back).onClick = backHandle;

		infoTxt = GameObject.Find("infoTxt").GetComponent<UILabel>();

		List<Formation> lsfm = PlayerData.roleInfo.formations;
		int x = -21;
		int y = 60;
		for(int i = 0;i<lsfm.Count;i++)
		{
			GameObject fm = Instantiate(_fmMode) as GameObject;

			UITexture fmTx = fm.GetComponent<UITexture>() ;

			fmTx.mainTexture = (Texture2D)Resources.Load("Image/Formation/fm" + lsfm[i].tid, typeof(Texture2D));
			fm.name = "fm_btn"+i;			
			fm.transform.parent = UIGrid;
			// i/2 is already integer division. For example, i = 3 gives x = -21 + 1*310 = 289 and
			// y = 60 - 1*280 = -220, so even indices sit in the top row and odd ones below.
			x = -21 + Mathf.FloorToInt(i/2)*310;
			y = 60 - i%2*280;
			fm.transform.localPosition = new Vector3(x,y,0);
			fm.transform.localScale = new Vector3(1,1,1);
			UIEventListener.Get(fm).onClick = fmHandle;

			if(lsfm[i].use) 
			{
				// curPos is set only here, for the formation flagged as in use.
				curPos = i;
				infoTxt.text = PlayerData.dataConfig.Formation[lsfm[i].tid.ToString()].info;
				fm.transform.FindChild("bgE").gameObject.SetActive(true);
			}
		}
	}
	private void backHandle(GameObject go)
	{
		// A request is sent only when the selected formation is not the one in use, and the screen
		// switches only after the server responds.
		if(!PlayerData.roleInfo.formations[curPos].use)
		{
			ChangeFormationReq req = new ChangeFormationReq( );
			req.name = "changeFormation";
			req.fid = PlayerData.roleInfo.formations[curPos].tid;

			NetWorkBase.NetWorkFunc.Req(new List<object>(){req} , (Response data) =>
			{
		           	Tools.UISwitch(this.gameObject , "TeamManage" , "Main");
			} , false , true);
		}
		else
		{
			Tools.UISwitch(this.gameObject , "TeamManage" , "Main");
		}
	}
	private int curPos;
	private void fmHandle(GameObject go)
	{
		// "fm_btn" is six characters, so "fm_btn3" yields 3; this depends on the names given in
		// Awake.
		int pos = int.Parse(go.name.Substring(6));
		GameObject.Find("fm_btn"+curPos).transform.FindChild("bgE").gameObject.SetActive(false);
		curPos = pos;
		GameObject.Find("fm_btn"+curPos).transform.FindChild("bgE").gameObject.SetActive(true);
	}
}

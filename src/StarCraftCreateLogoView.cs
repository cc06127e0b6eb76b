/*
 * Runs the star creation screen. The player picks a formation from a lineup list, cycles a border
 * style from 1 to 10 with the arrows and enters a name. The next button writes these values into
 * the parent view's _CreateStarCraftReq and calls CreateTeamHandle. The lineup panel toggles from
 * its button. Picking a formation toggles the panel again and updates the current formation label.
 */
using UnityEngine;

public class StarCraftCreateLogoView : MonoBehaviour
{
	
	public StarCraftView _StarCraftView;
	ChangePlayerView.Lineup _Lineup;
	public GameObject _LineupGo;
	
	
	public UISprite Shading;
	public UIInput NickName;
	
	public int ShadingId = 1;
	
	void Awake()
	{
		GameObject back = GameObject.Find("back");
		UIEventListener.Get(back).onClick = backHandle;
		
		UISprite logo = transform.FindChild("dynamic").FindChild("logo").GetComponent<UISprite>();
		logo.spriteName = PlayerData.roleInfo.teamLogo.ToString();
		
		GameObject arrowL = transform.FindChild("dynamic").FindChild("arrowL").gameObject;
		GameObject arrowR = transform.FindChild("dynamic").FindChild("arrowR").gameObject;
		UIEventListener.Get(arrowL).onClick = arrowLHandle;
		UIEventListener.Get(arrowR).onClick = arrowRHandle;
		
		GameObject nextBtn = transform.FindChild("dynamic").FindChild("nextBtn").gameObject;
		UIEventListener.Get(nextBtn).onClick = nextBtnHandle;
		
		_Lineup = new ChangePlayerView.Lineup(_LineupGo);
		
		GameObject Lineup = transform.Find("dynamic/Lineup").gameObject;
		UIEventListener.Get(Lineup).onClick = delegate(GameObject go) { NGUITools.SetActive(_LineupGo,!_LineupGo.activeSelf); };
		// Toggled once during Awake, which flips whatever visibility the panel started with.
		NGUITools.SetActive(_LineupGo,!_LineupGo.activeSelf);
		
		foreach(var formation in PlayerData.roleInfo.formations)
		{
			// Formation configs are keyed by tid as a string, and a missing key throws.
			FormationConf fcf = PlayerData.dataConfig.Formation[formation.tid + string.Empty];
			_Lineup.AddLine(fcf.name, formation.level + string.Empty, formation, (f)=>{ changeFormation(f); },false);
		}
		
		Formation f2 = PlayerData.getUseFormation();
		FormationConf fcf2 = PlayerData.dataConfig.Formation[f2.tid + string.Empty];
		// Marks the row of the formation currently in use, matched by its config name.
		_Lineup.ShowActive(fcf2.name);
		
		transform.Find("dynamic/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + fcf2.name;
	}
	void changeFormation(Formation f)
	{
		// Flips the panel, so a pick made while it is open closes it.
		NGUITools.SetActive(_LineupGo,!_LineupGo.activeSelf);
		_StarCraftView._CreateStarCraftReq.fid = f.tid;
		FormationConf fcf = PlayerData.dataConfig.Formation[f.tid + string.Empty];
		transform.Find("dynamic/Lineup/Label").GetComponent<UILabel>().text = "当前阵型 " + fcf.name;
		
	}
	private void nextBtnHandle(GameObject b)
	{
		if(NickName.value == string.Empty){Toast.Show("请输入星球名字！"); return;}
		// A fid of 0 means no formation was picked, so the formation in use is sent instead.
		if(_StarCraftView._CreateStarCraftReq.fid == 0)
		{
			_StarCraftView._CreateStarCraftReq.fid = PlayerData.getUseFormation().tid;
		}
		_StarCraftView._CreateStarCraftReq.starLogo = ShadingId;
		_StarCraftView._CreateStarCraftReq.starName = NickName.value;
		_StarCraftView.CreateTeamHandle();
	}
	
	private void arrowLHandle(GameObject b)
	{
		// ShadingId stays within 1 to 10, and the border sprite name ends in that number.
		if(ShadingId > 1)
		{
			ShadingId -= 1;
			Shading.spriteName = "联盟名称边框" + ShadingId;
		}
	}
	private void arrowRHandle(GameObject b)
	{
		if(ShadingId < 10)
		{
			ShadingId += 1;
			Shading.spriteName = "联盟名称边框" + ShadingId;
		}
		
	}
	
	private void backHandle(GameObject b)
	{
		// Passes true to the parent's backHandle.
		_StarCraftView.backHandle(true);
	}
	
}

/*
 * Shows the formation picker: a grid with one card for each configured formation on the right, and
 * position cards on the left that are relabeled and moved to fit the chosen formation. Awake
 * collects the left cards and builds the grid once, and every enable re-reads the formation in use
 * and selects it. Clicking a grid card calls setData and SelectEffect through the static instance,
 * so thisSelf must be set before any click. Both nested types keep static lists, which Awake and
 * Init clear and then refill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class FormationView : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the grid cards' click handlers reach the view through it.
	/// </summary>
	public static FormationView thisSelf;
	UISprite lc1;
	UILabel fLabel,openLabel;
	List<Players> rightCard;
	GameObject _rightGo;
	public GameObject _players;
	public List<UISprite> _CardLeft;
	GameObject SelectBG;
	UIPanel _PanelCard;
	private void Awake()
	{
		thisSelf=this;
		GameObject back=transform.Find("Buttons/back").gameObject;
		_players=transform.Find("players").gameObject;
		SelectBG=transform.Find("PanelCard/SelectBG").gameObject;
		_PanelCard=transform.Find("PanelCard").GetComponent<UIPanel>();
		
		fLabel=transform.Find("Labels/Info").GetComponent<UILabel>();
		openLabel=transform.Find("Labels/openInfo").GetComponent<UILabel>();
		lc1=transform.Find("PanelCard/LC1").GetComponent<UISprite>();
		_rightGo=transform.Find("PanelCard/Right").gameObject;
		
		UIEventListener.Get(back).onClick=(GameObject go)=>{
			Tools.UISwitchBack(gameObject);
		};
		
		Transform _CardLeftGo=transform.Find("CardLeft").transform;

		// Cleared before refilling so that reopening does not append to the static list; each
		// constructor adds itself, so list order follows child order under CardLeft, and that
		// order decides which position each card gets in CardLeftBase.Init.
		CardLeftBase.Clear();
		foreach(Transform subGO in _CardLeftGo)
		{
			new CardLeftBase(subGO);
		}
		CardLeftBase.Show();
		Init();
	}

	private void Init()
	{
		Dictionary<string,FormationConf> dicCard=PlayerData.dataConfig.Formation;

		CardBase.Clear();
		foreach (FormationConf point in dicCard.Values)
		{
			// lc1 serves as a hidden template; each clone is activated, reparented under Right and
			// reset to zero position and unit scale before the loop below places it.
			GameObject go= GameObject.Instantiate(lc1.gameObject) as GameObject;
			NGUITools.SetActive (go,true);
			go.transform.parent=_rightGo.transform;
			go.transform.localPosition=Vector3.zero;
			go.transform.localScale=Vector3.one;
			go.GetComponent<UISprite>().spriteName=point.name;
			go.transform.Find("lName").GetComponent<UILabel>().text=point.name;
			new CardBase(go,point);
		}
		for (int i=0; i<CardBase.arrCB.Count; i++) 
		{
			// Lays the cards out three per row from the template's position, 164 units across and
			// 194 down; for example i = 4 gives column 1, row 1, an offset of (164, -194, 0).
			CardBase.arrCB[i].go.transform.localPosition = lc1.transform.localPosition + new Vector3 (164 * (i % 3), -194 * (i /3), 0);
		}
	}

	void OnEnable (){
		UpdatePage ();
	}

	public void UpdatePage(){
		string formationId=PlayerData.getUseFormation().tid+"";
		setData(PlayerData.dataConfig.Formation[formationId]);
		// ToDictionary needs the grid cards' tids to be unique, and the formation in use must be
		// one of them for the lookup to succeed.
		Dictionary<string,CardBase> dic=CardBase.arrCB.ToDictionary(d=>d._fc.tid);
		SelectEffect(dic[formationId].go.transform.position);
	}

	public void SelectEffect(Vector3 v3){
		SelectBG.transform.position=v3;
	}
	
	public void setData(FormationConf fc){
		// The layout child is looked up by the formation name with hyphens removed, so a name of
		// 4-4-2 looks for a child named 442.
		Transform playersCell=_players.transform.FindChild(fc.name.Replace("-",""));
		Dictionary<string,CardLeftBase> dic=CardLeftBase.Init(fc);
		// Each layout child whose name equals a position string moves the left card holding that
		// position to the child's world position; children with other names are skipped.
		foreach(Transform subGO in playersCell)
		{
			if(dic.ContainsKey(subGO.name)){
				 dic[subGO.name].go.transform.position=subGO.position;
			}
		}
		fLabel.text=fc.info;
		openLabel.text="球队达到[ffc600]"+fc.openLevel+"级[-]开启";
	}

	private class CardBase
	{
		public GameObject go;
		public FormationConf _fc;
		public static List<CardBase> arrCB=new List<CardBase>();
		public CardBase(GameObject go ,FormationConf fc)
		{
			this.go=go;
			_fc=fc;
			arrCB.Add(this);
			UIEventListener.Get(go).onClick=(GameObject d)=>{
				FormationView fv=FormationView.thisSelf;
				fv.setData(_fc);
				fv.SelectEffect(go.transform.position);
			};
		}
		
		public static void Clear(){
			arrCB.Clear();
		}
	}
	
	private class CardLeftBase
	{
		public UISprite go;
		public UILabel label;
		public CardLeftBase(Transform go)
		{
			this.go=go.GetComponent<UISprite>();
			label=go.Find("lName").GetComponent<UILabel>();
			arrCB.Add(this);
		}
		public static List<CardLeftBase> arrCB=new List<CardLeftBase>();
		string clbName;
		private void InitData(string clbName){
			this.clbName=clbName;
			label.text=clbName;
			go.spriteName=getIcon(clbName);
		}
		
		//分配位置与图片
		private string getIcon(string pos){
			// The tests run in order and the first match wins, so a position containing FW or ST
			// gets the first sprite even if it also holds a midfield or defender code; a name that
			// matches nothing gets the last sprite.
			string spName=string.Empty;
			if(pos.IndexOf("FW")!=-1||pos.IndexOf("ST")!=-1)
			{
				spName="kptj2";
			}
			else if(pos.IndexOf("SMF")!=-1||pos.IndexOf("AMF")!=-1||pos.IndexOf("DMF")!=-1)
			{
				spName="kptj3";
			}
			else if(pos.IndexOf("CB")!=-1||pos.IndexOf("SB")!=-1)
			{
				spName="kptj4";
			}
			else
			{
				spName="kptj5";
			}
			return spName;
		}
		
		public static void Clear(){
			arrCB.Clear();
		}
		
		public static void Show(bool v = true){
			foreach (CardLeftBase c in arrCB) {
				NGUITools.SetActive (c.go.gameObject, v);
			}
		}

		public static Dictionary<string,CardLeftBase> Init(FormationConf fc)
		{
			// The four lines are joined with semicolons and split into one position string per
			// left card; the i-th string goes to the i-th card, so there must be no more strings
			// than cards, and each string must be unique because it is a dictionary key.
			string[] clbArray=ExtString.Split(fc.top+";"+fc.mid+";"+fc.after+";"+fc.keeper,";");
			Dictionary<string,CardLeftBase> dic=new Dictionary<string, CardLeftBase> ();
			for (int i = 0; i < clbArray.Length; i++) {
				CardLeftBase clb=arrCB[i];
				clb.InitData(clbArray[i]);
				dic.Add(clbArray[i],clb);
			}
			return dic;
		}
	}
}

/*
 * Shows roster players who are not in team "11" as rows that accept drops, and applies player
 * swaps with the on-pitch formation drawn by FightFormationCom. A drop of a team slot onto a row
 * goes to playerHandle, and the public playerSelfHandle covers swaps between two team slots. FC
 * gets a back reference to this screen in Awake. Both handlers end in req, which sends
 * changePlayer and, on response, edits playersId of the in-use formation, recalculates fight
 * points and refreshes through OnEnable. autoFmHandle asks the server to arrange the team, then
 * rewrites the rows in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangePlayer : MonoBehaviour {
	public GameObject _PlayerMode;
	public Transform UIGrid;
	public FightFormationCom FC;
	private UIScrollView ScrollView;
	private UseTeam team;
	void Awake()
	{
		FC._ChangePlayer = this;
		GameObject swFm = GameObject.Find("swFm");
		GameObject playerInfo = GameObject.Find("playerInfo");
		GameObject autoFm = GameObject.Find("autoFm");	
		ScrollView = GameObject.Find("Scroll View").GetComponent<UIScrollView>();

		UIEventListener.Get(swFm).onClick 		= swFmHandle;
		UIEventListener.Get(playerInfo).onClick = playerInfoHandle;
		UIEventListener.Get(autoFm).onClick 	= autoFmHandle;

		GameObject back = GameObject.Find("back");
		UIEventListener.Get(back).onClick = backHandle;

		team =  PlayerData.playersFormation["11"];
		int x = 16;
		int y = 0;
		List<Players> lsPs = PlayerData.roleInfo.players;  
	    // _Pos counts only the rows actually shown, so skipped team members leave no gaps.
	    var _Pos = 0;
	    foreach (var p in lsPs)
		{
			if (team.players.Where(v=> v.Value.id == p.id).Any())
			{
				continue;
			}
			// For example, the third shown row has _Pos = 2, so y = -20 - 260 = -280.
			y = -20 - 130* _Pos;
			GameObject player = Instantiate(_PlayerMode) as GameObject;
			UIEventListener.Get(player).onDrop = playerHandle;
		    setPlayerShow(p,player);          
			player.transform.parent = UIGrid;
			player.transform.localPosition = new Vector3(x,y,0);
			player.transform.localScale = new Vector3(1,1,1);
		    _Pos++;
		}
	}
	/// <summary>
	/// Fills a row's labels and position badges and renames the row to the player's id, which
	/// playerHandle later reads as go.name.
	/// </summary>
	private void setPlayerShow(Players p, GameObject player)
	{
		UILabel _level     = player.transform.FindChild("levelTxt").gameObject.GetComponent<UILabel>();
	    UILabel _name      = player.transform.FindChild("nameTxt").gameObject.GetComponent<UILabel>();
	    UILabel _fightPoint= player.transform.FindChild("fpTxt").gameObject.GetComponent<UILabel>();
	    UISprite _state    = player.transform.FindChild("state").gameObject.GetComponent<UISprite>();
		GameObject _gp1    = player.transform.FindChild("pos1").gameObject;
		GameObject _gp2    = player.transform.FindChild("pos2").gameObject;
		UISprite _pos1     = _gp1.GetComponent<UISprite>();
		UISprite _pos2     = _gp2.GetComponent<UISprite>();
		UILabel _postxt1   = _gp1.transform.FindChild("txt").gameObject.GetComponent<UILabel>();
		UILabel _postxt2   = _gp2.transform.FindChild("txt").gameObject.GetComponent<UILabel>();

		_level.text	    = "LV."+p.level;
		_name.text	    = p.name;
		_fightPoint.text= "战斗力 "+ p.ability;
		//战士精神状态
		_state.spriteName = "zt" + p.state;
		string[] pos = p.position.Split(";");
		// Only the first two positions are shown, and the second badge is hidden when the player
		// has one.
		if(pos.Length == 1)
		{
			NGUITools.SetActive(_gp2,false);
		}
		else
		{
			NGUITools.SetActive(_gp2,true);
		}
		for( int i = 0 ;i<pos.Length ; i++ )
		{
			string Neckname = string.Empty;
			// Forwards get e10, midfielders e9, and defenders and the goalkeeper e8; an unlisted
			// code leaves the sprite name empty. For example, "ST;AMF" shows e10 with ST and e9
			// with AMF.
			switch( pos[i])
			{
			case "FW":
			case "ST":
				Neckname = "e10";
				break;
			case "AMF":
			case "SMF":
			case "DMF":
				Neckname = "e9";
				break;
			case "SB":
			case "CB":
			case "GK":
				Neckname = "e8";
				break;
			}

			if( i == 0 )
			{
				_pos1.spriteName = Neckname;
				_postxt1.text  = pos[ i ];
			}
			
			if( i == 1 )
			{
				_pos2.spriteName = Neckname;
				_postxt2.text  = pos[ i ];
			}
		}
	    player.name  = p.id;		
	}
	void OnEnabel()
	{
		ScrollView.ResetPosition();
	}
	/// <summary>
	/// go is the row that received the drop, and go2 is the dragged object.
	/// </summary>
	private void playerHandle(GameObject go,GameObject go2)
	{
		// Rows are renamed to player ids, so only a dragged clone whose name minus "(Clone)" is a
		// key in team.players passes this check.
		if(go2.name.IndexOf("(Clone)") != -1)  
		{
			string rp_pId = team.players[go2.name.Replace("(Clone)",string.Empty)].id;
			string pId = go.name;
		
			Debug.Log(rp_pId+"替换"+pId);
			if(rp_pId != pId)
			{
				req(rp_pId , pId , false , go);
			}
		}
	}
	public void playerSelfHandle(GameObject go,GameObject go2)
	{
		if(go2.name.IndexOf("(Clone)") != -1)
		{
			string rp_pId = team.players[go2.name.Replace("(Clone)",string.Empty)].id;
			string pId = team.players[go.name.Replace("(Clone)",string.Empty)].id;
		
			Debug.Log(rp_pId+"替换"+pId);
			if(rp_pId != pId)
			{
				req(rp_pId , pId , true );
			}
		}
	}
	/// <summary>
	/// tid is the player leaving the slot, and cid is the player coming in. Both must already be in
	/// playersId for a swap, and tid must be there for a replacement.
	/// </summary>
	private void req(string tid ,  string cid ,bool isSelf,GameObject go = null)
	{
		ChangePlayerReq req = new ChangePlayerReq( );
		req.name = "changePlayer";
		req.tid = tid;
		req.cid = cid;

		NetWorkBase.NetWorkFunc.Req(new List<object>(){req} , (Response data) =>
		{
			Formation fm = PlayerData.getUseFormation();
			if(isSelf)
			{
				int substitute = fm.playersId.IndexOf(tid);
				int substitute1 = fm.playersId.IndexOf(cid);

				// This swap exchanges the two slots. For example, [a,b,c] with tid=a and cid=c
				// becomes [c,b,a].
				string sb = fm.playersId[substitute];
				fm.playersId[substitute] = fm.playersId[substitute1];
				fm.playersId[substitute1] = sb;
				PlayerData.calculateFightPoint();
				OnEnable( );
			}
			else
			{
				int substitute = fm.playersId.IndexOf(tid);
				// For example, [a,b] with tid=a and cid=x becomes [x,b], and the dropped-on row,
				// which showed x, is redrawn to show a.
				fm.playersId[substitute] = cid;
				PlayerData.calculateFightPoint();

				Players p = PlayerData.roleInfo.players.Where(n=> n.id == tid).First( );
				setPlayerShow(p,go);
				OnEnable( );
			}
						
		} , false , true);
	}
	private void swFmHandle(GameObject go)
	{

	}
	private void playerInfoHandle(GameObject go)
	{

	}
	private void autoFmHandle(GameObject go)
	{
		AutoFormationReq req = new AutoFormationReq( );
		req.name = "autoFormation";
		
		NetWorkBase.NetWorkFunc.Req(new List<object>(){req} , (Response data) =>
		{
			OnEnable( );
			updatePlayerList();
		} , false , true);
	}
	/// <summary>
	/// Rewrites the existing grid children in child order instead of cloning new rows. There must
	/// be at least as many children as non-team players.
	/// </summary>
	private void updatePlayerList()
	{
		List<GameObject> lsPlayer = new List<GameObject>();
		foreach(Transform t in UIGrid.transform )
		{
			Debug.Log(t.gameObject.name);
			lsPlayer.Add(t.gameObject);
		}
		List<Players> lsPs = PlayerData.roleInfo.players;
		var _Pos = 0;
		foreach(Players p in lsPs)
		{
			if (team.players.Where(v=> v.Value.id == p.id).Any())
			{
				continue;
			}
			GameObject player = lsPlayer[_Pos];
			setPlayerShow(p,player);          
			_Pos++;
		}
	}
	private void backHandle(GameObject go)
	{
		Tools.UISwitch(this.gameObject , "TeamManage" , "Main");
	}
	void OnEnable()
	{
		// team is read again here because req and autoFmHandle call this method directly after a
		// server change.
		team =  PlayerData.playersFormation["11"];
		UILabel _curFormationTxt = GameObject.Find("curFormationTxt").GetComponent<UILabel>();
		UILabel _fightPointTxt	 = GameObject.Find("fightPointTxt").GetComponent<UILabel>();
		UILabel _levelTxt		 = GameObject.Find("levelTxt").GetComponent<UILabel>();
		Formation fm 			 = PlayerData.getUseFormation();
		FormationConf fmConf 	 = PlayerData.dataConfig.Formation[fm.tid.ToString()];
		_curFormationTxt.text 	 = "当前阵型 "+ fmConf.name;
		_fightPointTxt.text 	 = "战斗力 " +team.fightPoint;
		_levelTxt.text 			 = "LV."+fm.level;

		// This pushes the formation name and the current slots to the pitch view, so each refresh
		// also redraws the pitch.
		FC.setData(fmConf.name,team.players);
	}
}

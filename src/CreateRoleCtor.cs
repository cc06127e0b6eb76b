/*
 * Runs a two-step character creation form: next copies the player view's choices into a fresh
 * CreateRoleReq and switches to the team view, and prev switches back. req completes the request
 * from the team view and sends it in one batch with a guide-step update. It then loads the Main
 * scene, so req relies on next having run first to create createRoleReq.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateRoleCtor : MonoBehaviour
{

	public GameObject _Main;

	public CreatePlayerView _CreatePlayerView;
	public CreateTeamView _CreateTeamView;


	public CreateRoleReq createRoleReq;

	void Awake ()
	{
		NGUITools.SetActive (_CreatePlayerView.gameObject, true);
		NGUITools.SetActive (_CreateTeamView.gameObject, false);
	}

	public void next (GameObject button)
	{
		createRoleReq = new CreateRoleReq ();

		createRoleReq.head = _CreatePlayerView.head;
		createRoleReq.hair = _CreatePlayerView.hair;
		createRoleReq.color = _CreatePlayerView.color;
		createRoleReq.skin = _CreatePlayerView.skin;
		// Keeps only the text before the first '(' of the chosen position label.
		createRoleReq.position = _CreatePlayerView.position.Split ("(") [0];
		NGUITools.SetActive (_CreatePlayerView.gameObject, false);
		NGUITools.SetActive (_CreateTeamView.gameObject, true);
	}

	public void prev (GameObject button)
	{
		NGUITools.SetActive (_CreatePlayerView.gameObject, true);
		NGUITools.SetActive (_CreateTeamView.gameObject, false);
	}

	public void req (GameObject button)
	{
		createRoleReq.shirtLogo = _CreateTeamView.sportsGarment;
		// An empty name field falls back to the view's default team name, and the same name is
		// used as the player name.
		if (_CreateTeamView.name.value != string.Empty) {
			createRoleReq.teamName = _CreateTeamView.name.value;
		} else {
			createRoleReq.teamName = _CreateTeamView.teamName;
		}
		createRoleReq.playerName = createRoleReq.teamName;
		// The selected logo entry is stored as text and must parse as an integer, or this throws.
		createRoleReq.teamLogo = int.Parse (_CreateTeamView.logos [_CreateTeamView.logoId]);
		createRoleReq.name = "createRole";

		var setGuideReq = new SetGuideReq ();
		setGuideReq.name = "setGuide";
		setGuideReq.step = 2;
		// Both requests go out together; the callback records guide step 2 locally before leaving
		// the scene.
		List<object> arrReq = new List<object> () { createRoleReq, setGuideReq };
		NetWorkBase.NetWorkFunc.Req (arrReq,
		                             (data) => {
			PlayerData.getGuideResp.step = 2 ;
			Application.LoadLevel ("Main");
			GameAnalytics.ProfileSignIn (PlayerData.roleInfo.name);
			Umeng.GA.SetUserLevel (1);
		},false, true);
	}
}

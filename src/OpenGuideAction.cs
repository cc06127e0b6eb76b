/*
 * Shows one of eight one-time feature guides, chosen by name. The first switch returns early when
 * the player's guide flags mark that guide as done. Names it does not list fall through both
 * switches and do nothing. The second switch opens a guide dialog whose callback picks a branch
 * through sm.Next(). The first branch hides the dialog, adds the guide page and sends a setGuide
 * request with only that guide's flag set. The else branch destroys the page and closes the
 * dialog. GuideStar instead swaps through three pages and sends its request on the second. The
 * static step5_GO carries the current page between callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenGuideAction : BaseBeginnersGuide
{
	/// <summary>
	/// This holds the page that the most recent AddPage created. It is static so that a later run
	/// of the dialog callback can destroy that page.
	/// </summary>
	private static GameObject step5_GO;

	public static void Show(string s)
	{
		// The flags come from the guide response kept in PlayerData, so a guide already finished
		// never gets a dialog again.
		switch(s)
		{
		case "GuideTacticsAtt":
			if(PlayerData.getGuideResp.guideTacticsAtt ==true)
			{
				return;
			}
			break;
		case "GuideTacticsDef":
			if(PlayerData.getGuideResp.guideTacticsDef ==true)
			{
				return;
			}
			break;
		case "GuideTacticsFm":
			if(PlayerData.getGuideResp.guideTacticsFm ==true)
			{
				return;
			}
			break;
		case "GuideUpgradePlayer":
			if(PlayerData.getGuideResp.guideUpgradePlayer ==true)
			{
				return;
			}
			break;
		case "GuideCompose":
			if(PlayerData.getGuideResp.guideCompose ==true)
			{
				return;
			}
			break;
		case "GuideStar":
			if(PlayerData.getGuideResp.guideStar ==true)
			{
				return;
			}
			break;
		case "GuideLuckStar":
			if(PlayerData.getGuideResp.guideLuckStar ==true)
			{
				return;
			}
			break;
		case "GuideEliteDifficulty":
			if(PlayerData.getGuideResp.guideEliteDifficulty ==true)
			{
				return;
			}
			break;
		}

		// Every case except GuideStar has the same two-branch shape and differs only in the page
		// name and the flag it sends.
		switch(s)
		{
		case "GuideTacticsAtt":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideTacticsAtt");


					// Only guideTacticsAtt is set on the request; the other flags keep their
					// defaults.
					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideTacticsAtt = true;

					// The request is sent as a one-element list, in the same form as the other
					// setGuide calls.
					var json = new List<object>() {
						req
					};

					// The local flag changes only inside the response callback. Until a response
					// arrives, the first switch still lets this guide show again.
					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideTacticsAtt = true;
					}, true, true);
				}
				else
				{
					// Removes the page that the first branch added before the dialog closes.
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});

			break;

		// Same flow as GuideTacticsAtt, but it shows the GuideTacticsDef page and records
		// guideTacticsDef.
		case "GuideTacticsDef":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideTacticsDef");

					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideTacticsDef = true;


					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideTacticsDef = true;
					}, true, true);
				}
				else
				{
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});

			break;

		// Same flow, but it shows the GuideTacticsFm page and records guideTacticsFm.
		case "GuideTacticsFm":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideTacticsFm");

					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideTacticsFm = true;

					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideTacticsFm = true;
					}, true, true);
				}
				else
				{
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});

			break;


	// Same flow, but it shows the GuideUpgradePlayer page and records guideUpgradePlayer.
	case "GuideUpgradePlayer":
		BeginnersGuide.CreateDialog((bgp, sm) => {
			if(sm.Next())
			{
				bgp._dialog.SetActive(false);
				step5_GO = bgp.AddPage("GuideUpgradePlayer");

				SetGuideReq req = new  SetGuideReq();
				req.name = "setGuide";
				req.guideUpgradePlayer = true;

				var json = new List<object>() {
					req
				};

				NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
					PlayerData.getGuideResp.guideUpgradePlayer = true;
				}, true, true);
			}
			else
			{
				Object.Destroy(step5_GO);
				BeginnersGuide.CloseDialog();
			}
		});
		break;

		// Same flow, but it shows the GuideCompose page and records guideCompose.
		case "GuideCompose":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideCompose");


					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideCompose = true;

					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideCompose = true;
					}, true, true);
				}
				else
				{
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});

			break;

		case "GuideStar":
			// GuideStar uses three sm.Next() branches instead of a branch plus an else, and it
			// shows the pages GuideStar, GuideStar2 and GuideStar3 in turn.
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideStar");
				}
				else if(sm.Next())
				{
					// The previous page is destroyed before the second one replaces it in
					// step5_GO. Here the second page, not the first, is where the guide is
					// recorded as done.
					Object.Destroy(step5_GO);
					step5_GO = bgp.AddPage("GuideStar2");

					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideStar = true;

					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideStar = true;
					}, true, true);
				}
				else if(sm.Next())
				{
					// Swaps the second page for the third, keeping step5_GO pointing at whichever
					// page is visible.
					Object.Destroy(step5_GO);
					step5_GO = bgp.AddPage("GuideStar3");
				}
			});

			break;

		// Same flow, but it shows the GuideLuckStar page and records guideLuckStar.
		case "GuideLuckStar":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideLuckStar");


					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideLuckStar = true;

					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideLuckStar = true;
					}, true, true);
				}
				else
				{
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});

			break;

		// Same flow, but it shows the GuideEliteDifficulty page and records guideEliteDifficulty.
		case "GuideEliteDifficulty":
			BeginnersGuide.CreateDialog((bgp, sm) => {
				if(sm.Next())
				{
					bgp._dialog.SetActive(false);
					step5_GO = bgp.AddPage("GuideEliteDifficulty");


					SetGuideReq req = new  SetGuideReq();
					req.name = "setGuide";
					req.guideEliteDifficulty = true;

					var json = new List<object>() {
						req
					};

					NetWorkBase.NetWorkFunc.Req(json, delegate(Response data) {
						PlayerData.getGuideResp.guideEliteDifficulty = true;
					}, true, true);
				}
				else
				{
					Object.Destroy(step5_GO);
					BeginnersGuide.CloseDialog();
				}
			});
			break;
		}
	}
}

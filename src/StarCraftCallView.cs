/*
 * Runs three summon buttons. Each one checks star money, and the second and third also check rank
 * score, before sending a starCallPlayer request of type 1, 2 or 3. The handlers are rebound on
 * every enable. A full bag shows a limit dialog instead, and confirming it leaves through the
 * parent view. A reply is handed to the parent's rewardCallHandle.
 */
using UnityEngine;
using System.Collections.Generic;
public class StarCraftCallView : MonoBehaviour
{
	public StarCraftView _StarCraftView;
	
	void Awake()
	{
		
	}
	
	void OnEnable()
	{
		// GameObject.Find searches the whole scene by name, so the handler goes to whichever
		// active object named back it returns.
		GameObject back = GameObject.Find("back");
		UIEventListener.Get(back).onClick = backHandle;
		
		GameObject btn0 = transform.FindChild("card0/callBtn").gameObject;
		UIEventListener.Get(btn0).onClick = btn0Handle;
		GameObject btn1 = transform.FindChild("card1/callBtn").gameObject;
		UIEventListener.Get(btn1).onClick = btn1Handle;
		GameObject btn2 = transform.FindChild("card2/callBtn").gameObject;
		UIEventListener.Get(btn2).onClick = btn2Handle;
	}
	
	private void btn0Handle(GameObject b)
	{
		// Costs are 2400 star money for card 0, 10000 and 5 rank score for card 1, and 20000 and
		// 20 rank score for card 2.
		if(PlayerData.starCraftResp.starMoney < 2400)
		{
			Toast.Show("星元不足!");
			return;
		}
		callReq(1);
	}
	
	private void btn1Handle(GameObject b)
	{
		if(PlayerData.starCraftResp.starMoney < 10000)
		{
			Toast.Show("星元不足!");
			return;
		}
		if(PlayerData.starCraftResp.rankSocre < 5)
		{
			Toast.Show("勋章不足!");
			return;
		}
		callReq(2);
	}
	 
	private void btn2Handle(GameObject b)
	{
		if(PlayerData.starCraftResp.starMoney < 20000)
		{
			Toast.Show("星元不足!");
			return;
		}
		if(PlayerData.starCraftResp.rankSocre < 20)
		{
			Toast.Show("勋章不足!");
			return;
		}
		callReq(3);
	}
	
	private void callReq(int type)
	{
		// The bag check runs before any request is sent, so nothing reaches the server while the
		// bag is full.
		if(Limit.BagFull())
		{
			DialogLimit.Show(gameObject,(v)=>
			{
				if(v)
				{
					_StarCraftView.backHandleSw();
				}
			});
			return;
		}
		var starCallPlayerReq = new StarCallPlayerReq();
		starCallPlayerReq.name = "starCallPlayer";
		starCallPlayerReq.type = type;
		var dataList = new List<object>()
		{
			starCallPlayerReq,
		};
		NetWorkBase.NetWorkFunc.Req(dataList,(Response data) => 
        {
			_StarCraftView.rewardCallHandle();
		}, false, true);
	}
	
	private void backHandle(GameObject b)
	{
		_StarCraftView.callBackHandle();
	}
	
}

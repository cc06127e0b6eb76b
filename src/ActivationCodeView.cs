/*
 * Lets the player type an activation code and send it to the server as an "activationCode"
 * request. When a response arrives, it clears the field, refreshes the player info bar and opens
 * the reward popup. Awake finds the input, buttons and popup under fixed child paths, so those
 * children must exist. OnEnable empties the field each time the panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivationCodeView : MonoBehaviour
{
	private UIInput NickName;
	private StarPopRewardView _PopRewardView;
	public PlayerInfoBar _PlayerInfoBar;

	private void Awake()
	{
		NickName = transform.FindChild("dynamic/NickName").GetComponent<UIInput>();

		GameObject ecBtn = transform.FindChild("dynamic/ecBtn").gameObject;
		UIEventListener.Get(ecBtn).onClick = ecBtnHandle;

		GameObject back = transform.FindChild("dynamic/back").gameObject;
		UIEventListener.Get(back).onClick = backHandle;
		_PopRewardView = transform.FindChild("PopReward").GetComponent<StarPopRewardView>();
	}

	void OnEnable()
	{
		NickName.value = string.Empty;
	}

	public void ecBtnHandle(GameObject b)
	{
		// Only a fully empty field is rejected with a toast; a code of spaces is still sent.
		if (NickName.value == string.Empty)
		{
			Toast.Show("请输激活码!");
		}
		else
		{
			
			ActivationCodeRep data = new ActivationCodeRep();
			data.name = "activationCode";
			data.code =  NickName.value;
			List<object> dataArray = new List<object>() { data };
			NetWorkBase.NetWorkFunc.Req(dataArray, (Response _data) =>
			{
				NickName.value = string.Empty;
				_PlayerInfoBar.InitData ();
				NGUITools.SetActive(_PopRewardView.gameObject, true);
			}, false, true);
			
		}
	}

	private void backHandle(GameObject b)
	{
		// Only hides the panel; any typed text is cleared by OnEnable on the next show.
		NGUITools.SetActive(gameObject, false);
	}
}

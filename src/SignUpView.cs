/*
 * Runs the login screen. It pre-fills saved credentials, starts the platform login through
 * AndroidSDK and sends a platformLogin request. On success it stores the credentials, switches to
 * the ServerSelection UI and calls LoginView.InitSS. On failure it opens the update dialog or
 * shows a toast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SignUpView : MonoBehaviour
{
	public GameObject _Labels;
	public GameObject _ButtonBg;
	public UIInput PassWord;
	public UIInput NickName;
	public GameObject ButtonLogin;
	public GameObject ButtonQQ;
	public GameObject ButtonWX;
    public LoginView _LoginView;
	public static SignUpView _this;
    public UpdateVersionDialog _updateVersionDialog;
	void Awake ()

	{
		_this = this;
		_Labels.SetActive (false);
		_ButtonBg.SetActive (true);


		// Saved credentials from a previous successful login pre-fill the inputs.
		NickName.gameObject.GetComponent<UIInput> ().value = PlayerPrefs.GetString ("UserName");
		PassWord.gameObject.GetComponent<UIInput> ().value = PlayerPrefs.GetString ("PassWord");


		UIEventListener.Get (ButtonLogin).onClick = (GameObject go) => {
				AndroidSDK.Login ("");
		};
		UIEventListener.Get (ButtonQQ).onClick = (GameObject go) => {
		};
		UIEventListener.Get (ButtonWX).onClick = (GameObject go) => {
		};
	}

    private bool playOnce = true;
	void OnEnable () {
	    if (playOnce)
	    {
	        playOnce = false;
            // The login music is played only on the first enable of this instance.
            SoundDrive.Play("登陆界面",-1.0f,0.5f,false);
	    }
        // When autoLogin is false, this enable only sets it to true, so a later enable is the one
        // that logs in automatically.
        if (AndroidSDK.autoLogin) {
            AndroidSDK.Login("");
        }
        else
        {
            AndroidSDK.autoLogin = true;
        }
	}

	public void SDKLogin (string userName)
	{ 
		// Uses the fixed password "ok" and platform "UC".
		LoginFunc (userName, "ok", "UC", "");

	}

	public void LoginFunc (string name, string pwd,string pform,string extraInfo="")
	{
		string version = CommParameter.bundleVersion;
        string isAdult = "-1";
        // A name like "u1isAdult:1" is split into the user id "u1" and isAdult "1".
        if (name.Contains("isAdult:"))
        {
            string[] strArr = name.Split("isAdult:");
            name = strArr[0];
            isAdult = strArr[1];
        }
		PlatformLoginRep _plr = new PlatformLoginRep () {
			name = "platformLogin", userId = name, password = Tools.Encrypt (pwd), platform = pform, version = version, extraInfo = extraInfo
		};
		List<object> m_msgList;
		m_msgList = new List<object> ();
		m_msgList.Add (_plr);
		NetWorkBase.NetWorkFunc.Req (m_msgList, (Response  data) => {
			// The outcome is read from PlayerData.platformLogin, not from the data argument.
			if (PlayerData.platformLogin.isLoginSucc) {
				 
				PlayerPrefs.SetString ("UserName", name);
				PlayerPrefs.SetString ("PassWord", pwd);
				Tools.UISwitch (this.gameObject, "ServerSelection","Main");
                // InitSS runs after the UI switch and relies on LoginView's Awake having set its
                // static helpers.
                LoginView.InitSS();
			} else {
                // A non-null updateUrl takes priority and opens the update dialog instead of the
                // failure toast.
                if(PlayerData.platformLogin.updateUrl != null)
                {
                    _updateVersionDialog.gameObject.SetActive(true);
                }else
				Toast.Show ("登录失败" + CommParameter.bundleVersion);
			}
		}, false, false);
	}

}

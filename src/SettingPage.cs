/*
 * Runs a settings panel whose confirm button hides it, plus a sound toggle row that stores its
 * state under the SetSound preference as 1 or -1 and then reinitializes sound. The test row is
 * hidden on wake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SettingPage : MonoBehaviour {
	public GameObject _pressYes;
	Dictionary<string, Items> _dicItems = new Dictionary<string, Items>();


	
	void Awake()
	{
		UIEventListener.Get(_pressYes).onClick = (GameObject d) =>
			{
			gameObject.SetActive(false);
			};


		Items tsound = new Items(transform.Find ("Items/声音").gameObject){
			act = (int d) =>
			{
				PlayerPrefs.SetInt("SetSound",d);
				SoundDrive.InitSound();
			}
		};

		// A missing key reads as 0, which is not -1, so sound starts on by default.
		tsound.SetIsActive(PlayerPrefs.GetInt("SetSound"));

		Transform t = transform.Find ("Items/测试");
		t.gameObject.SetActive (false);
	}



	class Items
	{
		public GameObject go;

		GameObject _bg;
		
		UILabel _SLabel;
		
		GameObject _SActive;
		
		bool active;
		
		public Action<int> act; 
		
		public Items(GameObject go)
		{
			this.go = go;
			this._SLabel = go.transform.Find("SLabel").GetComponent<UILabel>();
			this._SActive = go.transform.Find ("SActive").gameObject;
			_bg = go.transform.Find("bg").gameObject;

			UIEventListener.Get(this._bg).onClick = (GameObject d) => 
			{
				// Clicking the background flips the stored state.
				SetIsActive(!active);
			};
		}

		public void SetIsActive(int v)
		{
			SetIsActive(v != -1);
		}

		public void SetIsActive(bool v)
		{
			// With no act callback, nothing changes, not even the label or the state, so act must
			// be set before SetIsActive is called or the row is clicked.
			if (act != null)
			{ 
				act(v? 1 : -1);
				
				this.active = v;
				
				this._SLabel.text = v? "打开" : "关闭";

				this._SActive.SetActive(v);
			}
		}
	}

}

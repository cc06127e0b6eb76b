/*
 * Fills the update screen's welcome and progress labels from MyData.UIText keys and shows
 * CommParameter.ServerName in the version label on Awake.
 */
using System;
using UnityEngine;

public class UpdateView : MonoBehaviour
{
	public UILabel Wealcome;
	public UILabel Info;
	public UILabel Progress;
	public UISlider _Slider;
	public UILabel version;

	// Use this for initialization
	void Awake ()
	{
		SetText ();
		version.text = CommParameter.ServerName;
	}

	public void SetText ()
	{
		Wealcome.text = MyData.UIText ("wTT");
		Progress.text = MyData.UIText ("uRI");
	}
}

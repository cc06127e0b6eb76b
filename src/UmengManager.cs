using UnityEngine;
using Umeng;

/// <summary>
/// 运营统计界面控制器
/// </summary>
public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// Starts true because the parameterless pause callback only toggles: the first call reports a
	/// pause, the next a resume.
	/// </summary>
	private bool isPause = true;
	
	private void Start()
	{
		DontDestroyOnLoad(transform.gameObject);
		Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
	}

	private void OnApplicationPause()
	{
		if(isPause)
		{
			Analytics.onPause();
		}else{
			Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
		}
		isPause = !isPause;
	}
	
	private void OnApplicationQuit()
	{
		Analytics.onKillProcess();
	}
}

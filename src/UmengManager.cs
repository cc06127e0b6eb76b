using UnityEngine;
using Umeng;

/// <summary>
/// 运营统计界面控制器
/// </summary>
public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// Last reported pause state; starts false because Start reports a resume.
	/// </summary>
	private bool isPause = false;
	
	private void Start()
	{
		DontDestroyOnLoad(transform.gameObject);
		Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == isPause)
		{
			return;
		}
		isPause = pauseStatus;
		if(isPause)
		{
			Analytics.onPause();
		}else{
			Analytics.onResume(Analytics.AppKey, Analytics.ChannelId);
		}
	}
	
	private void OnApplicationQuit()
	{
		Analytics.onKillProcess();
	}
}

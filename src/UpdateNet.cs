/*
 * Runs the startup update. Awake shows the warning screen, waits for the Android SDK when needed,
 * and either sends a first-time player to role creation or, after timed steps, opens the Update
 * panel and calls GetVersionData. That method compares the server's bundle list with the packaged
 * one and queues one loader per entry. The loaders run one at a time, update the progress bar, and
 * the last one to finish starts FinishUpdate. downloadCount, finishedCount and dicBundle are
 * shared by all loader coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class UpdateNet : MonoBehaviour
{
	public UpdateView _UpdateView;

	private int downloadCount;
	private Dictionary<string, AssetsVersion> arrAssetsVersion = new Dictionary<string, AssetsVersion> ();
	private Dictionary<string, AssetsVersion> arrAVLocal = new Dictionary<string, AssetsVersion> ();
	private Dictionary<string, AssetBundle> dicBundle = new Dictionary<string, AssetBundle> ();
	private int finishedCount;
	/// <summary>
	/// Sets how many bundles may load at once; with 1, loaders wait their turn.
	/// </summary>
	private int maxCount = 1;
	
	// Use this for initialization
	void Awake ()
	{
		GameObject androidSDK = AndroidSDK._AndroidSDK;
		Time.timeScale = 1;

		float sbLogoTime = 0;
		// The logo flag is false, so sbLogoTime stays 0, the logo stays hidden and the warning
		// panel shows.
		bool 有傻逼Logo = false;
		var mainGo = GameObject.Find ("UI Root/Main");
		var zg = mainGo.transform.Find ("忠告").gameObject;
		var sbLogo = mainGo.transform.Find ("傻逼logo").gameObject;
		if (PlayerData.getGuideResp.step != 1) {
			sbLogo.SetActive (有傻逼Logo);
			zg.SetActive (!有傻逼Logo);
		}

		System.Action login=()=>{
			// Guide step 1 means the role does not exist yet, so the update is skipped and role
			// creation opens.
			if (PlayerData.getGuideResp.step == 1) {
				Tools.UISwitch (_UpdateView.gameObject, "CreateRole", "Main");
				zg.SetActive (false);
				sbLogo.SetActive (false);
			} else {
				sbLogo.SetActive (有傻逼Logo);
				zg.SetActive (!有傻逼Logo);
				
				if (有傻逼Logo) {
					
					StartCoroutine (WaitFunc.IEStart (sbLogoTime, () => {
						sbLogo.SetActive (false);
						zg.SetActive (true);
					}));
				}
				StartCoroutine (WaitFunc.IEStart (2.4f + sbLogoTime, () => {
					var lb = zg.transform.Find ("Labels").gameObject;
					// Sets the labels fully visible at once, then fades them out over 0.8 s.
					TweenAlpha.Begin (lb, 0, 1);
					TweenAlpha.Begin (lb, 0.8f, 0);
				}));
				StartCoroutine (WaitFunc.IEStart (3.3f + sbLogoTime, () => {
					mainGo.transform.Find ("Update").gameObject.SetActive (true);
					zg.SetActive (false);
				}));
				
				StartCoroutine (WaitFunc.IEStart (3.2f + sbLogoTime, () => {
				
					mainGo.transform.Find ("Update").gameObject.SetActive (true);
					GetVersionData ();
				}));
			}
		};
		// A fresh SDK init gets 1.5 s before login continues.
		if(AndroidSDK.jo==null){
			AndroidSDK.InitSDK ();
			StartCoroutine (WaitFunc.IEStart (1.5f, () => {
				login();
			}));
		}
		else{
			login();
		}

	}
	
	/// <summary>
	/// Gets the version data.
	/// </summary>
	private void GetVersionData ()
	{
		Toast.Loading ();
		string str = Resources.Load<TextAsset> ("config/AssetsVersion").text;
		
		// Both lists are keyed by bundle name, so a repeated name in either list throws here.
		arrAVLocal = ExtString.Jarr2o<AssetsVersion> (str).ToDictionary (d => d.N);
		Debug.Log (arrAVLocal.Count);
           
		string bundleVersion = CommParameter.bundleVersion;
		
		string path = CommParameter.ServerResouseIP + "/updates/" + bundleVersion + "/AssetsVersion.txt";
		Debug.Log (path);
		NetWorkBase.NetWorkFunc.Send (() => {
			return new WWW (path);
		}, 
		                  
		                  (WWW www) => {
			arrAssetsVersion = ExtString.Jarr2o<AssetsVersion> (www.text).ToDictionary (d => d.N);
			Debug.Log ("LogOK:" + www.text + arrAssetsVersion.Count);
			foreach (var item in arrAssetsVersion) {
				// A bundle loads from the local package when the package holds it at an equal or
				// newer V, and is downloaded otherwise.
				if (arrAVLocal.ContainsKey (item.Key) && item.Value.V <= arrAVLocal [item.Key].V) {
					StartCoroutine (DownloadLocal (item.Value));
				} else {
					StartCoroutine (Download (item.Value));
				}
			}
		}
		                  
		                  );
		
	}
	private IEnumerator Download (AssetsVersion av)
	{
		// Each waiting loader polls at its own random interval of up to 0.05 s until a slot frees.
		WaitForSeconds wfs = new WaitForSeconds (Random.Range (0, 0.05f));
		while (downloadCount >= maxCount) {
			yield return wfs;
		}

		downloadCount++;
		
		AssetBundleLoader assetBundleLoader = new AssetBundleLoader ();
		yield return StartCoroutine (assetBundleLoader.LoadBundle (av.N, av.V));
		if (assetBundleLoader.bundle != null) {
			
			// A duplicate pack name throws here. A failed load is never added, but it still counts
			// as finished below.
			dicBundle.Add (av.N, assetBundleLoader.bundle);
			Debug.Log (dicBundle.Count.ToString ());
			// Progress is bundles loaded over bundles listed: 3 of 8 gives 0.375 and the label
			// "37%".
			var infoData = (float)dicBundle.Count / (float)arrAssetsVersion.Count;
			string info = arrAssetsVersion.Count == 0 ? "100%" : (int)(infoData * 100) + "%";
			
			_UpdateView.Info.text = info;
			_UpdateView._Slider.value = arrAssetsVersion.Count == 0 ? 1 : infoData;
			
			MyResources.Parse (av.N, assetBundleLoader.bundle);
			
			//释放掉AssetBundle占用的内存，释放后显示的物体不会消失
			assetBundleLoader.bundle.Unload (false);
		}
		
		downloadCount--;
		finishedCount++;
		// Every loader counts itself finished, so the last one to finish starts FinishUpdate once.
		// With an empty list no loader runs and this is never reached.
		if (finishedCount == arrAssetsVersion.Count) {
			StartCoroutine (FinishUpdate ());
		}
	}
	private IEnumerator DownloadLocal (AssetsVersion av)
	{
		WaitForSeconds wfs = new WaitForSeconds (Random.Range (0, 0.05f));
		while (downloadCount >= maxCount) {
			yield return wfs;
		}
		downloadCount++;
		
		AssetBundleLoader assetBundleLoader = new AssetBundleLoader ();
		yield return StartCoroutine (assetBundleLoader.LoadBundleLocal (av.N, av.V));
		if (assetBundleLoader.bundle != null) {

			dicBundle.Add (av.N, assetBundleLoader.bundle);
			Debug.Log (dicBundle.Count.ToString ());
			var infoData = (float)dicBundle.Count / (float)arrAssetsVersion.Count;
			string inof = arrAssetsVersion.Count == 0 ? "100%" : (int)(infoData * 100) + "%";
			_UpdateView.Info.text = inof;
			_UpdateView._Slider.value = arrAssetsVersion.Count == 0 ? 1 : infoData;
        	
			MyResources.Parse (av.N, assetBundleLoader.bundle);
			//释放掉AssetBundle占用的内存，释放后显示的物体不会消失
			assetBundleLoader.bundle.Unload (false);

		}
		downloadCount--;
		finishedCount++;
		if (finishedCount == arrAssetsVersion.Count) {
			StartCoroutine (FinishUpdate ());
		}
	}
	
	/// <summary>
	/// Finishs the update.
	/// </summary>
	/// <returns>The update.</returns>
	private IEnumerator FinishUpdate ()
	{
		Toast.RemoveLoad ();
		yield return new WaitForSeconds (1);
		Tools.UISwitch (_UpdateView.gameObject, "Login", "Main");
		// In fight-scene mode, login starts at once with fixed arguments.
		if (PlayerData.isFightScenes) {
			transform.GetComponent<LoginNet> ().LoginFunc ("1", "1");
		}
	}
}

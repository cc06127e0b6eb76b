/*
 * Loads Unity asset bundles as coroutines and leaves the result in bundle. It loads either from a
 * server URL that is built once and cached, or from a local path. Callers must let the coroutine
 * finish yielding before reading bundle, which is null until then.
 */
using UnityEngine; 
using System.Collections; 

public class AssetBundleLoader { 
	
	private static string getAssetPath = string.Empty;
	public static string GetAssetPath {
		get {
			// The URL is built on first access and then reused, so later changes to bundleVersion
			// are not picked up.
			if (getAssetPath == string.Empty) {
				string  v = CommParameter.bundleVersion;
				getAssetPath = CommParameter.ServerResouseIP + "/updates/"+v+"/";
			}
			return getAssetPath;
		}
	}
	
	public AssetBundle bundle; 

	public IEnumerator LoadBundle(string assetName, int version) { 
		string assetPath = GetAssetPath + assetName + ".assetbundle"; 
		bundle = null; 
		WWW data = WWW.LoadFromCacheOrDownload(assetPath, version); 
		yield return data; 
		bundle = data.assetBundle; 
	} 

	public IEnumerator LoadBundleLocal(string assetName, int version) { 
		bundle = null;
		string assetPath = CommParameter.PathURL + "/" + assetName + ".assetbundle";
		WWW www = new WWW(assetPath);
		yield return www;
		
		// An error is only logged, and bundle is read from the request either way.
		if (www.error != null)
		{
			Debug.Log(www.error);
		}
		
		bundle = www.assetBundle;
	} 
} 

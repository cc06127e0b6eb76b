/*
 * Preloads the Main scene in the background and holds it until told to switch. start creates a
 * single host object whose coroutine begins the async load with activation off. StartLoad later
 * allows activation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 加载游戏场景
/// </summary>
public class LoadSceneTools : MonoBehaviour
{
    private static GameObject go;
    private AsyncOperation async;

    public static LoadSceneTools _This;
 
    private IEnumerator LoadScene()
    {
        async = Application.LoadLevelAsync("Main");                    
        async.allowSceneActivation = false;
        yield return async;       
    }

    public static void StartLoad()
    {
        // Throws if start has not run, because _This and async are set there.
        _This.async.allowSceneActivation = true;
    }

    /// <summary>
    /// 只需要调用一次
    /// </summary>
    public static void start()
    {
        if(go == null)
        {   
            go = new GameObject();
            go.AddComponent<LoadSceneTools>();
            _This = go.GetComponent<LoadSceneTools>();
            _This.StartCoroutine(_This.LoadScene());
        }
    }
}

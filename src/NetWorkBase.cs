/*
 * Provides one lazily created network host. The first access to NetWorkGo builds a GameObject
 * carrying NetWorkFunc, keeps it across scene loads, and unloads unused assets. NetWorkFunc
 * fetches that component on every access.
 */
using UnityEngine;

/// <summary>
/// GameObject.Find("NetWorkGo").GetComponent<NetWorkFunc>().Req();
/// </summary>
public class NetWorkBase
{
    private static GameObject netWorkGo;

    public static GameObject NetWorkGo
    {
        get
        {
            // Unity's null check also treats a destroyed object as null, so a destroyed host is
            // rebuilt on the next access.
            if (netWorkGo == null)
            {
                netWorkGo = new GameObject("NetWorkGo");
                netWorkGo.AddComponent<NetWorkFunc>();
                GameObject.DontDestroyOnLoad(netWorkGo);
                Resources.UnloadUnusedAssets();
            }
            return netWorkGo;
        }
    }

    public static NetWorkFunc NetWorkFunc
    {
        get { return NetWorkGo.GetComponent<NetWorkFunc>(); }
    }

    /// <summary>
    /// The module numbers that requests and PlayerData.tempData.module carry.
    /// </summary>
    public static class ModuleType
    {
        public const int LADDER = 3;
        public const int FRIEND = 4;
        public const int LEAGUE = 6;
    }
}

/*
 * Starts the analytics session only once per process, guarded by a static flag, and reports
 * sign-ins under a fixed provider tag.
 */
using UnityEngine;
using Umeng;

public class GameAnalytics : MonoBehaviour {

    public static bool isAnalytics = false;
    void Awake()
    {
        if (!isAnalytics)
        {
            Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "开心疯狂足球");
            Analytics.SetLogEnabled(true);
            isAnalytics = true;
        }
    }

    public static void ProfileSignIn(string rid)
    {
        GA.ProfileSignIn(rid, "WB");
    }
}

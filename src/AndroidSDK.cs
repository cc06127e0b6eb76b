/*
 * Bridges the game to the current Android activity through Unity's AndroidJavaObject. InitSDK must
 * run first: it stores the activity in the static jo, and every outgoing call below is skipped
 * silently while jo is null. Replies arrive as strings at instance methods such as PayResults and
 * FCMHD, which live on the one persistent GameObject that _AndroidSDK builds on demand. Pay keeps
 * its callback in a static field so the later PayResults call can hand it the raw result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//平台SDK
public class AndroidSDK : MonoBehaviour
{
    public static bool autoLogin = true;

    /// <summary> 支付结果回调
    /// </summary>
    private static Action<string> payResults;

    /// <summary>
    /// Builds the host object on first use, adds this component and marks it DontDestroyOnLoad so
    /// it survives scene loads; because Unity compares a destroyed object equal to null, a
    /// destroyed host is rebuilt on the next access.
    /// </summary>
    public static GameObject _AndroidSDK
    {
        get
        {
            if (androidSDK == null)
            {
                androidSDK = new GameObject("androidSDK");
                androidSDK.AddComponent<AndroidSDK>();
                DontDestroyOnLoad(androidSDK);
                Resources.UnloadUnusedAssets();
            }
            return androidSDK;
        }
    }

    private static GameObject androidSDK;

    public static AndroidJavaObject jo;

    /// <summary>
    /// Reads the currentActivity static of UnityPlayer into jo; until this runs, the SDK methods
    /// here do nothing.
    /// </summary>
    public static void InitSDK()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Update()
    {
        // On Android, Unity reports the back key as Escape, so back presses go to the exit call.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDKExit();
        }
    }

    /// <summary> 登陆
    /// </summary>
    /// <param name="targetName">qq表示qq在unity是agree为1</param>
    public static void Login(string targetName = "")
    {
        // An empty target uses the default login and each of the two recognised names picks its
        // own Java method; any other string calls nothing.
        if (targetName == string.Empty)
        {
            if (jo != null)
                jo.Call("login");
        }
        else if (targetName == "qq")
        {
            if (jo != null)
                jo.Call("loginQQ");
        }
        else if (targetName == "wx")
        {
            if (jo != null)
                jo.Call("loginWX");
        }
    }

    /// <summary> 登出
    /// </summary>
    public static void Logout()
    {
        if (jo != null)
        {
        }
    }

    /// <summary> 退出
    /// </summary>
    public static void SDKExit()
    {
        if (jo != null)
        {
            jo.Call("ucSdkExit");
        }
    }

    /// <summary> 上传数据
    /// </summary>
    /// <param name="data"></param>
    public static void 提交数据(string data)
    {
        if (jo != null)
        {
            jo.Call("ucSdkSubmitExtendData", data);
        }
    }

    /// <summary> 浮点图标开关
    /// </summary>
    /// <param name="v"></param>
    public static void FloatView(bool v)
    {
        if (jo != null)
        {
            // Both branches pass true; v only chooses which Java method runs.
            if (v)
            {
                jo.Call("showFloatView", true);
            }
            else
            {
                jo.Call("closeFloatView", true);
            }
        }
    }

    /// <summary> 购买方法
    /// </summary>
    /// <param name="cpOrderId">订单ID</param>
    /// <param name="totalAmount">总价</param>
    /// <param name="payResults">支付结果回调</param>
    /// <param name="goodsCount">物品数量</param>
    public static void Pay(string cpOrderId, int totalAmount, Action<string> payResults, string goodsCount = "1")
    {
        // The callback is replaced before the jo check and again by every later Pay, so only the
        // most recent caller receives PayResults.
        AndroidSDK.payResults = payResults;
        if (jo != null)
        {
            // Fields are joined with semicolons, e.g. order "A1", amount 600 and the default count
            // give "A1;600;1".
            jo.Call("BuildOrderInfoPay", cpOrderId+";"+totalAmount+";"+goodsCount);
        }
    }

    /// <summary>
    /// 获取TXTOken
    /// </summary>
    /// <returns></returns>
    public static string GetTXToken()
    {
        if (jo != null)
        {
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取ATK
    /// </summary>
    /// <returns></returns>
    public static string GetATK()
    {
        if (jo != null)
        {
        }
        return string.Empty;
    }

    /// <summary> 更换账号
    /// </summary>
    public void ChangeUser()
    {
        Tools.quitEsc();
    }

    /// <summary> 支付返回接口
    /// </summary>
    /// <param name="data">支付返回数据</param>
    public void PayResults(string data)
    {
        // Forwards the raw result string unparsed to the callback from the last Pay; before any
        // Pay the result is dropped.
        if (payResults != null)
        {
            payResults(data);
        }
    }

    public static void InstallApk(string path)
    {
        if (jo != null)
        {
            jo.Call("InstallApk", path);
            Debug.LogError(path);
        }
    }

    /// <summary> 是否已经登录
    /// </summary>
    /// <returns></returns>
    public static bool GetIsLogined()
    {
        return true;
    }

    /// <summary>
    /// 获取用户信息
    /// </summary>
    public static void GetUserInfo()
    {
        if (jo != null)
        {
            Debug.LogError("登录用户数据 " + PlayerData.platformLogin.extData);
            Toast.Show(PlayerData.platformLogin.extData);
            jo.Call("GetUserInfo", PlayerData.platformLogin.extData);
        }
    }

    /// <summary>
    /// One-shot guard: after the first call 防沉迷 returns at once, even if jo was null at that time.
    /// </summary>
    private static bool openFCM = false;

    public static void 防沉迷()
    {
        if (openFCM) return;
        openFCM = true;
        if (jo != null)
        {
        }
    }

    public void FCMHD(string data)
    {
        bool fcm = false;
        // Any reply other than "2" turns the flag on, e.g. "1" or "" both give true; the flag is
        // sent as a setFangchenmiStatus request, and the notice is toasted only in the response
        // handler when the flag is on.
        if (data != "2")
        {
            fcm = true;
        }
        SetFangchenmiStatusRep _2210 = new SetFangchenmiStatusRep { name="setFangchenmiStatus", needFangchenmi = fcm };
        List<object> Send;
        List<object> _Send = new List<object>();
        _Send.Add(_2210);
        Send = _Send;
        NetWorkBase.NetWorkFunc.Req(Send, delegate(Response res)
        {
            if (fcm)
            {
                Toast.Show("启动游戏防沉迷 2.5个小时后收益减半,5小时为0");
            }
        }, false, true);
    }
}

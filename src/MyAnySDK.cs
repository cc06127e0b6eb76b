/*
 * Wraps the AnySDK user and in-app purchase plugins behind static methods on one Unity GameObject
 * that persists across scenes. InitSDK must run first: reading _AndroidSDK creates the host object
 * and sets _this, then the SDK is initialised and the instance's UserExternalCall and
 * IAPExternalCall are registered as the methods that receive SDK messages. Login and Pay only
 * start SDK requests. Their outcomes arrive later through those callbacks, which split the message
 * into a numeric code and a text part. Pay stores the caller's callback in a static field, and
 * PayResults later calls it with a short status string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using anysdk;

//平台SDK
public class MyAnySDK : MonoBehaviour
{
    /// <summary> 支付结果回调
    /// </summary>
    private static Action<string> payResults;

    /// <summary>
    /// Creates the host object on first access and returns the same object on every later access.
    /// _this is assigned only here, so _this stays null until this getter has been read once.
    /// </summary>
    public static GameObject _AndroidSDK
    {
        get
        {
            if (myAnySDK == null)
            {
                myAnySDK = new GameObject("myAnySDK");
                myAnySDK.AddComponent<MyAnySDK>();
                _this = myAnySDK.GetComponent<MyAnySDK>();
                // Keeps the object alive across scene loads, so the SDK listeners bound to _this
                // keep receiving messages.
                DontDestroyOnLoad(myAnySDK);
                Resources.UnloadUnusedAssets();
            }
            return myAnySDK;
        }
    }

    private static GameObject myAnySDK;
    /// <summary>
    /// 唯一实例
    /// </summary>
    public static MyAnySDK _this;

    /// <summary>
    /// Holds the anti-addiction query result parsed in UserExternalCall; it is replaced each time a
    /// UserPlatformLoginSuccess message arrives.
    /// </summary>
    public Fcm fcm;

    public static void InitSDK()
    {
        // Reading the property creates the host object and sets _this, which the listener
        // registration below needs to be non-null.
        GameObject b = _AndroidSDK;

        Debug.Log("aaaaaa");
        
        string appKey = "YOUR_ANYSDK_APP_KEY";
        string appSecret = "YOUR_ANYSDK_APP_SECRET";
        string privateKey = "YOUR_ANYSDK_PRIVATE_KEY";
        string oauthLoginServer = "https://203.0.113.10:3636/master/gateway/anylogin";
        //初始化SDK
        AnySDK.getInstance().init(appKey, appSecret, privateKey, oauthLoginServer);

        // The second argument is the name of the method the SDK calls on _this, so renaming
        // UserExternalCall or IAPExternalCall without changing these strings stops the callbacks
        // from arriving.
        AnySDKUser.getInstance().setListener(_this, "UserExternalCall");
        AnySDKIAP.getInstance().setListener(_this, "IAPExternalCall");
    }

    public static void Login()
    {
        AnySDKUser.getInstance().login();
        // The anti-addiction query is requested as soon as login starts, not after login succeeds;
        // its answer is handled in UserExternalCall.
        if (AnySDKUser.getInstance().isFunctionSupported("antiAddictionQuery"))
        {
            AnySDKUser.getInstance().callFuncWithParam("antiAddictionQuery");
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
        // Only one callback is kept, so a second Pay call replaces the callback of an earlier one
        // that is still waiting for a result.
        MyAnySDK.payResults = payResults;

        Dictionary<string, string> productInfo = new Dictionary<string, string>();
        // The integer amount becomes text. For example, 60 gives the price "60" and the product
        // name "宝石X60".
        productInfo["Product_Price"] = totalAmount + string.Empty;      //价格
        productInfo["Product_Id"] = "1";              //商品Id
        productInfo["Product_Name"] = "宝石X" + totalAmount;                 //商品名
        // Reads server and role data from PlayerData, so these must be loaded before Pay is
        // called.
        productInfo["Server_Id"] = PlayerData.myServer.serverId + string.Empty;              //服务器Id
        productInfo["Product_Count"] = "1";           //数量
        productInfo["Role_Id"] = PlayerData.roleInfo.rid;              //玩家角色id
        productInfo["Role_Name"] = PlayerData.roleInfo.name;            //玩家角色名
        productInfo["Role_Grade"] = PlayerData.roleInfo.level + string.Empty;             //玩家角色等级
        productInfo["Role_Balance"] = PlayerData.roleInfo.rmb + string.Empty;         //玩家角色RMB的余额  
        
        List<string> arrId = AnySDKIAP.getInstance().getPluginId();
        // The payment request is sent only when exactly one pay plugin is reported. With zero or
        // several plugins nothing is sent and the stored callback is not called.
        if (arrId.Count == 1)
        {
            AnySDKIAP.getInstance().payForProduct(productInfo, string.Empty);

        }
    }


    private void UserExternalCall(String msg)
    {
        Toast.Show(msg);

        Debug.Log("UserExternalCall(" + msg + ")");
        // The code and msg keys are read directly, so a message without either key throws
        // KeyNotFoundException, and a non-numeric code throws from Convert.ToInt32.
        Dictionary<String, String> dictionary = anysdk.AnySDKUtil.stringToDictionary(msg);

        //以下消息为插件的标准消息
        int code = Convert.ToInt32(dictionary["code"]);
        string content = dictionary["msg"];

        Debug.Log("消息： " + content);

        switch (code)
        {
            case (int)AnySDKCode.PluginInitSuccess:
                Debug.Log("初始化SDK成功回调");
                // initSuccess stays false until a PluginInitSuccess message arrives.
                initSuccess = true;
                break;
            case (int)AnySDKCode.PluginInitFail:
                Debug.Log("初始化SDK失败回调");
                initSuccess = false;
                break;
            case (int)AnySDKCode.LoginSuceess:
                // Hands the SDK user ID to the sign-up view, along with fixed values for the
                // remaining arguments.
                SignUpView._this.LoginFunc(AnySDKUser.getInstance().getUserID(), "OK", "ANY", string.Empty);
                Toast.Show("用户名" + AnySDKUser.getInstance().getUserID());
                Debug.Log(AnySDKUser.getInstance().getUserID());
                break;
            case (int)AnySDKCode.UserLoginNetworkError:
                break;
            case (int)AnySDKCode.LoginCancel:
                break;
            case (int)AnySDKCode.UserLogoutSuccess:
                break;
            case (int)AnySDKCode.UserLogoutFail:
                break;
            case (int)AnySDKCode.TypePluginInitFail:
                break;
            case (int)AnySDKCode.SpecicalAccountLogin:
                break;
            case (int)AnySDKCode.NoPayCenterLogin:
                break;
            case (int)AnySDKCode.UserPlatformLoginSuccess:
                // The text part of this message is parsed as JSON into Fcm. If error_code is "0"
                // and the first ret entry has status "0", real-name registration is requested when
                // the plugin supports it. An empty ret list would throw at ret[0].
                fcm = ExtString.J2o<Fcm>(dictionary["msg"]);
                if (fcm.error_code == "0")
                {
                    Debug.Log("查询成功");
                    if (fcm.content.ret[0].status == "0")
                    {
                        if (AnySDKUser.getInstance().isFunctionSupported("realNameRegister"))
                        {
                            AnySDKUser.getInstance().callFuncWithParam("realNameRegister");
                        }
                    }
                }
                break;
            case (int)AnySDKCode.UserNotSupportInterface:
                //防沉迷
                if (AnySDKUser.getInstance().isFunctionSupported("antiAddictionQuery"))
                {
                    AnySDKUser.getInstance().callFuncWithParam("antiAddictionQuery");
                }
                break;
            case (int)AnySDKCode.UserExitGameSuccess:
                Tools.quitEsc();
                break;
            case (int)AnySDKCode.UserExitPlatformSuccess:
                Toast.Show("账号切换失败");
                break;
            case (int)AnySDKCode.SessionIDInvaild:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors the JSON of the anti-addiction query reply; the field names must match the JSON keys
    /// for J2o to fill them.
    /// </summary>
    public class Fcm
    {
        public string error_code;
        public string error_msg;
        public FcmContent content;
    }
    public class FcmContent
    {
        public List<FcmContent2> ret;
    }

    public class FcmContent2
    {
        public string qid;
        public string status;
    }

    /// <summary>
    /// Maps each payment result code to a status string for PayResults. Product request codes and
    /// unknown codes are ignored, so the pay callback receives nothing for them.
    /// </summary>
    private void IAPExternalCall(String msg)
    {
        Debug.Log("IAPExternalCall(" + msg + ")");
        Toast.Show("IAPExternalCall(" + msg + ")");
        Dictionary<String, String> dictionary = anysdk.AnySDKUtil.stringToDictionary(msg);

        //以下消息为插件的标准消息
        int code = Convert.ToInt32(dictionary["code"]);
        string content = dictionary["msg"];

        switch (code)
        {
            case (int)AnySDKCode.PaySuccess:
                PayResults("成功");
                break;
            case (int)AnySDKCode.PayFail:
                PayResults("支付失败");
                break;
            case (int)AnySDKCode.PayCancel:
                PayResults("取消");
                break;
            case (int)AnySDKCode.PayTimeOut:
                PayResults("超时");
                break;
            case (int)AnySDKCode.PayInfoInvalid:
                PayResults("支付信息不完整");
                break;
            case (int)AnySDKCode.ProductRequestSuccess:
                break;
            case (int)AnySDKCode.ProductRequestFail:
                break;
            default:
                break;
        }
    }

    /// <summary> 支付返回接口
    /// </summary>
    /// <param name="data">支付返回数据</param>
    public void PayResults(string data)
    {
        // Does nothing when Pay has not supplied a callback.
        if (payResults != null)
        {
            payResults(data);
        }
    }

    public static bool initSuccess = false;
}

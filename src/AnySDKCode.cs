/// <summary>
/// AnySDK callback result codes. The user-system codes and the payment codes are two separate
/// sets, each counted from 0, as the plug-in sends them to the two callbacks.
/// </summary>
public enum AnySDKCode
{
    PluginInitSuccess = 0,
    PluginInitFail,
    LoginSuceess,
    UserLoginNetworkError,
    LoginCancel,
    UserLogoutSuccess,
    UserLogoutFail,
    TypePluginInitFail,
    SpecicalAccountLogin,
    NoPayCenterLogin,
    UserPlatformLoginSuccess,
    UserNotSupportInterface,
    UserExitGameSuccess,
    UserExitPlatformSuccess,
    SessionIDInvaild,

    PaySuccess = 0,
    PayFail,
    PayCancel,
    PayTimeOut,
    PayInfoInvalid,
    ProductRequestSuccess,
    ProductRequestFail,
}

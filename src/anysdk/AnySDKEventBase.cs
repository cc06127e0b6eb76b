/*
 * Enums for the anysdk namespace: account, ad, task and toolbar options, plugin kinds, and result
 * codes for each plugin kind.
 */
namespace anysdk
{
	public enum AccountGender
	{
		MALE,
		FEMALE,
		UNKNOWN
	}
	public enum AccountOperate
	{
		LOGIN,
		LOGOUT,
		REGISTER
	}
	public enum AccountType
	{
		ANONYMOUS,
		REGISTED,
		SINA_WEIBO,
		TENCENT_WEIBO,
		QQ,
		ND91
	}
	public enum AdsPos
	{
		kPosCenter,
		kPosTop,
		kPosTopLeft,
		kPosTopRight,
		kPosBottom,
		kPosBottomLeft,
		kPosBottomRight
	}
	public enum AdsResultCode
	{
		kAdsReceived,
		kAdsShown,
		kAdsDismissed,
		kPointsSpendSucceed,
		kPointsSpendFailed,
		kNetworkError,
		kUnknownError,
		kOfferWallOnPointsChanged,
		/// <summary>
		/// Result enums number their ordinary codes from 0 and put their extension value at a
		/// separate base: share 10000, social 20000, pay 30000, ads 40000, user 50000, push 60000,
		/// custom 80000 and REC 90000.
		/// </summary>
		kAdsExtension = 40000
	}
	public enum AdsType
	{
		AD_TYPE_BANNER,
		AD_TYPE_FULLSCREEN,
		AD_TYPE_MOREAPP,
		AD_TYPE_OFFERWALL
	}
	public enum AnySDKType
	{
		/// <summary>
		/// Each plugin kind is a single bit from 1 to 512, so kinds can be combined in a mask; the
		/// listing order differs from the numeric order.
		/// </summary>
		Ads = 16,
		Analytics = 1,
		IAP = 8,
		Share = 2,
		User = 32,
		Social = 4,
		Push = 64,
		Crash = 128,
		Custom = 256,
		REC = 512
	}
	public enum CustomResultCode
	{
		kCustomExtension = 80000
	}
	public enum PayResultCode
	{
		kPaySuccess,
		kPayFail,
		kPayCancel,
		kPayNetworkError,
		kPayProductionInforIncomplete,
		kPayInitSuccess,
		kPayInitFail,
		kPayNowPaying,
		kPayRechargeSuccess,
		kPayExtension = 30000
	}
	public enum PushActionResultCode
	{
		kPushReceiveMessage,
		kPushExtensionCode = 60000
	}
	public enum RECResultCode
	{
		kRECInitSuccess,
		kRECInitFail,
		kRECStartRecording,
		kRECStopRecording,
		kRECPauseRecording,
		kRECResumeRecording,
		kRECEnterSDKPage,
		kRECQuitSDKPage,
		kRECShareSuccess,
		kRECShareFail,
		kRECExtension = 90000
	}
	public enum RequestResultCode
	{
		/// <summary>
		/// These two sit just above the pay extension base, at 31000 and 31001.
		/// </summary>
		kRequestSuccess = 31000,
		kRequestFail = 31001
	}
	public enum ShareResultCode
	{
		kShareSuccess,
		kShareFail,
		kShareCancel,
		kShareNetworkError,
		kShareExtension = 10000
	}
	public enum SocialRetCode
	{
		/// <summary>
		/// Starts at 1, so kScoreSubmitfail is 2 and kSocialGetGameFriends is 9.
		/// </summary>
		kScoreSubmitSucceed = 1,
		kScoreSubmitfail,
		kAchUnlockSucceed,
		kAchUnlockFail,
		kSocialSignInSucceed,
		kSocialSignInFail,
		kSocialSignOutSucceed,
		kSocialSignOutFail,
		kSocialGetGameFriends,
		kSocialExtensionCode = 20000
	}
	public enum TaskType
	{
		GUIDE_LINE,
		MAIN_LINE,
		BRANCH_LINE,
		DAILY,
		ACTIVITY,
		OTHER
	}
	public enum ToolBarPlace
	{
		/// <summary>
		/// Starts at 1, so kToolBarBottomRight is 6.
		/// </summary>
		kToolBarTopLeft = 1,
		kToolBarTopRight,
		kToolBarMidLeft,
		kToolBarMidRight,
		kToolBarBottomLeft,
		kToolBarBottomRight
	}
	public enum UserActionResultCode
	{
		kInitSuccess,
		kInitFail,
		kLoginSuccess,
		kLoginNetworkError,
		kLoginNoNeed,
		kLoginFail,
		kLoginCancel,
		kLogoutSuccess,
		kLogoutFail,
		kPlatformEnter,
		kPlatformBack,
		kPausePage,
		kExitPage,
		kAntiAddictionQuery,
		kRealNameRegister,
		kAccountSwitchSuccess,
		kAccountSwitchFail,
		kOpenShop,
		kUserExtension = 50000
	}
}

// Stands in for AnySDK's user plug-in: no platform account, so sign-in never calls back and nothing is supported.
using UnityEngine;

namespace anysdk
{
    public class AnySDKUser
    {
        static readonly AnySDKUser instance = new AnySDKUser();

        public static AnySDKUser getInstance() { return instance; }

        public void setListener(MonoBehaviour listener, string functionName) { }

        public void login() { }

        public bool isFunctionSupported(string functionName) { return false; }

        public void callFuncWithParam(string functionName) { }

        public string getUserID() { return ""; }
    }
}

// Stands in for AnySDK's payment plug-in: no payment plug-in is present, so nothing is ever paid.
using System.Collections.Generic;
using UnityEngine;

namespace anysdk
{
    public class AnySDKIAP
    {
        static readonly AnySDKIAP instance = new AnySDKIAP();

        public static AnySDKIAP getInstance() { return instance; }

        public void setListener(MonoBehaviour listener, string functionName) { }

        public List<string> getPluginId() { return new List<string>(); }

        public void payForProduct(Dictionary<string, string> productInfo, string pluginId) { }
    }
}

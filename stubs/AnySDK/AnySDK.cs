// Stands in for the AnySDK plug-in's entry point: initialising it does nothing.
namespace anysdk
{
    public class AnySDK
    {
        static readonly AnySDK instance = new AnySDK();

        public static AnySDK getInstance() { return instance; }

        public void init(string appKey, string appSecret, string privateKey, string oauthLoginServer) { }
    }
}

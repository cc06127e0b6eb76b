// Stand-in for Unity's Android bridge; "currentActivity" stands in for the platform SDK (sign-in answers, payment never completes).
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        /// <summary>Records the call; login/loginQQ/loginWX sign in Engine.SignInUser and answer next frame.</summary>
        public void Call(string methodName, params object[] args)
        {
            Engine.AndroidCalls.Add(methodName);
            if (methodName == "login" || methodName == "loginQQ" || methodName == "loginWX") SignIn();
        }
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)))
                return (T)(object)new AndroidJavaObject("currentActivity");
            return default(T);
        }

        /// <summary>The SDK's answer: SendMessage("SDKLogin", user) to the object holding a SignUpView, on the next frame; no user (null) never answers.</summary>
        static void SignIn()
        {
            string user = Engine.SignInUser;
            if (user == null) return;
            Engine.Later(() =>
            {
                var target = Engine.Best(Engine.Roots().SelectMany(r => r.SelfAndDescendants())
                    .Where(g => g.comps.Any(c => !c.isDestroyed && c.GetType().Name == "SignUpView")));
                if (target != null) target.SendMessage("SDKLogin", user);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Stands in for Unity's Android bridge and for the game's Android activity behind it, with the
// ad, billing and sign-in SDKs that it wraps: every call is printed, and the activity answers as
// those SDKs do, at once, by UnitySendMessage to the object that InitCallBackObjectName named.
namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public virtual void Call(string methodName, params object[] args) =>
            Debug.Log("[Android] " + methodName + "(" + string.Join(", ", args) + ")");

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        // getInstance gives the activity; no other static is called.
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new Activity();
    }

    class Activity : AndroidJavaObject
    {
        string callBackObjectName;

        public override void Call(string methodName, params object[] args)
        {
            base.Call(methodName, args);
            switch (methodName)
            {
                case "InitCallBackObjectName": callBackObjectName = (string)args[0]; break;
                // Billing never answers paid here.
                case "purchaseProduct": UnitySendMessage("BuyFail", args[0]); break;
                // The video is watched to its end.
                case "ShowRewardVideo": UnitySendMessage("showVideoCallBack", ""); break;
                case "TencentLogin": UnitySendMessage("LoginSuccess", new[] { "QQ", "WX", "GUEST" }[(int)args[0]]); break;
                case "ExitGame": Application.Quit(); break;
            }
        }

        void UnitySendMessage(string method, object arg) => GameObject.Find(callBackObjectName).SendMessage(method, arg);
    }
}

// Stand-in for the engine's Android bridge (AndroidJavaClass/AndroidJavaObject) and, behind it, the platform's
// activity that the game calls: billing ("PayGem_*") answers unpaid by sending OnFailed to the EgamePay object on the
// next frame, as the platform does; only a test's own call to PlatformActivity.AnswerNextPayAsPaid makes it answer paid.
// "ExitGame" answers as a player who confirms (OnExitGame); "MoreGame" logs.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { PlatformActivity.Call(methodName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }
    }

    public static class PlatformActivity
    {
        /// <summary>The object the platform answers, by name, as it does in the engine.</summary>
        public const string Receiver = "EgamePay";

        static bool answerPaid;

        static PlatformActivity() { Engine.Resetting += () => answerPaid = false; }

        /// <summary>For tests only: the next purchase is answered as paid.</summary>
        public static void AnswerNextPayAsPaid() { answerPaid = true; }

        internal static void Call(string method)
        {
            if (method.StartsWith("PayGem_"))
            {
                string answer = answerPaid ? "OnSuccessed" : "OnFailed";
                answerPaid = false;
                Engine.NextFrame(() =>
                {
                    GameObject receiver = GameObject.Find(Receiver);
                    if (receiver != null) receiver.SendMessage(answer, method);
                });
            }
            else if (method == "ExitGame")
            {
                GameObject receiver = GameObject.Find(Receiver);
                if (receiver != null) receiver.SendMessage("OnExitGame");
            }
            else
            {
                Debug.Log("platform: " + method);
            }
        }
    }
}

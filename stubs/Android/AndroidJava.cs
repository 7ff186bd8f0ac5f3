// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject and the phone shell's activity behind them (no Android
// here): every call is printed as "[android] method(args)" and answered the way the shell would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Queue<(string method, string text)> answers = new Queue<(string, string)>();

        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a))) + ")");
            switch (methodName)
            {
                case "pay":
                    // Billing always answers unpaid; only a test's own call of Host.PayAnswer makes it paid.
                    answers.Enqueue(("payBackcall", (Host.PayAnswer ? "true;" : "false;") + args[0]));
                    break;
                case "getAbout":
                case "getGMInfo":
                case "getGMPhoneInfo":
                case "getNetWorkFlowDesc":
                    answers.Enqueue((methodName + "Backcall", methodName + " of the stand-in shell"));
                    break;
                case "getDeviceId":
                    answers.Enqueue(("getDeviceIdBackcall", SystemInfo.deviceUniqueIdentifier));
                    break;
                case "exitGame":
                    Host.Exited = true;
                    break;
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // The shell has a more-games page to show.
            return methodName == "needShowMoreGameButton" ? (T)(object)true : default(T);
        }

        /// The shell answers on its own thread; Unity delivers UnitySendMessage at the next frame.
        internal static void Deliver()
        {
            while (answers.Count > 0)
            {
                var (method, text) = answers.Dequeue();
                GameObject target = GameObject.Find("__LocalApi");
                if (target != null)
                {
                    target.SendMessage(method, text, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        internal static void Reset()
        {
            answers.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();

        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return fieldName == "currentActivity" ? (T)(object)activity : default(T);
        }
    }
}

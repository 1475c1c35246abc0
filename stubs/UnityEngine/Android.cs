// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the app's
// Android activity: its ad, payment, channel, cross-promotion and exit calls. No ad is really
// shown and no payment is ever made.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        // Calls the static method of that name; an unknown name throws, as JNI does.
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

        object Call(string methodName, object[] args)
        {
            var m = GetType().GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + methodName);
            return m.Invoke(null, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)(object)new MainActivity() : default;
    }

    // The app's activity. Settings: AD_SWITCH, HB_SWITCH (0 or 1, default 0), CHANNEL (default "default").
    public class MainActivity : AndroidJavaObject
    {
        static string Setting(string name, string defaultValue) => Environment.GetEnvironmentVariable(name) ?? defaultValue;

        static void Print(string text) => Engine.Output("[Android] " + text);

        // Messages to the game arrive on the next frame, as on a phone.
        static void UnitySendMessage(string objectName, string methodName, string message) =>
            Engine.posted.Add(() =>
            {
                var target = GameObject.Find(objectName);
                if (target == null) Print("UnitySendMessage: object " + objectName + " not found");
                else target.SendMessage(methodName, message);
            });

        public static int AdSwitch(string unused) => Setting("AD_SWITCH", "0") == "1" ? 1 : 0;

        public static int HbSwitch(string unused) => Setting("HB_SWITCH", "0") == "1" ? 1 : 0;

        public static void GetTheChannel(string objectName) => UnitySendMessage(objectName, "SetTheChannel", Setting("CHANNEL", "default"));

        public static void PlayAd(string number)
        {
            Print("ad " + number + " shown");
            if (number == "1") UnitySendMessage("MainMenu", "VideoCall", "");
        }

        public static void offical_pay(string item) => Print("offical_pay " + item + ": no payment made");

        public static void readly_pay(string item) => Print("readly_pay " + item + ": no payment made");

        public static void showPushAd() => Print("showPushAd");

        public static void hidePushAd() => Print("hidePushAd");

        public static void MoreGame(string unused) => Print("MoreGame");

        public static void ExitGame()
        {
            Print("ExitGame");
            Application.Quit();
        }
    }
}

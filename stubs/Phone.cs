// Stand-in for the game's Android side (the Java classes com.example.passmsg.MainActivity and
// com.bribevia.moregames.webViewClass), reached through AndroidJavaClass. Each call prints one line
// of what the phone would show; the device's e-mail, version, referrer and installed packages are
// settings.
using System;
using System.Collections.Generic;

namespace com.example.passmsg
{
    public static class MainActivity
    {
        public static string Email = "no";
        public static string VersionName = "1.0";
        public static string Referrer = "";
        public static HashSet<string> InstalledPackages = new HashSet<string>();

        static string AdMobId = "";
        static bool InterstitialLoaded;

        internal static void Print(string line)
        {
            UnityEngine.Engine.Print("[phone] " + line.Replace("\n", "\\n"));
        }

        public static string getEmailNow()
        {
            return Email;
        }

        public static void sendGmail(string subject, string text, string to)
        {
            Print("mail to " + to + ": " + subject + " | " + text);
        }

        public static void SetIDsToJar(string admobId, string gameName)
        {
            AdMobId = admobId;
        }

        public static void LOADADMOB()
        {
            InterstitialLoaded = true;
            Print("admob: interstitial loaded (" + AdMobId + ")");
        }

        public static string SHOWADMOB()
        {
            if (!InterstitialLoaded)
            {
                return "no";
            }
            InterstitialLoaded = false;
            Print("admob: interstitial shown (" + AdMobId + ")");
            return "shown";
        }

        public static void SHOWRATING(string message)
        {
            Print("rating: " + message + " [RATE / LATER / NO]");
        }

        public static string getVersionName()
        {
            return VersionName;
        }

        public static string getReferrernow()
        {
            return Referrer;
        }

        public static void showUnityMsg(string msg)
        {
            Print("toast: " + msg);
        }

        public static void shareWhatsapp(string msg)
        {
            Print("share via WhatsApp: " + msg);
        }

        public static void shareTwitter(string msg)
        {
            Print("share via Twitter: " + msg);
        }

        public static void shareFBMessenger(string msg)
        {
            Print("share via Messenger: " + msg);
        }

        public static void showPromoCode(string message, string code)
        {
            Print("promo code: " + message + " [" + code + "]");
        }

        public static string isInstalled(string package)
        {
            return InstalledPackages.Contains(package) ? "true" : "false";
        }

        public static void SHOWPOPUP(string message, string yes, string cancel)
        {
            Print("popup: " + message + " [" + yes + " / " + cancel + "]");
        }

        public static void SHOWPOPUP(string message, string yes, string cancel, string title)
        {
            Print("popup: " + title + ": " + message + " [" + yes + " / " + cancel + "]");
        }
    }
}

namespace com.bribevia.moregames
{
    using com.example.passmsg;

    public static class webViewClass
    {
        static string PromoObject, PromoMethod;

        public static void nativeshare(string url, string text)
        {
            MainActivity.Print("share: " + text + " " + url);
        }

        public static void showPromo(string gameName, string objectName, string methodName, string description)
        {
            PromoObject = objectName;
            PromoMethod = methodName;
            MainActivity.Print("prompt: " + gameName + ": " + description + " [code: ____]");
        }

        public static bool AnswerPromo(string code)
        {
            UnityEngine.GameObject target = PromoObject == null ? null : UnityEngine.GameObject.Find(PromoObject);
            if (target == null)
            {
                return false;
            }
            PromoObject = null;
            MainActivity.Print("prompt answered: " + code);
            target.SendMessage(PromoMethod, code);
            return true;
        }

        public static void showToastMessage(string msg)
        {
            MainActivity.Print("toast: " + msg);
        }

        public static void showWebView(string url, string package, string mode)
        {
            if (mode == "justloaddontshow")
            {
                MainActivity.Print("webview loaded, hidden: " + url + " (" + package + ")");
            }
            else
            {
                MainActivity.Print("webview shown (" + mode + "): " + url + " (" + package + ")");
            }
        }
    }
}

// Stand-in for the Android pay SDK, a billing service: every charge answers unpaid unless a test sets Pays.
using System;
using com.unity3d.player;
using UnityEngine;

namespace com.adunion.sdk
{
    public class PaySdk
    {
        internal static bool Pays;
        private static string handleName;

        public static void onCreate(AndroidJavaObject activity)
        {
            Console.WriteLine("PaySdk onCreate");
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }

        public static void doCharge(int payid)
        {
            doCharge(payid, "");
        }

        public static void doCharge(int payid, string payStr)
        {
            Console.WriteLine("PaySdk doCharge " + payid + " " + payStr);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", (Pays ? "1" : "0") + "," + payid + "," + payStr);
        }
    }
}

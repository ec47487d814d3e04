// Stand-in for the Android ad SDK: prints what it is asked to show; a video answers as watched to its end.
using System;
using System.Drawing;
using com.unity3d.player;
using UnityEngine;

namespace com.adunion.sdk
{
    public class AdSdk
    {
        private static string handleName;
        private static RectangleF? icon;

        private static void Show(string what)
        {
            Console.WriteLine("AdSdk " + what);
        }

        public static void init(AndroidJavaObject activity)
        {
            Show("init");
        }

        public static void setHandleName(AndroidJavaObject activity, string name)
        {
            handleName = name;
        }

        public static void showBanner(AndroidJavaObject activity, string position)
        {
            Show("showBanner " + position);
        }

        public static void closeBannerAd(AndroidJavaObject activity)
        {
            Show("closeBannerAd");
        }

        public static void showFullAd(AndroidJavaObject activity, string type)
        {
            Show("showFullAd " + type);
        }

        public static void showVideo(AndroidJavaObject activity, string type)
        {
            Show("showVideo " + type);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
        }

        public static void MoreGame(AndroidJavaObject activity, string what)
        {
            Show("MoreGame " + what);
        }

        public static void showExitDialog(AndroidJavaObject activity, string text)
        {
            Show("showExitDialog " + text);
        }

        public static void showAlertDialog(string text)
        {
            Show("showAlertDialog " + text);
        }

        public static void showVideoIcon(string img, string position, int x, int y, int w, int h, bool animation)
        {
            Show(string.Join(" ", "showVideoIcon", img, position, x, y, w, h, animation));
            icon = new RectangleF(x, y, w, h);
        }

        public static void hiddenVideoIcon()
        {
            Show("hiddenVideoIcon");
            icon = null;
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return icon.HasValue && icon.Value.Contains(x, y);
        }
    }
}

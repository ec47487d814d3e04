// Stand-in for Unity's Android player: the current activity, and UnitySendMessage to a GameObject by name.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target != null)
                target.SendMessage(methodName, message);
        }
    }
}

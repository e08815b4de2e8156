/*
 * Returns the current activity from UnityPlayer's static field, disposing the class wrapper after
 * reading it.
 */
using UnityEngine;

public class AndroidUtils
{
    public static AndroidJavaObject GetAndroidActivity()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}

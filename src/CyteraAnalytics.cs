/*
 * Forwards named analytics events from Unity to static methods of an Android Java class. Awake
 * builds the Java class handle and calls InitKey with the key, secret and current activity. It
 * then sets the static isInitDone flag that LogEvent checks before sending anything. LogEvent
 * joins the parameter keys and the values into two "|||"-separated strings and passes them with
 * the event name. DebugLog has an empty body, so its messages go nowhere.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class CyteraAnalytics : MonoBehaviour 
{

    private static AndroidJavaClass DMOAnalytics;

    public string AndroidAppKey = string.Empty;
    public string AndroidAppSecret = string.Empty;

    /// <summary>
    /// Static and set only in Awake, so once any instance has woken it stays true for the rest of
    /// the run.
    /// </summary>
    public static bool isInitDone = false;


    public static void DebugLog(string message) {
	}
	


    private void Awake()
    {

		StartAndroid ();
		// Set after StartAndroid, so if the Java call throws, the flag stays false and later
		// events are dropped.
		isInitDone = true;
   
    }

    public static void LogEvent(string aEventName, List<DMOParams> aValueList)
    {
		if (!isInitDone) 
		{
			if (UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.LogError ("CyteraAnalytics - Init is not done... Something is broken or LogEvent is called in awake function - you maybe need to add an object with CyteraAnalytics in the scene");					
			return;
		}
		DebugLog("CyteraAnalytics - LogEvent");
		LogEventAndroid(aEventName, aValueList);
		DebugLog("----------- Event Log send to cytera Analytics : " + aEventName);

    }

    private void StartAndroid()
    {
        DebugLog("----------- CyteraAnalytics initializing !");
        DMOAnalytics = new AndroidJavaClass("com.sellaria.disneyanalyticsbridge.CyteraAnalyticsBridgeActivity");
        DMOAnalytics.CallStatic("InitKey", AndroidAppKey, AndroidAppSecret, AndroidUtils.GetAndroidActivity(), true);
    }



    /// <summary>
    /// Calls to this method are left out of builds without UNITY_ANDROID, so on other platforms
    /// LogEvent sends nothing.
    /// </summary>
    [Conditional("UNITY_ANDROID")]
    private static void LogEventAndroid(string aEventName, List<DMOParams> aValueList)
    {
        if (DMOAnalytics == null)
        {
            DebugLog("----------- CyteraAnalytics LogEventAndroid - Error DMOAnalytics not initialized !");
            return;
        }

        DebugLog("----------- DMOAnalytics is valid - send values!");

        string strKeyList = string.Empty;
        string strValueList = string.Empty;

        // An empty list sends the event with empty key and value lists; a null list throws.
        if (aValueList.Count > 0)
        {
            strKeyList = aValueList[0].Key;
            strValueList = aValueList[0].Value;

            // The first entry is always kept, but a later entry with a null or empty Value is
            // skipped, key included; (a,"1"),(b,""),(c,"3") gives keys "a|||c" and values "1|||3".
            for (int i = 1; i < aValueList.Count; ++i)
            {
                if (!string.IsNullOrEmpty(aValueList[i].Value))
                {
                    strKeyList += "|||";
                    strKeyList += aValueList[i].Key;

                    strValueList += "|||";
                    if (!string.IsNullOrEmpty(aValueList[i].Value))
                    {
                        strValueList += aValueList[i].Value;
                    }
                    else
                    {
                        strValueList += " ";
                    }
                }
            }
        }
        DebugLog(string.Format("Event {0}, {1}, {2}, DMOAnalytics is null : {3}", aEventName, strKeyList, strValueList, (DMOAnalytics == null)));
        DMOAnalytics.CallStatic("LogEvent", aEventName, strKeyList, strValueList);
    }

}

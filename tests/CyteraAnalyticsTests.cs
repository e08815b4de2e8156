/*
 * Checks that the analytics component, activated after its key and secret are set, initializes the
 * Java bridge, and that LogEvent sends keys and values as two strings joined by ||| only once init
 * is done.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CyteraAnalyticsTests
{
    const string Bridge = "com.sellaria.disneyanalyticsbridge.CyteraAnalyticsBridgeActivity";

    static string Start() => Output.Of(() =>
    {
        GameObject gameObject = new GameObject("CyteraAnalytics");
        gameObject.SetActive(false);
        CyteraAnalytics analytics = gameObject.AddComponent<CyteraAnalytics>();
        analytics.AndroidAppKey = "key";
        analytics.AndroidAppSecret = "secret";
        gameObject.SetActive(true);
    });

    static DMOParams Pair(string key, string value) => new DMOParams { Key = key, Value = value };

    [Fact]
    public void AwakeInitsTheBridgeAndLogEventSendsTheFilledPairs()
    {
        Assert.Contains(Bridge + ".InitKey(\"key\", \"secret\", com.unity3d.player.UnityPlayer.currentActivity, true)", Start());

        string sent = Output.Of(() => CyteraAnalytics.LogEvent("e", new List<DMOParams> { Pair("a", "1"), Pair("b", ""), Pair("c", "3") }));

        // Pair b has an empty value and is expected to be dropped from both strings.
        Assert.Contains(Bridge + ".LogEvent(\"e\", \"a|||c\", \"1|||3\")", sent);
    }

    [Fact]
    public void LogEventIsRefusedBeforeInitAndSendsAnEmptyList()
    {
        Start();
        // isInitDone is static, so it is cleared to fake a missing init and set back before the
        // next check.
        CyteraAnalytics.isInitDone = false;
        string refused = Output.Of(() => CyteraAnalytics.LogEvent("e", new List<DMOParams> { Pair("a", "1") }));
        Assert.Contains("Error: CyteraAnalytics - Init is not done", refused);
        Assert.DoesNotContain(".LogEvent(", refused);

        CyteraAnalytics.isInitDone = true;
        // An empty list is expected to send two empty strings.
        Assert.Contains(Bridge + ".LogEvent(\"e\", \"\", \"\")", Output.Of(() => CyteraAnalytics.LogEvent("e", new List<DMOParams>())));
    }
}

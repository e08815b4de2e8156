/*
 * Checks the rules of the rating prompt (launch count, days since the last popup, and the answer
 * to the popup) against a fresh preference file for each test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RateMyAppTests
{
    /// <summary>
    /// Its name is expected as the first argument of the Java popup call.
    /// </summary>
    readonly GameObject gameObject = new GameObject("RatingPopup");
    readonly RateMyApp rate;

    public RateMyAppTests()
    {
        // xUnit builds a new instance for each test, so each test gets its own empty preference
        // file and counts never carry over.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
        rate = gameObject.AddComponent<RateMyApp>();
    }

    [Fact]
    public void ItIsTimeToAskOnceTheLaunchesReachTheNumberOfStarts()
    {
        // Launches one to four are too few; the fifth Start reaches the threshold.
        for (int launch = 1; launch < 5; launch++)
        {
            gameObject.SendMessage("Start");
            Assert.False(rate.IsTimeToAskForRating());
        }
        gameObject.SendMessage("Start");
        Assert.True(rate.IsTimeToAskForRating());
    }

    [Fact]
    public void ShowRatingPopupStoresTheTimeAndAsksTheActivity()
    {
        string output = Output.Of(() => rate.ShowRatingPopup("t", "m", "y", "n", "r"));

        Assert.Contains("UnityPlayer.currentActivity.showRatingPopup(\"RatingPopup\", \"t\", \"m\", \"y\", \"n\", \"r\")", output);
        Assert.InRange(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("RateMyApp_LastPopupTime")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void YesOpensTheStorePageAndStopsAsking()
    {
        // Five recorded starts would make it time to ask, so the false below shows that answer 1
        // stops the asking.
        PlayerPrefs.SetInt("RateMyApp_StartsCount", 5);

        Assert.Contains("EtceteraAndroid: showWebView https://play.google.com/store/apps/", Output.Of(() => gameObject.SendMessage("OnClick", "1")));
        Assert.False(rate.IsTimeToAskForRating());
    }

    [Fact]
    public void DaysRuleAndTheOtherAnswers()
    {
        rate.mb_RateAfterNumberOfStarts = false;
        gameObject.SendMessage("Start");
        Assert.InRange(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("RateMyApp_LastPopupTime")), TimeSpan.Zero, TimeSpan.FromMinutes(1));
        // Backdating the last popup by eight days makes the days rule ask on the next Start.
        PlayerPrefs.SetString("RateMyApp_LastPopupTime", DateTime.Now.AddDays(-8).ToString());
        gameObject.SendMessage("Start");
        Assert.True(rate.IsTimeToAskForRating());
        rate.mb_RateAfterNumberOfDays = false;
        Assert.False(rate.IsTimeToAskForRating());

        rate.mb_RateAfterNumberOfDays = true;
        // Answer 2 keeps asking, a non-numeric answer throws without changing that, and answer 3
        // stops asking.
        rate.OnClick("2");
        Assert.True(rate.IsTimeToAskForRating());
        Assert.Throws<FormatException>(() => rate.OnClick("yes"));
        Assert.True(rate.IsTimeToAskForRating());
        rate.OnClick("3");
        Assert.False(rate.IsTimeToAskForRating());
    }
}

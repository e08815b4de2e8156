using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class IABAndroidManagerTests
{
    const string Item = "{\"itemId\":\"coins100\",\"developerPayload\":\"p\"}";
    readonly IABAndroidManager manager;
    readonly List<string> fired = new List<string>();

    public IABAndroidManagerTests()
    {
        // Each test starts with no listener on the static events.
        foreach (FieldInfo field in typeof(IABAndroidManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            field.SetValue(null, null);
        IABAndroidManager.autoConfirmPendingPurchases = true;
        manager = new GameObject("Manager").AddComponent<IABAndroidManager>();
    }

    static string Send(string method, string argument = null) =>
        Output.Of(() => GameObject.Find("IABAndroidManager").SendMessage(method, argument));

    /// <summary>
    /// For the item-and-payload events; with Item as the message, this records, for example, failed
    /// coins100 p.
    /// </summary>
    Action<string, string> Record(string name) => (itemId, payload) => fired.Add(name + " " + itemId + " " + payload);

    [Fact]
    public void BillingMessagesFireTheirEventsWithWhatJavaSent()
    {
        IABAndroidManager.billingSupportedEvent += supported => fired.Add("supported " + supported);
        IABAndroidManager.purchaseSucceededEvent += productId => fired.Add("succeeded " + productId);
        IABAndroidManager.purchaseSignatureVerifiedEvent += fields => fired.Add("verified " + fields["orderId"]);
        IABAndroidManager.purchaseSignatureVerificationFailedEvent += fields => fired.Add("not verified " + fields["orderId"]);
        IABAndroidManager.purchaseCancelledEvent += Record("cancelled");
        IABAndroidManager.confirmationFailedEvent += Record("confirmationFailed");
        IABAndroidManager.purchaseRefundedEvent += Record("refunded");
        IABAndroidManager.purchaseFailedEvent += Record("failed");
        IABAndroidManager.transactionsRestoredEvent += () => fired.Add("restored");
        IABAndroidManager.transactionRestoreFailedEvent += error => fired.Add("restore failed " + error);

        Send("billingSupported", "false");
        Send("purchaseSucceeded", "coins100");
        // With auto-confirm on, a verified signature is expected to confirm pending purchases.
        Assert.Contains("IABAndroid: confirmPendingPurchases", Send("purchaseSignatureVerified", "{\"orderId\":\"o1\"}"));
        Send("purchaseSignatureVerificationFailed", "{\"orderId\":\"o2\"}");
        foreach (string method in new[] { "purchaseCancelled", "confirmationFailed", "purchaseRefunded", "purchaseFailed" })
            Send(method, Item);
        IABAndroidManager.autoConfirmPendingPurchases = false;
        // Auto-confirm is off, yet restoring transactions is still expected to confirm pending
        // purchases.
        Assert.Contains("IABAndroid: confirmPendingPurchases", Send("transactionsRestored", ""));
        Send("transactionRestoreFailed", "timeout");

        // Entries follow the send order; a bool concatenated into a string gives False, not false.
        Assert.Equal(new[] { "supported False", "succeeded coins100", "verified o1", "not verified o2",
            "cancelled coins100 p", "confirmationFailed coins100 p", "refunded coins100 p", "failed coins100 p",
            "restored", "restore failed timeout" }, fired);
    }

    [Fact]
    public void GameNoticesFireTheirEvents()
    {
        IABAndroidManager.notifyToPauseGameEvent += () => fired.Add("pause");
        IABAndroidManager.notifyToReturnGameEvent += () => fired.Add("return");
        IABAndroidManager.notifyHomeViewEvent += () => fired.Add("home");

        Send("notifyToPauseGame");
        Send("notifyToReturnGame");
        Send("notifyHomeView");

        Assert.Equal(new[] { "pause", "return", "home" }, fired);
    }

    [Fact]
    public void DeadBuyOneChanceAsksJavaAgainAndTheAnswersReachTheGame()
    {
        IABAndroidManager.DeadPauseReturn += bought => fired.Add("dead " + bought);
        IABAndroidManager.isPayGameFromJava += paid => fired.Add("paid " + paid);

        // Both answers are expected to ask Java again for the paid state through BaseActivity's
        // current activity, and to fire DeadPauseReturn with true and then with false.
        Assert.Contains("BaseActivity.currentActivity.getIsPayFromJava()", Send("DeadBuyOneChanceIsBuy"));
        Assert.Contains("BaseActivity.currentActivity.getIsPayFromJava()", Send("DeadBuyOneChanceIsNotBuy"));
        Send("isPayGame", "false");

        Assert.Equal(new[] { "dead True", "dead False", "paid False" }, fired);
    }

    [Fact]
    public void CoinMessagesFireTheNumber()
    {
        IABAndroidManager.addCoin += coins => fired.Add("coins " + coins);
        IABAndroidManager.addCoinByGrif += coins => fired.Add("grif " + coins);

        // The counts arrive as text; the events are expected to carry 50 and 20.
        Send("purchaseCoinSucceed", "50");
        Send("grifForCoin", "20");

        Assert.Equal(new[] { "coins 50", "grif 20" }, fired);
    }

    [Fact]
    public void BadJsonAutoConfirmOffAndNoListenerFireAndThrowNothing()
    {
        // With no listeners at all, each handler must return without throwing.
        manager.purchaseFailed(Item);
        manager.billingSupported("true");
        manager.transactionsRestored("");
        manager.DeadBuyOneChanceIsBuy();
        manager.isPayGame("true");
        manager.purchaseCoinSucceed("5");

        IABAndroidManager.purchaseFailedEvent += Record("failed");
        IABAndroidManager.purchaseSignatureVerificationFailedEvent += fields => fired.Add("not verified");
        // None of these three is a JSON object, and no event is expected to fire for any of them.
        manager.purchaseFailed("[\"coins100\"]");
        manager.purchaseFailed("not json");
        manager.purchaseSignatureVerificationFailed("42");
        Assert.Empty(fired);

        IABAndroidManager.autoConfirmPendingPurchases = false;
        // Unlike transactionsRestored above, a verified signature must not confirm when
        // auto-confirm is off.
        Assert.DoesNotContain("confirmPendingPurchases", Output.Of(() => manager.purchaseSignatureVerified("{\"orderId\":\"o1\"}")));
    }
}

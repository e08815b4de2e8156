/*
 * Calls every PurchaseUtil method and checks that on Android each reaches BaseActivity's current
 * activity with its argument. Off Android, only two of them print a U3D line and none calls Java.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class PurchaseUtilTests
{
    const string Activity = "Java call: com.lordato.brave.BaseActivity.currentActivity.";

    static string CallAll() => Output.Of(() =>
    {
        PurchaseUtil.purchaseProduct("coins100");
        PurchaseUtil.notifyPayTheGame();
        PurchaseUtil.checkPurchase();
        PurchaseUtil.LogDeathMessage("fell");
        PurchaseUtil.LogDistanceMessage("1234");
        PurchaseUtil.DeadBuyOneChance();
        PurchaseUtil.getIsPayFromJava();
        PurchaseUtil.notifyExchangeDialog();
        PurchaseUtil.goGetGrif();
    });

    [Fact]
    public void EachCallReachesTheActivity()
    {
        string output = CallAll();

        foreach (string call in new[] { "notifyPurchase(\"coins100\")", "notifyPayTheGame()", "checkPurchase()",
            "LogDeathMessage(\"fell\")", "LogDistanceMessage(\"1234\")", "DeadBuyOneChance()", "getIsPayFromJava()",
            "notifyExchangeDialog()", "goGetGrif()" })
            Assert.Contains(Activity + call + "\n", output);
    }

    [Fact]
    public void OffAndroidNothingReachesJava()
    {
        // Runs PurchaseUtil's static constructor while the platform still reads Android, before it
        // is switched.
        RuntimeHelpers.RunClassConstructor(typeof(PurchaseUtil).TypeHandle);
        Application.platform = RuntimePlatform.WindowsEditor;
        try
        {
            Assert.Equal("U3D notifyExchangeDialog\nU3D goGetGrif\n", CallAll());
        }
        finally
        {
            // Platform is static and shared, so it is put back even when the assertion fails.
            Application.platform = RuntimePlatform.Android;
        }
    }
}

// Plays the host's part: builds the scene's objects, makes the game's calls once, then plays the
// Android side, delivering each input line "ObjectName Method Argument" with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

GameObject analyticsObject = new GameObject("CyteraAnalytics");
analyticsObject.SetActive(false);
CyteraAnalytics analytics = analyticsObject.AddComponent<CyteraAnalytics>();
analytics.AndroidAppKey = "example-key";
analytics.AndroidAppSecret = "example-secret";
analyticsObject.SetActive(true);
// Named so that input lines starting with IABAndroidManager reach it through GameObject.Find.
new GameObject("IABAndroidManager").AddComponent<IABAndroidManager>();
GameObject rateObject = new GameObject("RateMyApp");
RateMyApp rate = rateObject.AddComponent<RateMyApp>();
// AddComponent runs only Awake here, so Start is sent by hand before IsTimeToAskForRating is
// asked.
rateObject.SendMessage("Start");

// Subscribes a printer to each public event, whatever its delegate type: the compiled lambda boxes
// every argument into an object array, so an Action<bool> event raised with false prints its name
// and [false].
foreach (EventInfo e in typeof(IABAndroidManager).GetEvents())
{
    ParameterExpression[] parameters = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
    Expression values = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
    Expression print = Expression.Call(((Action<string, object[]>)PrintEvent).Method, Expression.Constant(e.Name), values);
    e.AddEventHandler(null, Expression.Lambda(e.EventHandlerType, print, parameters).Compile());
}

CyteraAnalytics.LogEvent("level_start", new List<DMOParams>
{
    new DMOParams { Key = "level", Value = "1" },
    new DMOParams { Key = "bonus", Value = "" },
    new DMOParams { Key = "coins", Value = "250" },
});
PurchaseUtil.purchaseProduct("coins100");
PurchaseUtil.notifyPayTheGame();
PurchaseUtil.checkPurchase();
PurchaseUtil.LogDeathMessage("fell");
PurchaseUtil.LogDistanceMessage("1234");
PurchaseUtil.DeadBuyOneChance();
PurchaseUtil.getIsPayFromJava();
PurchaseUtil.notifyExchangeDialog();
PurchaseUtil.goGetGrif();
if (rate.IsTimeToAskForRating())
    rate.ShowRatingPopup("Rate us", "Enjoying the game?", "Rate now", "No, thanks", "Later");

string input;
while ((input = Console.ReadLine()) != null)
{
    // Splitting into at most three parts keeps any spaces inside the argument; a line holding only
    // a name sends an empty method name, which SendMessage reports as having no receiver.
    string[] parts = input.Split(' ', 3);
    GameObject target = GameObject.Find(parts[0]);
    if (target == null)
        Console.WriteLine("No GameObject named '" + parts[0] + "'");
    else
        target.SendMessage(parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? parts[2] : null);
}

static void PrintEvent(string name, object[] values) => Console.WriteLine("Event: " + name + " " + JsonSerializer.Serialize(values));

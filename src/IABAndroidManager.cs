/*
 * Receives callbacks from the Android side by method name and turns each one into a static C#
 * event. String payloads are parsed into a bool, an int or a JSON Hashtable before being passed
 * on. Because the events are static, subscribers never need a reference to this component. Awake
 * renames the GameObject to the class name so the Java side can address it, and keeps it alive
 * across scene loads. Some purchase callbacks also call IABAndroid.confirmPendingPurchases after
 * notifying subscribers.
 */
using System;
using UnityEngine;
using System.Collections;
using Prime31;


public class IABAndroidManager : MonoBehaviour
{
	/// <summary>
	/// When true, every verified signature leads to confirmPendingPurchases. transactionsRestored
	/// confirms whatever this flag is set to.
	/// </summary>
	public static bool autoConfirmPendingPurchases = true;

	// Fired after hitting the server to verify that the billing service is supported.  
	public static event Action<bool> billingSupportedEvent;

	// Fired after an item is purchased
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<Hashtable> purchaseSignatureVerificationFailedEvent;
	public static event Action<string, string> purchaseCancelledEvent;         // itemId, developerPayload
	public static event Action<string, string> confirmationFailedEvent;        // itemId, developerPayload
	public static event Action<string, string> purchaseRefundedEvent;           // itemId, developerPayload
	public static event Action<string, string> purchaseFailedEvent;            // itemId, developerPayload

	// Transactions restored event that will be called one time when all the transactions have been restored from the android server
	public static event Action transactionsRestoredEvent;

	// Failed to restore transactions event.  The string is the error received from the android side.
	public static event Action<string> transactionRestoreFailedEvent;
	public static event Action notifyToPauseGameEvent;
	public static event Action<bool> DeadPauseReturn;
	public static event Action<bool> isPayGameFromJava;
	public static event Action<int> addCoin;
	public static event Action<int> addCoinByGrif;
    public static event Action notifyToReturnGameEvent;	
    public static event Action notifyHomeViewEvent;
    public void notifyToPauseGame()
    {
		notifyToPauseGameEvent.fire();

        Debug.Log("notifyToPauseGameEvent");
    }
    public void notifyToReturnGame()
    {
        notifyToReturnGameEvent.fire();

        Debug.Log("notifyToReturnGame");
    }   
	
    public void notifyHomeView()
    {
        notifyHomeViewEvent.fire();

        Debug.Log("notifyHomeView");
    }
    void Awake()
    {
    	// set the GameObject name to the class name for easy access from Android
        gameObject.name = GetType().ToString();
        // Without this, a callback arriving after a scene change would find no receiver with this
        // name.
        DontDestroyOnLoad( this );
    }
	
	//****
	//**** All methods below this point are called from Java. Do not change any of the method signatures!
	//****

	public void billingSupported( string isSupported )
	{
		// bool.Parse accepts only "true" or "false", in any letter case and with surrounding
		// whitespace. Any other text throws a FormatException.
		if( billingSupportedEvent != null )
			billingSupportedEvent( bool.Parse( isSupported ) );
	}
	
	
	public void purchaseSignatureVerified( string json )
	{
		if( purchaseSignatureVerifiedEvent != null )
		{
			// The JSON is parsed only when someone is subscribed. A null parse result skips the
			// event silently.
			var dict = json.hashtableFromJson();
            if( dict != null )
                purchaseSignatureVerifiedEvent( dict );
		}
		
		// Confirmation runs even when the event had no subscribers or the JSON failed to parse.
		if( autoConfirmPendingPurchases )
			IABAndroid.confirmPendingPurchases();
	}
	
	
	public void purchaseSignatureVerificationFailed( string json )
	{
		if( purchaseSignatureVerificationFailedEvent != null )
		{
			var dict = json.hashtableFromJson();
            if( dict != null )
                purchaseSignatureVerificationFailedEvent( dict );
		}
	}


	public void purchaseSucceeded( string productID )
	{
		if( purchaseSucceededEvent != null )
			purchaseSucceededEvent(productID);
	}
	
	
	public void purchaseCancelled( string json )
	{
		if( purchaseCancelledEvent != null )
		{
			var dict = json.hashtableFromJson();
            // The payload needs both an itemId and a developerPayload key. A missing key makes the
            // Hashtable indexer return null, and ToString on that throws.
            if( dict != null )
                purchaseCancelledEvent( dict["itemId"].ToString(), dict["developerPayload"].ToString() );
		}
	}
	
	
	public void confirmationFailed( string json )
	{
		if( confirmationFailedEvent != null )
		{
			var dict = json.hashtableFromJson();
			if( dict != null )
				confirmationFailedEvent( dict["itemId"].ToString(), dict["developerPayload"].ToString() );
		}
	}

	public void purchaseRefunded( string json )
	{
		if( purchaseRefundedEvent != null )
		{
			var dict = json.hashtableFromJson();
			if( dict != null )
				purchaseRefundedEvent( dict["itemId"].ToString(), dict["developerPayload"].ToString() );
		}
	}
	
	public void purchaseFailed( string json )
	{
		if( purchaseFailedEvent != null )
		{
			var dict = json.hashtableFromJson();
			if( dict != null )
				purchaseFailedEvent( dict["itemId"].ToString(), dict["developerPayload"].ToString() );
		}
	}
	
	
	/// <summary>
	/// The string parameter is unused. Pending purchases are confirmed after every restore, even
	/// with no subscribers.
	/// </summary>
	public void transactionsRestored( string empty )
	{
		if( transactionsRestoredEvent != null )
			transactionsRestoredEvent();

		IABAndroid.confirmPendingPurchases();
	}
	
	public void transactionRestoreFailed( string error )
	{
		if( transactionRestoreFailedEvent != null )
			transactionRestoreFailedEvent( error );
	}
	/// <summary>
	/// Both outcomes call PurchaseUtil.getIsPayFromJava first. DeadPauseReturn then carries true
	/// for bought and false for not bought.
	/// </summary>
	public void DeadBuyOneChanceIsBuy()
	{
		Debug.Log("IAB: IsBuy");
		PurchaseUtil.getIsPayFromJava();
		DeadPauseReturn.fire(true);
	}
	public void DeadBuyOneChanceIsNotBuy()
	{
		Debug.Log("IAB: NotBuy");
		PurchaseUtil.getIsPayFromJava();
		DeadPauseReturn.fire(false);
	}
	
	public void isPayGame( string isPay )
	{
		isPayGameFromJava.fire( bool.Parse( isPay ) );
	}

	public void purchaseCoinSucceed(string numString)
	{
		// For example, "500" logs the number and fires addCoin with 500. Text that is not an
		// integer makes int.Parse throw before the log or the event.
		int num = int.Parse(numString);
		Debug.Log("IAB purchaseCoinSucceed : num is "+numString);
		addCoin.fire(num);
	}

	public void grifForCoin(string numString)
	{
		// This follows the same parsing rule as purchaseCoinSucceed, but the value goes to
		// addCoinByGrif subscribers instead.
		int grifValue = int.Parse(numString);
		Debug.Log("IAB grifForCoin : num is "+numString);
		addCoinByGrif.fire(grifValue);
	}
}

/*
 * Forwards game events and purchase requests from Unity to the Android activity by calling Java
 * methods of the same name on one cached activity object. On other platforms every method returns
 * without doing anything. The static constructor fetches the activity once before first use, and
 * all methods share it.
 */
using UnityEngine;

public class PurchaseUtil
{
    /// <summary>
    /// Stays null off Android, which is why each method checks the platform before using it.
    /// </summary>
    private static AndroidJavaObject _plugin;

    static PurchaseUtil()
    {
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
        // The using block disposes only the class wrapper; the fetched activity object is kept.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.lordato.brave.BaseActivity"))
        {
            _plugin = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
	
	public static void purchaseProduct(string productId)
    {
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
        // The product id is passed through unchanged, and no result comes back to the caller.
        _plugin.Call("notifyPurchase", productId);
    }

    public static void notifyPayTheGame() {
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("notifyPayTheGame");
		Debug.Log("u3d call notifyPayTheGame");
	}
	
	//用于检查内购是否成功回调
	public static void checkPurchase(){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
       	// Returns nothing, so it does not report here whether a purchase succeeded.
       	_plugin.Call("checkPurchase");
	}
	
	//是否死亡
	public static void LogDeathMessage(string deathMessage){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("LogDeathMessage",deathMessage);
	}
	
	//死亡发送死亡坐标
	public static void LogDistanceMessage(string DistanceMessage){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("LogDistanceMessage",DistanceMessage);
	}
	
	public static void DeadBuyOneChance(){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("DeadBuyOneChance");
	}
	
	public static void getIsPayFromJava(){
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("getIsPayFromJava");
		Debug.Log("U3D getIsPayFromJava");
	}
	
	public static void notifyExchangeDialog(){
		// This runs before the platform check, so the message is logged on every platform.
		Debug.Log("U3D notifyExchangeDialog");
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("notifyExchangeDialog");
	}
	
	public static void goGetGrif(){
		// Logged before the platform check, so it also appears when not running on Android.
		Debug.Log("U3D goGetGrif");
		if(Application.platform!=RuntimePlatform.Android){
			return;
		}
		_plugin.Call("goGetGrif");
	}

}

/*
 * A static bridge from game code to Java methods on the running Android activity. Most public
 * wrappers check Application.isEditor and, only outside the editor, call an Android_ helper that
 * fetches UnityPlayer.currentActivity and invokes the Java method of the same name. Each helper
 * opens and disposes its Java class and activity references within the one call, so no handle or
 * other state is kept between calls. Booleans cross the bridge as "1" or "0" strings and integers
 * as boxed ints, so the Java methods must declare matching parameter types.
 */
using System;
using UnityEngine;

public class ExternalFunctionsPlugin : MonoBehaviour {
	public const string mainLeaderBoard = "MainLeaderboard";

	public static void Android_BuyItem(string prodName) {
		Debug.Log("Android_BuyItem(); prodName: " + prodName);
		// Call<int> looks up a Java method with an int return type, so BuyItem on the activity
		// must return int; the returned value is discarded. The using blocks release both Java
		// references when the call ends.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("BuyItem", new object[] { prodName });
	}
	
	public static string Android_GetCFBundleVersion() {
		Debug.Log("Android_GetCFBundleVersion");
		// Unlike the void helpers, this one returns the activity's string result to the caller.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			return (jo.Call<string>("GetCFBundleVersion"));
	}
	
	public static void Android_RestorePurchase() {
		Debug.Log("Android_RestorePurchase.");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("RestorePurchase");
	}
	
	public static void Android_TapJoyShowMarketplace() {
		Debug.Log("Android_TapJoyShowMarketplace.");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("TapJoyShowMarketplace");
	}
	
	public static void Android_ShowChartBoost() {
		Debug.Log("Android_ShowChartBoost.");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("ShowChartBoost");
	}
	
	public static void Android_InitConfig(string noifierObjectName, string _kLeaderboardID, string _kChartBoostappId, string _kChartBoostappSignature, string _kFlurryID, bool _kIsEnableGameCenter, string _kMobClixAppId, string _kAdMobAppId, string _kTapJoyAppID, string _kTapJoySecretKey, string _currencyID, int _androidStorType) {
		Debug.Log("Android_InitConfig.");
		// The twelve arguments go in this exact order. _kIsEnableGameCenter is sent as "1" or "0",
		// and _androidStorType stays a boxed int, so the Java InitConfig signature must take a
		// String in that position and an int last.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("InitConfig", new object[] { noifierObjectName, _kLeaderboardID, _kChartBoostappId, _kChartBoostappSignature, _kFlurryID, _kIsEnableGameCenter ? "1" : "0", _kMobClixAppId, _kAdMobAppId, _kTapJoyAppID, _kTapJoySecretKey, _currencyID, _androidStorType });
	}
	
	public static void Android_TrackEvent(string eventName) {
		Debug.Log("Android_TrackEvent.");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("TrackEvent", new object[] { eventName });
	}
	
	public static void Android_TrackTimedEvent(string eventName, bool isEnd) {
		Debug.Log("Android_TrackTimedEvent.");
		// isEnd is sent as the string "1" for true and "0" for false, not as a Java boolean.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("TrackTimedEvent", new object[] { eventName, isEnd ? "1" : "0" });
	}

	public static void Android_ShowAds(int orientType) {
		Debug.Log("Android_ShowAds.");
		// orientType is passed through unchanged as an int, so its meaning is defined only on the
		// Java side.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("ShowAds", new object[] { orientType });
	}

	public static void Android_HideAds() {
		Debug.Log("Android_HideAds.");
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			jo.Call<int>("HideAds");
	}

	/// <summary>
	/// Unlike the other wrappers, this forwards straight to the Android helper with no
	/// Application.isEditor check.
	/// </summary>
	public static void InitConfig(string noifierObjectName, string _kLeaderboardID, string _kChartBoostappId, string _kChartBoostappSignature, string _kFlurryID, bool _kIsEnableGameCenter, string _kMobClixAppId, string _kAdMobAppId, string _kTapJoyAppID, string _kTapJoySecretKey, string _currencyID, int _androidStorType) {
		Android_InitConfig(noifierObjectName, _kLeaderboardID, _kChartBoostappId, _kChartBoostappSignature, _kFlurryID, _kIsEnableGameCenter, _kMobClixAppId, _kAdMobAppId, _kTapJoyAppID, _kTapJoySecretKey, _currencyID, _androidStorType);
	}

	public static void ShowLeaderBoard() {
		if(Application.isEditor) {
		}
		else {
		}
	}
	
	public static void ShowAchivment() {
		if(Application.isEditor) {
		}
		else {
		}
	}

	public static void ShowChartBoost() {
		if(Application.isEditor) {
		}
		else {
			Android_ShowChartBoost();
		}
	}

	public static void ShowAds(int orientType) {
		if(Application.isEditor) {
		}
		else {
			Android_ShowAds(orientType);
		}
	}

	public static void HideAds() {
		if(Application.isEditor) {
		}
		else {
			Android_HideAds();
		}
	}

	public static void SubmitScoresToLeaderBoard(string leaderBoardName, int score) {
		if(Application.isEditor) {
		}
		else {
		}
	}

	public static void SubmitAchivment(string achivmentName) {
		if(Application.isEditor) {
		}
		else {
		}
	}
	
	public static void BuyItem(string prodName) {
		// A product whose PlayerPrefs int stored under its own name is 1 counts as already owned
		// and is not bought again. GetInt returns 0 for a missing key, so a product that has never
		// been recorded goes through to the purchase.
		if (PlayerPrefs.GetInt (prodName) == 1) {
			return;
		}
		
		if(Application.isEditor) {
		}
		else {
		// The name is lowercased only when sent to the activity, while the PlayerPrefs check above
		// uses the original casing. For example, "CoinPack" is checked as "CoinPack" but sent as
		// "coinpack".
		Android_BuyItem(prodName.ToLower());	
		}
	}

	public static void RestorePurchase() {
		Debug.Log("RestorePurchase");
		
		if(Application.isEditor) {
		}
		else {
			Android_RestorePurchase();
		}
	}

	public static void TrackEvent(string eventName) {
		if(Application.isEditor) {
		}
		else {
			Android_TrackEvent(eventName);
		}
	}
	
	public static void TrackTimedEvent(string eventName, bool isEnd) {
		if(Application.isEditor) {
		}
		else {
			Android_TrackTimedEvent(eventName, isEnd);
		}
	}

	public static void ScheduleNotification(int year, int month, int day, int hour, int minute, string title, string message, int badgeNumber, string messageID) {
		if(Application.isEditor) {
		}
		else {
		}

	}
	
	public static void RemoveAllNotifications () {
		if(Application.isEditor) {
		}
		else {
		}
	}

	public static void TapJoyShowMarketplace() {
		if(Application.isEditor) {
		}
		else {
		Android_TapJoyShowMarketplace();
		}
	}
	
	public static void TapJoyActionComplete(string actionID) {

		
		if(Application.isEditor) {
		}
		else {
			Debug.Log("TapJoyActionComplete.");
			// This method calls the activity inline rather than through an Android_ helper, using
			// the same fetch-activity-then-call pattern.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				jo.Call<int>("TapJoyActionComplete", new object[] { actionID });
		}
	}

	public static void TapJoyRequestPoints() {
		if(Application.isEditor) {
		}
		else {
		}
	}

	/// <summary>
	/// There is no Application.isEditor check here, so this method always goes through the Android
	/// activity; the same holds for GetEmail.
	/// </summary>
	public static string GetUserName() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			return (jo.Call<string>("GetUserName"));
	}

	public static string GetEmail() {
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			return (jo.Call<string>("GetEmail"));
	}
	
	public static string GetCFBundleVersion() {
		// In the editor this returns String.Empty without touching Java, so callers receive a
		// string on every platform.
		if(Application.isEditor) {
			return String.Empty;
		}
		else {
			return Android_GetCFBundleVersion();
		}
	}

}

/*
 * Static bridge between game code and ExternalFunctionsPlugin for leaderboards, achievements, ads,
 * purchases, analytics events, local notifications and point-balance calls, and most of its
 * methods skip the plugin when Application.isEditor is true. InitConfig finds the scene's
 * ExternalFunctions instance and passes its GameObject name and the IDs from GlobalSettingObject
 * to the plugin. Purchases go out as store IDs and come back through the instance method
 * PurchasedNotifiction, which marks the item in PlayerPrefs and broadcasts to every GameObject. In
 * the editor, BuyItem fakes that reply one second later.
 */
using System;
using UnityEngine;

public class ExternalFunctions : MonoBehaviour {

    public const string mainLeaderBoard = "MainLeaderboard";

    /// <summary>
    /// Store ID of the last editor-simulated purchase. It is static so that BuyItem can hand it to
    /// FakePurchasedNotifiction, which runs later through Invoke and takes no arguments.
    /// </summary>
    public static string lastDecodedProdName = string.Empty;


    public static void InitConfig()
    {
        Debug.Log("Unity InitConfig");
        // FindObjectOfType returns one active ExternalFunctions in the loaded scenes, and its
        // GameObject name is what the plugin receives. An empty name is still sent when no
        // instance is found.
        ExternalFunctions linkedFunctions = (ExternalFunctions)GameObject.FindObjectOfType(typeof(ExternalFunctions));
        string goName = string.Empty;

        if (linkedFunctions != null)
            goName = linkedFunctions.name;
        else
            Debug.Log("ExternalFunctions is not linked!!!!!!!!!!!!!!");

        if (Application.isEditor == false)
        {
            GlobalSettingObject settings = GlobalSettingObject.GetGlobalSettingObject();
            ExternalFunctionsPlugin.InitConfig(goName, settings.kLeaderboardID, settings.kChartBoostappId,
                settings.kChartBoostappSignature, settings.kFlurryID,
                settings.kIsEnableGameCenter, settings.kMobClixAppId, settings.kAdMobAppId,
                settings.kTapJoyAppID, settings.kTapJoySecretKey, settings.currencyID, settings.kAndroidStorType);
        }
    }

    public static void ShowLeaderBoard()
    {
		if (Application.isEditor == false)
        ExternalFunctionsPlugin.ShowLeaderBoard();
    }
    
    public static void ShowAchivment()
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.ShowAchivment();
    }

    /// <summary>
    /// Gated only by Settings.isChartBoost, which ZenlaRiaWebService.GetSettings can load from the
    /// server reply.
    /// </summary>
    public static void ShowChartBoost()
    {
        if (Settings.GetInstance().isChartBoost)
        {
            ExternalFunctionsPlugin.ShowChartBoost();
        }
    }

    public static void ShowAds(int orientType)
    {
        if (Settings.GetInstance().isBanner)
        {
            // This PlayerPrefs counter persists across sessions and reads 0 when unset. With
            // BannerFreq 2, the calls store 1, then 2, and the third call resets it to 0 and shows
            // the banner, so a banner appears on every (BannerFreq + 1)th call; BannerFreq 0 shows
            // one on every call.
            if (PlayerPrefs.GetInt("BannerFreq") < Settings.GetInstance().BannerFreq)
            {
                PlayerPrefs.SetInt("BannerFreq", PlayerPrefs.GetInt("BannerFreq") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("BannerFreq", 0);
                ExternalFunctionsPlugin.ShowAds(orientType);
            }
        }
    }

    public static void HideAds()
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.HideAds();
    }
    
    public static void SubmitScoresToLeaderBoard(string leaderBoardName, int score)
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.SubmitScoresToLeaderBoard(getFullName(leaderBoardName), score);
    }
    
    public static void SubmitAchivment(string achivmentName)
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.SubmitAchivment(getFullName(achivmentName));
    }
    
    public static void BuyItem(string prodName)
    {
        string prodID = GameIDToStoreID(prodName);
        
        ExternalFunctions.TrackEvent("Trying to buy "+prodName+"("+prodID+")"); 
        // A stored 1 under the store ID key stops the call before any purchase request or
        // simulated reply is made.
        if (PlayerPrefs.GetInt(prodID) == 1)
        {
            return;
        }
        
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.BuyItem(prodID);
        else
        {
            // Editor path: it remembers the store ID, and after one second
            // FakePurchasedNotifiction feeds it into PurchasedNotifiction as if the store had
            // confirmed it.
            lastDecodedProdName = prodID;
            ((ExternalFunctions)GameObject.FindObjectOfType(typeof(ExternalFunctions))).Invoke("FakePurchasedNotifiction", 1);
        }
    }

    public void FakePurchasedNotifiction()
    {
        ((ExternalFunctions)GameObject.FindObjectOfType(typeof(ExternalFunctions))).PurchasedNotifiction(lastDecodedProdName);
    }

    public static void RestorePurchase()
    {
        Debug.Log("RestorePurchase");
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.RestorePurchase();
    }

    public static void TrackEvent(string eventName)
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.TrackEvent(eventName);
    }
    
    public static void TrackTimedEvent(string eventName, bool isEnd)
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.TrackTimedEvent(eventName, isEnd);
    }
    
    public static void ScheduleNotification(int year, int month, int day, int hour, int minute, string title, string message, int badgeNumber, string messageID)
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.ScheduleNotification(year, month, day, hour, minute, title, message, badgeNumber, messageID);
    }

    public static void RemoveAllNotifications()
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.RemoveAllNotifications();
    }
    

    // tap joy
    public static void TapJoyShowMarketplace()
    {
        TrackEvent("Open Tap Joy Marketplace");
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.TapJoyShowMarketplace();
    }

    public static void TapJoyActionComplete(string actionID)
    {
        ExternalFunctionsPlugin.TapJoyActionComplete(actionID);
    }

    public static void TapJoyRequestPoints()
    {
        if (Application.isEditor == false)
            ExternalFunctionsPlugin.TapJoyRequestPoints();
    }
    
    public static string GetCFBundleVersion()
    {
        if (Application.isEditor == false)
            return ExternalFunctionsPlugin.GetCFBundleVersion();

        return string.Empty;
    }

	
	public static string GetUserName()
	{
		if (Application.isEditor == false)
		   return string.Empty;
		return "User Name";
	}
	
	public static string GetEmail()
	{
		if (Application.isEditor == false)
		   return string.Empty;
		return "jane.doe@mail.example";
	}
	
    /// <summary>
    /// Prefixes the bundle version: version "1.2" and suffix "Score" give "1.2.Score". In the
    /// editor the version is empty, which gives ".Score", although the submit methods do not call
    /// the plugin there.
    /// </summary>
    public static string getFullName(string tarSufix)
    {
        return GetCFBundleVersion() + "." + tarSufix;
    }

    /// <summary>
    /// Receives a store ID and converts it to the game ID, which becomes both the PlayerPrefs key
    /// and the broadcast argument. An unknown store ID yields an empty key.
    /// </summary>
    public void PurchasedNotifiction(string prodName)
    {
        string prodID = StoreIDToGameID(prodName);
        Debug.Log("PurchasedNotifiction(); prodName: "+ prodName +" ("+prodID+")");
        // A stored 2 is left untouched, and any other value, including an unset 0, becomes 1.
        if (PlayerPrefs.GetInt(prodID) != 2)
        {
            PlayerPrefs.SetInt(prodID, 1);
        }
        // The array is a snapshot taken before sending. The null checks skip objects destroyed by
        // earlier handlers, since Unity's == reports destroyed objects as null. The second pass
        // starts only after every object has received the first message, and DontRequireReceiver
        // avoids errors for objects without the method.
        UnityEngine.Object[] allObjects = GameObject.FindObjectsOfType(typeof(GameObject));
        
        foreach (GameObject curGameObject in allObjects)
        {
            if (curGameObject != null)
                curGameObject.SendMessage("OnPurchasedNotifiction", prodID, SendMessageOptions.DontRequireReceiver);
        }

        foreach (GameObject curGameObject in allObjects)
        {
            if (curGameObject != null)
                curGameObject.SendMessage("OnPurchasedNotifictionSecond", prodID, SendMessageOptions.DontRequireReceiver);
        }
        
    }	
	
    /// <summary>
    /// Forwards the point quantity unparsed, as the raw string received, to
    /// OnUpdatePointNotifiction on every GameObject.
    /// </summary>
    public void TapJoyPointNotification(string pointQty)
    {
        Debug.Log("TapJoyPointNotification(); pointQty: " + pointQty);
        UnityEngine.Object[] allObjects = GameObject.FindObjectsOfType(typeof(GameObject));

        foreach (GameObject curGameObject in allObjects)
        {
            if (curGameObject != null)
                curGameObject.SendMessage("OnUpdatePointNotifiction", pointQty, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Linear search through the parallel arrays in which the first match wins. If GameID is
    /// {"coins","noads"} and StoreID is {"s1","s2"}, then "noads" returns "s2", and no match
    /// returns an empty string.
    /// </summary>
    public static string GameIDToStoreID(string itemName)
    {
        for (int i = 0; i != GlobalSettingObject.GetGlobalSettingObject().GameID.Length; i++)
        {
            if (GlobalSettingObject.GetGlobalSettingObject().GameID[i] == itemName)
            {
                return GlobalSettingObject.GetGlobalSettingObject().StoreID[i];
            }
        }
        return string.Empty;
    }
    
    public static string StoreIDToGameID(string itemName)
    {
        for (int i = 0; i != GlobalSettingObject.GetGlobalSettingObject().StoreID.Length; i++)
        {
            if (GlobalSettingObject.GetGlobalSettingObject().StoreID[i] == itemName)
            {
                return GlobalSettingObject.GetGlobalSettingObject().GameID[i];
            }
        }
        return string.Empty;
    }
}

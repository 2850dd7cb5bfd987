/*
 * ScriptableObject asset holding per-app configuration: service IDs and keys, feature flags,
 * localization tables and the product ID mapping. GetGlobalSettingObject loads the asset named
 * GlobalSettingObject from a Resources folder on first use and caches it in a static field shared
 * by all callers.
 */
using UnityEngine;



public class GlobalSettingObject: ScriptableObject
{
    
    public bool isPaid;
    
    public string otherGamesConfigSplitTestURL;

    public string kLeaderboardID;
    
    public string kChartBoostappId;
    public string kChartBoostappSignature;
    
    public string kFlurryID;

    public bool kIsEnableGameCenter;
    public bool kIsPostFeedback;
    public bool kIsOtherGameBanner;

    public string kMobClixAppId;
    public string kAdMobAppId;

    public string kTapJoyAppID;
    public string kTapJoySecretKey;

    public int kAndroidStorType;

    public SystemLanguage[] curLANGUAGE;
    public exAtlas[] localeAtlas;
    public exBitmapFont[] localeFont;
    

    /// <summary>
    /// Parallel arrays in which GameID[i] and StoreID[i] name the same product for the
    /// ExternalFunctions lookups.
    /// </summary>
    public string[] GameID;
    public string[] StoreID;

    public string ZenlaRiaServiceID = string.Empty;
    public string ZenlaRiaServiceVersion = string.Empty;

    public string rateAppLink = string.Empty;

    public string actionId = string.Empty;

    public static GlobalSettingObject _curGlobalSettingObject;

    public bool kIsRestore = true;

    public string currencyID = string.Empty;

    
    public static GlobalSettingObject GetGlobalSettingObject()
    {

        // Resources.Load returns null when no such asset exists. The cache then stays null and
        // loading is retried on the next call.
        if (_curGlobalSettingObject == null)
        {
            _curGlobalSettingObject = (GlobalSettingObject)Resources.Load("GlobalSettingObject");
        }
        return _curGlobalSettingObject;
    }
    
    
    public int getCurLanguageIndex()
    {
        SystemLanguage langType = Application.systemLanguage;
        // Falls back to index 0 when the system language is not listed, and the first match wins.
        int foundIndex = 0;
        for (int i = 0; i != curLANGUAGE.Length; i++)
        {
            if (curLANGUAGE[i] == langType)
            {
                foundIndex = i;
                break;
            }
        }
        Debug.Log("Language: " + curLANGUAGE[foundIndex]);

        return foundIndex;
    }
}

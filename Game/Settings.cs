/*
 * Holds the player's persistent state: coins, owned and selected shop items, opened and passed
 * levels, sound switches and ad frequencies. GetInstance lazily loads one shared instance from
 * player prefs under "settings", and Save writes the whole object back. Coin additions save at
 * once; other changes stay in memory until Save is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Settings
{
    public static Settings _curSettings;

    // core
    public int coinQty = 0;
    public int totalEarnedCoinQty = 0;
    public bool isKidsMode = false;
    public bool isEnableRedeem = false;

    // shop
    public List<KeyValuePair<string, float>> boughtItems = new List<KeyValuePair<string, float>>();
    /// <summary>
    /// One selection list per player, indexed 0 and 1; any other playerIndex is out of range.
    /// </summary>
    public List<string>[] selectedItems = new List<string>[] { new List<string>(), new List<string>() };

    // levelsMap
    public List<int> openedLevels = new List<int>();
    public List<int> passedLevels = new List<int>();

    //for chartboost
    public bool isChartBoost = true;
    public bool isBanner = true;
    public bool isOtherGame = true;
    public int FullAdvFreq = 1;
    public int BannerFreq = 1;
    public int LevelFullAdvFreq = 1;

    public List<OtherGamesModel> OtherGames = new List<OtherGamesModel>();

    /// <summary>
    /// Counts calls in a player-pref counter. FullAdvFreq 0 always shows, -1 never shows; otherwise
    /// the counter climbs to the frequency and then resets. With frequency 2, the counter goes 0 to
    /// 1 (false), then 1 to 2 (false), then resets to 0 (true), so the ad shows on every third
    /// call.
    /// </summary>
    public bool IsShowMainMenuChartBoost()
    {
        if (GetInstance().FullAdvFreq == 0) return true;
        if (GetInstance().FullAdvFreq == -1) return false;
        if (PlayerPrefs.GetInt("FullAdvFreq") < GetInstance().FullAdvFreq)
        {
            PlayerPrefs.SetInt("FullAdvFreq", PlayerPrefs.GetInt("FullAdvFreq") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("FullAdvFreq", 0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same counting scheme as the main-menu check, with its own counter key and LevelFullAdvFreq.
    /// </summary>
    public bool IsShowLevelChartBoost()
    {
        if (GetInstance().LevelFullAdvFreq == 0) return true;
        if (GetInstance().LevelFullAdvFreq == -1) return false;
        if (PlayerPrefs.GetInt("LevelFullAdvFreq") < GetInstance().LevelFullAdvFreq)
        {
            PlayerPrefs.SetInt("LevelFullAdvFreq", PlayerPrefs.GetInt("LevelFullAdvFreq") + 1);
        }
        else
        {
            PlayerPrefs.SetInt("LevelFullAdvFreq", 0);
            return true;
        }

        return false;
    }

    // Sounds...
    public bool isMusicOn = true, isSoundOn = true;

    public void AddCoin(int add_CoinQty)
    {
        coinQty += add_CoinQty;
        GetInstance().Save();
    }

    public void EarnCoin(int add_CoinQty)
    {
        coinQty += add_CoinQty;
        totalEarnedCoinQty += add_CoinQty;
        GetInstance().Save();
    }

    public void RemoveCoin(int qty)
    {
        // Clamps at zero: 5 coins minus 5 and 5 coins minus 8 both leave 0.
        if (coinQty - qty > 0) coinQty -= qty;
        else coinQty = 0;
    }

    public int GetCoinQty()
    {
        int curQty = coinQty;
        // Testing mode reports 10000 regardless of the stored count, which also lets BuyItem
        // succeed.
        if (GlobalNavigationController.isTesting) curQty = 10000;
        return curQty;
    }

    // shop methods................................
    public void SetShopItem(string tarItem, float tarValue)
    {
        // Breaking right after Remove matters, because continuing to enumerate a modified List
        // throws. The item is then appended with its new value.
        foreach (KeyValuePair<string, float> curPair in boughtItems)
            if (curPair.Key == tarItem)
            {
                boughtItems.Remove(curPair);
                break;
            }
        boughtItems.Add(new KeyValuePair<string, float>(tarItem, tarValue));
    }

    public float GetShopItem(string tarItem)
    {
        foreach (KeyValuePair<string, float> curPair in boughtItems)
            if (curPair.Key == tarItem)
                return curPair.Value;
        return 0;
    }

    public bool isItemSelected(int playerIndex, string tarItem)
    {
        return selectedItems[playerIndex].Contains(tarItem);
    }

    public void SelectItem(int playerIndex, string tarItem)
    {
        if (!selectedItems[playerIndex].Contains(tarItem)) selectedItems[playerIndex].Add(tarItem);
    }

    public void UnSelectItem(int playerIndex, string tarItem)
    {
        if (selectedItems[playerIndex].Contains(tarItem)) selectedItems[playerIndex].Remove(tarItem);
    }
    //..............................

    public bool BuyItem(string itemName, int itemPrice, bool isBuyFirst)
    {
        // On success, marks the item owned with value 1 and deducts the price. On failure, either
        // starts the first ticket purchase or opens the buy-more dialog.
        if (GetCoinQty() >= itemPrice)
        { // buy
            SetShopItem(itemName, 1);
            RemoveCoin(itemPrice);
            return true;
        }
        else
        { // can not buy
            if (isBuyFirst) ExternalFunctions.BuyItem("ticket1");
            else GlobalNavigationController.getInstance().ShowBuyMoreDialog();
            return false;
        }
    }

    public bool AddItem(string tarItem, float qty)
    {
        return true;
    }

    // Food counter methods
    public bool SetFoodForLevel(int levelID, int tarValue)
    {
        return false;
    }

    // Score methods
    public bool SetScoreForLevel(int levelID, int tarValue)
    {
        return false;
    }

    // leveles...............
    public void OpenLevel(int levelID, bool force = false)
    {
        // Adds the level only when it is not yet open and is either forced or consistent, so a
        // repeated call does nothing.
        if (!isLevelOpen(levelID))
            if (force || checkForConsistency(levelID))
            {
                this.openedLevels.Add(levelID);
            }
    }

    public bool isLevelOpen(int levelID)
    {
        return this.openedLevels.Contains(levelID);
    }

    public void PassLevel(int levelID)
    {
        if (!isLevelPassed(levelID))
        {
            this.passedLevels.Add(levelID);
        }
    }

    /// <summary>
    /// Requires levels 0 through levelID-2 to be open. For levelID 3 it checks 0 and 1; for 0 or 1
    /// the loop is empty and it returns true.
    /// </summary>
    public bool checkForConsistency(int levelID)
    {
        for (int i = 0; i < levelID - 1; i++)
            if (!openedLevels.Contains(i)) return false;
        return true;
    }

    /// <summary>
    /// Scans levels 1 to levelID and returns one less than the first unopened level. With 1 open
    /// and 2 missing, getNextLevelID(3) gives 1; with all open it gives levelID+1.
    /// </summary>
    public int getNextLevelID(int levelID)
    {
        for (int i = 1; i < levelID + 1; i++)
            if (!openedLevels.Contains(i)) return i - 1;
        return levelID + 1;
    }

    public bool isLevelPassed(int levelID)
    {
        return this.passedLevels.Contains(levelID);
    }
    //...........................

    public static void SetDefaults()
    {
        // Gives the blue bus if it is not owned and opens level 0. It adds 400 coins on every call
        // while the global isPaid flag is set, and grants 5 coins only once, guarded by the
        // isFirstRun player pref.
        Settings curSettings = GetInstance();
        string strItem = HeroBus.BUS_TYPEToString(HeroBus.BUS_TYPE.BT_Blue);
        if (curSettings.GetShopItem(strItem) == 0) curSettings.SetShopItem(strItem, 1);
        curSettings.OpenLevel(0, true);

        // for full version add 400 Gem
        if (GlobalSettingObject.GetGlobalSettingObject().isPaid)
            curSettings.AddCoin(400);

        if (PlayerPrefs.GetInt("isFirstRun") != 1)
        {
            GetInstance().AddCoin(5);
            PlayerPrefs.SetInt("isFirstRun", 1);
        }

        GetInstance().Save();
    }

    // methods for serialization.............
    public static Settings GetInstance()
    {
        // Tries the saved copy first and falls back to a fresh default object when nothing loads.
        if (_curSettings == null)
            _curSettings = SerializationHelper.LoadPref<Settings>("settings");
        if (_curSettings == null) _curSettings = new Settings();
        return _curSettings;
    }

    // save settings
    public void Save()
    {
        SerializationHelper.SavePref<Settings>("settings", this);
    }
    //............................
}

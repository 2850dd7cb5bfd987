/*
 * Sets up and judges the level at list index 8. It is the same timed run as Level8, with a longer
 * clock and a different target stop. InitLevel pools the level's prefabs, shows the time indicator
 * and finds the BusStop on "BusStop_ToIn". Each frame, LevelController runs the base
 * ProcessLevelRules, which calls ProcessLevelComplete here. That method requests a win when the
 * bus is in the stop and the hero has stopped, and a loss when time runs out. A crash whose fine
 * exceeds the coins held also fails the level. The outcome callbacks pause the game and show the
 * failed menu or the rating complete menu.
 */
using UnityEngine;

public class Level9 : LevelBase
{
    MainGameController curMainGameController;
    public bool isAllowToPutBigObjs = true;
    BusStop targetBusStop;

    public Level9()
    {
        // Index 8 is this object's position in LevelController's list, so it is not the number in
        // the class name.
        levelID = 8;
        levelSceneName = "Level9";
        levelOpenPrice = 8;
    }

    public override void InitLevel(bool isReload)
    {
        // Must come first, because it stores the start time that every remaining-time read
        // subtracts.
        base.InitLevel(isReload);

        curMainGameController = MainGameController.getInstance();
        GUIController.getInstance().SwitchCoinLeftIndicator(false);
        GUIController.getInstance().SwitchTimeLeftIndicator(true);
        // Prefabs are pooled in the CG_LEVEL group under ObjectsToClear. That group is emptied by
        // LevelController.OnDestroy, which is why each load adds them again.
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car4", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car5", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car6", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car7", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);


        ObjectsCache.getInstance().AddToCache("GameField/Things/Cow", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        // 400 seconds, or 800 in kids mode. With 800, GetRemainingTimeString starts at 13:20.
        levelMaxTime = 400 * (Settings.GetInstance().isKidsMode ? 2 : 1);

        // The win check reads isBusInside on this stop every frame. A missing "BusStop_ToIn"
        // object or component makes the load throw here.
        targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
    }

    public override void ProcessLevelRules()
    {
       
        base.ProcessLevelRules();
    }

    public override void ObjectAdded(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        base.ObjectAdded(tarLVL_OBJECT_TYPES);
    }

    public override void ObjectRemoved(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        base.ObjectRemoved(tarLVL_OBJECT_TYPES);
    }

    public override void ProcessLevelComplete()
    {
        // The win and the time-out are tested one after the other in the same frame. Only the
        // first request to reach LevelController takes effect, because its isLevelComplete guard
        // blocks the second.
        if ((targetBusStop.isBusInside) && (GUIController.GetCurHero().isStop()))
        {
            LevelController.getInstance().LevelComplete();
        }

        if (GetRemainingTime() <= 0)
            LevelController.getInstance().LevelFiled();
    }


    public override void LevelFiled()
    {
        // Reached from LevelController.LevelFiled after the in-game menu is hidden. The base call
        // sets isLevelComplete.
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        // Shows the rating complete menu. The base call then saves settings.
        GUIController.getInstance().ShowLevelCompleteRateMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        // Any key other than the title and the main description falls through to an empty string.
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            case LVL_DESCRIPTION_TYPES.LDT_TITLE: return "Find the right way";
            case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: return "Make the slalom with more obstacles, \noil and turns";
        }
        return string.Empty;
    }

    public override bool BusCrash(int coins)
    {
        base.BusCrash(coins);

        // Example: holding 10 coins, a 4-coin crash gives 6, so the decrease plays and play goes
        // on with false returned. Holding 3, the same crash gives -1, so the level fails and true
        // is returned.
        if (Settings.GetInstance().coinQty - coins >= 0)
        {
            GUIController.getInstance().PlayDecreaseCoins(coins);
            return false;
        }
        else
        {
            LevelController.getInstance().LevelFiled();
            return true;
        }
    }

    public override void CopProcessing(int coins, Transform tarTr)
    {
        // A zero fine becomes 1, so every call ends in a cop call, and a zero fine never reaches
        // BusCrash as it does in the base version.
        if (coins == 0)
            coins = 1;
        MainGameController.getInstance().CallCop(coins, tarTr);
    }
}

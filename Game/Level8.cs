/*
 * Sets up and judges the level stored at list index 7. The run is timed. It is won once the bus is
 * inside the BusStop on the scene object "BusStopDown" and the current hero has stopped. It is
 * lost when the clock runs out, or when a crash fine is larger than the coins the player holds.
 * LevelController calls InitLevel when the scene loads and ProcessLevelRules every frame, and
 * through LevelBase that ends in ProcessLevelComplete here. Win and loss both go to
 * LevelController first, whose guard lets only the first outcome through, and it then calls back
 * into LevelComplete or LevelFiled here to pause the game and show the result menu.
 */
using UnityEngine;

public class Level8 : LevelBase
{
    MainGameController curMainGameController;
    public bool isAllowToPutBigObjs = true;
    BusStop targetBusStop;

    /// <summary>
    /// The index 7 matches this object's position in LevelController's list, where entry 0 is
    /// Level1.
    /// </summary>
    public Level8()
    {
        levelID = 7;
        levelSceneName = "Level8";
        levelOpenPrice = 8;
    }

    public override void InitLevel(bool isReload)
    {
        // The base call records the start time that GetRemainingTime measures from, so it must run
        // before the timer is first read.
        base.InitLevel(isReload);

        curMainGameController = MainGameController.getInstance();
        // The HUD shows the remaining time and not the coins left, matching the time-based loss
        // check below.
        GUIController.getInstance().SwitchCoinLeftIndicator(false);
        GUIController.getInstance().SwitchTimeLeftIndicator(true);
        // Each prefab path is pooled under ObjectsToClear in the CG_LEVEL group, using the count
        // given for it. LevelController.OnDestroy clears that group when the scene goes, so every
        // load adds these entries again.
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

        // 240 seconds, or 480 in kids mode.
        levelMaxTime = 240 * (Settings.GetInstance().isKidsMode ? 2 : 1);

        // If the scene has no object named "BusStopDown" carrying a BusStop, this line throws when
        // the level loads, because the win check needs the stop every frame.
        targetBusStop = GameObject.Find("BusStopDown").GetComponent<BusStop>();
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
        // Both tests run on every frame. If the bus arrives on the same frame the clock reaches
        // zero, LevelController.LevelComplete sets its flag first and the LevelFiled call that
        // follows is ignored.
        if ((targetBusStop.isBusInside) && (GUIController.GetCurHero().isStop()))
        {
            LevelController.getInstance().LevelComplete();
        }

        if (GetRemainingTime() <= 0)
            LevelController.getInstance().LevelFiled();
    }

    public override void LevelFiled()
    {
        // Reached from LevelController.LevelFiled. The base call only marks the level as ended.
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        // Reached from LevelController's completion coroutine about one second after the win. It
        // shows the rating form of the complete menu, and the base call saves settings.
        GUIController.getInstance().ShowLevelCompleteRateMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        // Only the title and the main description are defined, and any other key returns an empty
        // string.
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            case LVL_DESCRIPTION_TYPES.LDT_TITLE: return "Oil on the road";
            case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: return "Drive along the road and make \nthe slalom carefully";
        }
        return string.Empty;
    }

    public override bool BusCrash(int coins)
    {
        // The base overload does nothing and returns false.
        base.BusCrash(coins);

        // Example: with 5 coins held, a 3-coin crash leaves 2, so the decrease animation plays and
        // false is returned. With 2 held, the result is -1, so the level fails and true is
        // returned.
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
        // A zero fine is raised to 1, so a cop is called every time here. The base method sends a
        // zero fine to BusCrash instead.
        if (coins == 0)
            coins = 1;
        MainGameController.getInstance().CallCop(coins, tarTr);
    }
}

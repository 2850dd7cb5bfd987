/*
 * Sets up a test level at index 3 with the scene "Level_test_4", timed at 160 seconds. It pools
 * its prefabs, keeps its own start time and length without calling base.InitLevel, and overrides
 * GetRemainingTime so the timer reads those fields. Its per-frame ProcessLevelComplete never
 * requests a win. It only fails the level through LevelController once time runs out, so
 * LevelComplete here runs only when something else calls LevelController.LevelComplete. The
 * outcome callbacks pause the game and show the failed menu or the plain complete menu.
 */
using UnityEngine;

public class Level_test_4 : LevelBase
{
    MainGameController curMainGameController;
    public bool isAllowToPutBigObjs = true;
    /// <summary>
    /// These hide the LevelBase fields of the same name; GetRemainingTime overrides the base's so
    /// that the timer reads these.
    /// </summary>
    float levelStartTime;
    float levelMaxTime;
    BusStop targetBusStop;

    public Level_test_4()
    {
        // Index 3, with no open price set, so the base default of 10 stays.
        levelID = 3;
        levelSceneName = "Level_test_4";
    }

    public override void InitLevel(bool isReload)
    {
        // Two passenger prefabs and three car prefabs go into the CG_LEVEL pool under
        // ObjectsToClear. That pool is cleared when LevelController is destroyed.
        curMainGameController = MainGameController.getInstance();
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

        // base.InitLevel is skipped, so this start time is the only one the timer uses.
        levelStartTime = MainGameController.GetGameTime();
        // 160 seconds, shown as 02:40 at the start, with no kids-mode scaling.
        levelMaxTime = 160;

        // Throws during the load if the scene has no BusStop on "BusStop_ToIn".
        targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
    }

    public override float GetRemainingTime()
    {
        // Reads this class's fields and goes below zero once the 160 seconds are used up.
        return levelMaxTime - (MainGameController.GetGameTime() - levelStartTime);
    }

    public override void ProcessLevelRules()
    {
        // The timer string is built here and set again by the base call below. Both use the same
        // GetRemainingTime override, so they agree.
        float remainingTime = GetRemainingTime();
        string timeStr = "00:00";
        if (remainingTime > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(remainingTime);
            timeStr = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }
        GUIController.getInstance().SetTimerIndicator(timeStr);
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
        // The only result this check produces is a failure, once the remaining time reaches zero
        // or below.
        if (GetRemainingTime() <= 0)
            LevelController.getInstance().LevelFiled();
    }


    public override void LevelFiled()
    {
        // Pauses the game and shows the failed menu, and the base call marks the level as ended.
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        // Shows the plain complete menu, and the base call saves settings.
        GUIController.getInstance().ShowLevelCompleteMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            // Only the title is defined, and every other key returns an empty string.
            case LVL_DESCRIPTION_TYPES.LDT_TITLE: return "Pickup the peoples and transport them to the next station";
        }
        return string.Empty;
    }
}

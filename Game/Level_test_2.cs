/*
 * Sets up a test level at index 1 with the scene "Level_test_2". It is a 60-second run, won when
 * the bus is inside the BusStop on "BusStop_ToIn" and the hero has stopped, and lost when time
 * runs out. It keeps its own start time and length and never calls base.InitLevel. Because it
 * overrides GetRemainingTime, every timer read, including the one in the base ProcessLevelRules,
 * uses these private fields. It pools fewer prefabs, leaves the HUD indicators unchanged, has no
 * kids-mode scaling and shows the plain complete menu.
 */
using UnityEngine;

public class Level_test_2 : LevelBase
{
    MainGameController curMainGameController;
    public bool isAllowToPutBigObjs = true;
    /// <summary>
    /// These fields hide the LevelBase fields of the same name; GetRemainingTime overrides the base's
    /// so that the timer reads these.
    /// </summary>
    float levelStartTime;
    float levelMaxTime;
    BusStop targetBusStop;

    public Level_test_2()
    {
        // No open price is set, so the base default of 10 stays.
        levelID = 1;
        levelSceneName = "Level_test_2";
    }

    public override void InitLevel(bool isReload)
    {
        // base.InitLevel is not called, so the start time set below is the only one the timer
        // uses.
        curMainGameController = MainGameController.getInstance();
        // Only one passenger prefab and three car prefabs are pooled, all in the CG_LEVEL group
        // that is cleared when the scene is destroyed.
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 10,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5,
                                              curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

        levelStartTime = MainGameController.GetGameTime();
        // A fixed 60 seconds, with no kids-mode doubling.
        levelMaxTime = 60; 

        // Throws during the load if the scene lacks a BusStop on "BusStop_ToIn".
        targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
    }

    public override float GetRemainingTime()
    {
        // Reads this class's own fields, so the base's levelMaxTime has no effect here.
        return levelMaxTime - (MainGameController.GetGameTime() - levelStartTime);
    }

    public override void ProcessLevelRules()
    {
        float remainingTime = GetRemainingTime();
        string timeStr = "00:00";
        if (remainingTime > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(remainingTime);
            timeStr = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }
        GUIController.getInstance().SetTimerIndicator(timeStr);
        // The base sets the timer again, through GetRemainingTime, and then runs ProcessLevelComplete.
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
        // Both checks run every frame. LevelController's guard makes whichever request arrives
        // first the outcome.
        if ((targetBusStop.isBusInside) && (GUIController.GetCurHero().isStop()))
        {
            LevelController.getInstance().LevelComplete();
        }

        if (GetRemainingTime() <= 0)
            LevelController.getInstance().LevelFiled();
    }

    
    public override void LevelFiled()
    {
        // Pauses and shows the failed menu after LevelController has hidden the in-game menu.
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        // Shows the plain complete menu and not the rating one used by Level8 and Level9.
        GUIController.getInstance().ShowLevelCompleteMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            // Only the title is defined, and every other key returns an empty string.
            case LVL_DESCRIPTION_TYPES.LDT_TITLE: return "Drive the bus and stop it at the bus station.";
        }
        return string.Empty;
    }
}

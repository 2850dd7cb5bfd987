/*
 * Sets up a test level at index 2 with the scene "Level_test_3". It gives the player 60 seconds to
 * stop the bus inside the BusStop on "BusStop_ToIn". Like the other test levels, it skips
 * base.InitLevel and keeps its own start time and length. GetRemainingTime is overridden to read
 * them, so both timer updates in a frame show the same value. The win and time-out checks run each
 * frame from the base ProcessLevelRules and go through LevelController, which accepts only the
 * first. The outcome callbacks pause the game and show either the failed menu or the plain
 * complete menu.
 */
using UnityEngine;

public class Level_test_3 : LevelBase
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

    public Level_test_3()
    {
        // Index 2 is the position LevelController's list would use, and no open price is set, so
        // 10 applies.
        levelID = 2;
        levelSceneName = "Level_test_3";
    }

    public override void InitLevel(bool isReload)
    {
        // Two passenger prefabs and three car prefabs are pooled. No HUD indicator is switched, so
        // the indicators keep whatever state they already had.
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

        // The start time is recorded here, because base.InitLevel, which would normally do it, is
        // never called.
        levelStartTime = MainGameController.GetGameTime();
        // 60 seconds, and kids mode does not change it.
        levelMaxTime = 60;

        // The win check needs this stop on every frame, so a missing object makes the load throw.
        targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
    }

    public override float GetRemainingTime()
    {
        // Reads the private fields, which gives 60 minus the seconds elapsed, going negative after
        // time is up.
        return levelMaxTime - (MainGameController.GetGameTime() - levelStartTime);
    }

    public override void ProcessLevelRules()
    {
        // Example: 47.3 seconds left gives TimeSpan parts of 0 minutes and 47 seconds, which shows
        // 00:47. At 0 or below, 00:00 is shown.
        float remainingTime = GetRemainingTime();
        string timeStr = "00:00";
        if (remainingTime > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(remainingTime);
            timeStr = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }
        GUIController.getInstance().SetTimerIndicator(timeStr);
        // The base sets the timer again through GetRemainingTime and then calls ProcessLevelComplete.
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
        // The win and the time-out are both tested on every frame, and LevelController's guard
        // ignores whichever comes second.
        if ((targetBusStop.isBusInside) && (GUIController.GetCurHero().isStop()))
        {
            LevelController.getInstance().LevelComplete();
        }

        if (GetRemainingTime() <= 0)
            LevelController.getInstance().LevelFiled();
    }


    public override void LevelFiled()
    {
        // Pauses the game and shows the failed menu. The base call then sets isLevelComplete.
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        // Uses the plain complete menu. The base call saves settings and sets isLevelComplete.
        GUIController.getInstance().ShowLevelCompleteMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            // Only the title is defined, and every other key returns an empty string.
            case LVL_DESCRIPTION_TYPES.LDT_TITLE: return "Give way for the people on the zebra-crossing";
        }
        return string.Empty;
    }
}

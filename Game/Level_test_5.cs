/*
 * Timed level with a 160-second limit. InitLevel pre-fills the object cache with pedestrians, bus
 * passengers and cars parented under ObjectsToClear in the level cache group, and it records the
 * start time. ProcessLevelRules shows the remaining time as mm:ss before the base rules run.
 * ProcessLevelComplete fails the level once that time is used up, and this class adds no success
 * check. Failure and completion both pause the game and open their menu before the base handler
 * runs.
 */
using System;
using UnityEngine;

public class Level_test_5 : LevelBase
{
    MainGameController curMainGameController;
    float levelStartTime;
    float levelMaxTime;
    BusStop targetBusStop;
    public bool isAllowToPutBigObjs = true;
    public Level_test_5()
    {
        // Set at construction so they are available before InitLevel runs.
        levelID = 4;
        levelSceneName = "Level_test_5";
    }

    public override void InitLevel(bool isReload)
    {
        curMainGameController = MainGameController.getInstance();
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
        // GetRemainingTime measures from this value, so calling InitLevel again, whatever isReload
        // is, restarts the clock.
        levelStartTime = MainGameController.GetGameTime();
        levelMaxTime = 160;
        targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
    }

    public override float GetRemainingTime()
    {
        // Goes negative after the limit: a start of 10 and a current time of 180 give 160 - 170 =
        // -10.
        return (levelMaxTime - (MainGameController.GetGameTime() - levelStartTime));
    }

    public override void ProcessLevelRules()
    {
        float remainingTime = GetRemainingTime();
        string timeStr = "00:00";
        // Zero or negative time shows 00:00. Seconds are truncated, so 75.4 s shows 01:15 and 0.5
        // s already shows 00:00.
        if (remainingTime > 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(remainingTime);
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
        // Only the clock is checked here, so reaching zero remaining time fails the level.
        if (GetRemainingTime() <= 0)
        {
            LevelController.getInstance().LevelFiled();
        }
    }

    public override void LevelFiled()
    {
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelFailedMenuView();
        base.LevelFiled();
    }

    public override void LevelComplete()
    {
        MainGameController.getInstance().PauseGame();
        GUIController.getInstance().ShowLevelCompleteMenuView();
        base.LevelComplete();
    }

    public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        switch (tarLVL_DESCRIPTION_TYPES)
        {
            case LVL_DESCRIPTION_TYPES.LDT_TITLE:
                return "Oil on the road!";
            default:
                break;
        }
        return string.Empty;
    }


}

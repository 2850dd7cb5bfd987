/*
 * Holds the timing, star scoring and per-frame rule handling that the level classes build on.
 * InitLevel records the game time, and GetRemainingTime, the timer string and the star count all
 * work from it. ProcessLevelRules is called every frame by LevelController. It updates the HUD
 * timer, runs each ObjectApperRule and then hands over to ProcessLevelComplete, which subclasses
 * override to decide win or loss. The virtual outcome, crash and cop methods give defaults that
 * subclasses replace or extend through base calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBase{

    /// <summary>
    /// These are the keys for GetLevelDescr, which returns an empty string for any key a level does
    /// not handle.
    /// </summary>
    public enum LVL_DESCRIPTION_TYPES
    {
        LDT_None,
        LDT_TITLE,
        LDT_GOAL_TITLE1,
        LDT_GOAL_TITLE2,
        LDT_GOAL_VALUE1,
        LDT_GOAL_VALUE2,
        LDT_MAINDESCRIPTION
    }

    /// <summary>
    /// The level's length in seconds, set by subclasses in InitLevel.
    /// </summary>
    public float levelMaxTime;
    float levelStartTime;
    public int levelID;

    /// <summary>
    /// This default of 10 holds unless a subclass constructor sets its own value.
    /// </summary>
    public int levelOpenPrice = 10;

    public List<ObjectApperRule> levelObjectsRules = new List<ObjectApperRule>();
    public string levelSceneName = string.Empty;

    /// <summary>
    /// Set by both LevelFiled and LevelComplete, so it is true after either outcome.
    /// </summary>
    public bool isLevelComplete;

    public virtual void InitLevel(bool isReload)
    {
        levelStartTime = MainGameController.GetGameTime();
    }

    public virtual float GetRemainingTime()
    {
        // The result goes below zero once time is up, so callers compare it with 0.
        return levelMaxTime - (MainGameController.GetGameTime() - levelStartTime);
    }

    public virtual int GetLevelCompletePoints()
    {
        // This works out to remaining divided by max. Example: with a max of 240 and 108 seconds
        // left, the value is 0.45, which lies in [0.4, 0.5) and gives 2 stars. Half or more of the
        // time left gives 3 stars, and under 30% gives 0.
        float percentOfTimeIsLeft = 1f - ((levelMaxTime - GetRemainingTime()) / levelMaxTime);
        int stars = 0;
        if (percentOfTimeIsLeft >= 0.5f)
            stars = 3;
        if ((percentOfTimeIsLeft >= 0.4f) && (percentOfTimeIsLeft < 0.5f))
            stars = 2;
        if ((percentOfTimeIsLeft >= 0.3f) && (percentOfTimeIsLeft < 0.4f))
            stars = 1;
        if (percentOfTimeIsLeft < 0.3f)
            stars = 0;

        return stars;
    }

    public virtual string GetRemainingTimeString()
    {
        float remainingTime = GetRemainingTime();
        string timeStr = "00:00";
        // Zero or negative time shows 00:00, never a negative value.
        if (remainingTime > 0)
        {
            System.TimeSpan t = System.TimeSpan.FromSeconds(remainingTime);
            // Only the Minutes and Seconds parts are printed, so whole hours drop out. Example:
            // 125.7 seconds gives 02:05.
            timeStr = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }
        return timeStr;
    }

    public virtual void ProcessLevelComplete()
    {
       
    }

    public virtual void ProcessLevelRules()
    {
        GUIController.getInstance().SetTimerIndicator(GetRemainingTimeString());
        foreach (ObjectApperRule temprule in levelObjectsRules)
        {
            temprule.ProcessRule();
        }

        // Runs last in each frame, after the timer and the rules have been updated.
        ProcessLevelComplete();
    }

    public virtual void ObjectAdded(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        // Only rules whose object type equals the given one are told, and an empty rule list does
        // nothing.
        foreach (ObjectApperRule temprule in levelObjectsRules)
        {
            if (temprule.curLVL_OBJECT_TYPES == tarLVL_OBJECT_TYPES)
            {
                temprule.ObjectAdded();
            }
        }
    }

    public virtual void ObjectRemoved(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        foreach (ObjectApperRule temprule in levelObjectsRules)
        {
            if (temprule.curLVL_OBJECT_TYPES == tarLVL_OBJECT_TYPES)
            {
                temprule.ObjectRemoved();
            }
        }
    }

    public virtual void LevelFiled()
    {
        isLevelComplete = true;
    }

    public virtual void LevelComplete()
    {
        // Completion saves settings, but LevelFiled does not.
        Settings.GetInstance().Save();
        isLevelComplete = true;
    }

    public virtual string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        return string.Empty;
    }

    public virtual void InitSingleProcess(int param) { }

    /// <summary>
    /// The overload without a fine always fails the level through LevelController and returns true.
    /// </summary>
    public virtual bool BusCrash() {
        LevelController.getInstance().LevelFiled();
        return true;
    }

    public virtual bool BusCrash(int coins)
    {
        // The default for levels that do not charge coins on a crash: nothing happens and false is
        // returned.
        return false;
    }

    public virtual void CoinAdd(int qty)
    {
        Settings.GetInstance().EarnCoin(qty);
    }

    public virtual void CoinRemove(int qty)
    {
        Settings.GetInstance().RemoveCoin(qty);
    }

    public virtual void CopProcessing(int coins, Transform tarTr)
    {
        if (coins != 0)
        {
            MainGameController.getInstance().CallCop(coins, tarTr);
        }
        else
        {
            // A zero fine goes to BusCrash on LevelController.curLevel, which is the active level
            // and not necessarily this instance.
            LevelController.curLevel.BusCrash(coins);
        }
    }

    public virtual float GetPassengerMoodChangeTime(PassengerInfo.PASSENG_MOOD curMood)
    {
        // Random.Range with ints excludes the upper bound, so the result is 50 to 99, or 150 to
        // 297 in kids mode. The mood argument plays no part.
        return Random.Range(50, 100) * (Settings.GetInstance().isKidsMode ? 3 : 1);
    }
}

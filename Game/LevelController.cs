/*
 * A scene component that owns the running level. It keeps a static instance reached through
 * getInstance, a static list of level objects built once, and the active level in curLevel. On
 * Start it takes the list entry at levelID, initialises it and pauses the game, and Update then
 * drives that level's rules every frame. Win and loss both pass through here: the isLevelComplete
 * guard lets only the first one through, and the code then handles ads and saving and calls back
 * into the level to pause and show its menu. Destroying the component clears the cache group that
 * the level filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public const int MAX_LEVEL_COUNT = 35;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so getInstance returns null while no scene with this
    /// component is loaded.
    /// </summary>
    static LevelController _curLevelController;
    /// <summary>
    /// Built on first use and kept static, so the same level objects, with their fields, are reused
    /// across scene loads.
    /// </summary>
    static LevelBase[] _levelList;

    static float startTime;

    /// <summary>
    /// Both are reset to 0 by loadLevel.
    /// </summary>
    public static int levelScore = 0, levelFood;

    /// <summary>
    /// This is an index into GetLevelList and not a level number, so 7 selects Level8.
    /// </summary>
    public int levelID = 1;


    public GameObject BusHolder;

    public static LevelBase curLevel;
    public int maxBusStopIndex = -1;


    public enum LVL_OBJECT_TYPES
    {
        LOT_None
    }



    /// <summary>
    /// Lets only the first outcome of a run through LevelFiled and LevelComplete. loadLevel clears
    /// it.
    /// </summary>
    bool isLevelComplete;

    public static LevelController getInstance()
    {
        return _curLevelController;
    }
    public static LevelBase[] GetLevelList()
    {
        if (_levelList == null)
        {
            _levelList = new LevelBase[] {new Level1(), new Level2(), new Level3(), new Level4(), new Level5(), new Level6(), new Level7(),
                                            new Level8(), new Level9(), new Level10(), new Level11(), new Level12(), new Level13(),
                                            new Level14(), new Level15(), new Level16(), new Level17(), new Level18(), new Level19(), new Level20()};
        }
        return _levelList;
    }

    void Awake()
    {
        _curLevelController = this;
    }
    void OnDestroy()
    {
        _curLevelController = null;
        ObjectsCache.getInstance().ClearCache(CacheInfo.CACHE_GROUP.CG_LEVEL);
    }

    // Use this for initialization
    void Start()
    {
        ExternalFunctions.HideAds();

        loadLevel();
    }


    public void loadLevel() { loadLevel(false); }
    public void loadLevel(bool isReload)
    {
        isLevelComplete = false;

        levelScore = 0; levelFood = 0;

        // Set 50 seconds back, so GetLevelSeconds starts at 50 and not 0.
        startTime = MainGameController.GetGameTime() - 50;

        // A levelID outside the list throws here.
        curLevel = GetLevelList()[levelID];
        curLevel.InitLevel(isReload);
        // Every level begins paused. InitLevel has already taken its start time by this point.
        MainGameController.getInstance().PauseGame();
    }

    public bool NextLevel()
    {
        levelID = Settings.GetInstance().getNextLevelID(levelID);

        // IDs past the last level go back to the main menu.
        if (levelID >= GetLevelList().Length)
        {
            GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);
            return false;
        }
        else
        {
            GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME, GetLevelList()[levelID].levelSceneName);
            return true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // curLevel has been set by then, because Unity runs Start before the first Update.
        curLevel.ProcessLevelRules();
    }

    public static float GetLevelSeconds()
    {
        return MainGameController.GetGameTime() - startTime;
    }

    public void addScore(int scoreValue)
    {
        levelScore += scoreValue;
    }
    public void addFood(int foodValue)
    {
        levelFood += foodValue;
    }

    public void ObjectAdded(LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        // This method accepts calls made before any level is loaded.
        if (curLevel != null)
        {
            curLevel.ObjectAdded(tarLVL_OBJECT_TYPES);
        }
    }

    public void ObjectRemoved(LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
    {
        curLevel.ObjectRemoved(tarLVL_OBJECT_TYPES);
    }

    public void SaveResults()
    {
        // Starts the coin upload as a coroutine on this component, then saves settings locally.
        // The coroutine stops if this component's object is destroyed.
        StartCoroutine(ZenlaRiaWebService.UpdatePoints(Settings.GetInstance().totalEarnedCoinQty));
        Settings.GetInstance().Save();
    }

    public void LevelFiled()
    {
        // Example: a crash failure and a time-out on the same frame both arrive here. The second
        // call finds the flag set and does nothing.
        if (!isLevelComplete)
        {
            GUIController.getInstance().HideInGameMenuView();
            curLevel.LevelFiled();
            isLevelComplete = true;
            // When ads are on, the banner is hidden, the extra ad call is made only if settings
            // allow it, and ShowAds is called with 2.
            if (GlobalNavigationController.isAdShow())
            {
                ExternalFunctions.HideAds();
                if (Settings.GetInstance().IsShowLevelChartBoost())
                {
                    ExternalFunctions.ShowChartBoost();
                }
                ExternalFunctions.ShowAds(2);
            }

            SaveResults();
        }
    }

    public void LevelComplete()
    {
        if (!isLevelComplete)
        {
            GUIController.getInstance().HideInGameMenuView();
            StartCoroutine(LevelCompleteCoroutine());
            // The flag is set at once, before the coroutine's one-second wait, so a time-out
            // during that wait cannot also fail the level.
            isLevelComplete = true;
        }      
    }

    IEnumerator LevelCompleteCoroutine()
    {
        // The level keeps running during this second, and the game pauses only when
        // curLevel.LevelComplete runs at the end.
        yield return new WaitForSeconds(1);
        MainGameController.GetPlayerHero(0).BusStopSounds();
        if (GlobalNavigationController.isAdShow())
        {
            ExternalFunctions.HideAds();
            if (Settings.GetInstance().IsShowLevelChartBoost())
            {
                ExternalFunctions.ShowChartBoost();
            }
            ExternalFunctions.ShowAds(2);
        }
        // Marks this index as passed and unlocks the next one before SaveResults, so the save
        // includes both.
        Settings.GetInstance().PassLevel(levelID);
        Settings.GetInstance().OpenLevel(levelID + 1, false);
        SaveResults();
        curLevel.LevelComplete();
    }



    public static void LoadLevelScene(int tarLevelID)
    {
        // Needs a live instance, because it writes levelID on the current component before asking
        // for the game scene.
        getInstance().levelID = tarLevelID;
        GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME);
    }

    public string GetLevelDescr(LevelBase.LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
    {
        // Returns an empty string while no level is loaded.
        if (curLevel != null)
            return curLevel.GetLevelDescr(tarLVL_DESCRIPTION_TYPES);
        else
            return string.Empty;
    }
}

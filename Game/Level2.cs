/*
 * Level2 runs a timed driving level that is won by stopping the bus at the scene's BusStopDown
 * stop. InitLevel hides the coin indicator, shows the timer, registers pooled pedestrians,
 * passengers and cars, sets the time limit and looks up the target stop. ProcessLevelComplete
 * checks that stop and the remaining time, and the LevelComplete and LevelFiled overrides pause
 * the game before showing their menus. Crashes and cop events are handled lightly here: BusCrash
 * always returns false after the base, and CopProcessing does nothing.
 */
using UnityEngine;

public class Level2 : LevelBase {

	//Class variables
	MainGameController curMainGameController;
	BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;

    public Level2()
    {
        // levelID is one less than the scene number, 1 for Level2.
        levelID = 1;
        levelSceneName = "Level2";
        levelOpenPrice = 3;
    }

    public override void InitLevel(bool isReload)
    {
        base.InitLevel(isReload);

		curMainGameController = MainGameController.getInstance();
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);

		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		// Unlike the later levels, every car model, including Car1, gets 5 cached copies here.
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car4", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car5", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car6", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car7", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

		// This gives 160 seconds, doubled to 320 in kids mode.
		levelMaxTime = 160 * (Settings.GetInstance().isKidsMode ? 2 : 1); //time in sec

		// The scene must contain an object named BusStopDown that has a BusStop component. If it
		// is missing, Find returns null and GetComponent throws.
		targetBusStop = GameObject.Find("BusStopDown").GetComponent<BusStop>();
    }

	public override void ProcessLevelRules() {
		base.ProcessLevelRules();
	}

	public override void ObjectAdded(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES) {
		base.ObjectAdded(tarLVL_OBJECT_TYPES);

	}

	public override void ObjectRemoved(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES) {
		base.ObjectRemoved(tarLVL_OBJECT_TYPES);
	}

	public override void ProcessLevelComplete() {
		// The bus has to be inside the stop and the hero stopped; being inside the stop while
		// still moving does not finish the level.
		if (targetBusStop.isBusInside && GUIController.GetCurHero().isStop()) {
			LevelController.getInstance().LevelComplete();
		}

		//check remaining time <= 0
		if (GetRemainingTime() <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled() {
		// The game is paused before the failure menu appears, and the base handling runs after
		// both.
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}

	public override void LevelComplete() {
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelCompleteRateMenuView();
		base.LevelComplete();
	}

	public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES) {
		// Returns the title or main description text, or an empty string for any other type.
		switch(tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE: {
			return "Defeat the turns";
			break;
		}
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: {
			return "Drive along the road till the bus station \nbypassing all the turns";
			break;
		}
		default: {
			return string.Empty;
			break;
		}
		}
	}

	/// <summary>
	/// After the base handling it always returns false, so this level adds no coin check that could
	/// fail it.
	/// </summary>
	public override bool BusCrash(int coins) {
		base.BusCrash(coins);
		return false;
	}

	/// <summary>
	/// The empty override replaces the base handling, so cop events have no effect in this level.
	/// </summary>
	override public void CopProcessing(int coins, Transform tarTr){
	}
}

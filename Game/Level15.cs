/*
 * Level15 runs a timed level that is won by bringing the bus to rest inside the scene's
 * ParkingPlace. InitLevel hides the coin indicator, shows the timer, registers pooled pedestrians,
 * passengers and cars, sets the time limit and looks up the parking place. ProcessLevelComplete
 * then checks that parking place and the remaining time, and raises the result through
 * LevelController.getInstance(). The LevelComplete and LevelFiled overrides pause the game and
 * show the matching menu before the base handling runs. A crash costs coins, and the level fails
 * when the player's coins cannot cover it.
 */
using UnityEngine;

public class Level15 : LevelBase {

	//Class variables
	MainGameController curMainGameController;
	ParkingPlace targetParkingPlace;
	public bool isAllowToPutBigObjs = true;

    public Level15()
    {
        // levelID is one less than the scene number, so Level15 uses 14.
        levelID = 14;
        levelSceneName = "Level15";
        levelOpenPrice = 14;
    }

    public override void InitLevel(bool isReload)
    {
        base.InitLevel(isReload);

		curMainGameController = MainGameController.getInstance();
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);

		// Each entry registers a prefab path and a count in the CG_LEVEL cache group, passing
		// ObjectsToClear's transform. Cars use 10 of Car1 and 5 of each other model.
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car4", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car5", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car6", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car7", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

		// This gives 480 seconds, or 960 in kids mode.
		levelMaxTime = 8*60 * (Settings.GetInstance().isKidsMode ? 2 : 1); //time in sec

		// The scene must hold an object named ParkingPlace that has a ParkingPlace component.
		// GameObject.Find returns null when there is none, and GetComponent then throws.
		targetParkingPlace = GameObject.Find("ParkingPlace").GetComponent<ParkingPlace>();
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
		// Both conditions must hold, so a bus that is inside the parking place but still moving
		// does not finish the level.
		if (targetParkingPlace.isBusInside && GUIController.GetCurHero().isStop()) {
			LevelController.getInstance().LevelComplete();
		}

		//check remaining time <= 0
		if (GetRemainingTime() <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled() {
		// The game is paused before the failure menu opens, and the base handling runs last.
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}

	public override void LevelComplete() {
		// The same pause-then-menu order as the failure path, but this one shows the rating menu.
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelCompleteRateMenuView();
		base.LevelComplete();
	}

	/// <summary>
	/// Only the title and main description have text. Any other description type yields an empty
	/// string.
	/// </summary>
	public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES) {
		switch(tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE: {
			return "General parking lot";
			break;
		}
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: {
			return "Park the bus at the general parking lot";
			break;
		}
		default: {
			return string.Empty;
			break;
		}
		}
	}

	/// <summary>
	/// Returns true only when the crash ended the level. With 5 coins, a 3-coin crash leaves 2, so
	/// the decrease animation plays and false is returned. With 2 coins the result would be -1, so
	/// the level fails and true is returned.
	/// </summary>
	public override bool BusCrash(int coins) {
		base.BusCrash(coins);

		//finish level failed menu, if user have not enough coins:
		if (Settings.GetInstance().coinQty - coins >= 0) {
			GUIController.getInstance().PlayDecreaseCoins(coins);
			return false;
		}
		else {
			LevelController.getInstance().LevelFiled();
			return true;
		}
	}

}

/*
 * Level19 runs the longest coin-earning level here: the player must earn 50 coins within an hour,
 * with both the coin-left and time-left indicators visible. InitLevel registers pooled
 * pedestrians, passengers and cars, sets the timer and resets the coin totals. CoinAdd and
 * CoinRemove track coins through levelEarnedCoin after the base handling. ProcessLevelRules
 * refreshes the coins-left display, and ProcessLevelComplete finishes the level at the goal or
 * fails it when time runs out. Crashes cost coins and fail the level when the player cannot pay.
 */
using UnityEngine;

public class Level19 : LevelBase {

	//Class variables
	MainGameController curMainGameController;
	/// <summary>
	/// The goal and the running total. The initialiser value of 1 is replaced by InitLevel, which
	/// sets 50 and 0.
	/// </summary>
	int levelNeedEarnCoin = 1, levelEarnedCoin;
	BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;

    public Level19()
    {
        // levelID is one less than the scene number, 18 for Level19.
        levelID = 18;
        levelSceneName = "Level19";
        levelOpenPrice = 20;
    }

    public override void InitLevel(bool isReload)
    {
        base.InitLevel(isReload);

		curMainGameController = MainGameController.getInstance();
		GUIController.getInstance().SwitchCoinLeftIndicator(true);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);

		// Same cache setup as Level18: 20 per pedestrian, 10 per passenger, 10 of Car1, 5 of each
		// other car.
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

		// This gives 3600 seconds, or 7200 in kids mode.
		levelMaxTime = 60*60 * (Settings.GetInstance().isKidsMode ? 2 : 1); //time in sec
		levelNeedEarnCoin = 50;
		levelEarnedCoin = 0;
    }

	public override void ProcessLevelRules() {
		// The coins still needed, floored at zero. With 50 needed and 38 earned it shows "12";
		// with 52 earned, -2 becomes "0".
		int tmpCoins = levelNeedEarnCoin - levelEarnedCoin;
		GUIController.getInstance().SetCoinLeftIndicator((tmpCoins < 0) ? 0.ToString() : tmpCoins.ToString());
		
		base.ProcessLevelRules();
	}

	public override void ObjectAdded(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES) {
		base.ObjectAdded(tarLVL_OBJECT_TYPES);

	}

	public override void ObjectRemoved(LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES) {
		base.ObjectRemoved(tarLVL_OBJECT_TYPES);
	}

	public override void ProcessLevelComplete() {
		//if player collected needed coins = complete level && level remaining time > 0
		if ((levelNeedEarnCoin - levelEarnedCoin) <= 0) {
			// This is reached once levelEarnedCoin is at least 50.
			LevelController.getInstance().LevelComplete();
		}
		
		//check remaining time <= 0
		if (GetRemainingTime() <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled() {
		// The game is paused first so play stops behind the failure menu, and the base handling
		// runs after it.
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
		// Only the title and main description have text; every other type returns an empty string.
		switch(tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE: {
			return "A lot of bus stops";
			break;
		}
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: {
			return "More bus stops - more coins. Good luck!";
			break;
		}
		default: {
			return string.Empty;
			break;
		}
		}
	}

	/// <summary>
	/// Returns true only when the crash failed the level. With 8 coins and a 2-coin crash, 6 remain
	/// and false is returned. With 1 coin the result would be -1, so the level fails and true is
	/// returned.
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

	/// <summary>
	/// Every coin added is credited toward the 50-coin goal after the base handling.
	/// </summary>
	public override void CoinAdd(int qty) {
		base.CoinAdd(qty);
		levelEarnedCoin += qty;
	}

	/// <summary>
	/// A removal lowers the total: with 50 needed and 20 earned, losing 3 raises the remaining
	/// count from 30 to 33.
	/// </summary>
	public override void CoinRemove(int qty) {
		base.CoinRemove(qty);
		levelEarnedCoin -= qty;
	}

}

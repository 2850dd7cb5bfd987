/*
 * Level17 runs a coin-earning level: the player must collect 15 coins within nine minutes, with
 * both the coin-left and time-left indicators shown. InitLevel registers pooled pedestrians,
 * passengers and a larger pool of cars, sets the timer and resets the coin counts. CoinAdd and
 * CoinRemove mirror every coin change into levelEarnedCoin after the base handling.
 * ProcessLevelRules shows how many coins are still needed, and ProcessLevelComplete finishes or
 * fails the level from that count and the timer. Crashes cost coins, and the level fails when the
 * player cannot pay for one.
 */
using UnityEngine;

public class Level17 : LevelBase {

	//Class variables
	MainGameController curMainGameController;
	/// <summary>
	/// These hold the goal and the running total. InitLevel overwrites both, so the field
	/// initialiser of 1 is replaced by 15.
	/// </summary>
	int levelNeedEarnCoin = 1, levelEarnedCoin;
	BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;

    public Level17()
    {
        // levelID is one less than the scene number, 16 for Level17.
        levelID = 16;
        levelSceneName = "Level17";
        levelOpenPrice = 20;
    }

    public override void InitLevel(bool isReload)
    {
        base.InitLevel(isReload);

		curMainGameController = MainGameController.getInstance();
		GUIController.getInstance().SwitchCoinLeftIndicator(true);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);

		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		// This level keeps 20 of each car model in the cache, instead of 10 or 5.
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car4", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car5", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car6", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car7", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);

		// This gives 540 seconds, or 1080 in kids mode.
		levelMaxTime = 9*60 * (Settings.GetInstance().isKidsMode ? 2 : 1); //time in sec
		levelNeedEarnCoin = 15;
		levelEarnedCoin = 0;
    }

	public override void ProcessLevelRules() {
		// Coins still needed, never shown below zero. With 15 needed and 9 earned the indicator
		// shows "6"; with 17 earned it shows "0".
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
			// This is reached when levelEarnedCoin is 15 or more.
			LevelController.getInstance().LevelComplete();
		}
		
		//check remaining time <= 0
		if (GetRemainingTime() <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled() {
		// The order is: pause the game, open the failure menu, then run the base handling.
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
		// The title and main description are fixed strings; other description types get an empty
		// string.
		switch(tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE: {
			return "Coins earning";
			break;
		}
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: {
			return "Get certain number of coins delivering \nthe passengers";
			break;
		}
		default: {
			return string.Empty;
			break;
		}
		}
	}

	/// <summary>
	/// Returns true only when the crash failed the level. With 10 coins, a 4-coin crash leaves 6,
	/// so the coin decrease is animated and false is returned. With 3 coins the difference is -1,
	/// so the level fails.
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
	/// Coins added here count toward the 15-coin goal as well as passing through the base handling.
	/// </summary>
	public override void CoinAdd(int qty) {
		base.CoinAdd(qty);
		levelEarnedCoin += qty;
	}

	/// <summary>
	/// A removal lowers the earned count. With 15 needed and 5 earned, removing 2 raises the
	/// remaining figure from 10 to 12.
	/// </summary>
	public override void CoinRemove(int qty) {
		base.CoinRemove(qty);
		levelEarnedCoin -= qty;
	}

}

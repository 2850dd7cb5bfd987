/*
 * Level16 runs a 90-second level that is won by earning one coin, with both the coin-left and
 * time-left indicators visible. InitLevel registers pooled pedestrians, passengers and cars, and
 * resets the coin goal and the earned count. CoinAdd and CoinRemove keep levelEarnedCoin in step
 * with each coin change after the base handling. ProcessLevelRules shows the coins still needed,
 * and ProcessLevelComplete compares earned coins to the goal and checks the timer. Crashes cost
 * coins and fail the level when the player cannot pay.
 */
using UnityEngine;

public class Level16 : LevelBase {

	//Class variables
	MainGameController curMainGameController;
	/// <summary>
	/// levelNeedEarnCoin is the goal and levelEarnedCoin the running count. InitLevel sets both
	/// again, so a reload starts counting from zero.
	/// </summary>
	int levelNeedEarnCoin = 1, levelEarnedCoin;
	BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;

    public Level16()
    {
        // levelID is one less than the scene number, 15 for Level16.
        levelID = 15;
        levelSceneName = "Level16";
        levelOpenPrice = 14;
    }

    public override void InitLevel(bool isReload)
    {
        base.InitLevel(isReload);


		curMainGameController = MainGameController.getInstance();
		GUIController.getInstance().SwitchCoinLeftIndicator(true);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);

		// The cache counts match Level15: 20 of each pedestrian, 10 of each passenger, 10 of Car1
		// and 5 of the other cars.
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

		// This gives 90 seconds, doubled to 180 in kids mode.
		levelMaxTime = 90 * (Settings.GetInstance().isKidsMode ? 2 : 1); //time in sec
		levelNeedEarnCoin = 1;
		levelEarnedCoin = 0;
    }

	public override void ProcessLevelRules() {
		// The remaining count is clamped at zero for display. Needing 1 after earning 3 gives -2,
		// which is shown as "0".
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
			// This fires once earned meets or passes the goal; with 1 needed and 1 earned the
			// difference is 0.
			LevelController.getInstance().LevelComplete();
		}
		
		//check remaining time <= 0
		if (GetRemainingTime() <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled() {
		// The game is paused first, then the failure menu is shown, then the base handling runs.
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
		// Returns the title and main description texts, or an empty string for any other type.
		switch(tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE: {
			return "Delivering the passengers";
			break;
		}
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION: {
			return "Deliver passengers from one bus station \nto another";
			break;
		}
		default: {
			return string.Empty;
			break;
		}
		}
	}

	/// <summary>
	/// A crash is paid from the player's coins when it can be. With 4 coins and a 4-coin crash, 0
	/// remains, so the level continues and false is returned. With 3 coins the level fails and true
	/// is returned.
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
	/// Every coin added while this level runs also counts toward its goal.
	/// </summary>
	public override void CoinAdd(int qty) {
		base.CoinAdd(qty);
		levelEarnedCoin += qty;
	}

	/// <summary>
	/// Removing coins lowers the count, so the coins-left figure rises again. For example, with 1
	/// needed, one coin earned and then one removed, the indicator shows 1 again.
	/// </summary>
	public override void CoinRemove(int qty) {
		base.CoinRemove(qty);
		levelEarnedCoin -= qty;
	}

}

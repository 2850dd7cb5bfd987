/*
 * Sets up a timed level that ends at the BusStopDown stop. Compared with the neighbouring levels
 * it registers more pedestrians and an extra prop in the level cache group. InitLevel must run
 * before ProcessLevelComplete, because it fills in the stop that the completion check reads. The
 * level completes when the bus is stopped inside that stop and fails when the timer runs out. Each
 * crash is charged in coins, and the level fails as soon as the balance can't cover one. Police
 * events are passed to MainGameController with a minimum of one coin.
 */
using UnityEngine;

public class Level5 : LevelBase
{
	/// <summary>
	/// Set in InitLevel and used to parent the cached objects.
	/// </summary>
	private MainGameController curMainGameController;
	/// <summary>
	/// Filled in by InitLevel and read on every ProcessLevelComplete call.
	/// </summary>
	private BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;
	
	public Level5()
	{
		levelID = 4;
		levelSceneName = "Level5";
		levelOpenPrice = 3;
	}
	
	public override void InitLevel(bool isReload)
	{
		base.InitLevel(isReload);
		
		curMainGameController = MainGameController.getInstance();
		
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);
		
		// Each call registers a prefab path and count under ObjectsToClear with the CG_LEVEL
		// group. Pedestrians get 30 each here rather than 20.
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 30, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 30, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car1", 10, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car2", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car3", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car4", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car5", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car6", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Cars/Car7", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		// An extra prop prefab, 5 copies, that only some levels register.
		ObjectsCache.getInstance().AddToCache("GameField/Things/drank", 5, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		// 220 normally and 440 in kids mode.
		levelMaxTime = 220 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// The scene must contain an active BusStopDown object with a BusStop component, otherwise
		// GameObject.Find yields null and GetComponent throws.
		targetBusStop = GameObject.Find("BusStopDown").GetComponent<BusStop>();
	}
	
	public override void ProcessLevelRules()
	{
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
		// Completion needs both the bus inside the stop and the hero stopped. The timeout check
		// below still runs on the same call.
		if (targetBusStop.isBusInside && GUIController.GetCurHero().isStop())
		{
			LevelController.getInstance().LevelComplete();
		}
		
		if (GetRemainingTime() <= 0)
		{
			LevelController.getInstance().LevelFiled();
		}
	}
	
	/// <summary>
	/// Pauses the game and shows the failure menu before deferring to the base.
	/// </summary>
	public override void LevelFiled()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}
	
	/// <summary>
	/// Pauses the game and shows the completion rating menu, then defers to the base.
	/// </summary>
	public override void LevelComplete()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelCompleteRateMenuView();
		base.LevelComplete();
	}
	
	public override string GetLevelDescr(LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
	{
		switch (tarLVL_DESCRIPTION_TYPES)
		{
			case LVL_DESCRIPTION_TYPES.LDT_TITLE:
				return "Extra zebra-crossing";
				break;
			case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
				return "Do the same but with more turns and \nzebra-crossings";
				break;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Uses the base handler only for its effects. A 3-coin crash with 2 coins held gives 2 - 3 =
	/// -1, so the level fails and true is returned. With 3 held the result is 0, so the decrease
	/// plays and false is returned.
	/// </summary>
	public override bool BusCrash(int coins)
	{
		base.BusCrash(coins);
		
		if (Settings.GetInstance().coinQty - coins >= 0)
		{
			GUIController.getInstance().PlayDecreaseCoins(coins);
			return false;
		}
		else
		{
			LevelController.getInstance().LevelFiled();
			return true;
		}
	}

	/// <summary>
	/// Turns a zero amount into 1, so CallCop always receives a nonzero amount from this path.
	/// Negative amounts are passed on as they are.
	/// </summary>
	public override void CopProcessing(int coins, Transform tarTr)
	{
		if (coins == 0)
			coins = 1;
		
		MainGameController.getInstance().CallCop(coins, tarTr);
	}
}

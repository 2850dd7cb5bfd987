/*
 * Sets up a timed level where reaching the BusStopDown stop is not enough on its own. InitLevel
 * runs the base setup, shows the timer, registers pedestrians, passengers and cars in the level
 * cache group, sets the limit and finds the stop. ProcessLevelComplete completes the level only
 * when the bus is stopped inside the stop and CheckPointController reports its checkpoints passed.
 * It fails the level when the timer reaches zero. Crashes are charged in coins and fail the level
 * when the balance runs short, and police events go to MainGameController with at least one coin.
 */
using UnityEngine;

public class Level6 : LevelBase
{
	/// <summary>
	/// Cached in InitLevel for parenting cached objects.
	/// </summary>
	private MainGameController curMainGameController;
	/// <summary>
	/// Set by InitLevel and needed by ProcessLevelComplete, so that order must hold.
	/// </summary>
	private BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;
	
	public Level6()
	{
		levelID = 5;
		levelSceneName = "Level6";
		levelOpenPrice = 5;
	}
	
	public override void InitLevel(bool isReload)
	{
		base.InitLevel(isReload);
		
		curMainGameController = MainGameController.getInstance();
		
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);
		
		// Registers prefab paths with counts under ObjectsToClear in the CG_LEVEL group.
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform,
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
		
		// 240 normally and 480 in kids mode.
		levelMaxTime = 240 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// GameObject.Find returns null when no active BusStopDown exists, and GetComponent would
		// then throw.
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
		// All three conditions must hold at once. A bus parked at the stop with checkpoints still
		// open keeps the level running until the timer check below fails it.
		if (targetBusStop.isBusInside && GUIController.GetCurHero().isStop() && CheckPointController.getInstance().isPassed())
		{
			LevelController.getInstance().LevelComplete();
		}
		
		if (GetRemainingTime() <= 0)
		{
			LevelController.getInstance().LevelFiled();
		}
	}
	
	/// <summary>
	/// Pauses the game and shows the failure menu before the base handler.
	/// </summary>
	public override void LevelFiled()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}
	
	/// <summary>
	/// Pauses the game and shows the completion rating menu before the base handler.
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
				return "Avoiding the cones";
				break;
			case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
				return "Follow the arrows, bypass all cones";
				break;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The crash is affordable while coinQty - coins stays at zero or above. For example, 10 coins
	/// and a cost of 2 leave 8, so false is returned. 1 coin and a cost of 2 give -1, which fails
	/// the level and returns true.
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
	/// Raises a zero amount to 1 before CallCop, while leaving other amounts as they are.
	/// </summary>
	public override void CopProcessing(int coins, Transform tarTr)
	{
		if (coins == 0)
			coins = 1;
		
		MainGameController.getInstance().CallCop(coins, tarTr);
	}
}

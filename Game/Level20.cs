/*
 * Sets up a timed free-ride level that has no bus-stop goal. InitLevel runs the base setup, hides
 * both the coin and time indicators, and registers pedestrian, passenger and car prefabs in the
 * level cache group under ObjectsToClear. ProcessLevelComplete can only fail the level, once the
 * remaining time reaches zero. BusCrash also fails it when the coin balance can't cover a crash.
 * LevelFiled and LevelComplete pause the game and show their menu before handing over to the base
 * class, and passenger moods change on a slow random timer that is stretched in kids mode.
 */
using UnityEngine;

public class Level20 : LevelBase
{
	/// <summary>
	/// Cached from the singleton in InitLevel and used there to parent the cached objects.
	/// </summary>
	private MainGameController curMainGameController;
	private BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;
	
	/// <summary>
	/// Sets the ID, scene name and unlock price that LevelBase reads.
	/// </summary>
	public Level20()
	{
		levelID = 19;
		levelSceneName = "Level20";
		levelOpenPrice = 25;
	}
	
	public override void InitLevel(bool isReload)
	{
		base.InitLevel(isReload);
		
		curMainGameController = MainGameController.getInstance();
		
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(false);
		
		// Each call registers a prefab path with a count, parented under ObjectsToClear and tagged
		// CG_LEVEL. This level asks for 30 of each passenger type, more than any other level in
		// this set.
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger1Right", 30, curMainGameController.ObjectsToClear.transform,
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/BusPassenger2Right", 30, curMainGameController.ObjectsToClear.transform,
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
		
		// Set after base.InitLevel has run, and unlike the other levels it has no kids-mode
		// multiplier.
		levelMaxTime = 9960;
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
	
	/// <summary>
	/// No success condition is tested here, so the only outcome this method can produce is failure
	/// once GetRemainingTime is zero or below.
	/// </summary>
	public override void ProcessLevelComplete()
	{
		if (GetRemainingTime() <= 0)
		{
			LevelController.getInstance().LevelFiled();
		}
	}
	
	/// <summary>
	/// Pauses the game and opens the failure menu before the base handler runs.
	/// </summary>
	public override void LevelFiled()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}
	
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
				return "Free ride";
				break;
			case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
				return "Free ride and coins earning. \nBe quick!";
				break;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The base result is ignored. With 7 coins held and a crash costing 5, 7 - 5 = 2, so
	/// PlayDecreaseCoins runs and false is returned. With 3 held, 3 - 5 = -2 fails the level and
	/// returns true. An exact balance (5 - 5 = 0) still counts as affordable.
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
	/// Random.Range with int arguments excludes the upper bound, so the delay is 150 to 299, or 450
	/// to 897 in kids mode.
	/// </summary>
	public override float GetPassengerMoodChangeTime(PassengerInfo.PASSENG_MOOD curMood)
	{
		return Random.Range(150, 300) * (Settings.GetInstance().isKidsMode ? 3 : 1);
	}
}

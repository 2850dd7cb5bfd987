/*
 * Sets up a timed level where the bus must reach a named bus stop. InitLevel shows the time
 * indicator, registers pedestrian, passenger and car prefabs in the level cache group, sets the
 * time limit and finds the target stop in the scene. ProcessLevelComplete relies on that stop
 * having been found: it completes the level when the bus is inside the stop and the hero bus has
 * stopped, and it fails the level when time runs out. Crashes cost no coins and police events are
 * ignored, so within this class only the timer leads to LevelFiled.
 */
using UnityEngine;

public class Level3 : LevelBase
{
	/// <summary>
	/// Cached in InitLevel and used to parent the cached objects.
	/// </summary>
	private MainGameController curMainGameController;
	/// <summary>
	/// Found by name in InitLevel and dereferenced in ProcessLevelComplete, so InitLevel must run
	/// first.
	/// </summary>
	private BusStop targetBusStop;
	public bool isAllowToPutBigObjs = true;
	
	public Level3()
	{
		levelID = 2;
		levelSceneName = "Level3";
		levelOpenPrice = 3;
	}
	
	public override void InitLevel(bool isReload)
	{
		base.InitLevel(isReload);
		
		curMainGameController = MainGameController.getInstance();
		
		GUIController.getInstance().SwitchCoinLeftIndicator(false);
		GUIController.getInstance().SwitchTimeLeftIndicator(true);
		
		// Registers each prefab path with a count under ObjectsToClear in the CG_LEVEL group: 20
		// per pedestrian, 10 per passenger type, 10 of Car1 and 5 of each other car.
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
		
		// 120 in normal play and 240 in kids mode.
		levelMaxTime = 120 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// The scene needs an active object named BusStop_ToIn that carries a BusStop component.
		// Without it, GameObject.Find returns null and GetComponent throws.
		targetBusStop = GameObject.Find("BusStop_ToIn").GetComponent<BusStop>();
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
		// Both checks run on every call, with completion checked first. A bus inside the stop that
		// is still moving does not count.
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
	/// Pauses the game and shows the failure menu, then lets the base class finish.
	/// </summary>
	public override void LevelFiled()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		base.LevelFiled();
	}
	
	/// <summary>
	/// Follows the same order as LevelFiled but shows the completion rating menu.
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
				return "Make it one more time!";
				break;
			case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
				return "Drive the bus to the bus station but with \nmore turns and obstacles";
				break;
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Runs the base handler for its effects but always returns false and takes no coins, so a
	/// crash never ends this level.
	/// </summary>
	public override bool BusCrash(int coins)
	{
		base.BusCrash(coins);
		
		return false;
	}
	
	/// <summary>
	/// Left empty, so police events never reach MainGameController.CallCop on this level.
	/// </summary>
	public override void CopProcessing(int coins, Transform tarTr)
	{
	}
}

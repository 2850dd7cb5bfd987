/*
 * Defines a long timed parking level. InitLevel caches pedestrians, passengers and seven car
 * types, sets a 360-second limit and looks up the scene's "ParkingPlace". ProcessLevelComplete is
 * polled to complete the level once the bus sits inside it with the hero stopped, or to fail it
 * when the time is gone. BusCrash plays a coin decrease when the balance covers the cost and fails
 * the level when it does not. Pausing and menus happen in the end-state overrides before LevelBase
 * runs.
 */
using UnityEngine;

public class Level13 : LevelBase
{
	
	MainGameController curMainGameController;
	
	ParkingPlace targetParkingPlace;
	
	public bool isAllowToPutBigObjs = true;
	
	
	#region mandatory level variables and functions
	public Level13()
	{
		// Zero-based ID, one less than the number in the scene name.
		levelID = 12;
		levelSceneName = "Level13";
		levelOpenPrice = 10;
	}
	#endregion
	
	
	public override void InitLevel (bool isReload)
	{
		base.InitLevel (isReload);
		
		// This is assigned ahead of the cache calls because they read its ObjectsToClear
		// transform.
		curMainGameController = MainGameController.getInstance ();
		
		GUIController.getInstance ().SwitchCoinLeftIndicator (false);
		GUIController.getInstance ().SwitchTimeLeftIndicator (true);
		
		ObjectsCache.getInstance ().AddToCache ("GameField/Human/Human1", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Human/Human2", 20, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car1", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car2", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car3", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car4", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car5", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car6", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/Cars/Car7", 5, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		// 360 seconds, doubled to 720 in kids mode.
		levelMaxTime = 360 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// Needs an active "ParkingPlace" object carrying a ParkingPlace component; GameObject.Find
		// returns null otherwise, and GetComponent then throws.
		targetParkingPlace = GameObject.Find ("ParkingPlace").GetComponent<ParkingPlace> ();
	}
	
	public override void ProcessLevelRules()
	{
		base.ProcessLevelRules ();
	}
	
	public override void ObjectAdded( LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
	{
		base.ObjectAdded( tarLVL_OBJECT_TYPES);
	}
	
	public override void ObjectRemoved( LevelController.LVL_OBJECT_TYPES tarLVL_OBJECT_TYPES)
	{
		base.ObjectRemoved( tarLVL_OBJECT_TYPES);
	}
	
	public override void ProcessLevelComplete ()
	{
		
		if( targetParkingPlace.isBusInside && GUIController.GetCurHero().isStop()) LevelController.getInstance().LevelComplete();
		
		// A remaining time of exactly zero counts as expired, not just negative values.
		if (GetRemainingTime () <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	public override void LevelFiled ()
	{
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelFailedMenuView();
		
		base.LevelFiled ();
	}
	
	/// <summary>
	/// Pauses and shows the rating menu before the base completion logic runs. Stars come from
	/// LevelBase, since GetLevelCompletePoints is not overridden here.
	/// </summary>
	public override void LevelComplete ()
	{
		
		MainGameController.getInstance().PauseGame();
		GUIController.getInstance().ShowLevelCompleteRateMenuView();
		
		base.LevelComplete ();	
	}
	
	public override string GetLevelDescr (LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
	{
		
		switch (tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE:
			return "Big parking lot";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Drive to the parking lot, the difficulty \nis increased";				
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Returns true only after failing the level, which happens when coinQty minus the cost drops
	/// below zero, for example 4 coins against a cost of 5.
	/// </summary>
	public override bool BusCrash(int coins)
	{
		base.BusCrash (coins);
		
		if( Settings.GetInstance().coinQty - coins >= 0){
			GUIController.getInstance().PlayDecreaseCoins(coins );
			return false;
		}else {
			LevelController.getInstance().LevelFiled();
			return true;
		}
		
	}
	
}

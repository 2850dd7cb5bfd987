/*
 * Defines a coin-limited bus level. InitLevel shows the time indicator, caches pedestrians,
 * passengers and seven car types under ObjectsToClear, sets a 100-second limit and finds the
 * "BusStopLeft" stop, which ProcessLevelComplete polls on each call. Success needs the bus inside
 * that stop and the hero stopped. A timeout, or a crash that costs more coins than the player
 * holds, goes to LevelController's LevelFiled. Both end states pause the game and open a menu
 * before passing to LevelBase, and star scoring is left to LevelBase.
 */
using UnityEngine;

public class Level10 : LevelBase
{
	
	MainGameController curMainGameController;
	
	BusStop targetBusStop;
	
	public bool isAllowToPutBigObjs = true;
	
	
	#region mandatory level variables and functions
	public Level10()
	{
		// Zero-based ID, one less than the number in the scene name.
		levelID = 9;
		levelSceneName = "Level10";
		levelOpenPrice = 8;
	}
	#endregion
	
	
	public override void InitLevel (bool isReload)
	{
		base.InitLevel (isReload);
		
		// This is needed before the cache calls, which read its ObjectsToClear transform.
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

		// 100 seconds, or 200 in kids mode.
		levelMaxTime = 100 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// This throws unless the scene holds an active "BusStopLeft" with a BusStop component,
		// since GameObject.Find returns null otherwise.
		targetBusStop = GameObject.Find ("BusStopLeft").GetComponent<BusStop> ();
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
		
		// Completion and timeout are tested independently on each call.
		if( targetBusStop.isBusInside && GUIController.GetCurHero().isStop()) LevelController.getInstance().LevelComplete();
		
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
			return "Cruise through the city";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Go to the bus station, avoiding turns \nand busy traffic";				
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Compares the current coinQty with the crash cost. With 10 coins and a cost of 4, the
	/// difference of 6 is not negative, so the loss is played on the GUI and false is returned.
	/// With 3 coins the difference is -1, so the level fails and true is returned. A cost exactly
	/// equal to the balance still counts as affordable.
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

/*
 * Defines a timed bus level. InitLevel caches only the two passenger prefabs, sets a 180-second
 * limit and locates the "BusStopDown" stop. ProcessLevelComplete completes the level once the bus
 * is inside that stop with the hero stopped, and fails it on timeout. BusCrash fails the level
 * when the crash costs more coins than the player has.
 */
using UnityEngine;

public class Level11 : LevelBase
{
	
	MainGameController curMainGameController;
	
	BusStop targetBusStop;
	
	public bool isAllowToPutBigObjs = true;
	
	
	#region mandatory level variables and functions
	public Level11()
	{
		// Zero-based ID, one less than the number in the scene name.
		levelID = 10;
		levelSceneName = "Level11";
		levelOpenPrice = 10;
	}
	#endregion
	
	
	public override void InitLevel (bool isReload)
	{
		base.InitLevel (isReload);
		
		curMainGameController = MainGameController.getInstance ();
		
		GUIController.getInstance ().SwitchCoinLeftIndicator (false);
		GUIController.getInstance ().SwitchTimeLeftIndicator (true);
		
		ObjectsCache.getInstance ().AddToCache ("GameField/BusStop/BusPassenger1Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance ().AddToCache ("GameField/BusStop/BusPassenger2Right", 10, curMainGameController.ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		// This doubles to 360 seconds in kids mode.
		levelMaxTime = 180 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// Requires an active object named "BusStopDown" with a BusStop component; otherwise Find
		// returns null and GetComponent throws.
		targetBusStop = GameObject.Find ("BusStopDown").GetComponent<BusStop> ();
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
			return "Traffic light";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Go to the bus station, avoiding turns \nand busy traffic";				
		}
		
		return string.Empty;
	}


	/// <summary>
	/// Fails the level and returns true only when coinQty minus the cost is negative; for instance,
	/// 2 coins and a cost of 5 gives -3. Otherwise the decrease is played on the GUI and false is
	/// returned.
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

/*
 * Defines a short timed parking level with a 40-second limit. InitLevel caches pedestrians,
 * passengers and seven car types under ObjectsToClear and locates the "ParkingPlace" target.
 * ProcessLevelComplete polls that target and the hero, completing the level when the bus is inside
 * and stopped and failing it once the time left reaches zero. A crash the coin balance cannot
 * cover also fails the level through LevelController, while an affordable one only plays a coin
 * decrease.
 */
using UnityEngine;

public class Level14 : LevelBase
{
	
	MainGameController curMainGameController;
	
	ParkingPlace targetParkingPlace;
	
	public bool isAllowToPutBigObjs = true;
	
	
	#region mandatory level variables and functions
	public Level14()
	{
		// Zero-based ID, one less than the number in the scene name.
		levelID = 13;
		levelSceneName = "Level14";
		levelOpenPrice = 14;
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

		// 40 seconds normally, 80 in kids mode.
		levelMaxTime = 40 * (Settings.GetInstance().isKidsMode ? 2 : 1);

		// This throws unless an active object named "ParkingPlace" with a ParkingPlace component
		// is present, since GameObject.Find returns null otherwise.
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
		
		// Being inside is not enough; the hero must also report isStop.
		if( targetParkingPlace.isBusInside && GUIController.GetCurHero().isStop()) LevelController.getInstance().LevelComplete();
		
		if (GetRemainingTime () <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	/// <summary>
	/// Pauses the game and shows the failure menu, then runs LevelBase's failure handling.
	/// </summary>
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
			return "Horizontal parking";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Park the bus horisontally according to \nparking place";			
		}
		
		return string.Empty;
	}

	/// <summary>
	/// The base handler runs first in every case. Then 8 coins against a cost of 3 leaves 5, so the
	/// decrease plays and false is returned. 2 coins against a cost of 3 leaves -1, so the level
	/// fails and true is returned.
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

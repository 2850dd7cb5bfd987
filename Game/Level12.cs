/*
 * InitLevel caches pedestrians, passengers and seven car types under the controller's
 * ObjectsToClear, then resolves the parking target that ProcessLevelComplete polls on each call.
 * Success requires the bus inside that ParkingPlace while the hero reports it has stopped. A
 * timeout sends LevelController down its failure path, and so does a crash the player's coins
 * cannot cover. Either end state pauses the game and opens the matching menu before LevelBase's
 * own handler runs.
 */
using UnityEngine;

/// <summary>
/// Parking level: the bus must stop inside the scene's "ParkingPlace" within 70 seconds (140 in
/// kids mode).
/// </summary>
public class Level12 : LevelBase
{
	
	MainGameController curMainGameController;
	
	ParkingPlace targetParkingPlace;
	
	public bool isAllowToPutBigObjs = true;
	
	
	#region mandatory level variables and functions
	public Level12()
	{
		// Zero-based ID, one less than the number in the scene name.
		levelID = 11;
		levelSceneName = "Level12";
		levelOpenPrice = 10;
	}
	#endregion
	
	
	public override void InitLevel (bool isReload)
	{
		base.InitLevel (isReload);
		
		// This must be set before the cache calls, which parent objects under its ObjectsToClear
		// transform.
		curMainGameController = MainGameController.getInstance ();
		
		GUIController.getInstance ().SwitchCoinLeftIndicator (false);
		GUIController.getInstance ().SwitchTimeLeftIndicator (true);

		// Each call names a resource path, a copy count and the level cache group: 20 for each
		// pedestrian, 10 for each passenger, and 10 or 5 per car type.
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
		
		levelMaxTime = 70 * (Settings.GetInstance().isKidsMode ? 2 : 1);
		
		// GameObject.Find returns null when no active "ParkingPlace" exists, and GetComponent then
		// throws, so the scene must provide one with a ParkingPlace component.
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
		
		// Both checks run on every call; the bus must be inside and stopped, not merely inside.
		if( targetParkingPlace.isBusInside && GUIController.GetCurHero().isStop()) LevelController.getInstance().LevelComplete();
		
		if (GetRemainingTime () <= 0) {
			LevelController.getInstance().LevelFiled();
		}
	}
	
	/// <summary>
	/// Pauses first and shows the failure menu, then lets LevelBase finish its own failure
	/// handling.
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
			return "Parking lot";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Follow the arrows to the parking lot";				
		}
		
		return string.Empty;
	}
	/// <summary>
	/// With coinQty 6 and a cost of 6 the difference is 0, which is still allowed, so the decrease
	/// plays and false is returned. A cost of 7 gives -1, which fails the level and returns true.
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

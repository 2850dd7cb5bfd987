/*
 * Defines the first bus level. InitLevel shows the time indicator, caches pedestrians, passengers
 * and three car types, sets a 60-second limit and finds the target bus stop, which
 * ProcessLevelComplete then polls. The level completes once the bus is inside that stop with the
 * hero stopped, and it fails when time runs out. Both end states pause the game and open a menu
 * before passing to LevelBase. Stars are scored from the time left, and crashes here cost no
 * coins.
 */
using UnityEngine;

public class Level1 : LevelBase
{

	MainGameController curMainGameController;

	BusStop targetBusStop;

	public bool isAllowToPutBigObjs = true;


	#region mandatory level variables and functions
	public Level1()
	{
		// levelID is zero-based, one less than the number in the scene name.
		levelID = 0;
		levelSceneName = "Level1";
		levelOpenPrice = 0;
	}
	#endregion


	public override void InitLevel (bool isReload)
	{
		base.InitLevel (isReload);

		// This must be set before the cache calls below, because they parent every cached object
		// under its ObjectsToClear transform.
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

		// Kids mode doubles the limit, so 60 becomes 120 seconds.
		levelMaxTime = 60 * (Settings.GetInstance().isKidsMode ? 2 : 1);

		// GameObject.Find only sees active objects and returns null otherwise, so the scene needs
		// an active "BusStop_ToIn" that carries a BusStop component, or this line throws.
		targetBusStop = GameObject.Find ("BusStop_ToIn").GetComponent<BusStop> ();
	}

	/// <summary>
	/// Maps the remaining time to 0–3 stars against the thresholds 30, 40 and 50. For example, 45
	/// seconds left is at least 40 but below 50, which gives 2 stars, and 29 seconds gives 0.
	/// </summary>
	public override int GetLevelCompletePoints ()
	{
		int stars = 0;

		int[] timings = new int[] { 30, 40, 50 };
		if(GetRemainingTime() >= timings[2]) stars = 3;
		if(GetRemainingTime() >= timings[1] && GetRemainingTime() < timings[2]) stars = 2;
		if(GetRemainingTime() >= timings[0] && GetRemainingTime() < timings[1]) stars = 1;
		if(GetRemainingTime() < timings[0]) stars = 0;

		return stars;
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
		
		// Both conditions are checked on every call, so reaching the stop without stopping does
		// not complete the level.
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

		// The external action is reported only when a non-empty action ID is configured.
		if (GlobalSettingObject.GetGlobalSettingObject().actionId != string.Empty) {
			ExternalFunctions.TapJoyActionComplete( GlobalSettingObject.GetGlobalSettingObject().actionId);
		}

		base.LevelComplete ();	
	}

	public override string GetLevelDescr (LVL_DESCRIPTION_TYPES tarLVL_DESCRIPTION_TYPES)
	{

		switch (tarLVL_DESCRIPTION_TYPES) {
		case LVL_DESCRIPTION_TYPES.LDT_TITLE:
			return "First ride";
		case LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION:
			return "Drive the bus and park it at a bus station \nas fast as possible";				
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Runs the base handler, then returns false whatever the coin balance, with no coin check in
	/// this level.
	/// </summary>
	public override bool BusCrash(int coins)
	{
		base.BusCrash (coins);
		return false;
	}

	/// <summary>
	/// This override is empty, so the base CopProcessing is not run in this level.
	/// </summary>
	public override void CopProcessing(int coins, Transform tarTr)
	{
	}

}

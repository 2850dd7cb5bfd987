/*
 * Names timed analytics events after a navigation type. For the game screen it appends the level
 * id taken at scene start, so the matching end event gets the same name.
 */
using System;using UnityEngine;

public class LogEventHelper
{
	/// <summary>
	/// -1 means no game level is pending; LogStartScene sets it for NT_GAME and LogEndScene clears
	/// it.
	/// </summary>
	public static int prevLevel = -1;
	
	public static void LogStartScene(GlobalNavigationController.NAV_TYPE curNAV_TYPE)
	{
		string eventName = Enum.GetName(typeof(GlobalNavigationController.NAV_TYPE), curNAV_TYPE);
		if (curNAV_TYPE == GlobalNavigationController.NAV_TYPE.NT_GAME){
			prevLevel = LevelController.getInstance().levelID;
			eventName = eventName + "_Level" + prevLevel;
		}
		// Start passes false and LogEndScene passes true for the same event name.
		ExternalFunctions.TrackTimedEvent(eventName, false);
	}
		
	public static void LogEndScene(GlobalNavigationController.NAV_TYPE curNAV_TYPE)
	{
		string eventName = Enum.GetName(typeof(GlobalNavigationController.NAV_TYPE), curNAV_TYPE);
		if (prevLevel != -1 && curNAV_TYPE == GlobalNavigationController.NAV_TYPE.NT_GAME){
			eventName = eventName + "_Level" + prevLevel;
			prevLevel = -1;
		}
		ExternalFunctions.TrackTimedEvent(eventName, true);
	}
	
}

/*
 * Plain data for one passenger: its type, its destination stop index (-1 until assigned) and a
 * mood that only worsens.
 */
using UnityEngine;

public class PassengerInfo {

	public enum PASSENG_TYPE 
	{
		PT_MAN,
		PT_GIRL
	};
	public PASSENG_TYPE curPASSENG_TYPE;
	public	int toBusStop = -1;
	
	public enum PASSENG_MOOD 
	{
		PM_HAPPY,
		PM_NORMAL,
		PM_SAD,
		PM_ANGRY
	};
	public PASSENG_MOOD curPASSENG_MOOD;

	/// <summary>
	/// Steps happy to normal to sad to angry; angry has no case and stays angry.
	/// </summary>
	public void nextMood()
	{
		switch (curPASSENG_MOOD) 
		{
		case PASSENG_MOOD.PM_HAPPY:
			curPASSENG_MOOD = PASSENG_MOOD.PM_NORMAL;
			break;
		case PASSENG_MOOD.PM_NORMAL:
			curPASSENG_MOOD = PASSENG_MOOD.PM_SAD;
			break;
		case PASSENG_MOOD.PM_SAD:
			curPASSENG_MOOD = PASSENG_MOOD.PM_ANGRY;
			break;
		}
	}
}

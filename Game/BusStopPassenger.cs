/*
 * Waiting passenger at a stop: it creates the PassengerInfo carried into the bus, with a random
 * destination among the other stops, and plays show and hide animations.
 */
using UnityEngine;

public class BusStopPassenger : MonoBehaviour {

	public PassengerInfo curPassengerInfo;
	public PassengerInfo.PASSENG_TYPE curPASSENG_TYPE = PassengerInfo.PASSENG_TYPE.PT_GIRL;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool InitRandom(BusStop parentBusStop)
	{
		curPassengerInfo = new PassengerInfo();
		curPassengerInfo.curPASSENG_TYPE = curPASSENG_TYPE;

		// Holds every index from 0 to maxBusStopIndex except this stop's own; max 3 and own index
		// 1 give 0, 2, 3. With only stop 0 the array is empty and false is returned.
		int[] busIndexes = new int[LevelController.getInstance().maxBusStopIndex];
		int passInRandom = 0;
		for (int i = 0; i < LevelController.getInstance().maxBusStopIndex + 1; i++ )
		{
			if (i != parentBusStop.busStopIndex)
			{
				busIndexes[passInRandom] = i;
				passInRandom++;
			}
		}
		if (busIndexes.Length != 0)
		{
			curPassengerInfo.toBusStop = busIndexes[Random.Range(0, busIndexes.Length)];
			if (curPassengerInfo.toBusStop==parentBusStop.busStopIndex)
			{
				Debug.Log("To: "+curPassengerInfo.toBusStop);
			}
			return true;
		}
		else
		{
			return false;
		}

	}

	public void RemovePass()
	{	
		animation.Play("PassengerHide");
	}

	void Deactivate()
	{
		// Hands the object back to ObjectsCache instead of destroying it.
		ObjectsCache.DeactivateObject(gameObject);

	}

	void OnReactivate()
	{
		animation.Play("PassengerShow");
	}

}

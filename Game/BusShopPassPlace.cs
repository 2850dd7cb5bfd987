/*
 * One waiting spot at a bus stop: it spawns a random passenger into itself and hands that
 * passenger's info to the bus indicator on boarding.
 */
using UnityEngine;

public class BusShopPassPlace : MonoBehaviour {

	public bool isBusy = false;
	public BusStopPassenger curBusStopPassenger = null;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool PutPassangerInBus()
	{
		// Boarding succeeds only if WayIndicator accepts the passenger; when the bus is full,
		// false is returned and the passenger stays.
		if (WayIndicator.getInstance().AddPassanger(curBusStopPassenger.curPassengerInfo))
		{
			curBusStopPassenger.RemovePass();
			isBusy = false;
			curBusStopPassenger = null;
			return true;
		}
		return false;
	}

	public void AddPassenger(string[] passObjs, BusStop parentBusStop)
	{
		string curPassObjType = passObjs[Random.Range(0, passObjs.Length)];
		GameObject curPassObj = ObjectsCache.getInstance().GetObject(curPassObjType);
		curBusStopPassenger = curPassObj.GetComponent<BusStopPassenger>();
		// If InitRandom fails, the object is not placed here and isBusy stays false, which BusStop
		// reads to decide whether to count it.
		if (curBusStopPassenger.InitRandom(parentBusStop))
		{ 
			curPassObj.transform.parent = gameObject.transform;
			ObjectsCache.ActivateObject(curPassObj, new Vector3(0, 0, 0));
			// Position and rotation are reset after parenting so the passenger sits exactly on
			// this spot.
			curPassObj.transform.localPosition = new Vector3(0, 0, 0);
			curPassObj.transform.localRotation = Quaternion.identity;
			isBusy = true;

		}

	}

}

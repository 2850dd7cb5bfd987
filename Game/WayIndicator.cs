/*
 * Shows the passengers inside the bus and settles their fares. Bus stops call AddPassanger when
 * someone boards and RemovePassanger on arrival. Up to 10 indicator objects from ObjectsCache sit
 * in two rows of five under animObj, and the panel slides in and out to fit the count. The single
 * instance is published in Awake, so callers must run after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayIndicator : MonoBehaviour {

	public AudioClip passengEnter;
	public AudioClip AngryManAudio;
	public AudioClip AngryGirlAudio;
	public AudioClip SadManAudio;
	public AudioClip SadGirlAudio;

	/// <summary>
	/// Panel state: hidden, one row shown, or both rows shown.
	/// </summary>
	private enum WAY_INDIC_STATE
	{
		WIS_HIDDEN,
		WIS_SHOW1,
		WIS_SHOW2
	};
	private WAY_INDIC_STATE curWAY_INDIC_STATE;

	public GameObject animObj;
	private List<GameObject> passengList = new List<GameObject>();

	private static WayIndicator _curWayIndicator = null;
	public static WayIndicator getInstance()
	{
		return _curWayIndicator;
	}

	void Awake()
	{
		_curWayIndicator = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Takes the first passenger in boarding order who is bound for this stop or angry; returns
	/// false when nobody leaves, which lets BusStop board someone instead.
	/// </summary>
	public bool RemovePassanger(int busStopIndex)
	{
		if (passengList.Count == 0)
		{
			return false;
		}
		GameObject removable = null;
		foreach (GameObject passengObj in passengList) 
		{
			PassengerIndicator curPass = passengObj.GetComponent<PassengerIndicator>();
			if ((curPass.curPassengerInfo.toBusStop == busStopIndex) || (curPass.curPassengerInfo.curPASSENG_MOOD == PassengerInfo.PASSENG_MOOD.PM_ANGRY))
			{
				removable = passengObj;
				break;
			}
		}
		if (removable != null)
		{
			ObjectsCache.DeactivateObject(removable);
			passengList.Remove(removable);
			arrangePassangers();

			PassengerIndicator curPass = removable.GetComponent<PassengerIndicator>();
			// Fare by mood: happy drops two coins, the second 0.5 seconds later; normal drops one;
			// sad drops none; angry costs one coin through the GUI.
			switch(curPass.curPassengerInfo.curPASSENG_MOOD)
			{
			case PassengerInfo.PASSENG_MOOD.PM_HAPPY:
				PutCoin();
				Invoke("PutCoin", 0.5f);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_NORMAL:
				PutCoin();
				break;
			case PassengerInfo.PASSENG_MOOD.PM_SAD:
				break;
			case PassengerInfo.PASSENG_MOOD.PM_ANGRY:
				GUIController.getInstance().PlayDecreaseCoins(1);
				break;
			}
			PlaySound(curPass.curPassengerInfo);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only sad and angry passengers have a leaving sound.
	/// </summary>
	private void PlaySound(PassengerInfo tarPasInfo)
	{
		switch (tarPasInfo.curPASSENG_MOOD)
		{
		case PassengerInfo.PASSENG_MOOD.PM_ANGRY:
			switch (tarPasInfo.curPASSENG_TYPE)
			{
			case PassengerInfo.PASSENG_TYPE.PT_GIRL:
				SoundController.Play(AngryGirlAudio);
				break;
			case PassengerInfo.PASSENG_TYPE.PT_MAN:
				SoundController.Play(AngryManAudio);
				break;
			}
			break;
		case PassengerInfo.PASSENG_MOOD.PM_SAD:
			switch (tarPasInfo.curPASSENG_TYPE)
			{
			case PassengerInfo.PASSENG_TYPE.PT_GIRL:
				SoundController.Play(SadGirlAudio);
				break;
			case PassengerInfo.PASSENG_TYPE.PT_MAN:
				SoundController.Play(SadManAudio);
				break;
			}
			break;
		}
	}
	private void PutCoin()
	{
		GameObject curCoin = ObjectsCache.getInstance().GetObject("GameField/Things/Coin");
		// The coin spawns at the current hero's position.
		ObjectsCache.ActivateObject(curCoin, GUIController.GetCurHero().transform.position);
	}

	public bool AddPassanger(PassengerInfo newPassenger)
	{
		// At 10 passengers the bus is full and the waiting spot keeps its passenger.
		if (passengList.Count >= 10) 
		{
			return false;
		}

		GameObject passObj = ObjectsCache.getInstance().GetObject("GameField/BusStop/PassengerIndicator");
		ObjectsCache.ActivateObject(passObj, new Vector3(0.0f, 0.0f, 0.0f));
		passObj.transform.parent = animObj.transform;
		passObj.GetComponent<PassengerIndicator>().SetPasseng(newPassenger);
		passengList.Add(passObj);
		arrangePassangers();

		SoundController.Play(passengEnter);
		return true;
	}

	public void arrangePassangers()
	{
		float xIndent = 117;
		float yIndent = -114;
		float xConst = 20;
		float yConst = 14;
		int index = 0;
		// Indexes 0 to 4 go into the first row at y -114 and 5 to 9 into the second at -100; x is
		// 117 plus 20 per column, so index 7 sits at (157, -100).
		foreach (GameObject passObj in passengList) 
		{
			float x = 0;
			if (index < 5)
			{
				x = index * xConst;
			}
			else
			{
				x = (index-5) * xConst;
			}
			float y = yIndent;
			if (index >= 5)
			{
				y += yConst;
			}
			passObj.transform.localPosition = new Vector3(xIndent + x, y, 0);
			index++;
		}
		// Transitions: hidden to one row at 1 to 4 passengers, to two rows above 5, back to one
		// row at 1 to 5, and hidden at 0.
		if ((curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_HIDDEN) && (passengList.Count > 0) && (passengList.Count < 5))
		{
			animObj.animation.Play("PessIndShow1");
			curWAY_INDIC_STATE = WAY_INDIC_STATE.WIS_SHOW1;
		}

		if ((curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_SHOW1) || (curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_HIDDEN))
		{
			if (passengList.Count > 5)
			{
				animObj.animation.Play("PessIndShow2");
				curWAY_INDIC_STATE = WAY_INDIC_STATE.WIS_SHOW2;
			}
		}

		if ((curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_SHOW2) && (passengList.Count > 0) && (passengList.Count <= 5))
		{
			animObj.animation.Play("PessIndHide2");
			curWAY_INDIC_STATE = WAY_INDIC_STATE.WIS_SHOW1;
		}

		if ((curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_SHOW2) || (curWAY_INDIC_STATE == WAY_INDIC_STATE.WIS_SHOW1))
		{
			if (passengList.Count == 0)
			{
				animObj.animation.Play("PessIndHide1");
				curWAY_INDIC_STATE = WAY_INDIC_STATE.WIS_HIDDEN;
			}
		}
	}
}

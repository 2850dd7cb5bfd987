/*
 * Icon of one passenger riding the bus. SetPasseng shows the destination number and a man or girl
 * portrait, starting happy. Update then worsens the shared PassengerInfo mood on a level-defined
 * timer until it is angry, playing a mood-change animation at each step. WayIndicator holds these
 * objects and reads the mood when the passenger leaves.
 */
using UnityEngine;

public class PassengerIndicator : MonoBehaviour {

	public PassengerInfo curPassengerInfo;
	public exSpriteFont toPassNum;
	public GameObject girlObj;
	public GameObject manObj;

	/// <summary>
	/// With -1, a passenger assigned without SetPasseng changes mood on the first Update.
	/// </summary>
	private float nextMoodChangeTime = -1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Stops at angry; each interval comes from the level for the mood just entered, so happy,
		// normal and sad can last different times.
		if ((curPassengerInfo != null) && (curPassengerInfo.curPASSENG_MOOD != PassengerInfo.PASSENG_MOOD.PM_ANGRY) && (nextMoodChangeTime < MainGameController.GetGameTime())) 
		{
			curPassengerInfo.nextMood();
			animation.Play("PassInd_ChangeMood");
			nextMoodChangeTime = MainGameController.GetGameTime() + LevelController.curLevel.GetPassengerMoodChangeTime(curPassengerInfo.curPASSENG_MOOD);
		}

	}

	/// <summary>
	/// Refreshes the portrait and plays the angry animation once the mood has reached angry.
	/// </summary>
	public void SetPASSENG_MOOD()
	{
		updateMoodIcon();
		if (curPassengerInfo.curPASSENG_MOOD == PassengerInfo.PASSENG_MOOD.PM_ANGRY)
		{
			animation.Play("PassInd_Angry");
		}
	}

	/// <summary>
	/// Happy uses the portrait1 sprite, normal the plain portrait, sad portrait2 and angry
	/// portrait3, in both the boy and girl atlases.
	/// </summary>
	public void updateMoodIcon()
	{
		exSprite curPassSprite = null;
		switch (curPassengerInfo.curPASSENG_TYPE)
		{
		case PassengerInfo.PASSENG_TYPE.PT_MAN:
			curPassSprite = manObj.GetComponent<exSprite>();
			switch (curPassengerInfo.curPASSENG_MOOD)
			{
			case PassengerInfo.PASSENG_MOOD.PM_HAPPY:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("boy portrait1"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_NORMAL:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("boy portrait"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_SAD:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("boy portrait2"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_ANGRY:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("boy portrait3"), false);
				break;
			}
			break;
		case PassengerInfo.PASSENG_TYPE.PT_GIRL:
			curPassSprite = girlObj.GetComponent<exSprite>();
			switch (curPassengerInfo.curPASSENG_MOOD)
			{
			case PassengerInfo.PASSENG_MOOD.PM_HAPPY:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("girl portrait1"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_NORMAL:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("girl portrait"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_SAD:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("girl portrait2"), false);
				break;
			case PassengerInfo.PASSENG_MOOD.PM_ANGRY:
				curPassSprite.SetSprite(curPassSprite.atlas, curPassSprite.atlas.GetIndexByName("girl portrait3"), false);
				break;
			}
			break;
		}
	}

	public void SetPasseng(PassengerInfo tarPassengerInfo)
	{
		curPassengerInfo = tarPassengerInfo;
		toPassNum.text = (curPassengerInfo.toBusStop+1).ToString();
		// Destinations of stop 10 and above have two digits and use a smaller scale so they fit
		// the icon.
		if (toPassNum.text.Length>1)
		{
			toPassNum.scale = new Vector2(0.08f, 0.08f);
		}
		else
		{
			toPassNum.scale = new Vector2(0.14f, 0.14f);
		}

		// Resets the mood on the passed-in PassengerInfo itself, so each passenger boards happy.
		curPassengerInfo.curPASSENG_MOOD = PassengerInfo.PASSENG_MOOD.PM_HAPPY;
		updateMoodIcon(); 

		// Both portraits are hidden first, so only the one matching the type stays visible.
		girlObj.active = false;
		manObj.active = false;
		switch (curPassengerInfo.curPASSENG_TYPE)
		{
		case PassengerInfo.PASSENG_TYPE.PT_GIRL:
			girlObj.active = true;
			break;
		case PassengerInfo.PASSENG_TYPE.PT_MAN:
			manObj.active = true;
			break;
		
		}

		// Starts the happy interval.
		nextMoodChangeTime = MainGameController.GetGameTime() + LevelController.curLevel.GetPassengerMoodChangeTime(curPassengerInfo.curPASSENG_MOOD);
		animation.Play("PassInd_ChangeMood");
	}
}

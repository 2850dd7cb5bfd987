/*
 * Stages a cop penalty. InitCop moves the cop to the target and waits for a spot free of the
 * player and borders; Update shows the cop once that spot stays clear, and after the fade-in the
 * coins are taken through the level. Timed calls freeze the hero after 2 seconds and, after 3
 * seconds per coin, fade the cop out, return it to the cache and release the hero.
 */
using UnityEngine;

public class CopController : MonoBehaviour {

	private FadeInFadeOut curFadeInFadeOut;
	private int coinsToRemove = 0;
		
	private bool isCollideSomething = false;
	private bool checkCollision = false;
	private int checkDelay = 0;
	
	void OnTriggerStay(Collider other)
	{
		if ((other.gameObject.tag == "player") || (other.gameObject.tag == "border"))
		{
			isCollideSomething = true;
			// Shifts 3 units along x on every overlapping physics step, so the cop slides until it
			// touches nothing.
			transform.position = new Vector3(transform.position.x + 3, transform.position.y, transform.position.z);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if ((other.gameObject.tag == "player") || (other.gameObject.tag == "border"))
		{
			isCollideSomething = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if ((other.gameObject.tag == "player") || (other.gameObject.tag == "border"))
		{
			isCollideSomething = false;
		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (checkCollision)
		{
			if (!isCollideSomething)
			{
				// checkDelay counts consecutive clear frames and any overlap resets it; it must
				// exceed 3, so the cop appears on the fifth clear frame in a row.
				if (checkDelay > 3)
				{
					ShowCop();
					checkCollision = false;
				}
				checkDelay++;
			}
			else
			{
				checkDelay = 0;
			}
		}


	}

	public void InitCop(int coins, Transform target)
	{
		coinsToRemove = coins;
		curFadeInFadeOut = gameObject.GetComponent<FadeInFadeOut>();
		transform.position = target.position;
		checkCollision = true;
		checkDelay = 0;
		isCollideSomething = false;
		Invoke("StopHero", 2.0f);

		// The int product converts to float seconds, so 2 coins remove the cop after 6.
		Invoke("RemoveCop", 3*coins);
	}

	public void StopHero()
	{
		MainGameController.GetPlayerHero(0).KinematicSwitch(true, true);
	}

	public void ShowCop()
	{
		curFadeInFadeOut.fadeIn();
		// Coins are taken 1.5 seconds after the fade-in finishes.
		Invoke("ProcessCoins", curFadeInFadeOut.getFadeInTime() + 1.5f);

	}
	public void ProcessCoins()
	{
		LevelController.curLevel.BusCrash(coinsToRemove);
	}

	public void RemoveCop()
	{
		curFadeInFadeOut = gameObject.GetComponent<FadeInFadeOut>();
		curFadeInFadeOut.fadeOut();
		Invoke("EndRemoveCop", curFadeInFadeOut.getFadeOutTime());
	}

	public void EndRemoveCop()
	{
		ObjectsCache.DeactivateObject(gameObject);
		MainGameController.GetPlayerHero(0).KinematicSwitch(false, false);
	}

	void OnReactivate()
	{
		isCollideSomething = false;
	}
}

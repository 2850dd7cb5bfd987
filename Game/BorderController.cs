/*
 * Turns player contact with a rock border or another car into a bus crash and a crash sound. The
 * trigger and collision callbacks share the copProcessed flag, so one contact counts as one crash
 * until the player leaves. The trigger path also ignores a re-entry that comes within one
 * game-time unit of the previous entry.
 */
using UnityEngine;

public class BorderController : MonoBehaviour {

	/// <summary>
	/// Set on the first contact with the player and cleared on exit, so staying in contact does not
	/// crash again.
	/// </summary>
	private bool copProcessed = false;
	public AudioClip crashAudio;
	/// <summary>
	/// Game time of the last trigger entry; -1 lets the first entry pass the cooldown.
	/// </summary>
	private float lastInteract = -1.0f;
	// types of obstacles that can be hit: rock (border) & car.
	public enum BORDE_TYPE 
	{
		BT_Border,
		BT_Car
	};
	public BorderController.BORDE_TYPE curBORDE_TYPE;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "player" && !copProcessed)
		{
			copProcessed = true;

			// Cooldown example: an entry at 5.0, an exit, then a re-entry at 5.6 gives 6.0 < 5.6,
			// which is false, so no crash happens.
			if (lastInteract + 1 < MainGameController.GetGameTime())
			{
				switch (curBORDE_TYPE)
				{
				case BorderController.BORDE_TYPE.BT_Border:
					// Border hits pass 0 to BusCrash and car hits pass 1.
					other.gameObject.GetComponent<HeroBus>().BusCrash(0);
					break;
				case BorderController.BORDE_TYPE.BT_Car:
					other.gameObject.GetComponent<HeroBus>().BusCrash(1);
					break;
				}

				SoundController.Play(crashAudio);
			}

			// Updated even when the crash is skipped, so quick repeated touches keep pushing the
			// cooldown forward.
			lastInteract = MainGameController.GetGameTime();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			copProcessed = false;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "player" && !copProcessed)
		{
			copProcessed = true;

			switch (curBORDE_TYPE)
			{
			case BorderController.BORDE_TYPE.BT_Border:
				collision.gameObject.GetComponent<HeroBus>().BusCrash(0);
				break;
			case BorderController.BORDE_TYPE.BT_Car:
				collision.gameObject.GetComponent<HeroBus>().BusCrash(1);
				break;
			}

			SoundController.Play(crashAudio);
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.tag == "player")
		{
			copProcessed = false;
		}
	}

	// Use this for initialization
	void Start () {
		// Falls back to the clip at Resources path Sounds/crash when none is assigned.
		if (crashAudio == null)
		{
			crashAudio = (AudioClip)Resources.Load("Sounds/crash", typeof(AudioClip));
		}
	}
	
	// Update is called once per frame
	void Update () {}

}

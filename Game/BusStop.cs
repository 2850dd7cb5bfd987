/*
 * Runs one bus stop. On a timer it fills free waiting spots with random passengers, up to
 * maxPassengers. While the player's bus stands inside the stop area and clear of its edges, it
 * periodically drops off one passenger (bound here or angry) or, failing that, boards one waiting
 * passenger. Child BusStopSides triggers detect a bus overlapping an edge; that turns the side
 * indicators red and cancels boarding, while a bus clear of the edges turns them green. Start
 * registers this stop's index as a destination and collects the child spots.
 */
using UnityEngine;

public class BusStop : MonoBehaviour {

	/// <summary>
	/// Raised only when a spot actually becomes busy and lowered only when boarding is accepted.
	/// </summary>
	private int curPassengersQty = 0;
	private BusShopPassPlace[] passengersPlaceObjs;
	private BusStopSides[] siteObjs;
	public int busStopIndex = 0;

	public int maxPassengers = 1;
	public float addPassengersDelay = 1;
	public float nextAddPassengersTime = -1;
	public float sitPassengersDelay = 1;
	public float nextSitPassengersTime = -1;

	public string[] passObjs;

	public GameObject[] side_indicators;
	public exSpriteFont busNoSprite;

	public bool isBusInside = false;
	public HeroBus curBuss = null;
	/// <summary>
	/// Set on each inside frame and cleared by ProcessOutside, so a delayed setInsideFlag call does
	/// nothing if the bus has reached an edge in the meantime.
	/// </summary>
	private bool isProcessBusInside = false;

	void Awake()
	{
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			curBuss = other.gameObject.GetComponent<HeroBus>();
			curBuss.isBreakonIdle = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			// Any side trigger holding the bus means the bus is only partly inside the stop.
			foreach (BusStopSides busSideObj in siteObjs)
			{
				if (busSideObj.busObj != null)
				{
					ProcessOutside();
					return;
				}
			}
			ProcessInside();
		}

	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			ProcessOut();
			curBuss.isBreakonIdle = false;
			curBuss = null;
		}
	}
	
	private void ProcessInside()
	{
		if (GUIController.GetCurHero().isStop())
		{
			curBuss.OpenDoorSound();
		}

		isProcessBusInside = true;
		// Runs on every stay frame, so a new one-second delayed call is queued each time; each
		// call checks isProcessBusInside when it fires.
		Invoke("setInsideFlag", 1.0f);

		foreach (GameObject sideIndicator in side_indicators)
		{
			sideIndicator.renderer.material.color = Color.green;
		}

		// -1 means no boarding step is scheduled, so the timer starts once per stay and is not
		// pushed back every frame.
		if (nextSitPassengersTime == -1.0f)
		{
			// The integer overload of Random.Range excludes its upper bound, so Random.Range(1,2)
			// is always 1 and the delay is sitPassengersDelay + 1.
			nextSitPassengersTime = MainGameController.GetGameTime() + sitPassengersDelay + Random.Range(1,2);
		}
	}

	private void setInsideFlag()
	{
		if (isProcessBusInside)
		{
			isBusInside = true;
		}
	}

	private void ProcessOutside()
	{
		curBuss.CloseDoorSound();
		isBusInside = false;
		isProcessBusInside = false;
		foreach (GameObject sideIndicator in side_indicators)
		{
			sideIndicator.renderer.enabled = true;
		}
		foreach (GameObject sideIndicator in side_indicators)
		{
			sideIndicator.renderer.material.color = Color.red;
		}

		// Cancels the pending boarding step, so after the bus re-centres a full delay passes
		// again.
		nextSitPassengersTime = -1.0f;
	}

	private void ProcessOut()
	{
		foreach (GameObject sideIndicator in side_indicators)
		{
			sideIndicator.renderer.enabled = false;
		}
	}

	private void PutPassangerInBus()
	{
		if (GUIController.GetCurHero().isStop())
		{
			BusShopPassPlace removeObj = null;
			// Scans every spot once in ring order from a random start and takes the first busy
			// one; with 3 spots and start 2 the order is 2, 0, 1.
			int startIndex = Random.Range(0, passengersPlaceObjs.Length);
			for (int i = 0; i <  passengersPlaceObjs.Length; i++)
			{
				if (!passengersPlaceObjs[startIndex].isBusy)
				{
					startIndex++;
				}
				else
				{
					removeObj = passengersPlaceObjs[startIndex];
					break;
				}

				// Wrapping after the increment keeps startIndex valid for the next iteration.
				if (startIndex > passengersPlaceObjs.Length-1)
				{
					startIndex = 0;
				}

			}

			if (removeObj!=null)
			{
				if (removeObj.PutPassangerInBus())
				{
					curPassengersQty--;
				}
			}
		}
	}

	/// <summary>
	/// Update tries a drop-off first and boards someone only when nobody left the bus.
	/// </summary>
	private bool GetPassangerFromBus()
	{
		if (GUIController.GetCurHero().isStop())
		{
			return WayIndicator.getInstance().RemovePassanger(busStopIndex);
		}
		return false;
	}

	// Use this for initialization
	void Start () {
		// Keeps the level's highest stop index, which BusStopPassenger uses as its destination
		// range.
		if (LevelController.getInstance().maxBusStopIndex < busStopIndex)
		{
			LevelController.getInstance().maxBusStopIndex = busStopIndex;
		}

		passengersPlaceObjs = gameObject.GetComponentsInChildren<BusShopPassPlace>();
		siteObjs = gameObject.GetComponentsInChildren<BusStopSides>();
		nextAddPassengersTime = MainGameController.GetGameTime() + addPassengersDelay + Random.Range(1,2);

		ProcessOut();

		// Stop numbers are shown 1-based.
		busNoSprite.text = (busStopIndex+1).ToString(); 

	}
	
	// Update is called once per frame
	void Update () 
	{
		if ((nextSitPassengersTime != -1) && (nextSitPassengersTime < MainGameController.GetGameTime()))
		{
			if (!GetPassangerFromBus())
			{
				PutPassangerInBus();
			}
			nextSitPassengersTime = MainGameController.GetGameTime() + sitPassengersDelay + Random.Range(1,2);
		}

		if (nextAddPassengersTime < MainGameController.GetGameTime())
		{
			AddPassenger();
			nextAddPassengersTime = MainGameController.GetGameTime() + addPassengersDelay + Random.Range(1,2);
		}
	}

	public void AddPassenger()
	{
		if (curPassengersQty >= maxPassengers)
		{
			return;
		}
		
		BusShopPassPlace tarPlace = null;
		int startIndex = Random.Range(0, passengersPlaceObjs.Length);
		// Same ring scan as in PutPassangerInBus, but it looks for a free spot.
		for (int i = 0; i <  passengersPlaceObjs.Length; i++)
		{
			if (passengersPlaceObjs[startIndex].isBusy)
			{
				startIndex++;
			}
			else
			{
				tarPlace = passengersPlaceObjs[startIndex];
				break;
			}
			if (startIndex > passengersPlaceObjs.Length-1)
			{
				startIndex = 0;
			}
		}

		if (tarPlace != null)
		{
			tarPlace.AddPassenger(passObjs, this);
			// Spawning fails when no other stop exists, so the count follows isBusy rather than
			// assuming success.
			if (tarPlace.isBusy)
			{
				curPassengersQty++;
			}
		}

	}

	/// <summary>
	/// Builds a clip named move that slides the child stopNo from its local x and y to 0, keeping
	/// z. It scales x and y from 1 to zoomTo/100, so zoomTo 250 gives 2.5. ZoomIn and ZoomOut index
	/// this clip, so this method must run first.
	/// </summary>
	void PrepareZoom(float zoomTo)
	{
		if (gameObject.animation == null)
		{
			gameObject.AddComponent<Animation>();
		}

		Transform objTr = transform.FindChild("stopNo");
		AnimationCurve curveToScreenPosx = new AnimationCurve(new Keyframe(0.0f, objTr.localPosition.x), 
		                                              new Keyframe(1.0f, 0));
		AnimationCurve curveToScreenPosy = new AnimationCurve(new Keyframe(0.0f, objTr.localPosition.y), 
		                                              new Keyframe(1.0f, 0));
		AnimationCurve curveToScreenPosz = new AnimationCurve(new Keyframe(0.0f, objTr.localPosition.z), 
		                                             new Keyframe(1.0f, objTr.localPosition.z));
		
		// scale
		AnimationCurve curveToScreenScalex = new AnimationCurve(new Keyframe(0.0f, 1.0f),
		                                                new Keyframe(1.0f, zoomTo/100));
		AnimationCurve curveToScreenScaley = new AnimationCurve(new Keyframe(0.0f, 1.0f),
		                                                new Keyframe(1.0f, zoomTo/100));
		AnimationCurve curveToScreenScalez = new AnimationCurve(new Keyframe(0.0f, 1.0f),
		                                                new Keyframe(1.0f, 1.0f));
		
		AnimationClip aClip = new AnimationClip();
		aClip.SetCurve("stopNo", typeof(Transform), "localPosition.x", curveToScreenPosx);
		aClip.SetCurve("stopNo", typeof(Transform), "localPosition.y", curveToScreenPosy);
		aClip.SetCurve("stopNo", typeof(Transform), "localPosition.z", curveToScreenPosz);
		aClip.SetCurve("stopNo", typeof(Transform), "localScale.x", curveToScreenScalex);
		aClip.SetCurve("stopNo", typeof(Transform), "localScale.y", curveToScreenScaley);
		aClip.SetCurve("stopNo", typeof(Transform), "localScale.z", curveToScreenScalez);
		
		gameObject.animation.AddClip(aClip, "move");
	}
	
	void ZoomIn()
	{
		gameObject.animation["move"].speed = 1.0f;
		gameObject.animation["move"].time = 0;
		gameObject.animation.Play("move");
	}
	
	void ZoomOut()
	{
		// Plays the same clip backwards from its end, returning stopNo to its start pose.
		gameObject.animation.Play("move");
		gameObject.animation["move"].speed = -1.0f;
		gameObject.animation["move"].time = gameObject.animation["move"].length;
	}

}

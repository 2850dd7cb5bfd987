/*
 * Holds the in-game singleton that owns pause state, game time and the scene containers for
 * spawned objects. Game time is Time.time minus gameDelayTime, the sum of all pauses, and it
 * freezes at the pause start while paused. Pausing and unpausing broadcast OnPauseGame or
 * OnUnPauseGame to every GameObject; gameTimeScale drops to 0 on pause and Update ramps it back to
 * 1. ClearLevel notifies and removes the children of the two clear containers, then reloads the
 * level, and CallCop spawns one cached cop at a time.
 */
using UnityEngine;

/*
	Main Game Controller Clas
 */
public class MainGameController : MonoBehaviour {
	
	public enum GAME_TYPE {GT_NONE, GT_PLAYER1, GT_PLAYER2}
		public static GAME_TYPE curGAME_TYPE = GAME_TYPE.GT_PLAYER2;
	
	public enum ENEMY_OBJ_DEST {EOD_NONE, EOD_FLOOR, EOD_BARRIER}
	
	public const bool isTesting = false;
	public static bool isPaused = false;
	public bool isGameStarted = false;
	/// <summary>
	/// Shared speed factor: it is 0 after PauseGame, and Update raises it by 4 per second, so it is
	/// back at 1 about 0.25 s after unpausing.
	/// </summary>
	public static float gameTimeScale = 1.0f;
	public static float gameDelayTime = 0.0f;
	public static float gameStartPauseTime = 0.0f;
	private GameObject pauseMenu = null;
	
	public GameObject ObjectsToClear;
	public GameObject MovableObjectsToClear;
	public GameObject ObjectsMovable;
	private GameObject ObjectsMain;
	public GameObject copPref;
	private GameObject copObj;
	
	private GameObject flyNumber;
	
	// structure Access
	// ========================================
	private static MainGameController _curMainGameController = null;	// Singleton variable
	public  static MainGameController getInstance()		// Access to singleton
	{
		return _curMainGameController;
	}
	void OnDestroy() 
	{
	}
	
	void Awake()
	{
		// Each new instance replaces the singleton, unlike MainMenu, which keeps the first one.
		_curMainGameController = this;
		ObjectsToClear = GameObject.Find("ObjectsToClear");
		ObjectsMain = GameObject.Find("mainGame");
		ObjectsMovable = GameObject.Find ("MovableObjects");
		MovableObjectsToClear = GameObject.Find ("MovableObjectsToClear");
		ExternalFunctions.HideAds();
	}
	
	// Use this for initialization
	void Start () 
	{
		GlobalNavigationController.getInstance().SceneLoaded(GlobalNavigationController.NAV_TYPE.NT_GAME);
		SoundController.getInstance().OnOffProcessAudioSources(this.gameObject);
		
		ObjectsCache.getInstance().AddToCache(copPref, copPref.name, 1, this.gameObject.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
	}
	
	// update is called once per frame
	void Update () {
		if(!isPaused && gameTimeScale < 1.0f)
		{
			// At 60 fps each frame adds about 0.067, so starting from 0 the value reaches 1 after
			// about 15 frames and is clamped there.
			gameTimeScale += 4*Time.deltaTime;
			if (gameTimeScale > 1.0f)
			{
				gameTimeScale = 1.0f;
			}
		}
	}
	
	// Get Time for current Game
	public static float GetGameTime() 
	{
		// While paused the clock stays at the pause start; pausing at 30 s with 5 s of earlier
		// delay returns 25 until the game is unpaused.
		if(isPaused)
			return gameStartPauseTime - gameDelayTime;
		return Time.time - gameDelayTime;
		
	}
	
	// Paused mechanic
	// ========================================
	public void PauseGame()
	{
		if(isPaused)
			return;
		
		gameStartPauseTime = Time.time;
		isPaused = true;
		
		object[] objs = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in objs) 
		{
			if (go != null)
				go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
		gameTimeScale = 0.0f;
	}
	
	public void UnPauseGame()
	{
		if(!isPaused)
			return;
		
		isPaused = false;
		// Adds this pause's length to the total delay, so GetGameTime resumes from the frozen
		// value instead of jumping forward.
		gameDelayTime += Time.time - gameStartPauseTime;
		object[] objs = FindObjectsOfType(typeof(GameObject));
		foreach (GameObject go in objs) 
		{
			if (go != null)
				go.SendMessage("OnUnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	// structure Access
	// ========================================
	public Object AddAsMovableObject(Object tarObj)
	{
		((GameObject)tarObj).transform.parent = ObjectsMovable.transform;		
		return tarObj;
	}
	
	public Object AddAsMovableObjectsToClear(Object tarObj)
	{
		((GameObject)tarObj).transform.parent = MovableObjectsToClear.transform;		
		return tarObj;
	}
	
	public Object AddAsObjectToClear(Object tarObj)
	{
		((GameObject)tarObj).transform.parent = ObjectsToClear.transform;		
		return tarObj;
	}
	
	public Object AddAsObjectToMain(Object tarObj)
	{
		((GameObject)tarObj).transform.parent = ObjectsMain.transform;		
		return tarObj;
	}
	
	public void ClearLevel()
	{
		LogEventHelper.LogEndScene(GlobalNavigationController.NAV_TYPE.NT_GAME);
		
		// Children of ObjectsToClear go back to the object cache, while children of
		// MovableObjectsToClear below are destroyed outright.
		for (int i = 0; i < ObjectsToClear.transform.GetChildCount(); i++)
		{
			ObjectsToClear.transform.GetChild(i).gameObject.SendMessage("OnClear", SendMessageOptions.DontRequireReceiver);
			ObjectsCache.DeactivateObject(ObjectsToClear.transform.GetChild(i).gameObject);			
		}
		
		for (int i = 0; i < MovableObjectsToClear.transform.GetChildCount(); i++)
		{
			MovableObjectsToClear.transform.GetChild(i).gameObject.SendMessage("OnClear", SendMessageOptions.DontRequireReceiver);
			Destroy(MovableObjectsToClear.transform.GetChild(i).gameObject);			
		}
		
    	// Rebuilds the GUI and reloads the level, then marks the game as not started.
    	GUIController.getInstance().InitDynamicGUI();
		LevelController.getInstance().loadLevel(true);
		getInstance().isGameStarted = false;
		
		LogEventHelper.LogStartScene(GlobalNavigationController.NAV_TYPE.NT_GAME);
	}
	
	// iphone device recognizer
	// ========================================
	public static iPhoneGeneration getDeviceType() {
	    if (Application.isEditor)	// Editor debug
	    {
	        return iPhoneGeneration.iPhone3GS;
    	}
	
	    return iPhoneGeneration.iPhone3GS;
	}
	

	// Main Camera
	public Camera getMainCamera() 
	{
		return Camera.main;
	}
	
	public static HeroBase GetPlayerHero(int playerIndex)
	{
		// Searches every active HeroBase on each call and returns the first one with the given
		// playerIndex, or null if none matches.
		HeroBase[] HeroObjs = (HeroBase[])FindObjectsOfType(typeof(HeroBase));
		foreach(HeroBase hero in HeroObjs)
		{
			if(hero.playerIndex == playerIndex)
			{
				return hero;
			}
		}
		
		return null;
	}
	
	public void CallCop(int coins, Transform tarPoint)
	{
		// Only one cop is active at a time: a new one is taken from the cache only when none
		// exists yet or the previous one's CacheInfo reports it inactive.
		if(copObj == null || !copObj.GetComponent<CacheInfo>().isActive)
		{
			copObj = ObjectsCache.getInstance().GetObject(copPref.name);
			ObjectsCache.ActivateObject(copObj, tarPoint.position);	
			copObj.transform.parent = this.transform;
			copObj.GetComponent<CopController>().InitCop(coins, tarPoint);
		}
	}

	
}

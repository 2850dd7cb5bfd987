/*
 * Drives the in-level HUD and the level's popup menus. Start registers level-scoped pooled objects
 * with ObjectsCache, spawns the ready prompt, pulls each menu from the pool, registers it as
 * movable and deactivates it, then caches the scene's heroes and rotation controller in static
 * fields. Show methods pause the game and activate a menu at the local origin, while Hide methods
 * only ask the menu's own component to remove itself, and that component deactivates it later.
 * Coin loss is played back one coin per animation cycle through a self-rescheduling Invoke chain.
 * Other scripts reach the object through the static instance set in Awake.
 */
using UnityEngine; 
 
public class GUIController:MonoBehaviour 
{ 
	#region для глобального доступа к контроллеру 
	void Awake() 
	{ 
		// Each Awake overwrites the static instance, so the most recently awakened controller
		// wins, and getInstance returns null until one has awoken.
		_curGUIController = this; 
	} 
	 
	private static GUIController _curGUIController = null;	
	
	public static GUIController getInstance() 
	{ 
		return _curGUIController; 
	} 
	#endregion	
	//indicator
	public exSpriteFont coinQtyObj;
	public exSpriteFont timerIndicator;
	public exSpriteFont remainCoinIndicator;
	public GameObject coinLeftHolder;
	public GameObject timeLeftHolder;
	
	public enum GUI_MODE 
	{ 
		None=0, 
	}; 
	 
	private GameObject inGameMenu; 
	private GameObject levelCompleteMenu; 
	private GameObject rateAppMenu; 
	private GameObject levelFailedMenu; 
	
	public GameObject coinRemoveAnim;
	
	public static RotationController curRotationController = null;
	public static HeroBase[] curHeros = null;
	
	public AudioClip coinDecreaseAudio;
	
	// Use this for initialization 
	public void Start ()
	{ 
		coinRemoveAnim.SetActiveRecursively(false);
		// Pools must be registered before the GetObject calls below; the count is 10 for
		// indicators and coins and 1 for each menu, all under ObjectsToClear in the level group.
		ObjectsCache.getInstance().AddToCache("GameField/BusStop/PassengerIndicator",10,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GUI/Ready",1,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GUI/Menu/LevelComplete",1,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GUI/Menu/RateApp",1,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GUI/Menu/LevelFailed",1,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GUI/Menu/Pause",1,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache("GameField/Things/Coin",10,MainGameController.getInstance().ObjectsToClear.transform,CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		//ready to run needed objects
		GameObject ready=ObjectsCache.getInstance().GetObject("GUI/Ready");
		ObjectsCache.ActivateObject(ready,new Vector3(0,0,0));
		//move menu objects
		inGameMenu=ObjectsCache.getInstance().GetObject("GUI/Menu/Pause");
		// Each menu is registered as movable before it is deactivated, and the kept reference is
		// what the Show and Hide methods later test through its CacheInfo.isActive flag.
		MainGameController.getInstance().AddAsMovableObject(inGameMenu);
		ObjectsCache.DeactivateObject(inGameMenu);
		levelCompleteMenu=ObjectsCache.getInstance().GetObject("GUI/Menu/LevelComplete");
		MainGameController.getInstance().AddAsMovableObject(levelCompleteMenu);
		ObjectsCache.DeactivateObject(levelCompleteMenu);
		rateAppMenu=ObjectsCache.getInstance().GetObject("GUI/Menu/RateApp");
		MainGameController.getInstance().AddAsMovableObject(rateAppMenu);
		ObjectsCache.DeactivateObject(rateAppMenu);
		levelFailedMenu=ObjectsCache.getInstance().GetObject("GUI/Menu/LevelFailed");
		MainGameController.getInstance().AddAsMovableObject(levelFailedMenu);
		ObjectsCache.DeactivateObject(levelFailedMenu);
		
		//clear buttons list before init dynamic object
		ButtonsActionsSprite.buttonsList.Clear();
		InitDynamicGUI();
		//set coins indicator
		getInstance().SetCoinIndicator(Settings.GetInstance().GetCoinQty().ToString());
	} 

	public void InitDynamicGUI()
	{
		// Fills the static array that GetCurHero reads at index 0 with every HeroBase in the
		// scene, and stores the RotationController, which is null if the scene has none.
		curHeros=(HeroBase[])FindObjectsOfType(typeof(HeroBase));
		curRotationController=(RotationController)FindObjectOfType(typeof(RotationController));
	}
	 
	// Update is called once per frame 
	void Update () 
	{ 
	} 
 
	public void SetCoinIndicator(string newVal) 
	{ 			
		if (coinQtyObj!=null) 
		{
			coinQtyObj.text=newVal; 
		}
	}

	public void UpdateCoin()
	{
		SetCoinIndicator(Settings.GetInstance().GetCoinQty().ToString());
	}
	
	/// <summary>
	/// Runs one step of coin-loss playback: at zero it hides the animation and ends the chain,
	/// otherwise it removes one coin from the level, refreshes the label, restarts the clip and
	/// schedules itself after the clip's length. Example: with 3 queued, three steps each remove a
	/// coin and a fourth call hides the animation.
	/// </summary>
	void ProcessCoinRemove()
	{
		if (coinsToRemove==0)
		{
			coinRemoveAnim.SetActiveRecursively(false);
			return;
		}
		
		SoundController.Play(coinDecreaseAudio);
		LevelController.curLevel.CoinRemove(1);
		coinsToRemove --;
		UpdateCoin();
		
		coinRemoveAnim.SetActiveRecursively(true);
		coinRemoveAnim.animation.Rewind();
		coinRemoveAnim.animation.Play("CoinRemoveAnim");
		Invoke("ProcessCoinRemove",coinRemoveAnim.animation["CoinRemoveAnim"].length);
	}
	
	int coinsToRemove;
	/// <summary>
	/// Calls add to the queue; a call during a running cycle restarts its one Invoke chain.
	/// </summary>
	public void PlayDecreaseCoins(int qty)
	{
		Debug.Log("PlayDecreaseCoins; "+qty);
		coinsToRemove+=qty;
		// Cancelling first keeps only one pending step; the direct call then removes a coin at
		// once instead of waiting for the current clip to end.
		CancelInvoke("ProcessCoinRemove");
		ProcessCoinRemove();
	}
	
	public void SetTimerIndicator(string newVal)
	{
		if (timerIndicator!=null) timerIndicator.text=newVal;
	}
	
	public void SetCoinLeftIndicator(string newVal) 
	{ 			
		if (remainCoinIndicator!=null) remainCoinIndicator.text=newVal; 
	}

	#region view
	
	public static void ShowLoadingView()
	{
		// A LoadingIndicator already in the scene makes this do nothing; otherwise the prefab is
		// loaded from Resources and instantiated at the origin.
		LoadingIndicator loading=(LoadingIndicator)FindObjectOfType(typeof(LoadingIndicator));
		if (loading==null)
		{
			GameObject LoadingResource=(GameObject)Resources.Load("GUI/Loading",typeof(GameObject));
			LoadingResource=(GameObject)Instantiate(LoadingResource,Vector3.zero,Quaternion.identity);
			LoadingResource.name="Loading";
		}
	}
	
	public static void HideLoadingView()
	{
		LoadingIndicator loading=(LoadingIndicator)FindObjectOfType(typeof(LoadingIndicator));
		if (loading!=null)
		{
			 loading.RemoveLoading(); 
		}
	}
	
	public void ShowInGameMenuView() 
	{	
		// The pause menu opens only when it is inactive and the game is not paused, so it cannot
		// open over another view that paused the game; the other Show methods test only the active
		// flag.
		if (!inGameMenu.GetComponent<CacheInfo>().isActive && !MainGameController.isPaused) 
		{
			// код для анимации показа окна
			MainGameController.getInstance().PauseGame();
			ObjectsCache.ActivateObject(inGameMenu,new Vector3(0,0,0));
			// Position is reset after activation so the menu sits at its parent's origin before
			// its ShowMenu plays the clip.
			inGameMenu.transform.localPosition=new Vector3(0,0,0);
			inGameMenu.GetComponent<PauseMenuController>().ShowMenu();
		}
	} 
	 
	public void HideInGameMenuView() 
	{ 		
		if (inGameMenu.GetComponent<CacheInfo>().isActive) 
		{ 
			// код для анимации скрытия окна 
			inGameMenu.GetComponent<PauseMenuController>().RemoveMenu();
		} 
	} 
	
	public void ShowRateAppMenuView() 
	{	
		if (!rateAppMenu.GetComponent<CacheInfo>().isActive) 
		{
			// код для анимации показа окна
			MainGameController.getInstance().PauseGame();
			ObjectsCache.ActivateObject(rateAppMenu,new Vector3(0,0,0));
			rateAppMenu.transform.localPosition=new Vector3(0,0,0);
			rateAppMenu.GetComponent<RateAppController>().ShowMenu();
		}
	} 
	 
	public void HideRateAppMenuView() 
	{ 		
		if (rateAppMenu.GetComponent<CacheInfo>().isActive) 
		{ 
			// код для анимации скрытия окна 
			rateAppMenu.GetComponent<RateAppController>().RemoveMenu();
		} 
	} 
	
	public void ShowLevelCompleteRateMenuView() 
	{
		// PlayerPrefs counter: GetInt returns 0 when unset, -1 disables the rate prompt, and 0 to
		// 4 count completions. Example: at 4 the complete menu shows and 5 is stored; on the next
		// completion 5 fails both tests, so the rate prompt appears, and RateAppController then
		// stores 0 or -1.
		int rateAppQty=PlayerPrefs.GetInt("RateAppQty");
		if (rateAppQty==-1 || rateAppQty<5) 
		{
			ShowLevelCompleteMenuView();
			if (rateAppQty!=-1) PlayerPrefs.SetInt("RateAppQty",rateAppQty+1);
		} 
		else 
		{
			ShowRateAppMenuView();
		}
	} 
	
	public void ShowLevelCompleteMenuView() 
	{	
		if (!levelCompleteMenu.GetComponent<CacheInfo>().isActive) 
		{
			// код для анимации показа окна
			MainGameController.getInstance().PauseGame();
			ObjectsCache.ActivateObject(levelCompleteMenu,new Vector3(0,0,0));
			levelCompleteMenu.transform.localPosition=new Vector3(0,0,0);
			levelCompleteMenu.GetComponent<LevelComplete>().ShowMenu();
		}
	} 
	 
	public void HideLevelCompleteMenuView() 
	{ 		
		if (levelCompleteMenu.GetComponent<CacheInfo>().isActive) 
		{ 
			// код для анимации скрытия окна 
			levelCompleteMenu.GetComponent<LevelComplete>().RemoveMenu();
		} 
	} 
	
	
	
	public void ShowLevelFailedMenuView() 
	{	
		if (!levelFailedMenu.GetComponent<CacheInfo>().isActive) 
		{
			// код для анимации показа окна
			MainGameController.getInstance().PauseGame();
			ObjectsCache.ActivateObject(levelFailedMenu,new Vector3(0,0,0));
			levelFailedMenu.transform.localPosition=new Vector3(0,0,0);
			levelFailedMenu.GetComponent<LevelFailed>().ShowMenu();
		}
	} 
	 
	public void HideLevelFailedMenuView() 
	{ 		
		if (levelFailedMenu.GetComponent<CacheInfo>().isActive) 
		{ 
			// код для анимации скрытия окна 
			levelFailedMenu.GetComponent<LevelFailed>().RemoveMenu();
		} 
	} 
	
	
	
	// code events
	void OnPauseGame()
	{
	}
	
	void OnUnPauseGame()
	{
	}
	#endregion
	
	#region additional functions
	
	public static HeroBase GetCurHero()
	{
		return curHeros[0];
	}
	#endregion
	
	public void SwitchTimeLeftIndicator(bool isShow)
	{
		timeLeftHolder.SetActiveRecursively(isShow);
	}
	
	public void SwitchCoinLeftIndicator(bool isShow)
	{
		coinLeftHolder.SetActiveRecursively(isShow);
	}
} 

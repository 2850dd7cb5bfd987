/*
 * Acts as the persistent controller for scene changes, shared dialogs and purchase or reward
 * callbacks. LoadScene locks touch and runs a coroutine. The coroutine shows a loading view,
 * clears level and scene pools, and destroys stray root objects. It then loads the target scene
 * additively. SceneLoaded finishes the switch: it keeps the new scene's root, unlocks touch,
 * repoints sprite cameras and sets isLoaded. The next LateUpdate then hides the loading view. The
 * buy-coins and info dialogs come from ObjectsCache under their prefab names, which Awake
 * pre-fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalNavigationController : MonoBehaviour {
	public enum NAV_TYPE {
		NT_NONE, NT_INITLOAD, NT_MAINMENU, NT_GAME, NT_LEVELSELECT
	}
	
	static GlobalNavigationController _curGlobalNavigationController = null;
	public static bool isTesting = false;
	
	public static GlobalNavigationController getInstance() {
		return _curGlobalNavigationController;
	}
	
	// Use this for initialization
	void Awake() {
		// Runs in every instance, including ones that don't become the shared instance.
		Settings.SetDefaults();
		
		if(_curGlobalNavigationController == null) {
			_curGlobalNavigationController = this;

			// Needs ObjectsCache to have woken first, or getInstance returns null here. One copy
			// of each dialog is parented under this object and tagged cross-scene, so the level
			// and scene clears in LoadSceneCoroutine leave it alone.
			ObjectsCache.getInstance().AddToCache(BuyCoinsPref,
				BuyCoinsPref.name, 1,
					gameObject.transform,
					CacheInfo.CACHE_GROUP.CG_CROSSSCENE);
			
			ObjectsCache.getInstance().AddToCache(InfoPopUpPref,
				InfoPopUpPref.name, 1,
					gameObject.transform,
					CacheInfo.CACHE_GROUP.CG_CROSSSCENE);
		}
	}
	
	void OnDestroy() {
		// Clears the shared reference only if it points at this instance, so destroying a
		// duplicate does not unset the real one.
		if(_curGlobalNavigationController == this) {
			_curGlobalNavigationController = null;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public GameObject InfoPopUpPref;
	GameObject infoPopUp;
	public GameObject BuyCoinsPref;
	
	
	NAV_TYPE curOpenedNAV_TYPE = NAV_TYPE.NT_NONE;

		
	/// <summary>
	/// Root objects with these names survive RemoveTempObjects; objects under them survive too,
	/// since only roots are checked.
	/// </summary>
	List<string> crossLevelObjects = new List<string>() { 
		"BackgroundMusic", "MainCamera", "NavogationController",
		"Loading", "SpriteAnimationPump" };
	
	/// <summary>
	/// Root object name of each scene, spared when SceneLoaded clears leftovers for that scene
	/// type.
	/// </summary>
	Dictionary<NAV_TYPE, string> levelSceneObj
		= new Dictionary<NAV_TYPE, string>() 
			{
					{ NAV_TYPE.NT_INITLOAD, "InitLoad" },
					{ NAV_TYPE.NT_GAME, "MainGame" },
					{ NAV_TYPE.NT_LEVELSELECT, "LevelSelect" },
					{ NAV_TYPE.NT_MAINMENU, "MainMenu" }
			};
	
	bool isLoaded = false;
	
	/// <summary>
	/// One-shot: SceneLoaded sets isLoaded, and the loading view is hidden in the next LateUpdate.
	/// </summary>
	void LateUpdate() {
		if(isLoaded) {
			GUIController.HideLoadingView();
			isLoaded = false;
		}
	}
	
	public void LoadScene(NAV_TYPE newNAV_TYPE, string sceneName) {
		LoadScene(newNAV_TYPE, sceneName, true);
	}
	
	public void LoadScene(NAV_TYPE newNAV_TYPE) {
		
		// An empty scene name makes the coroutine pick the scene from the switch on the type.
		LoadScene(newNAV_TYPE, string.Empty, true);
	}
	
	public void LoadScene(NAV_TYPE newNAV_TYPE, string sceneName, bool isShowLoading) {
		
		if(MainGameController.getInstance() != null) {
			MainGameController.getInstance().UnPauseGame();
		}
		
		TouchController.isLockControl = true;
		
		// timeScale is set after starting the coroutine; this still works because the
		// WaitForSeconds delays run on scaled time in later frames, by when it is 1 again.
		StartCoroutine(LoadSceneCoroutine(newNAV_TYPE, sceneName, isShowLoading));
		
		Time.timeScale = 1.0f;
	}
	
	IEnumerator LoadSceneCoroutine(NAV_TYPE newNAV_TYPE, string sceneName, bool isShowLoading) {
		// Without the loading view, no yield comes before the clears and the load, so they run
		// inside the StartCoroutine call.
		if(isShowLoading) {
			yield return new WaitForSeconds(0.3f);
			
			GUIController.ShowLoadingView();
		
			yield return new WaitForSeconds(0.5f);
		}
		ObjectsCache.getInstance().ClearCache(
			CacheInfo.CACHE_GROUP.CG_LEVEL);
		
		ObjectsCache.getInstance().ClearCache(
			CacheInfo.CACHE_GROUP.CG_SCENE);
		
		// NT_NONE spares no scene root, so every root not listed in crossLevelObjects is
		// destroyed.
		RemoveTempObjects(NAV_TYPE.NT_NONE);
		
		if(sceneName == string.Empty) {
			// With an empty name, NT_INITLOAD and NT_NONE match no case and nothing is loaded.
			switch (newNAV_TYPE) {
			case NAV_TYPE.NT_GAME:
				Application.LoadLevelAdditive("MainGame");
				break;
				
			case NAV_TYPE.NT_LEVELSELECT:
				Application.LoadLevelAdditive("LevelSelect");
				break;
				
			case NAV_TYPE.NT_MAINMENU:
				Application.LoadLevelAdditive("MainMenu");
				break;
				
			}
		} else {
			Application.LoadLevelAdditive(sceneName);
		}
		
		GameObject camera = GameObject.Find("MainCamera");
		if(camera != null) camera.transform.position = new Vector3(0, 1.0f, -10);
		
		yield return new WaitForSeconds(0.0f);
	}
	
	public void RemoveTempObjects(NAV_TYPE curNAV_TYPE) {
		// Does nothing unless a root-level or nested object named NavogationController exists.
		if(GameObject.Find("NavogationController") != null) {
			Object[] gameObjects = FindObjectsOfType(typeof(GameObject));
			
			foreach(GameObject curObj in gameObjects) {
				if(curObj.transform.parent == null &&
						!crossLevelObjects.Contains(curObj.name))
				{
					// For any other type the lookup can't miss, since every NAV_TYPE other than
					// NT_NONE has an entry; for example NT_GAME spares the root named MainGame.
					if(curNAV_TYPE == NAV_TYPE.NT_NONE ||
						 levelSceneObj[curNAV_TYPE] != curObj.name) {
						
						Destroy(curObj);
					}	
				}
			}
		}
	}
	
	public void SceneLoaded(NAV_TYPE curNAV_TYPE) {
		
		if(curOpenedNAV_TYPE != NAV_TYPE.NT_NONE) {
			// Nothing is logged as ended on the first load, while the current type is still
			// NT_NONE.
			LogEventHelper.LogEndScene(curOpenedNAV_TYPE);
		}
		
		RemoveTempObjects(curNAV_TYPE);
		
		curOpenedNAV_TYPE = curNAV_TYPE;
		
		LogEventHelper.LogStartScene(curOpenedNAV_TYPE);
		
		TouchController.isLockControl = false;
		
		// Every exSprite and exSpriteFont in the scene, old or new, is pointed at the current main
		// camera.
		Object[] exSprites = FindObjectsOfType(typeof(exSprite));
		foreach(exSprite curSprite in exSprites) {
			curSprite.renderCamera = Camera.mainCamera;
		}
		
		Object[] exSpriteFonts = FindObjectsOfType(typeof(exSpriteFont));
		foreach(exSpriteFont curSpriteFont in exSpriteFonts) {
			curSpriteFont.renderCamera = Camera.mainCamera;
		}
		
		isLoaded = true;
	}
	
	public Object InstantiateObject(Object newOject, Vector3 position, Quaternion rotation) {
		return Instantiate(newOject, position, rotation);
	}
	
	GameObject buyMoreCoins;
	public void ShowBuyMoreDialog() {
		// A new copy is fetched only when none is on screen; a parked reference is replaced, since
		// GetObject may hand back a different copy.
		if(buyMoreCoins == null || buyMoreCoins.GetComponent<CacheInfo>().isActive == false) {
			buyMoreCoins = ObjectsCache.getInstance().GetObject(BuyCoinsPref.name); 
			// Positioned at the camera's position, so z becomes the camera's z as well.
			ObjectsCache.ActivateObject(buyMoreCoins, Camera.main.transform.position);
		}
	}
	
	public void RemoveBuyMoreDialog() {
		if(buyMoreCoins != null &&
				buyMoreCoins.GetComponent<CacheInfo>().isActive == true) {
			buyMoreCoins.GetComponent<BuyCoinsController>().RemoveDialog();
		}
	}
	
	public void ShowInfoPopupDialog(string msg) {
		if(infoPopUp == null || infoPopUp.GetComponent<CacheInfo>().isActive == false) {
			infoPopUp = ObjectsCache.getInstance().GetObject(InfoPopUpPref.name); 
			ObjectsCache.ActivateObject(infoPopUp, Camera.main.transform.position);
			// The message is set after activation, so it is applied after OnReactivate has run.
			infoPopUp.GetComponent<InfoPopUpController>().InitMessage(msg);
		}
	}
	
	public void RemoveInfoPopupDialog() {
		if(infoPopUp != null &&
				infoPopUp.GetComponent<CacheInfo>().isActive == true) {
			infoPopUp.GetComponent<InfoPopUpController>().RemoveDialog();
		}
	}

	public static bool isAdShow() {
		// PlayerPrefs.GetInt returns 0 for a missing key, so ads show until one of the four
		// purchase keys is set to 2 by OnPurchasedNotifiction.
		return GlobalSettingObject.GetGlobalSettingObject().isPaid == false &&
			PlayerPrefs.GetInt("ticket1") != 2 &&
			PlayerPrefs.GetInt("ticket2") != 2 &&
			PlayerPrefs.GetInt("ticket3") != 2 &&
			PlayerPrefs.GetInt("ticket4") != 2;
	}
	
	void OnUpdatePointNotifiction(string pointQty) {
		// Convert.ToInt32 throws on non-numeric text and gives 0 for null.
		int pointQtyInt = System.Convert.ToInt32(pointQty);
		Settings settingsObj = Settings.GetInstance();
		settingsObj.AddCoin(pointQtyInt);
		settingsObj.Save();
		
		// Coins are added for any value, but only positive amounts are tracked; for example 25
		// falls in the 10-50 bucket, while 0 or a negative amount logs nothing.
		if(pointQtyInt > 0 && pointQtyInt < 10)
			ExternalFunctions.TrackEvent("Tap Joy Earned Points: 0-10");
		
		if(pointQtyInt >= 10 && pointQtyInt < 50)
			ExternalFunctions.TrackEvent("Tap Joy Earned Points: 10-50");
		
		if(pointQtyInt >= 50 && pointQtyInt < 100)
			ExternalFunctions.TrackEvent("Tap Joy Earned Points: 50-100");
		
		if(pointQtyInt >= 100)
			ExternalFunctions.TrackEvent("Tap Joy Earned Points: >100");
	}
	
	void OnPurchasedNotifiction(string prodID) {
		Debug.Log("OnPurchasedNotifiction: " + prodID);
		
		Settings settingsObj = Settings.GetInstance();
		
		// Each known product id adds its reward, saves, and marks its key with 2; an unknown id is
		// only logged.
		if(prodID == "KidsMode") {
			settingsObj.SetShopItem("KidsMode", 1f);
			settingsObj.isKidsMode = true;
			settingsObj.Save();
			PlayerPrefs.SetInt("KidsMode", 2);
		}
		
		if(prodID == "ticket1") {
			settingsObj.AddCoin(400);
			settingsObj.Save();
			PlayerPrefs.SetInt("ticket1", 2);
		}
		if(prodID == "ticket2") {
			settingsObj.AddCoin(1000);
			settingsObj.Save();
			PlayerPrefs.SetInt("ticket2", 2);
		}
		if(prodID == "ticket3") {
			settingsObj.AddCoin(2000);
			settingsObj.Save();
			PlayerPrefs.SetInt("ticket3", 2);
		}
		if(prodID == "ticket4") {
			settingsObj.AddCoin(9999);
			settingsObj.Save();
			PlayerPrefs.SetInt("ticket4", 2);
		}
		
		if(prodID == "android.test.purchased") {
			settingsObj.AddCoin(1000);
			settingsObj.Save();
			PlayerPrefs.SetInt("android.test.purchased", 2);
		}
	}
	
	void OnRedeem(RedeemRespondModel respond) {
		
		string infoPopUpMsg = string.Empty;
		
		// Only status "OK" with prize type "1" changes anything; other answers are just logged.
		switch (respond.statusCode)
        {
			case "OK":
				
				switch (respond.prizeType)
                {
					case "1":
						
						Settings.GetInstance().AddCoin(respond.qty);
						GameObjectHelper.SendGlobalNotification("OnUpdateCoins", null);

						infoPopUpMsg = "Congratulations. You WIN " + respond.qty.ToString() + " coins.\nIt added to your game account.";

						ShowInfoPopupDialog(infoPopUpMsg);
						break;
				}
				break;
		}
		Debug.Log("StatusCode: " + respond.statusCode);
	}
}

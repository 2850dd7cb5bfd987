/*
 * Drives the main menu scene as a singleton that shows the coin total and the sound, music and
 * kids-mode toggles and reacts to taps by object name. Each frame Update takes the tapped object's
 * name from TouchController and dispatches it: bus-store taps go to curStoreSectionController, and
 * toggles change Settings, which is saved after each change. The private On... methods are message
 * receivers that refresh the coin total or the kids-mode sprite after purchases and coin updates.
 * Leaving the scene clears the scene cache group.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public GameObject redeemButton;
	public GameObject winButton;
	
	public StoreSectionController curStoreSectionController;
	public exSpriteFont coinTotal;
	
	public GameObject SubscribePref;
	public GameObject subscribe;
	
	public GameObject RedeemPref;
	public GameObject redeem;
	
	private static MainMenu _curMainMenu = null;	// Singleton variable
	public  static MainMenu getInstance()		// Access to singleton
	{
		return _curMainMenu;
	}
	
	void OnDestroy() 
	{
		// clear Queue	
		ObjectsCache.getInstance().ClearCache(CacheInfo.CACHE_GROUP.CG_SCENE);
	}
	
	void Awake()
	{
		// Keeps the first instance; a later MainMenu leaves the singleton pointing at the earlier
		// one.
		if(_curMainMenu==null)
			_curMainMenu = this;
	}
	
	public exSprite soundSprite;
	public exSprite musicSprite;
	public exSprite kidsModeOnOfSprite;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(ZenlaRiaWebService.RedeemV1());
		
		UpdateMusicSprite();
		UpdateSoundSprite();
		UpdateKidsModeSprite();
		
		GlobalNavigationController.getInstance().SceneLoaded(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);
		
		// Caches one instance each of the subscribe and redeem prefabs in the level group under
		// this object.
		ObjectsCache.getInstance().AddToCache(SubscribePref, SubscribePref.name, 1, this.gameObject.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		ObjectsCache.getInstance().AddToCache(RedeemPref, RedeemPref.name, 1, this.gameObject.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);		
		
		// Ads are reset and the banner shown only when the navigation controller allows ads; the
		// full-screen ad also depends on a Settings flag.
		if(GlobalNavigationController.isAdShow())
		{
			ExternalFunctions.HideAds();
			if(Settings.GetInstance().IsShowMainMenuChartBoost())
			{
				ExternalFunctions.ShowChartBoost();
			}
			ExternalFunctions.ShowAds(2); // Admob - bottom banner
		}
		
		CointTotalUpdate();
		
		// The redeem button always starts hidden; the win button stays visible only when redeem is
		// enabled in Settings.
		redeemButton.SetActiveRecursively(false);
		
		if(!Settings.GetInstance().isEnableRedeem)
			winButton.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameObject tarObj;
		// The returned name selects a case below; names with no case, and button_redim, do
		// nothing.
		string objName = TouchController.hitTestGameObjectNameTap(out tarObj);
		
		switch (objName)
		{
			case "button_start":
			{
				// Each handled tap reports a useful tap to TouchController and plays the click
				// sound before its action.
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_LEVELSELECT);
				break;
			}
			
			case "btnBuyMore":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				GlobalNavigationController.getInstance().ShowBuyMoreDialog();
				break;
			}
			
			case "btn_BusBuy":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				curStoreSectionController.BuyBus();
				break;
			}
			
			case "btn_busArrow_left":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				curStoreSectionController.PrevBus();
				break;
			}
			case "btn_busArrow_right":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				curStoreSectionController.NextBus();
				break;
			}
			
			case "button_win":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				Debug.Log("btnClickToWin: "+ZenlaRiaWebService.GetSubscribeUrl());
				Application.OpenURL(ZenlaRiaWebService.GetSubscribeUrl());
				break;
			}
			
			case "button_redim":
			{
				break;
			}
			
			case "button_music":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				Settings.GetInstance().isMusicOn = !Settings.GetInstance().isMusicOn;
				Settings.GetInstance().Save();
				UpdateMusicSprite();
				break;
			}
			
			case "button_sound":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				Settings.GetInstance().isSoundOn = !Settings.GetInstance().isSoundOn;
				Settings.GetInstance().Save();
				UpdateSoundSprite();
				break;
			}
			
			case "button_kidsMode":
			{
				TouchController.getInstance().ProcessUsefulTap();
				SoundController.getInstance().clickSounds.Play();
				// Kids mode is a shop item: while it is unowned, the tap starts a purchase instead
				// of toggling, and OnPurchasedNotifictionSecond refreshes the sprite later.
				if(Settings.GetInstance().GetShopItem("KidsMode")==0)
				{
					ExternalFunctions.BuyItem("KidsMode");
				}
				else
				{
					Settings.GetInstance().isKidsMode = !Settings.GetInstance().isKidsMode;
					Settings.GetInstance().Save();
					UpdateKidsModeSprite();
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Reads the coin count from Settings; BusHolderController calls this after a bus purchase.
	/// </summary>
	public void CointTotalUpdate()
	{
		coinTotal.text = Settings.GetInstance().GetCoinQty().ToString();
	}
	
	private void OnGUI()
    {
	}
	
	private void OnUpdatePointNotifiction(string pointQty)
	{
		CointTotalUpdate();
	}
	
	/// <summary>
	/// After any purchase, hides ads when the navigation controller no longer allows them, then
	/// refreshes the coin total.
	/// </summary>
	private void OnPurchasedNotifiction(string prodID)
    {
		if(!GlobalNavigationController.isAdShow())
			ExternalFunctions.HideAds();
		CointTotalUpdate();
    }
	
	private void OnPurchasedNotifictionSecond(string prodID)
    {
		// Reacts only to the kids-mode product; other product IDs are ignored here.
		if(prodID == "KidsMode")
		{
			if(!GlobalNavigationController.isAdShow())
				ExternalFunctions.HideAds();
			
			UpdateKidsModeSprite();
		}
    }
	
	void OnUpdateCoins()
	{
		CointTotalUpdate();
	}
	
	void OnDialogClose()
	{
		// Closing a dialog unlocks the tuning controls of the store section.
		curStoreSectionController.curTuningThingsController.UnLockControl();
	}
	
	void UpdateSoundSprite()
	{
		if(Settings.GetInstance().isSoundOn)
		{
			// Frames are looked up by name in the sprite's own atlas; after the switch,
			// SoundController is told to apply the new setting.
			soundSprite.SetSprite(soundSprite.atlas, soundSprite.atlas.GetIndexByName("sound on"), false);
		}else{
			soundSprite.SetSprite(soundSprite.atlas, soundSprite.atlas.GetIndexByName("sound off"), false);
		}
		
		SoundController.getInstance().UpdateOnOffSounds();
	}
	
	void UpdateMusicSprite()
	{
		if(Settings.GetInstance().isMusicOn)
		{
			musicSprite.SetSprite(musicSprite.atlas, musicSprite.atlas.GetIndexByName("music on"), false);
		}else{
			musicSprite.SetSprite(musicSprite.atlas, musicSprite.atlas.GetIndexByName("music off"), false);
		}
		
		SoundController.getInstance().UpdateOnOffMusic();
	}
	
	void UpdateKidsModeSprite()
	{
		if(Settings.GetInstance().isKidsMode)
		{
			kidsModeOnOfSprite.SetSprite(kidsModeOnOfSprite.atlas, kidsModeOnOfSprite.atlas.GetIndexByName("on"), false);
		}else{
			kidsModeOnOfSprite.SetSprite(kidsModeOnOfSprite.atlas, kidsModeOnOfSprite.atlas.GetIndexByName("off"), false);
		}
	}
}

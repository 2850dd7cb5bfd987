/*
 * Controls the pause menu. Update maps taps to retry, main menu, continue and the music and sound
 * toggles; retry and main menu save progress before loading a scene, and continue asks
 * GUIController to hide the menu. ShowMenu fills the level description, syncs the toggle icons
 * with saved settings, plays the show clip and pauses; RemoveMenu plays the hide clip and, after
 * one second, deactivates the object and unpauses.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {
	private GameObject curAnimation;
	public exSpriteFont levelDescr;
	
	public exSprite soundSprite;
	public exSprite musicSprite;
	
	void Awake()
	{
		curAnimation=transform.FindChild("Animation").gameObject;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void SaveData()
	{
		// Sends the total earned coins through a web-service coroutine started on this component,
		// then saves settings locally.
		StartCoroutine(ZenlaRiaWebService.UpdatePoints(Settings.GetInstance().totalEarnedCoinQty));
		Settings.GetInstance().Save();
	}
	
	// Update is called once per frame
	void Update () 
	{
		GameObject hitObject; 
 
	    #region кнопки для быстрого запуска уровня 
	    string tapMessages = TouchController.hitTestGameObjectNameTap(out hitObject); 
	    switch (tapMessages) 
	    { 
	        case "btnRetry": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
				GUIController.getInstance().HideLevelCompleteMenuView();
				SaveData();
	            //dispatch data process
	            GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME, LevelController.curLevel.levelSceneName);
				
	            break; 
	 
	        case "btnMainMenu": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
				SaveData();
				GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);
	            break; 

	        case "btnContinue": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
				// Continue only starts the hide, and unpausing waits for RemoveMenuComplete.
				GUIController.getInstance().HideInGameMenuView();
	            break; 

	        case "button_music": 
				TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play(); 
				
				// Each toggle flips its flag, saves it at once and refreshes the icon, and the
				// refresh also tells SoundController to apply the new state.
				Settings.GetInstance().isMusicOn=!Settings.GetInstance().isMusicOn;
				Settings.GetInstance().Save();
				UpdateMusicSprite();
				
	            break; 
			
			case "button_sound": 
				TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play(); 
				
				Settings.GetInstance().isSoundOn=!Settings.GetInstance().isSoundOn;
				Settings.GetInstance().Save();
				UpdateSoundSprite();
				
	            break; 
	    } 
	    #endregion 
		
	}
	
	
	public void ShowMenu()
	{
		levelDescr.text=LevelController.curLevel.GetLevelDescr(LevelBase.LVL_DESCRIPTION_TYPES.LDT_MAINDESCRIPTION);
		// Refreshing here makes the icons and SoundController match the saved flags each time the
		// menu opens.
		UpdateMusicSprite();
		UpdateSoundSprite();
		
		curAnimation.animation.Play("PauseMenuShow");
		MainGameController.getInstance().PauseGame();
	}
	
	public void RemoveMenu()
	{
		curAnimation.animation.Play("PauseMenuHide");
		// The delay is a fixed second, not the hide clip's length.
		Invoke("RemoveMenuComplete",1);
	}
	
	public void RemoveMenuComplete()
	{
		Debug.Log("RemoveMenuComplete");
		ObjectsCache.DeactivateObject(gameObject);
		MainGameController.getInstance().UnPauseGame();
	}
	
	private void UpdateSoundSprite()
	{
		if (Settings.GetInstance().isSoundOn)
		{
			// The atlas index is looked up by sprite name on every refresh.
			soundSprite.SetSprite(soundSprite.atlas,soundSprite.atlas.GetIndexByName("sound on"),false);
		}
		else
		{
			soundSprite.SetSprite(soundSprite.atlas,soundSprite.atlas.GetIndexByName("sound off"),false);
		}
		SoundController.getInstance().UpdateOnOffSounds();
	}
	
	private void UpdateMusicSprite()
	{
		if (Settings.GetInstance().isMusicOn)
		{
			musicSprite.SetSprite(musicSprite.atlas,musicSprite.atlas.GetIndexByName("music on"),false);
		}
		else
		{
			musicSprite.SetSprite(musicSprite.atlas,musicSprite.atlas.GetIndexByName("music off"),false);
		}
		SoundController.getInstance().UpdateOnOffMusic();
	}
}

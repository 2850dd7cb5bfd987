/*
 * Controls the level-failed popup in the same pattern as the level-complete one. Update maps taps
 * on the retry and main-menu buttons to scene loads. ShowMenu plays the show clip, pauses and
 * plays the failure sounds, and RemoveMenu deactivates the object and unpauses after one second.
 */
using UnityEngine;

public class LevelFailed : MonoBehaviour {
	private GameObject curAnimation;
	
	void Awake()
	{
		curAnimation=transform.FindChild("Animation").gameObject;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		GameObject hitObject;
		 
 
	    #region кнопки для быстрого запуска уровня 

	    string tapMessages = TouchController.hitTestGameObjectNameTap(out hitObject); 
	    switch (tapMessages) 
	    { 
	        case "btnRetry":
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play(); 
	            //dispatch data process
	            GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME, LevelController.curLevel.levelSceneName);
	            break; 
	 
	        case "btnMainMenu": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play(); 
				GUIController.getInstance().HideLevelCompleteMenuView();
	            //dispatch data process
				GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_MAINMENU);	            
	            break; 
	    } 
	    #endregion 		
	}
	
	public void ShowMenu()
	{
		
		curAnimation.animation.Play("LevelFailedShow");
		
		MainGameController.getInstance().PauseGame();
		
		MainGameController.GetPlayerHero(0).BusStopSounds();
		SoundController.Play(audio);
		
		// With no coins left, showing the menu also starts a purchase of the item ticket1 through
		// ExternalFunctions.
		if (Settings.GetInstance().GetCoinQty()==0)
		{
			ExternalFunctions.BuyItem("ticket1");
		}
	}
	
	public void RemoveMenu()
	{
		// Waits a fixed second, with no hide clip, before deactivating.
		Invoke("RemoveMenuComplete",1);
	}
	
	public void RemoveMenuComplete()
	{
		Debug.Log("RemoveMenuComplete");
		ObjectsCache.DeactivateObject(gameObject);
		MainGameController.getInstance().UnPauseGame();
	}
}

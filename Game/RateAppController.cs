/*
 * Controls the rate-the-app prompt that is shown in place of the level-complete menu. Both buttons
 * hide the prompt and schedule the level-complete menu for when the hide clip ends. Later stores
 * 0, so five more completions pass normally first; Rate opens the configured link and stores -1,
 * so the prompt is not chosen again.
 */
using UnityEngine;

public class RateAppController : MonoBehaviour {
	public GameObject curAnimation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		GameObject hitObject; 
 
	    #region кнопки для быстрого запуска уровня 
	    string tapMessages = TouchController.hitTestGameObjectNameTap(out hitObject); 
	    switch (tapMessages) 
	    { 
	        case "btnLater": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
				GUIController.getInstance().HideRateAppMenuView();
				Invoke("ShowLevelComplete",curAnimation.animation["RateAppHide"].length);
				PlayerPrefs.SetInt("RateAppQty",0);
	            break; 
	 
	        case "btnRate": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
				GUIController.getInstance().HideRateAppMenuView();
				Invoke("ShowLevelComplete",curAnimation.animation["RateAppHide"].length);
				Application.OpenURL(GlobalSettingObject.GetGlobalSettingObject().rateAppLink);
				PlayerPrefs.SetInt("RateAppQty",-1);
	            break; 
	    } 
	    #endregion 

	}
	
	public void ShowLevelComplete()
	{
		GUIController.getInstance().ShowLevelCompleteMenuView();
	}
	
	public void ShowMenu()
	{
		curAnimation.animation.Play("RateAppShow");
		MainGameController.getInstance().PauseGame();
	}
	
	public void RemoveMenu()
	{
		curAnimation.animation.Play("RateAppHide");
		Invoke("RemoveMenuComplete",1);
	}
	
	public void RemoveMenuComplete()
	{
		Debug.Log("RemoveMenuComplete");
		// Unlike the other menus it does not unpause here; the scheduled level-complete menu
		// pauses the game again.
		ObjectsCache.DeactivateObject(gameObject);
	}
}

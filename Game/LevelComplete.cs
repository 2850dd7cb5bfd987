/*
 * Controls the level-complete popup. Each frame Update reads the tapped object's name from
 * TouchController, and for the retry, next-level and exit buttons it registers the tap, plays a
 * click, asks GUIController to hide this menu, then navigates. ShowMenu plays the show clip and
 * sound, starts the bonus display and pauses the game; RemoveMenu deactivates the pooled object
 * and unpauses one second later.
 */
using UnityEngine; 
 
 
public class LevelComplete:MonoBehaviour 
{ 
	private GameObject curAnimation; 
	 
	void Awake() 
	{ 
		// Expects a child named Animation; it is cached here so ShowMenu can play the show clip on
		// it.
		curAnimation=transform.FindChild("Animation").gameObject; 
	} 
	 
	// Use this for initialization 
	void Start () 
	{ 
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
	            //dispatch data process
	            GlobalNavigationController.getInstance().LoadScene(GlobalNavigationController.NAV_TYPE.NT_GAME, LevelController.curLevel.levelSceneName);
	            break; 
	        case "btnNextLevel": 
	            TouchController.getInstance().ProcessUsefulTap(); 
				SoundController.getInstance().clickSounds.Play();
	            //dispatch data process
				GUIController.getInstance().HideLevelCompleteMenuView();	            
	            LevelController.getInstance().NextLevel ();
	 
	            break; 
	        case "btnExit": 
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
		
		curAnimation.animation.Play("LevelCompleteShow");
		SoundController.Play(audio);
		curLevelCompleteBonuses.ShowBonuses();
		
		MainGameController.getInstance().PauseGame();
	}
	
	public void RemoveMenu()
	{
		// No hide clip is played here; a fixed one-second delay is all that precedes deactivation
		// and unpausing.
		Invoke("RemoveMenuComplete",1);
	}
	
	public void RemoveMenuComplete()
	{
		Debug.Log("RemoveMenuComplete");
		ObjectsCache.DeactivateObject(gameObject);
		MainGameController.getInstance().UnPauseGame();
	}
	
	public LevelCompleteBonuses curLevelCompleteBonuses;
} 

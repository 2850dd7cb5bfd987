/*
 * Runs a figure that alternates between crawling and sleeping on a chain of Invoke calls:
 * StarCrawl schedules StartSleep, which plays drankSleep, then StartBreathing, then StartWeak,
 * which returns to StarCrawl. Each state sends OnMovePause or OnMoveContinue to the parent so
 * movement stops while asleep. OnMoveStart begins the chain after the fade-in, and Crash cancels
 * it, pauses movement and removes the object after a fade.
 */
using UnityEngine;

public class DrankController : MonoBehaviour
{
	public GameObject mainCrawlObj;
	public GameObject mainSleepObj;
	
	public exSpriteAnimation sleepAnim;
	public AudioClip crashSound;
	
	private bool isCrashed;
	
	/// <summary>
	/// Read by OnMoveContinueSecond to keep a sleeping figure paused.
	/// </summary>
	public bool isSleep = false;
	
	private void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "player"){
			Crash();
		}
	}
	
	public void Crash(){
		if(isCrashed) return;
		
		if(crashSound != null){
			SoundController.Play(crashSound);
		}
		
		isCrashed = true;
		// The crawl and sleep steps stop with the crash; OnMoveStart starts them again on reuse.
		CancelInvokes();
		GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		MainGameController.GetPlayerHero(0).BusCrash(4);
		
		Invoke("RemoveAfterCrash", 4f);
	}
	
	public void RemoveAfterCrash()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeOut();
		Invoke("Deactivate", fadeInFadeOut.getFadeOutTime());
	}
	
	public void Deactivate()
	{
		GameObjectHelper.CallParentMethod(transform, "AnimationComplete");
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void StarCrawl(){
		GameObjectHelper.CallParentMethod(transform, "OnMoveContinue");
		GameObjectHelper.HideObj(mainSleepObj);
		GameObjectHelper.ShowObj(mainCrawlObj, 0);
		animation["DrankAnim"].speed = 1f;
		animation.Play("DrankAnim");
		isSleep = false;
		
		// Clears any pending step so only one chain runs, for example if StarCrawl is reached
		// twice.
		CancelInvokes();
		// Integer range: sleep starts 5 to 29 whole seconds later.
		Invoke("StartSleep", Random.Range(5, 30));
	}
	
	private void StartSleep(){
		GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		isSleep = true;
		animation.Stop("DrankAnim");
		GameObjectHelper.HideObj(mainCrawlObj);
		GameObjectHelper.ShowObj(mainSleepObj, 0);
		sleepAnim.Play("drankSleep");
		
		Invoke("StartBreathing", sleepAnim.GetAnimation("drankSleep").length);
	}
	
	private void StartBreathing(){
		sleepAnim.Play ("drankBreath");
		
		// Breathing lasts 10 to 19 whole seconds.
		Invoke("StartWeak", Random.Range(10, 20));
	}
	
	private void StartWeak(){
		sleepAnim.Play ("drankWake");
		
		Invoke("StarCrawl", sleepAnim.GetAnimation("drankWake").length);
	}
	
	private void OnMovePause(){
		animation["DrankAnim"].speed = 0.0f;
		foreach(exSpriteAnimation spriteAnim in mainCrawlObj.gameObject.GetComponentsInChildren<exSpriteAnimation>()){
			spriteAnim.Pause();
		}
	}
	
	private void OnMoveContinueSecond(){
		foreach(exSpriteAnimation spriteAnim in mainCrawlObj.gameObject.GetComponentsInChildren<exSpriteAnimation>()){
			spriteAnim.Resume();
		}
		animation["DrankAnim"].speed = 1f;
		
		// MovableBumper sends OnMoveContinue and then this message, so a bumper release while
		// asleep ends with the parent paused again.
		if(isSleep){
			GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		}
	}
	
	private void OnMoveStart(){
		isCrashed = false;
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
		fadeInFadeOut.fadeIn();
		
		GameObjectHelper.HideObj(mainSleepObj);
		GameObjectHelper.ShowObj(mainCrawlObj, 0);
		
		// Crawling starts only after the fade-in has finished.
		Invoke("StarCrawl", fadeInFadeOut.getFadeInTime());
	}
	
	private void OnAnimationComplete(){
		foreach(AudioSource curSource in gameObject.GetComponentsInChildren<AudioSource>()){
			curSource.Stop();
		}
	}
	
	public virtual void OnPauseGame(){
		animation["DrankAnim"].speed = 0.0f;
		foreach(exSpriteAnimation spriteAnim in mainCrawlObj.gameObject.GetComponentsInChildren<exSpriteAnimation>()){
			spriteAnim.Pause();
		}
	}
	
	public virtual void OnUnPauseGame(){
		animation["DrankAnim"].speed = 1f;
		foreach(exSpriteAnimation spriteAnim in mainCrawlObj.gameObject.GetComponentsInChildren<exSpriteAnimation>()){
			spriteAnim.Resume();
		}
	}
	
	private void CancelInvokes()
	{
		// Only the four cycle steps are cancelled; RemoveAfterCrash and Deactivate keep running.
		CancelInvoke("StartSleep");
		CancelInvoke("StarCrawl");
		CancelInvoke("StartWeak");
		CancelInvoke("StartBreathing");
	}
}

/*
 * Drives a walking cow that periodically stops and leaves a puddle on the road. The cycle is a
 * timer plus an Invoke chain: Update starts PorcessBrown when nextBrown passes, then come head-up,
 * eyes, mouth and tail, a puddle taken from ObjectsCache, and BrownComplete, which resumes walking
 * and schedules the next round. The two head objects are swapped by shifting their local z rather
 * than by hiding them. Hitting the player crashes the cow once and removes it after a fade.
 */
using UnityEngine;

public class CowController : MonoBehaviour {
	
	public GameObject cowBrownPref;
	public exSpriteAnimation headDown;
	public GameObject headUp;
	public exSpriteAnimation headUpAnim;
	public exSpriteAnimation eyes;
	public GameObject red;
	public exSpriteAnimation tail;
	public exSpriteAnimation[] legs;
	public AudioClip cowBrawn;
	private bool enableSound;
	/// <summary>
	/// Its isEnable is true while the player is inside that trigger; the cowBrawn sound plays only
	/// then.
	/// </summary>
	public CowDamageController curSound;
	public AudioClip crashSound;
	
	private float nextBrown = -1;
	
	private bool isCrashed;
	
	private void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "player"){
			Crash();
		}
	}
	
	public void Crash(){
		if(isCrashed) return;
		isCrashed = true;
		
		if(crashSound != null){
			SoundController.Play(crashSound);
		}
		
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
		// Registers five pooled puddles in the level cache group so PutBrown can take one by the
		// prefab name.
		ObjectsCache.getInstance().AddToCache(cowBrownPref, cowBrownPref.name, 5, MainGameController.getInstance().ObjectsToClear.transform, CacheInfo.CACHE_GROUP.CG_LEVEL);
		tail.Stop();
		// Hides the raised head by pushing it 1000 back along z; the shift is relative, so each
		// call adds to it.
		headUp.transform.localPosition = new Vector3(headUp.transform.localPosition.x, headUp.transform.localPosition.y, headUp.transform.localPosition.z - 1000);
		tail.Stop();
		// Enters the walking state and schedules the first stop.
		BrownComplete();
	}
	
	// Update is called once per frame
	void Update () {
		if(nextBrown != -1 && nextBrown < MainGameController.GetGameTime()){
			PorcessBrown();
		}
	}
	
	private void PorcessBrown()
	{
		nextBrown = -1;
		headDown.Play("headUp");
		
		Invoke("PorcessHeadUp_Complete", headDown.GetAnimation("headUp").length);
	}
	
	private void PorcessHeadUp_Complete()
	{
		headDown.Stop();
		// Swap: the lowered head is pushed back and the raised head is brought to z 0.
		headDown.transform.localPosition = new Vector3(headDown.transform.localPosition.x, headDown.transform.localPosition.y, headDown.transform.localPosition.z - 1000);
		headUp.transform.localPosition = new Vector3(headUp.transform.localPosition.x, headUp.transform.localPosition.y, 0);
		
		eyes.Play ("eyes");
		Invoke ("PorcessEyes_Complete", eyes.GetAnimation ("eyes").length);
	}
	
	private void PorcessEyes_Complete()
	{
		headUpAnim.Play("headMouth");
		tail.Play ("tail");
		
		red.animation.Play ("CowRedShow");
		
		foreach(exSpriteAnimation leg in legs){
			leg.Pause();
		}
		
		// The cow stands still from here until BrownComplete sends OnMoveContinue, 5.1 seconds
		// later (3.1 + 1 + 1).
		GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		
		if(curSound.isEnable){
			SoundController.Play(cowBrawn);
		}
		
		Invoke ("PutBrown", 3.1f);
	}
	
	private void PutBrown(){
		GameObject oilObj = ObjectsCache.getInstance().GetObject(cowBrownPref.name);
		ObjectsCache.ActivateObject(oilObj, transform.position);
		// The puddle fades out after 60 seconds.
		oilObj.SendMessage("HideObject", 60, SendMessageOptions.DontRequireReceiver);
		Invoke ("endBrown", 1f);
	}
	
	private void endBrown(){		
		headUpAnim.Stop();
		tail.Stop();
		red.animation.Play ("CowRedHide");

		Invoke ("BrownComplete", 1f);
	}
	
	private void BrownComplete()
	{
		// The lowered head gets an absolute z of -3, while the raised head is shifted relatively
		// again, so calls without PorcessHeadUp_Complete in between push it further back.
		headDown.transform.localPosition = new Vector3(headDown.transform.localPosition.x, headDown.transform.localPosition.y, -3);
		headUp.transform.localPosition = new Vector3(headUp.transform.localPosition.x, headUp.transform.localPosition.y, headUp.transform.localPosition.z - 1000);
		headDown.Play("headDown");
		
		foreach(exSpriteAnimation leg in legs){
			leg.Resume();
		}
		
		// Integer range: the next stop begins 2 to 19 whole seconds later.
		nextBrown = MainGameController.GetGameTime() + Random.Range(2, 20);
		GameObjectHelper.CallParentMethod(transform, "OnMoveContinue");
	}
	
	private void OnMovePause(){
		foreach(exSpriteAnimation leg in legs){
			leg.Pause();
		}
	}
	
	private void OnMoveContinue(){
		foreach(exSpriteAnimation leg in legs){
			leg.Resume();
		}
	}
	
	private void OnMoveStart(){
		isCrashed = false;
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
		fadeInFadeOut.fadeIn();
		// Restarts the walking state and the stop schedule for a reused cow.
		BrownComplete();
	}
	
}

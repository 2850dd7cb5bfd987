/*
 * Drives a moving car that stops at refusing traffic lights and crashes into the player. A light
 * that denies permission is stored and rechecked every three seconds of Time.time in Update, with
 * OnMovePause and OnMoveContinue sent up to the parent that moves the car. A crash pauses the car,
 * damages player hero 0 and, four seconds later, fades out and reports AnimationComplete to the
 * parent.
 */
using UnityEngine;

public class Car : MovableBase {
	
	private TraficLight curTraficLight = null;
	private float nextTraficLightCheck = -1;
	
	private bool isCrashed;
	
	public AudioClip crashSound;
	
	public override void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "player"){
			Crash();	
		}
	}
	
	public override void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "player"){
			Crash();
		}		
		
		// Lights are ignored once crashed, so a wrecked car is not queued at a light.
		if(other.gameObject.tag == "TraficLight" && !isCrashed){
			TraficLight traficLight = other.gameObject.GetComponent<TraficLight>();
			if(!traficLight.GetPermition(transform.position)){
				curTraficLight = traficLight;
				// Measured with Time.time, not MainGameController.GetGameTime().
				nextTraficLightCheck = Time.time + 3.0f;
				GameObjectHelper.CallParentMethod(transform, "OnMovePause");
			}
		}
	}
	
	/// <summary>
	/// Only the first contact counts, until the car is reused.
	/// </summary>
	public void Crash(){
		if(isCrashed) return;
		isCrashed = true;
		
		if(crashSound != null){			
			SoundController.Play(crashSound);
		}
		
		GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		MainGameController.GetPlayerHero(0).BusCrash(2);
		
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
	
	public override void Start () {
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
	}
	
	// Update is called once per frame
	public override void Update () {
		// Runs only while waiting at a light; a crash stops the rechecks and leaves the car
		// paused.
		if(!isCrashed && curTraficLight != null && nextTraficLightCheck < Time.time){
			if(!curTraficLight.GetPermition(transform.position)){
				nextTraficLightCheck = Time.time + 3.0f;
			}else{
				curTraficLight = null;
				GameObjectHelper.CallParentMethod(transform, "OnMoveContinue");
			}
		}
	}
	
	private void OnReactivate(){
	}
	
	private void OnMoveStart(){
		// Clears the crash flag so a reused car can crash and obey lights again.
		isCrashed = false;
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
		fadeInFadeOut.fadeIn();
	}
}

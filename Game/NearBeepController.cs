/*
 * Plays the shared beep sound from SoundController when the player touches this object, either
 * through a collision or through a trigger.
 */
using UnityEngine;

public class NearBeepController : MonoBehaviour {
	
	public void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "player"){
			SoundController.getInstance().beepSounds.Play();
		}
	}
	
	public void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "player"){
			SoundController.getInstance().beepSounds.Play();
		}
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}

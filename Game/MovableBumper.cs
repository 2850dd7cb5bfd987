/*
 * Stops the parent mover while a barrier or the player stays in front of it and resumes one second
 * after the last contact.
 */
using UnityEngine;

public class MovableBumper : MonoBehaviour {
	
	private float continueDelay = -1;
	
	private void OnTriggerStay(Collider other){
		if(other.gameObject.tag == "Barrier" || other.gameObject.tag == "player"){
			GameObjectHelper.CallParentMethod(transform, "OnMovePause");			
			// Pushed forward on every stay step, so the one-second countdown starts only after
			// contact ends.
			continueDelay = MainGameController.GetGameTime() + 1f;
		}		
	}
	
	private void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "Barrier" || other.gameObject.tag == "player"){			
		}		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(continueDelay != -1 && continueDelay < MainGameController.GetGameTime()){
			continueDelay = -1;
			GameObjectHelper.CallParentMethod(transform, "OnMoveContinue");
			// Sent after OnMoveContinue so a receiver such as DrankController can pause again.
			GameObjectHelper.CallParentMethod(transform, "OnMoveContinueSecond");
		}
	}
}

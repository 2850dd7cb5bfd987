/*
 * Tracks whether the player is inside this trigger; CowController reads isEnable to decide whether
 * to play its cowBrawn sound.
 */
using UnityEngine;

public class CowDamageController : MonoBehaviour
{

    public bool isEnable = false;

	private void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "player"){
			isEnable = true;
		}
	}
	
	private void OnTriggerExit(Collider other){
		if(other.gameObject.tag == "player"){
			isEnable = false;
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

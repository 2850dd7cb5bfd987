/*
 * A traffic cone that plays its fall animation, crashes the touching HeroBus with severity 0 and
 * plays its sound, once only, since isFallen is never reset.
 */
using UnityEngine;

public class Conus : MonoBehaviour {
	
	private exSpriteAnimation curImageAnim;
	private bool isFallen;
	
	private void OnTriggerEnter(Collider other){
		if(isFallen) return;
		if(other.gameObject.tag == "player"){
			curImageAnim.Play("ConusFall");
			isFallen = true;
			// Damages the HeroBus on the colliding object rather than player hero 0.
			other.gameObject.GetComponent<HeroBus>().BusCrash(0);
			SoundController.Play(audio);
		}
	}
	
	void Start () {
		curImageAnim = transform.FindChild("conusImage").gameObject.GetComponent<exSpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

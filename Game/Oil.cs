/*
 * An oil patch: while the player stays inside, the current hero's OilGround runs on each
 * trigger-stay step. It fades in at start and on reactivation, and HideObject fades it out after
 * delay seconds, returns it to ObjectsCache and notifies its new parent.
 */
using UnityEngine;

public class Oil : MonoBehaviour {

	private void OnTriggerStay(Collider other){
		if(other.gameObject.tag == "player"){
			GUIController.GetCurHero().OilGround();
		}
	}
	
	void Start () {
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HideObject(int delay)
	{
		Invoke("HideOil", delay);
	}

	public void HideOil()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeOut();
		Invoke("EndHideOil", fadeInFadeOut.getFadeOutTime());
	}

	public void EndHideOil()
	{
		// Moves the patch up one level first, so OnRemoveObject is sent with the former
		// grandparent as parent.
		transform.parent = transform.parent.parent;
		ObjectsCache.DeactivateObject(gameObject);
		GameObjectHelper.CallParentMethod(transform, "OnRemoveObject");
	}

	private void OnReactivate()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
	}
}

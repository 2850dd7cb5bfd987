/*
 * A puddle left by the cow: while the player stays inside, the current hero's OilGround runs on
 * every trigger-stay step. HideObject fades it out after delay seconds and returns it to
 * ObjectsCache.
 */
using UnityEngine;

public class CowBrownController : MonoBehaviour {
	
	public exSpriteAnimation brownAnim;
	
	private void OnTriggerStay(Collider other){
		if(other.gameObject.tag == "player"){
			GUIController.GetCurHero().OilGround();
		}
	}
	
	void Start () {
		// Start reuses the reactivation fade-in.
		OnReactivate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HideObject(int delay)
	{
		Invoke("HideObjDelay", delay);
	}

	public void HideObjDelay()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.fadeOut();
		Invoke("EndHideObj", fadeInFadeOut.getFadeOutTime());
	}

	public void EndHideObj()
	{
		ObjectsCache.DeactivateObject(gameObject);
	}
	
	private void OnReactivate()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.fadeIn();
	}
}

/*
 * A collectible coin: the player's trigger starts a pickup animation and sound, and when the
 * animation ends the coin goes back to ObjectsCache and one coin is added to the level and shown
 * in the GUI. An unpicked coin can instead be faded out through HideObject.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {
	
	public bool isPicket;
	public GameObject curAnimation;
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "player"){
			PickCoin();
		}
	}
	
	public void PickCoin()
	{		
		// Blocks a second pickup while the animation runs; OnReactivate clears it.
		if(isPicket){ return; }
				
		isPicket = true;
		
		curAnimation.animation.Play("coinAnimation");
		SoundController.Play(audio);
		// The coin is counted only after the animation ends.
		Invoke("RemoveObject", curAnimation.animation["coinAnimation"].length);
	}
	
	// Use this for initialization
	void Start () {
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void RemoveObject(){
		ObjectsCache.DeactivateObject(gameObject);
		LevelController.curLevel.CoinAdd (1);
		GUIController.getInstance().UpdateCoin();
	}

	public void HideObject(int delay)
	{
		Invoke("HideCoine", delay);
	}

	public void HideCoine()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeOut();
		Invoke("EndHideCoin", fadeInFadeOut.getFadeOutTime());
	}

	public void EndHideCoin()
	{
		transform.parent = transform.parent.parent;
		ObjectsCache.DeactivateObject(gameObject);
		GameObjectHelper.CallParentMethod(transform, "OnRemoveObject");
	}
	
	private void OnReactivate()
	{
		// Cached coins are reused, so the pickup flag must be cleared here.
		isPicket = false;
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
	}
}

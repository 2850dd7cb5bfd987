/*
 * Drives a reusable message dialog. ObjectsCache.ActivateObject triggers OnReactivate, which plays
 * the show animation; InitMessage sets its text. Each frame, Update polls the tap hit test, and a
 * tap on btnOk closes the dialog. Closing plays the hide animation and then parks the object back
 * in the cache and tells the parent.
 */
using UnityEngine;


public class InfoPopUpController : MonoBehaviour {
	
	public GameObject curAnimation;
	
	public exSpriteFont curMessage;
	
	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		GameObject curGameObject = null;
		// Polled every frame the component is enabled; once parked, its behaviours are disabled
		// and polling stops.
		string hitTestObjName = TouchController.hitTestGameObjectNameTap(out curGameObject);
		
		switch (hitTestObjName) {
            case "btnOk":
                TouchController.getInstance().ProcessUsefulTap();
                SoundController.getInstance().clickSounds.Play();
                RemoveDialog();
                break;
		}
	}
	
	public void InitMessage(string tarMsg) {
		curMessage.text = tarMsg;
	}
	
	void OnReactivate() {
		curAnimation.animation.Play("LS_Description_Show");
		Invoke("ShowComplete", curAnimation.animation["LS_Description_Show"].length);
	}

	void ShowComplete() {
		
	}
	
	public void RemoveDialog() {
		
		curAnimation.animation.Play("LS_Description_Hide");
		// Cancelling first keeps repeated taps from scheduling more than one pending SelfRemove.
		CancelInvoke("SelfRemove");
		Invoke("SelfRemove", curAnimation.animation["LS_Description_Hide"].length);
		
	}

	/// <summary>
	/// Runs after the hide animation's length, then calls OnDialogClose on the parent chain.
	/// </summary>
	void SelfRemove() {
		ObjectsCache.DeactivateObject(gameObject);
		GameObjectHelper.CallParentMethod(transform, "OnDialogClose");
	}
}

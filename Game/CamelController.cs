/*
 * Animates a camel that idles with its head up, lowers it at random times and reacts while the
 * player stands in its trigger. Update compares three timestamps with
 * MainGameController.GetGameTime(), where -1 means nothing is scheduled, and each timed step sets
 * the next one. curState guards the surprise: if the head is down, the surprise is stored in
 * nextState and replayed once the head-up animation completes. A separate HideObject path fades
 * the camel out and returns it to ObjectsCache.
 */
using UnityEngine;

public class CamelController : MonoBehaviour
{
	public GameObject head_typical;
	public exSpriteAnimation head_down;
	public exSpriteAnimation head;
	/// <summary>
	/// Game time at which the head lowers; -1 while not scheduled, for example during a surprise.
	/// </summary>
	private float nextHeadDown = -1;
	private float nextHeadUp = -1;	
	private float nextRollingEyes = -1;
	private bool isSurprized;
	private bool isHeadsUp = true;
	
	enum CAMEL_STATE
	{
		CS_NONE,CS_NORMAL, CS_HEADDOWN, CS_SURPRIZED
	}
	
	private CAMEL_STATE curState = CAMEL_STATE.CS_NORMAL;
	/// <summary>
	/// Holds a surprise requested while the head was down; ProcessNextState consumes it and resets
	/// it to CS_NONE.
	/// </summary>
	private CAMEL_STATE nextState;
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "player"){
			ProcessSurprized();
			audio.Play();
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "player"){
			ProcessUnSurprized();
			audio.Stop();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
		
		GameObjectHelper.HideObj(head_down.gameObject);
		GameObjectHelper.ShowObj(head_typical, 0);
		
		// Reuses the head-up completion to enter CS_NORMAL and schedule the first head-down.
		PorcessHeadUp_Complete();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(nextHeadDown != -1 && nextHeadDown < MainGameController.GetGameTime()){
			PorcessHeadDown();
		}
		
		if(nextHeadUp != -1 && nextHeadUp < MainGameController.GetGameTime()){
			PorcessHeadUp();
		}
		
		if(nextRollingEyes != -1 && nextRollingEyes < MainGameController.GetGameTime()){
			PorcessRollingEyes();
		}
	}
	
	private void PorcessHeadDown()
	{
		curState = CAMEL_STATE.CS_HEADDOWN;
		GameObjectHelper.HideObj(head_typical);
		GameObjectHelper.ShowObj(head_down.gameObject, 0);
		head_down.Play("headDown");
		nextHeadDown = -1;
		// Random.Range with int arguments excludes the maximum, so this always yields 1 and the
		// head rises one second later.
		nextHeadUp = MainGameController.GetGameTime() + Random.Range(1, 2);
	}
	
	private void PorcessHeadUp()
	{
		GameObjectHelper.HideObj(head_typical);
		GameObjectHelper.ShowObj(head_down.gameObject, 0);
		head_down.Play("headUp");
		nextHeadUp = -1;
		// curState stays CS_HEADDOWN until the completion runs, so a surprise arriving during this
		// animation is still deferred.
		Invoke("PorcessHeadUp_Complete", head_down.GetAnimation("headUp").length);
	}

	private void PorcessHeadUp_Complete()
	{
		curState = CAMEL_STATE.CS_NORMAL;
		GameObjectHelper.HideObj(head_down.gameObject);
		GameObjectHelper.ShowObj(head_typical, 0);
		// Integer range, so the next head-down comes 5 to 29 whole seconds later.
		nextHeadDown = MainGameController.GetGameTime() + Random.Range(5, 30);
		ProcessNextState();
	}
	
	private void ProcessNextState()
	{
		switch (nextState)
		{
		case CAMEL_STATE.CS_SURPRIZED:
			ProcessSurprized();
			break;
		}
		nextState = CAMEL_STATE.CS_NONE;
	}
	
	private void ProcessSurprized()
	{
		if (curState == CAMEL_STATE.CS_SURPRIZED) {
			return;
		}
		// Only CS_HEADDOWN reaches here; the request is replayed from PorcessHeadUp_Complete.
		if (curState != CAMEL_STATE.CS_NORMAL) {
			nextState = CAMEL_STATE.CS_SURPRIZED;
		} else {
			curState = CAMEL_STATE.CS_SURPRIZED;
			GameObjectHelper.HideObj (head_down.gameObject);
			GameObjectHelper.ShowObj (head_typical, 0);
			head.Play ("surprised");
		}
		// Cleared in both branches so the head does not lower while surprised; for a deferred
		// surprise, head-up completion sets it and the replayed call clears it again.
		nextHeadDown = -1;
		
		// Eyes roll every 3 or 4 whole seconds until ProcessUnSurprized clears this.
		nextRollingEyes = MainGameController.GetGameTime() + Random.Range(3, 5);
	}
	
	private void PorcessRollingEyes()
	{
		head.Play ("rollEyes");
		nextRollingEyes = MainGameController.GetGameTime() + Random.Range(3, 5);
	}
	
	private void ProcessUnSurprized()
	{
		nextRollingEyes = -1;
		nextState = CAMEL_STATE.CS_NONE;
		head.Play ("unsurprised");
		
		// curState is not changed until ProcessUnSurprized_Complete, so ProcessSurprized during
		// this animation still sees the earlier state.
		Invoke("ProcessUnSurprized_Complete", head.GetAnimation ("unsurprised").length);
	}
	
	private void ProcessUnSurprized_Complete()
	{
		curState = CAMEL_STATE.CS_NORMAL;
		nextHeadDown = MainGameController.GetGameTime() + Random.Range(5, 30);
		head.Play ("chew");
	}
	
	public void HideObject(int delay)
	{
		audio.Stop();
		// delay is in seconds; the fade-out starts after it.
		Invoke("HideCoine", delay);
	}

	public void HideCoine()
	{
		audio.Stop();
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeOut();
		Invoke("EndHideCoin", fadeInFadeOut.getFadeOutTime());
	}

	public void EndHideCoin()
	{
		audio.Stop();
		// Moves the camel up one level first, so the OnRemoveObject call below is made with the
		// former grandparent as its parent.
		transform.parent = transform.parent.parent;
		ObjectsCache.DeactivateObject(gameObject);
		GameObjectHelper.CallParentMethod(transform, "OnRemoveObject");
	}
	
	private void OnReactivate()
	{
		// Runs the fade-in again when the cached camel is used again.
		audio.Stop();
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeIn();
	}
}

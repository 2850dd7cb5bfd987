/*
 * Plays queued animation states by hand on real time, so they advance while game time is scaled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayAnimationOnPause : MonoBehaviour 
{
	private	float lastRealTime;
	
	public string animationName;
	
	ArrayList states = new ArrayList();
	
	void Start()
	{
		
	}
	
	void Update()
	{
		for (int i = 0; i < states.Count; i++)
		{
			AnimationState state = (AnimationState)states[i];
			state.weight = 1.0f;
			state.enabled = true;
			// realtimeSinceStartup ignores time scaling, so the state moves by wall-clock time
			// since the previous frame.
			state.time += Time.realtimeSinceStartup - lastRealTime;
			if (state.time >= state.length)
			{
				state.time = state.length;
				states.Remove(state);	
				// Removal shifts later items down, so the index steps back to avoid skipping one.
				i--;
			}
		}
		
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void PlayOnce(AnimationState state)
	{
		// Resets the clock so the first Update doesn't add a stale gap.
		lastRealTime = Time.realtimeSinceStartup;
		state.time = 0.0f;
		state.weight = 0.0f;
		state.enabled = false;
		states.Add(state);
	}	
}

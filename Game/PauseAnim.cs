/*
 * On pause or unpause messages, sets every animation state's speed to 0 or 1.
 */
using UnityEngine;

public class PauseAnim : MonoBehaviour 
{
	private void OnPauseGame()
	{
		foreach (AnimationState state in animation)
			state.speed = 0.0f;
	}
	
	private void OnUnPauseGame()
	{
		foreach (AnimationState state in animation)
			state.speed = 1.0f;
	}
}

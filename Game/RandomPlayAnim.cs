/*
 * After a random delay in game time, plays one random clip from animNames, then schedules the
 * next.
 */
using UnityEngine;

public class RandomPlayAnim : MonoBehaviour 
{
	public string[] animNames;
	public int delayMin;
	public int delayMax;
	
	float nextTimeFire = 0;
	
	void Start () {
		
		// The int Range excludes delayMax, e.g. 2 and 5 give 2, 3 or 4.
		nextTimeFire = MainGameController.GetGameTime() + Random.Range(delayMin, delayMax);
	}
	
	void Update () {
		
		// Fires only when due, idle and unpaused.
		if(nextTimeFire < MainGameController.GetGameTime() && !animation.isPlaying && !MainGameController.isPaused){		
			string name = animNames[Random.Range(0, animNames.Length)];
			animation.Play(name);
			nextTimeFire = MainGameController.GetGameTime() + Random.Range(delayMin, delayMax);
		}
	}
}

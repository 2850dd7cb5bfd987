using UnityEngine;

/// <summary>
/// Start overlay; its animation is expected to call StartGame and RemoveObj.
/// </summary>
public class ReadyController : MonoBehaviour {
	public AudioClip AudioStart;

	// Use this for initialization
	void Start () 
	{
		// Start sound plays 2 seconds after the overlay appears.
		Invoke("SetStartSound",2);
	}
	
	void SetStartSound()
	{
		audio.clip=AudioStart;
		SoundController.Play(audio);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void StartGame()
	{
		MainGameController.getInstance().UnPauseGame();
	}
	
	public void RemoveObj()
	{
		Destroy(gameObject);
	}
}

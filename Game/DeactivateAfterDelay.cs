using UnityEngine;

public class DeactivateAfterDelay : MonoBehaviour {
	private float removeTime;
	public float removeAfterTime = 0.5f;
	// Use this for initialization
	void Start () {
		
	}
	
	void InitObj()
	{
		removeTime = MainGameController.GetGameTime() + removeAfterTime;
	}
	
	void removeMe()
	{
		ObjectsCache.DeactivateObject(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// removeTime stays 0 until OnReactivate calls InitObj, so any game time above 0
		// deactivates the object.
		if (removeTime < MainGameController.GetGameTime())
		{
			removeMe();     		
		}
	}
	
	void OnReactivate() 
	{
		InitObj();
	}
}

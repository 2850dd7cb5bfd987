/*
 * A loading overlay that keeps itself at the main camera each frame and, on request, plays its
 * hide clip; its object is destroyed through SelfDestroy.
 */
using UnityEngine; 

public class LoadingIndicator:MonoBehaviour 
{ 
	// Use this for initialization 
	void Start ()
	{ 
		Debug.Log("Start Loading();");
	} 
	 
	// Update is called once per frame 
	void Update () 
	{ 
		
	} 
	
	void LateUpdate()
	{
		if (Camera.mainCamera!=null)
		{
			// Runs in LateUpdate, so this frame's camera movement is already applied; the overlay
			// sits 2 units further along z.
			transform.position=new Vector3(Camera.mainCamera.transform.position.x,Camera.mainCamera.transform.position.y,Camera.mainCamera.transform.position.z+2);
		}
	}
	
	public void RemoveLoading()
	{
		Debug.Log("RemoveLoading();");
		transform.animation.Play("initLoadAnim_Hide");
	}
	
	public void SelfDestroy()
	{
		Destroy(gameObject);
	}
} 

using UnityEngine;

public class HideOnZoom : MonoBehaviour {
	private float oldZ;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void ZoomIn()
	{
		oldZ = transform.position.z;
		transform.position = new Vector3(transform.position.x, transform.position.y, -10000);
	}
	
	void ZoomOut()
	{
		// Restores the z saved by ZoomIn after a 1 s delay.
		Invoke("ZoomOutComplete",1);			
	}
	
	void ZoomOutComplete()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, oldZ);
	}
	
}

using UnityEngine;

/// <summary>
/// Side trigger of a stop; holds the bus while it overlaps this edge.
/// </summary>
public class BusStopSides : MonoBehaviour {

	public GameObject busObj = null;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			busObj = other.gameObject;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "player")
		{
			busObj = null;
		}
	}


	// Use this for initialization
	void Start () {
	
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}

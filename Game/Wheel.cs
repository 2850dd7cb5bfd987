using UnityEngine;

public class wheel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		((WheelCollider)collider).motorTorque = 10;
	}
}

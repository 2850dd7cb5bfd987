/*
 * Reports its index to the shared checkpoint counter whenever any collider enters, without a tag
 * check.
 */
using UnityEngine;

public class CheckPointItem : MonoBehaviour {
	
	public int index;
	
	private void OnTriggerEnter(Collider other)
	{
		CheckPointController.getInstance().PassCheckPoint(index);
	}
}

/*
 * Empty virtual Unity message hooks that movers such as Car and Human override.
 */
using UnityEngine;

public class MovableBase : MonoBehaviour {

    public virtual void OnCollisionEnter(Collision collision) { }

    public virtual void OnTriggerEnter(Collider other) { }

    public virtual void Start() { }
	public virtual void Update() { }	
}

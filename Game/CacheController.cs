/*
 * Keeps pools of reusable game objects keyed by a name, so objects are parked and reused instead
 * of created and destroyed each time. CacheInfo parks an object by pushing it far back on z and
 * disabling every behaviour and collider under it, and wakes it by undoing this. ObjectsCache
 * fills a pool by instantiating copies, which are parked at once. GetObject hands back a parked
 * one and tops the pool up by five when none is free. The caller must then call ActivateObject.
 * ClearCache destroys pooled objects by the group each was tagged with when added.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-instance pool state; isActive is the flag the cache reads to tell a free object from one in
/// use.
/// </summary>
public class CacheInfo : MonoBehaviour {

	public enum CACHE_GROUP {
		CG_NONE, CG_ALL, CG_CROSSSCENE, CG_SCENE, CG_LEVEL
	}
	/// <summary>
	/// Set by AddToCache and matched by ClearCache; CG_ALL is never stored here by the shown code,
	/// it only means "every group" to ClearCache.
	/// </summary>
	public CACHE_GROUP curCACHE_GROUP;
	
	/// <summary>
	/// z saved on Deactivate so Activate can put it back.
	/// </summary>
	public float oldZ;
	public bool isActive = true;
	
	public void Deactivate() {
		// The guard keeps a second call from overwriting oldZ with the parked -10000 value, which
		// would leave a reactivated object far back on z.
		if(isActive == false) { return; }
		
		isActive = false;
		
		oldZ = transform.position.z;
		this.transform.position = new Vector3(transform.position.x,
			transform.position.y, -10000f);

		
		// disable all behaviors
		MonoBehaviour[] enableObjects
			= gameObject.GetComponentsInChildren<MonoBehaviour>();
		// This also disables the CacheInfo component itself, since it is one of the MonoBehaviours
		// on the object; only the public fields and methods stay in use.
		foreach (MonoBehaviour curEO in enableObjects) 
		{
			curEO.enabled = false;
		}
		
		// disable all colliders
		Collider[] colObjects
			= gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider curColO in colObjects) 
		{
			curColO.enabled = false;
		}
	}
	
	public void Activate() {
		// No guard here; calling it on an active object just restores oldZ and re-enables
		// everything again.
		isActive = true;
		
		this.transform.position = new Vector3(transform.position.x,
			transform.position.y, oldZ);
		
		// enable all behaviors
		MonoBehaviour[] enableObjects
			= gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach (MonoBehaviour curEO in enableObjects) 
		{
			curEO.enabled = true;
		}
		
		// enable all colliders
		Collider[] colObjects = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider curColO in colObjects) 
		{
			curColO.enabled = true;
		}
	}
}


/// <summary>
/// Pool store keyed by resource path or prefab name; the first instance to wake registers itself as
/// the shared instance, and later ones are not used through getInstance.
/// </summary>
public class ObjectsCache : MonoBehaviour {
	/*
	 * structure from GameObject Name and List of Resources of this kind
	 */
	Dictionary<string, List<GameObject>> curObjectsCache = new Dictionary<string, List<GameObject>>();

	static ObjectsCache _curObjectsCache = null;

	public static ObjectsCache getInstance() {
		return _curObjectsCache;
	}

	// Use this for initialization
	void Awake() {
		if(_curObjectsCache == null) {
			_curObjectsCache = this;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public GameObject GetRandomObject(string[] sourceObjs) {
		GameObject returnObj = null;
		
		// Up to ten random picks; since GetObject(string) tops up an empty pool, the first pick
		// normally already returns.
		for(int i = 0; i < 10; i++) {
			int objIndex = Random.Range(0, sourceObjs.Length);
			
			returnObj = getInstance().GetObject(sourceObjs[objIndex]);
			if(returnObj != null) { break; }
		}
		if(returnObj == null) {
			returnObj = getInstance().GetObject(sourceObjs);
		}
		
		return returnObj;
	}
	
	public GameObject GetObject(string[] objName) {
		GameObject tarObject = null;
		
		// Names are tried in array order and the first non-null result is returned.
		foreach (string curObj in objName) {
			tarObject = GetObject(curObj);
			if(tarObject != null) { return tarObject; }
		}
		
		Debug.Log("no objects to give; " + objName[0]);
		
		string rndObjName 
			= objName[Random.Range(0, objName.Length)];
		
		AddToCache(rndObjName, 5);	
		return GetObject(rndObjName);
	}
	
	public GameObject GetObject(string objName) {
		// Returns the first parked copy but does not mark it used; until ActivateObject is called,
		// the same copy comes back on the next call.
		if(curObjectsCache.ContainsKey(objName)) {
			foreach (GameObject curObj in curObjectsCache[objName]) {
				if(curObj.GetComponent<CacheInfo>().isActive == false) {
					return curObj;
				}
			}
		}
		
		Debug.Log("no objects to give; " + objName);
		// Loads five more copies by treating the name as a Resources path, then retries the
		// lookup.
		AddToCache(objName, 5);	
		return GetObject(objName);
	}
	
	public void ClearCache() {
		ClearCache(CacheInfo.CACHE_GROUP.CG_ALL);
	}
	
	public void ClearCache(CacheInfo.CACHE_GROUP tarCACHE_GROUP) {
		List<string> removeRequest = new List<string>();
		
		// Removals are collected in removeRequest and applied after the loop, because the
		// dictionary can't change while its keys are enumerated.
		foreach(string curObjectsCacheKey in curObjectsCache.Keys) {
			if(curObjectsCache[curObjectsCacheKey] == null) { continue; }
			
			for(int i = 0; i < curObjectsCache[curObjectsCacheKey].Count; i++) {
				GameObject curObject =
					curObjectsCache[curObjectsCacheKey][i];
				if(curObject == null) { continue; }

				// CG_ALL matches every object whatever its group; any other value matches only
				// objects tagged with that group, so CG_NONE objects go only on a full clear.
				if(tarCACHE_GROUP == CacheInfo.CACHE_GROUP.CG_ALL || 
					curObject.GetComponent<CacheInfo>().curCACHE_GROUP ==
					tarCACHE_GROUP) 
					{
					Destroy(curObject);
					// The slot is nulled by hand so RemoveAll below drops it in this call, rather
					// than waiting for the deferred Destroy to take effect.
					curObjectsCache[curObjectsCacheKey][i] = null;
				}
			}
			
			curObjectsCache[curObjectsCacheKey].RemoveAll(
				delegate(GameObject q) { return q == null; }
			);
			
			// A key whose list ends up empty is removed, so a later GetObject with that name
			// refills it from Resources.
			if(curObjectsCache[curObjectsCacheKey].Count == 0) {
				removeRequest.Add(curObjectsCacheKey);
			}
		}
		
		foreach (string curObjectsCacheKey in removeRequest) {			
			curObjectsCache.Remove(curObjectsCacheKey);
		}
	}
	
	public void AddToCache(string resourcePathName, int qty) {
		AddToCache(resourcePathName, qty,
			null, CacheInfo.CACHE_GROUP.CG_NONE);
	}
	
	public void AddToCache(string resourcePathName, int qty,
		Transform parent, CacheInfo.CACHE_GROUP tarCACHE_GROUP) {
		GameObject resourceObj = 
			(GameObject)Resources.Load(resourcePathName,
				typeof(GameObject));
				
		AddToCache(resourceObj, resourcePathName, qty, parent, tarCACHE_GROUP);
	}
	
	public void AddToCache(
		GameObject resourceObj,
		string resourceIdentifier,
		int qty,
		Transform parent,
		CacheInfo.CACHE_GROUP tarCACHE_GROUP) 
	{
		// qty of 0 adds an empty list under the key; a negative qty throws when the array is made.
		GameObject[] objectInstances = new GameObject[qty];
		
		for(int i = 0; i < qty; i++) {
			objectInstances[i] = (GameObject)Instantiate(resourceObj);
			// Parking happens before parenting and group tagging; DeactivateObject also adds a
			// CacheInfo if the prefab lacks one, so the GetComponent below finds it.
			DeactivateObject(objectInstances[i]);
			
			if(parent != null) {
				objectInstances[i].transform.parent = parent;
			}
			objectInstances[i].GetComponent<CacheInfo>().curCACHE_GROUP =
				tarCACHE_GROUP;
		}
		
		List<GameObject> objectsList;
		
		// Adds to an existing pool rather than replacing it, so repeated calls grow the same list.
		if(curObjectsCache.ContainsKey(resourceIdentifier)) {
			objectsList = curObjectsCache[resourceIdentifier];
		} else {
			objectsList = new List<GameObject>();
		}
		
		objectsList.AddRange(objectInstances);
		
		curObjectsCache[resourceIdentifier] = objectsList;
	}
	
	public static void DeactivateObject(GameObject tarObj) {
		CacheInfo curCacheInfo = tarObj.GetComponent<CacheInfo>();
		if(curCacheInfo == null) {
			curCacheInfo = tarObj.AddComponent<CacheInfo>();
		}

		curCacheInfo.Deactivate();
	}
	
	public static void ActivateObject(GameObject tarObj, Vector3 newPosition) {
		CacheInfo curCacheInfo = tarObj.GetComponent<CacheInfo>();
		if(curCacheInfo != null) {
			curCacheInfo.Activate();
		}
		
		// Vector3.zero means "keep the current x/y", so an object can't be moved to the exact
		// origin through this call.
		if(newPosition != Vector3.zero) {
			tarObj.transform.position = newPosition;
		}
		
		// Lets the woken object run its own show logic; objects without an OnReactivate method are
		// ignored.
		tarObj.SendMessage("OnReactivate", SendMessageOptions.DontRequireReceiver);
	}
	
	public void MoveObjectsToParent(Transform parentTransform) {
		// Only the values are touched while keys are enumerated, so no removal list is needed
		// here.
		foreach(string curObjectsCacheKey in curObjectsCache.Keys) {
			if(curObjectsCache[curObjectsCacheKey] == null) { continue; }
			
			foreach(GameObject curObject in curObjectsCache[curObjectsCacheKey]) {
				if(curObject == null) { continue; }
				
				curObject.transform.parent = parentTransform;
			}
		}
	}
}

/*
 * Creates the game field from a prefab and measures how far it has moved along x since its first
 * frame. InitGameField loads the prefab for a field type, instantiates it through
 * GlobalNavigationController and registers it with MainGameController; the last instance to Awake
 * becomes the shared one returned by getInstance.
 */
using UnityEngine;

public class GameFieldBase : MonoBehaviour {
	
	public enum GAME_FIELD_TYPE{
		GFT_ICE
	}
	
	public static void InitGameField(GAME_FIELD_TYPE tarGAME_FIELD_TYPE){
		GameObject loadedGameField = GetGameFieldResource(tarGAME_FIELD_TYPE);
		
		GameObject curGameFielf = (GameObject)MainGameController.getInstance().AddAsMovableObjectsToClear
					(GlobalNavigationController.getInstance().InstantiateObject(	loadedGameField
																				,Vector3.zero
																				,Quaternion.identity));
		// Reset after registration so the field sits at its local origin.
		curGameFielf.transform.localPosition = new Vector3(0, 0, 0);
	}
	
	
	private static GameFieldBase _curGameFieldBase = null;
	public static GameFieldBase getInstance() { return _curGameFieldBase; }
 
 	private Vector3 initPosition = Vector3.zero;
	
	void Awake()
	{
		_curGameFieldBase = this;
	}
	
	public float GetDistance(){
		// Before the first Update, initPosition is zero and this returns the absolute x.
		return transform.position.x - initPosition.x;
	}
	
	// Use this for initialization
	protected virtual void Start () {

	}
	
	// Update is called once per frame
	protected virtual void Update () {
		// Captures the start position on the first frame; if the field starts at the origin it
		// stays zero, which gives the same distance.
		if(initPosition == Vector3.zero){
			initPosition = transform.position;
		}
	}
	
	public static GameObject GetGameFieldResource(GAME_FIELD_TYPE tarGAME_FIELD_TYPE){
		switch (tarGAME_FIELD_TYPE)
		{
			case GAME_FIELD_TYPE.GFT_ICE:
		        return (GameObject)Resources.Load("GameFields/Ice/Prefabs/GameFieldIce", typeof(GameObject));
		}
		// Reached for any type without a case; callers receive null.
		return null;
	}
}

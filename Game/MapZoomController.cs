/*
 * Switches the view between normal play and a zoomed-out map. ShowMap pauses the game, hides GUI
 * children that have a hide clip and builds a one-second clip that moves the movable root to the
 * map centre while growing the camera's orthographic size to zoomTo. HideMap plays the zoom-out
 * button and that clip in reverse. Animation events at both ends call HideComplete and
 * ShowComplete, and the isShow flag decides which of them acts. Every GameObject is sent
 * PrepareZoom at start, ZoomIn on show and ZoomOut on hide.
 */
using UnityEngine;

public class MapZoomController : MonoBehaviour 
{
	private bool isShowProcess=false;
	private bool isHideProcess=false;
	private bool isShow=false;
	private static MapZoomController _curMapZoomController=null;
	public static MapZoomController getInstance()
	{
		return _curMapZoomController;	
	}
	
	void Awake()
	{
		_curMapZoomController=this;
	}
	
	public float zoomTo=100;
	public GameObject mapCenterPoint;
	
	public GameObject curMovableObject;
	
	public Camera curCamera;
	
	// Use this for initialization
	void Start () 
	{
		zoomOutButtonAnim.SetActiveRecursively(false);
		
		Object[] objToZoom=FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objToZoom)
		{
			if (obj!=null) obj.SendMessage("PrepareZoom",zoomTo,SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void ShowMap()
	{
		// isShowProcess blocks repeat calls until ShowComplete, and the paused check also refuses
		// while the map is shown, since ShowMap leaves the game paused.
		if (isShowProcess || MainGameController.isPaused) return;

		isShowProcess=true;
		MainGameController.getInstance().PauseGame();
		// With isShow false, the time-0 event is ignored on forward play and ShowComplete acts at
		// the end.
		isShow=false;
		if (animation==null) gameObject.AddComponent<Animation>();
		
		if (gameObject.animation["move"]!=null)
		{
			// The clip is rebuilt on every show so its start keys hold the current position and
			// camera size.
			gameObject.animation.RemoveClip("move");
		}
		float timeToHideGUI=0;
		GUIItems=gameObject.GetComponentsInChildren<Animation>();
		foreach(Animation item in GUIItems)
		{
			if (item["hide"]!=null)
			{
				// Each match overwrites the value, so the delay is the last found child's hide
				// length: with 0.5 and then 0.3 it is 0.3.
				timeToHideGUI=item["hide"].length;
				item.Play("hide");
			}
		}
		Invoke("DisableAllGUI",timeToHideGUI);
		
		curMovableObject.GetComponent<FolowObjectHelper>().enabled=false;
		
		AnimationCurve curve_x=new AnimationCurve(new Keyframe(0.0f,curMovableObject.transform.localPosition.x),new Keyframe(1.0f,mapCenterPoint.transform.localPosition.x));
		AnimationCurve curve_y=new AnimationCurve(new Keyframe(0.0f,curMovableObject.transform.localPosition.y),new Keyframe(1.0f,mapCenterPoint.transform.localPosition.y));
		AnimationCurve curve_z=new AnimationCurve(new Keyframe(0.0f,curMovableObject.transform.localPosition.z),new Keyframe(1.0f,curMovableObject.transform.localPosition.z));
		AnimationCurve curve_ortSize=new AnimationCurve(new Keyframe(0.0f,curCamera.orthographicSize),new Keyframe(1.0f,zoomTo));
		
		AnimationClip clip = new AnimationClip();
		// Paths are relative to this object, so it needs a child MovableObjects that holds Main
		// Camera; the start keys come from curMovableObject and curCamera, which must be those
		// children.
		clip.SetCurve("MovableObjects", typeof(Transform), "localPosition.x",curve_x);
		clip.SetCurve("MovableObjects", typeof(Transform), "localPosition.y",curve_y);
		clip.SetCurve("MovableObjects", typeof(Transform), "localPosition.z",curve_z);
		clip.SetCurve("MovableObjects/Main Camera", typeof(Camera), "orthographic size",curve_ortSize);
		AnimationEvent eventCompleteAnim=new AnimationEvent();
		// Reverse playback from HideMap ends at time 0 and fires HideComplete, while forward
		// playback reaches time 1 and fires ShowComplete.
		eventCompleteAnim.time=0f;
		eventCompleteAnim.functionName="HideComplete";
		clip.AddEvent(eventCompleteAnim);
		
		
		eventCompleteAnim=new AnimationEvent();
		eventCompleteAnim.time=1;
		eventCompleteAnim.functionName="ShowComplete";
		clip.AddEvent(eventCompleteAnim);
		
		gameObject.animation.AddClip(clip,"move");
		gameObject.animation.Play("move");

		//показ кнопочки
		if (zoomOutButtonAnim.animation["showButton"]==null)
		{
			curve_x=new AnimationCurve(new Keyframe(0.0f,zoomOutButtonAnim.transform.localPosition.x),new Keyframe(0.5f,zoomOutButtonAnim.transform.localPosition.x));
			// The button slides to y 0 over half a second from a height scaled by zoomTo: at 100
			// it starts at 40, at 250 at 100.
			curve_y=new AnimationCurve(new Keyframe(0.0f,40*(zoomTo/100)),new Keyframe(0.5f,0));
			curve_z=new AnimationCurve(new Keyframe(0.0f,zoomOutButtonAnim.transform.localPosition.z),new Keyframe(0.5f,zoomOutButtonAnim.transform.localPosition.z));
		
			clip = new AnimationClip();
			clip.SetCurve("", typeof(Transform), "localPosition.x",curve_x);
			clip.SetCurve("", typeof(Transform), "localPosition.y",curve_y);
			clip.SetCurve("", typeof(Transform), "localPosition.z",curve_z);
		
			zoomOutButtonAnim.animation.AddClip(clip,"showButton");
		}
		
		Object[] objToZoom=FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objToZoom)
		{
			if (obj!=null) obj.SendMessage("ZoomIn",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public Animation [] GUIItems;
	void DisableAllGUI()
	{
		foreach(Animation item in GUIItems)
		{
			if (item["hide"]!=null)
			{
				item.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	void EnableAllGUI()
	{
		foreach(Animation item in GUIItems)
		{
			if (item["show"]!=null)
			{
				item.gameObject.SetActiveRecursively(true);
				item.Play("show");
			}
		}
	}
	
	void HideComplete()
	{
		// Acts only after a reverse run, while isShow is still true: it restores the GUI,
		// unpauses, resumes following and clears isHideProcess.
		if (isShow)
		{
			EnableAllGUI();
	
			MainGameController.getInstance().UnPauseGame();
			curMovableObject.GetComponent<FolowObjectHelper>().enabled=true;
			isHideProcess=false;
		}
	}
	
	void ShowComplete()
	{
		if (!isShow)
		{
			// The button is scaled by zoomTo/100, e.g. 2 at zoomTo 200; speed 1 and time 0 replay
			// showButton forward after a reverse run.
			zoomOutButtonAnim.transform.FindChild("buttonZoomOut").localScale=new Vector3(zoomTo/100,zoomTo/100,zoomTo/100);
			zoomOutButtonAnim.SetActiveRecursively(true);
			zoomOutButtonAnim.animation["showButton"].speed=1;
			zoomOutButtonAnim.animation["showButton"].time=0;
			zoomOutButtonAnim.animation.Play("showButton");

			isShowProcess=false;
			isShow=true;
			
			
		}
	}

	public GameObject zoomOutButtonAnim;
	public void HideMap()
	{
		if (isHideProcess) return;
		isHideProcess=true;
		
		// Speed -1 and time set to the length make the clip run backwards from its end;
		// StartHideMap is scheduled for when it finishes.
		zoomOutButtonAnim.animation.Play("showButton");
		zoomOutButtonAnim.animation["showButton"].speed=-1;
		zoomOutButtonAnim.animation["showButton"].time=zoomOutButtonAnim.animation["showButton"].length;
		
		Invoke("StartHideMap",zoomOutButtonAnim.animation["showButton"].length);
		
		Object[] objToZoom=FindObjectsOfType(typeof(GameObject));
		foreach(GameObject obj in objToZoom)
		{
			if (obj!=null) obj.SendMessage("ZoomOut",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void StartHideMap()
	{
		zoomOutButtonAnim.transform.FindChild("buttonZoomOut").localScale=new Vector3(1,1,1);
		zoomOutButtonAnim.SetActiveRecursively(false);
			
		gameObject.animation.Play("move");
		gameObject.animation["move"].speed=-1;
		gameObject.animation["move"].time=gameObject.animation["move"].length;
	}
}

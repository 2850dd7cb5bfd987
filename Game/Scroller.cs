/*
 * Scrolls the child ObjectContainer vertically by touch drag inside this object's exClipping
 * rectangle, and reports short touches as taps. A drag may start only inside the clipping
 * rectangle. Its target follows the finger's vertical travel, and SmoothDamp eases the container
 * toward it, quickly while touching and slowly after release. Each step is bounded below by the
 * starting height and above so the endPoint child stays at the rectangle's bottom edge.
 */
using UnityEngine;

public class Scroller : MonoBehaviour {
	
	Vector3 newPosition = Vector3.zero;
	Vector3 startTapPosition;
	Vector3 endTapPosition;
	Vector3 startObjPosition;
	
	Vector3 velocity = Vector3.zero;
	public float smoothTime = 0.3F;
	Vector2 lastTapPosition = Vector2.zero;

	Transform objectContainer;
	exClipping curClipping;
	
	// Use this for initialization
	void Start () {
		objectContainer = transform.FindChild("ObjectContainer");
		endPoint = objectContainer.FindChild("endPoint");
		
		newPosition = objectContainer.position;
		// Vector3.zero marks "no drag in progress", so a touch landing exactly on world origin
		// can't start one.
		startTapPosition = Vector3.zero;
		
		curClipping = gameObject.GetComponent<exClipping>();
		
		
		// The starting height is the lowest the container may go.
		minInitPos = objectContainer.gameObject.transform.position.y;

	}
	
	BoxCollider objectContainerBox;
	
	float minInitPos;
	Transform endPoint;

	// Update is called once per frame
	void Update () {
		if(TouchController.getTouchCount() == 0) {
			// On release, a drag whose vertical travel was under 4 world units counts as a tap and
			// is sent to the parent with its last screen position.
			if(startTapPosition != Vector3.zero) {
				float diffY = Mathf.Abs(startTapPosition.y - endTapPosition.y);
				if(diffY < 4.0f) {
					Debug.Log("Send: OnItemTap: " + lastTapPosition);
					GameObjectHelper.CallParentMethod(transform, "OnItemTap", lastTapPosition);
				}
			}

			startTapPosition = Vector3.zero;
		}

		if(TouchController.getTouchCount() > 0) {
			
			lastTapPosition = TouchController.getTouchPosition(0);
			Vector3 curTapPosition = Camera.main.ScreenToWorldPoint(lastTapPosition);
			
			if(startTapPosition == Vector3.zero) {
				// The rectangle is boundingRect offset by the clipping object's world position.
				if(
					curTapPosition.x > curClipping.boundingRect.x + curClipping.transform.position.x &&
					curTapPosition.x < curClipping.boundingRect.x + curClipping.transform.position.x + curClipping.boundingRect.width &&
					curTapPosition.y > curClipping.boundingRect.y + curClipping.transform.position.y &&
					curTapPosition.y < curClipping.boundingRect.y + curClipping.transform.position.y + curClipping.boundingRect.height)
				{
					startTapPosition = curTapPosition;
					endTapPosition = startTapPosition;
					startObjPosition = objectContainer.position;
				}
					
			} else {
				endTapPosition = curTapPosition;
				// Only y follows the finger; for example, a start at y 2 and a finger now at y 5
				// sets the target 3 above where the container began.
				newPosition =
					new Vector3(
						startObjPosition.x,
						startObjPosition.y + (curTapPosition.y - startTapPosition.y),
						startObjPosition.z);
			}
			
			// Short damping while held, long after release, so the list keeps gliding to its last
			// target.
			smoothTime = 0.1f;
		} else {
			smoothTime = 0.8f;
		}
		
		if (newPosition != Vector3.zero) {
			Vector3 newPosition_ = Vector3.SmoothDamp (objectContainer.position, newPosition, ref velocity, smoothTime);
			
			if(newPosition_.y >= minInitPos) {
				if(
					(newPosition_.y - objectContainer.position.y + endPoint.position.y <=
						curClipping.boundingRect.y + curClipping.transform.position.y)
				) {
					objectContainer.position = newPosition_;
				} else {
					// Otherwise the container is pinned so endPoint sits 1 unit above the bottom:
					// with the bottom at -5 and endPoint 20 below the container, the container y
					// becomes 16.
					objectContainer.position = new Vector3(
						objectContainer.position.x,
							curClipping.boundingRect.y + curClipping.transform.position.y -
								(endPoint.position.y - objectContainer.position.y) + 1 ,		//small offset for bad phones
						objectContainer.position.z);
				}
			} else {
				objectContainer.position = new Vector3(
						objectContainer.position.x, minInitPos,
						objectContainer.position.z);
			}
		}
	}
	
	public void UpdateObjects() {
		// Registers every exSprite and exSpriteFont under this object with the clipping, so items
		// added later are clipped only after this is called again.
		curClipping = gameObject.GetComponent<exClipping>();
		
		exSprite[] exSprites = gameObject.GetComponentsInChildren<exSprite>();
		foreach(exSprite curSprite in exSprites) {
			curClipping.AddPlane(curSprite);
		}
		
		exSpriteFont[] exSpriteFonts = gameObject.GetComponentsInChildren<exSpriteFont>();
		foreach(exSpriteFont curSpriteFont in exSpriteFonts) {
			curClipping.AddPlane(curSpriteFont);
		}
	}
}

/*
 * Scrolls an item strip by scrubbing the tuningThingsAnim clip with touches inside the borderObj
 * sprite's bounding rectangle. A touch that moves less than 4 world units horizontally is a tap,
 * sent on release as OnItemTap up the parent chain. Longer drags map horizontal distance to a
 * target clip time, and the clip eases toward it. After a drag, release keeps the clip running at
 * triple speed until ProcessItemStop or an end event sets the speed to zero. The chosen item is
 * forwarded to thingsControls.
 */
using UnityEngine;


public class TuningThingsController : MonoBehaviour
{
    private Vector2 lastTapPosition = Vector2.zero;
    private Vector3 startTapPosition;
    private Vector3 endTapPosition;

    /// <summary>
    /// -1 means there is no scrub target, and every check compares against it.
    /// </summary>
    private float newAnimTime = -1;

    public float smoothTime = 0.3F;
    /// <summary>
    /// True only until the first touch. That first touch sets isStartMove at once, so it never runs
    /// the Play-and-hide branch.
    /// </summary>
    private bool isDefaultAimation = true;
    public ThingsControls thingsControls;
    public exSprite borderObj;
    private float startAnimTime;
    public int speedDirection = 1;
    private float velocity;
    bool isStartMove; 
    public bool isNeedToStop;

    StoreSectionController.STORE_ITEMS curSelecteditem;

    bool isControlLocked;

	// Use this for initialization
	void Start () {
	}


    public void LockControl()
    {
        isControlLocked = true;
    }
    public void UnLockControl()
    {
        isControlLocked = false;
    }
	
	// Update is called once per frame
	void Update () {
        // While locked, both touch handling and release handling are skipped.
        if (isControlLocked) return;

        if (TouchController.getTouchCount() == 0)
        {
            bool isTap = false;
            // Vector3.zero in startTapPosition means no touch session is in progress.
            if (startTapPosition != Vector3.zero)
            {
                float distanceX = Mathf.Abs(startTapPosition.x - endTapPosition.x);
                // Only horizontal movement between the first and last touch positions is measured,
                // so vertical movement never cancels a tap.
                if (distanceX < 4)
                {
                    GameObjectHelper.CallParentMethod(transform, "OnItemTap", lastTapPosition);
                    isTap = true;
                }
            }
            // After a real drag, release keeps the clip moving at three times normal speed, in the
            // direction speedDirection recorded during scrubbing.
            if (!isTap && isStartMove && isNeedToStop && newAnimTime != -1)
            {
                animation["tuningThingsAnim"].speed = speedDirection * 3;
            }

            newAnimTime = -1;
            startTapPosition = Vector3.zero;
            isStartMove = false;        
        }

        if (TouchController.getTouchCount() > 0)
        {
            lastTapPosition = TouchController.getTouchPosition(0);
            
            Vector3 newTouchPoint = Camera.main.ScreenToWorldPoint(lastTapPosition); 
           
            // A touch outside the border rectangle returns early and skips scrubbing, but it does
            // not end the current session.
            if (newTouchPoint.x > borderObj.boundingRect.x + borderObj.transform.position.x
                && newTouchPoint.x < borderObj.boundingRect.x + borderObj.transform.position.x + borderObj.boundingRect.width)
            {
                if (newTouchPoint.y > borderObj.boundingRect.y + borderObj.transform.position.y
                    && newTouchPoint.y < borderObj.boundingRect.y + borderObj.transform.position.y + borderObj.boundingRect.height)
                {
                    if (startTapPosition == Vector3.zero)
                    {
                        isNeedToStop = true;
                        // The clip time at touch start is saved so the drag works relative to it.
                        // isNeedToStop lets the next ProcessItemStop call freeze the clip and
                        // select an item.
                        startAnimTime = newAnimTime = animation["tuningThingsAnim"].time;
                        Debug.Log("startAnimTime: " + startAnimTime);
                        velocity = 0;

                        startTapPosition = newTouchPoint;
                        endTapPosition = startTapPosition;
                        if (isDefaultAimation)
                        {
                            isStartMove = true;
                        }
                        isDefaultAimation = false;
                    }
                    else
                    {
                        endTapPosition = newTouchPoint;
                        // Example: a start x of 10, a current x of 4 and a start time of 1.0 give
                        // 1.0 + 6 × 0.02 = 1.12, so dragging left advances the clip.
                        newAnimTime = startAnimTime + (startTapPosition.x - newTouchPoint.x) * 0.02f;
                    }

                    smoothTime = 0.1f;

                    float distanceX = Mathf.Abs(startTapPosition.x - endTapPosition.x);

                    // Within the tap distance the target is cleared, so small jitter does not move
                    // the clip.
                    if (distanceX < 4) 
                    {
                        newAnimTime = -1;
                    }
                    else if (!isStartMove)
                    {
                        // Playing at speed 0 makes the clip show whatever time is set without
                        // advancing on its own. The item controls are hidden while scrolling.
                        animation.Play("tuningThingsAnim");
                        animation["tuningThingsAnim"].enabled = true;
                        animation["tuningThingsAnim"].speed = 0;
                        isStartMove = true;

                        thingsControls.Hide();
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        if (newAnimTime != -1)
        {
            // The velocity was reset to 0 at touch start, so each drag begins easing from rest.
            float newTime = Mathf.SmoothDamp(animation["tuningThingsAnim"].time, newAnimTime, ref velocity, smoothTime);

            if (animation["tuningThingsAnim"].time > newAnimTime)
            {
                speedDirection = -1;
            }
            else
            {
                speedDirection = 1;
            }

            // The new time is clamped to the range from 0 to the clip length.
            if (newTime >= 0.0f) 
            {
                if (newTime >= animation["tuningThingsAnim"].length) 
                {
                    animation["tuningThingsAnim"].time = animation["tuningThingsAnim"].length;
                }
                else 
                {
                    animation["tuningThingsAnim"].time = newTime;

                    Debug.Log("anim time: " + animation["tuningThingsAnim"].time);
                }
            }
            else
            {
                animation["tuningThingsAnim"].time = 0;
            }
        }
	}

    /// <summary>
    /// The flasher item forces forward playback and the aerography item forces reverse. Only when a
    /// touch has armed isNeedToStop does this freeze the clip and select the item. The flag is then
    /// cleared, so later calls cannot select again until the next touch.
    /// </summary>
    public void ProcessItemStop(StoreSectionController.STORE_ITEMS tarItem)
    {
        if (tarItem == StoreSectionController.STORE_ITEMS.SI_flasher)
        {
            animation["tuningThingsAnim"].speed = 1;
        }
        if (tarItem == StoreSectionController.STORE_ITEMS.SI_aerography)
        {
            animation["tuningThingsAnim"].speed = -1;
        }

        if (isNeedToStop)
        {
            float oldTime = animation["tuningThingsAnim"].time;

            Debug.Log("stop; oldTime: " + oldTime);

            // Stop rewinds the clip, so its time is saved first and restored afterward, clamped to
            // the clip length.
            animation.Stop("tuningThingsAnim");
            animation["tuningThingsAnim"].speed = 0;
            if (oldTime > animation["tuningThingsAnim"].length)
            {
                oldTime = animation["tuningThingsAnim"].length;
            }
            animation["tuningThingsAnim"].time = oldTime;

            ProcessItemSelection(tarItem);
        }

        isNeedToStop = false;
    }

    public void ProcessItemSelection(StoreSectionController.STORE_ITEMS tarItem)
    {
        curSelecteditem = tarItem;

        thingsControls.ProcessItem(curSelecteditem);
    }

    public void OnItemTap(Vector2 tarPosition)
    {
        GameObject hittedControl = null;
           
        TouchController.hitTestGameObjectName(tarPosition, out hittedControl);


        if (hittedControl != null)
        {
            ThingItem hittedThing = hittedControl.GetComponent<ThingItem>();
            if (hittedThing != null)
            {
                // Only tapping the already selected item calls TapItem, and the controls refresh
                // only when it returns true. OnItemUpdate goes out for any ThingItem hit.
                if (curSelecteditem == hittedThing.curSTORE_ITEM &&
                    hittedThing.TapItem())
                {
                    thingsControls.UpdateControls();
                }

                GameObjectHelper.CallChildsMethod(transform, "OnItemUpdate");
                GameObjectHelper.CallParentMethod(transform, "OnItemUpdate");
            }
        }
    }


    void OnUpdateControls()
    {
        thingsControls.UpdateControls();
    }

    /// <summary>
    /// Only states that are stopped or running backward are halted. A forward motion away from the
    /// start therefore keeps going, and OnAnimationEndingReached does the same for states running
    /// forward.
    /// </summary>
    void OnAnimationBeginningReached()
    {
        foreach (AnimationState  state in animation)
        {
            if (state.speed <= 0)
            {
                state.speed = 0;
                Debug.Log("OnAnimationBeginningReached Speed = 0");
            }
        }
    }

    void OnAnimationEndingReached()
    {
        foreach (AnimationState state in animation)
        {
            if (state.speed >= 0)
            {
                state.speed = 0;
                Debug.Log("OnAnimationEndingReached Speed = 0");
            }
        }
    }
}

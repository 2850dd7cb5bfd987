/*
 * Centralises touch and mouse input. Each frame, Update raycasts from up to five touch positions
 * and caches the names of the hit objects, which buttons read back. The static queries raycast
 * from the main camera on demand and return empty strings or Vector2.zero for no hit.
 * isLockControl makes every query report no input, and isMouseControl treats the left mouse button
 * as a single touch. isTapUp, cleared by ProcessUsefulTap, keeps the Tap queries from firing again
 * until every finger lifts.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
    /// <summary>
    /// When true, the left mouse button stands in for a single touch at index 0.
    /// </summary>
    public static bool isMouseControl = false;
    /// <summary>
    /// When true, every query reports no touches and no hits.
    /// </summary>
    public static bool isLockControl = false;

    private static TouchController _curTouchController;

    /// <summary>
    /// One slot per touch index 0 to 4, filled by Update; touches beyond the fifth are ignored.
    /// </summary>
    private string[] lastHitTestGameObject = new string[5];
    /// <summary>
    /// Cleared by ProcessUsefulTap and set again by Update on the first frame with no touches.
    /// While it is false, touch-mode Tap queries return nothing.
    /// </summary>
    public static bool isTapUp = true;

    public static TouchController getInstance()
    {
        return _curTouchController;
    }

    // init...
    void Awake()
    {
        if (_curTouchController == null) _curTouchController = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Slots above the current touch count are reset to empty, so hits from lifted fingers do
        // not linger.
        for (int i = 0; i < 5; i++)
        {
            if (i < getTouchCount()) lastHitTestGameObject[i] = hitTestGameObjectName(getTouchPosition(i));
            else lastHitTestGameObject[i] = string.Empty;
        }

        // Because getTouchCount returns 0 while controls are locked, a lock also resets isTapUp.
        if (getTouchCount() == 0) isTapUp = true;
    }

    public void ProcessUsefulTap()
    {
        isTapUp = false;
    }

    public string getLastHitTestGameObject(int touchIndex)
    {
        // Indexes of 5 or more have no slot and yield an empty string.
        if (isLockControl) return string.Empty;

        if (touchIndex >= 5) return string.Empty;
        return lastHitTestGameObject[touchIndex];
    }

    public bool checkIfGameObjectTouched(string objName)
    {
        if (isLockControl) return false;

        foreach (string curStr in lastHitTestGameObject)
            if (curStr == objName) return true;
        return false;
    }

    public static int getTouchCount()
    {
        if (isLockControl) return 0;

        if (isMouseControl)
        {
            if (Input.GetMouseButton(0)) return 1;
            return 0;
        }
        return Input.touchCount;
    }

    /// <summary>
    /// In mouse mode the button state alone decides; in touch mode all touches are hidden while
    /// isTapUp is false.
    /// </summary>
    public static int getTouchCountTap()
    {
        if (isLockControl) return 0;

        if (isMouseControl)
        {
            if (Input.GetMouseButton(0)) return 1;
            return 0;
        }
        if (isTapUp) return Input.touchCount;
        return 0;
    }

    /// <summary>
    /// Returns the first touch inside tarRect that is not on an active button, or Vector2.zero when
    /// there is none. In mouse mode the rectangle and buttons are not checked. The button test uses
    /// names cached at the last Update.
    /// </summary>
    public static Vector2 getFreeFromButtonTouchPositionInRange(Rect tarRect)
    {
        if (isLockControl) return Vector2.zero;

        if (isMouseControl)
        {
            if (getTouchCount() > 0)
            {
                return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            return Vector2.zero;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 curTouchPos = getTouchPosition(i);
            if (tarRect.Contains(curTouchPos) && !ButtonsActionsSprite.hitTestWithAllButtons(i)) return curTouchPos;
        }
        return Vector2.zero;
    }

    public static Vector2 getFreeFromButtonTouchPosition()
    {
        if (isLockControl) return Vector2.zero;

        if (isMouseControl)
        {
            if (getTouchCount() > 0)
            {
                return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            return Vector2.zero;
        }

        for (int i = 0; i < Input.touchCount; i++)
            if (!ButtonsActionsSprite.hitTestWithAllButtons(i)) return getTouchPosition(i);
        return Vector2.zero;
    }

    /// <summary>
    /// Out-of-range indexes give Vector2.zero; in mouse mode, index 0 gives the mouse position
    /// while the button is down.
    /// </summary>
    public static Vector2 getTouchPosition(int touchIndex)
    {
        if (isLockControl) return Vector2.zero;

        if (getTouchCount() > touchIndex)
        {
            if (isMouseControl)
            {
                return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            Touch curTouch = Input.GetTouch(touchIndex);
            return new Vector2(curTouch.position.x, curTouch.position.y);
        }
        return Vector2.zero;
    }

    public static bool hitTest(GUITexture tarObj)
    {
        if (isLockControl) return false;

        if (isMouseControl)
        {
            if (tarObj.HitTest(getTouchPosition(0))) return true;
            return false;
        }

        // Any touch counts, in any phase.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (tarObj.HitTest(getTouchPosition(i))) return true;
        }
        return false;
    }

    public static bool hitTest(GUITexture tarObj, TouchPhase tarTouchPhase)
    {
        if (isLockControl) return false;

        if (isMouseControl)
        {
            if (tarObj.HitTest(getTouchPosition(0))) return true;
            return false;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch curTouch = Input.GetTouch(i);
            // Touches in other phases are skipped, so only fingers in the requested phase can hit.
            if (curTouch.phase != tarTouchPhase) continue;
            if (tarObj.HitTest(getTouchPosition(i))) return true;
        }
        return false;
    }


    public static string hitTestGameObject(TouchPhase tarTouchPhase)
    {
        if (isLockControl) return string.Empty;

        string curHitTestName = string.Empty;
        // In mouse mode the phase is not checked.
        if (isMouseControl)
        {
            curHitTestName = hitTestGameObject(getTouchPosition(0));
        }
        else
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch curTouch = Input.GetTouch(i);
                if (curTouch.phase != tarTouchPhase) continue;
                curHitTestName = hitTestGameObject(getTouchPosition(i));
                if (curHitTestName != string.Empty) break;
            }
        return curHitTestName;
    }

    /// <summary>
    /// Returns the tag, not the name, of the nearest collider hit by a ray from the main camera.
    /// </summary>
    public static string hitTestGameObject(Vector2 tarTouchPosition)
    {
        if (isLockControl) return string.Empty;

        Ray curRay = Camera.main.ScreenPointToRay(tarTouchPosition);
        Debug.DrawRay(curRay.origin, curRay.direction * 10, Color.green);

        RaycastHit curHit;
        if (Physics.Raycast(curRay, out curHit)) return curHit.collider.gameObject.tag;
        return string.Empty;
    }

    public static string hitTestGameObjectName(TouchPhase tarTouchPhase)
    {
        if (isLockControl) return string.Empty;

        GameObject tarObject = null;
        return hitTestGameObjectName(tarTouchPhase, out tarObject);
    }
    public static string hitTestGameObjectName(out GameObject tarObject)
    {
        string curHitTestName = string.Empty;
        tarObject = null;

        if (isLockControl) return string.Empty;

        // In mouse mode tarObject stays null because the overload without an out parameter is
        // used. For touches, the first touch that hits anything wins.
        if (isMouseControl)
        {
            curHitTestName = hitTestGameObjectName(getTouchPosition(0));
        }
        else
            for (int i = 0; i < Input.touchCount; i++)
            {
                curHitTestName = hitTestGameObjectName(getTouchPosition(i), out tarObject);
                if (curHitTestName != string.Empty) break;
            }
        return curHitTestName;
    }

    public static string hitTestGameObjectName(TouchPhase tarTouchPhase, out GameObject tarObject)
    {
        string curHitTestName = string.Empty;
        tarObject = null;

        if (isLockControl) return string.Empty;

        if (isMouseControl)
        {
            curHitTestName = hitTestGameObjectName(getTouchPosition(0));
        }
        else
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch curTouch = Input.GetTouch(i);
                if (curTouch.phase != tarTouchPhase) continue;
                curHitTestName = hitTestGameObjectName(getTouchPosition(i), out tarObject);
                if (curHitTestName != string.Empty) break;
            }
        return curHitTestName;
    }

    public static string hitTestGameObjectName(Vector2 tarTouchPosition)
    {
        if (isLockControl) return string.Empty;

        GameObject tarObject = null;
        return hitTestGameObjectName(tarTouchPosition, out tarObject);
    }

    /// <summary>
    /// Base of the name queries: the nearest collider along the camera ray supplies both the name
    /// and tarObject.
    /// </summary>
    public static string hitTestGameObjectName(Vector2 tarTouchPosition, out GameObject tarObject)
    {
        tarObject = null;

        if (isLockControl) return string.Empty;

        Ray curRay = Camera.main.ScreenPointToRay(tarTouchPosition);
        Debug.DrawRay(curRay.origin, curRay.direction * 10, Color.green);

        RaycastHit curHit;
        if (Physics.Raycast(curRay, out curHit))
        {
            tarObject = curHit.collider.gameObject;
            return curHit.collider.gameObject.name;
        }
        return string.Empty;
    }

    public static string hitTestGameObjectNameTap(TouchPhase tarTouchPhase)
    {
        if (isLockControl) return string.Empty;

        GameObject tarObject = null;
        return hitTestGameObjectNameTap(tarTouchPhase, out tarObject);
    }
    public static string hitTestGameObjectNameTap(out GameObject tarObject)
    {
        string curHitTestName = string.Empty;
        tarObject = null;

        if (isLockControl) return string.Empty;

        // Mouse mode needs only the button to be down and leaves tarObject null. Touch mode reads
        // touches only while isTapUp is true, so callers call ProcessUsefulTap after acting to
        // block repeats from a held finger.
        if (isMouseControl)
        {
            if (getTouchCount() > 0) curHitTestName = hitTestGameObjectName(getTouchPosition(0));
        }
        else if (isTapUp)
            for (int i = 0; i < Input.touchCount; i++)
            {
                curHitTestName = hitTestGameObjectName(getTouchPosition(i), out tarObject);
                if (curHitTestName != string.Empty) break;
            }
        return curHitTestName;
    }
    public static string hitTestGameObjectNameTap(TouchPhase tarTouchPhase, out GameObject tarObject)
    {
        string curHitTestName = string.Empty;
        tarObject = null;

        if (isLockControl) return string.Empty;

        if (isMouseControl)
        {
            // Mouse mode here checks neither the phase nor isTapUp.
            curHitTestName = hitTestGameObjectName(getTouchPosition(0));
        }
        else if (isTapUp)
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch curTouch = Input.GetTouch(i);
                if (curTouch.phase != tarTouchPhase) continue;
                curHitTestName = hitTestGameObjectName(getTouchPosition(i), out tarObject);
                if (curHitTestName != string.Empty) break;
            }
        return curHitTestName;
    }
    public static string hitTestGameObjectNameTap(Vector2 tarTouchPosition, out GameObject tarObject)
    {
        string curHitTestName = string.Empty;
        tarObject = null;

        if (isLockControl) return string.Empty;

        if (isMouseControl)
        {
            // Both modes require isTapUp here, and only touch mode fills tarObject.
            if (isTapUp) curHitTestName = hitTestGameObjectName(tarTouchPosition);
        }
        else if (isTapUp) curHitTestName = hitTestGameObjectName(tarTouchPosition, out tarObject);
        return curHitTestName;
    }
}

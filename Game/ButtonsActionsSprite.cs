/*
 * Turns sprite buttons into hero movement, pause and map actions. Each live instance sits in a
 * static list and checks the touch names that TouchController caches each frame. Move buttons
 * drive all current heroes while they are held, and the other actions fire once when the finger
 * leaves. In mouse mode the keyboard vertical axis also drives the heroes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonsActionsSprite : MonoBehaviour
{
    public enum BUTTON_ACTION
    {
        Do_Nothing,
        Do_MoveForward,
        Do_MoveBack,
        Do_Pause,
        Do_ShowMap,
        Do_HideMap,
    }

    /// <summary>
    /// Shared registry of live buttons. Start adds to it and OnDestroy removes from it, so only
    /// buttons that have started are hit-tested.
    /// </summary>
    public static List<ButtonsActionsSprite> buttonsList = new List<ButtonsActionsSprite>();

    public BUTTON_ACTION curBUTTON_ACTION;
    /// <summary>
    /// True while this button was touched in an earlier frame; checkForRelease uses it to detect
    /// the first untouched frame.
    /// </summary>
    private bool isButtonPressed = false;

    // Use this for initialization
    void Start()
    {
        buttonsList.Add(this);
    }


    void OnDestroy()
    {
        buttonsList.Remove(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.active == false) return;

        // Every frame in mouse mode, a vertical axis above zero moves forward, below zero moves
        // back, and exactly zero sets idle, whatever this button's action is.
        if (TouchController.isMouseControl)
        {
            if (Input.GetAxis("Vertical") > 0 && GUIController.curHeros != null)
                foreach (HeroBase curHero in GUIController.curHeros)
                    curHero.MoveForward();
            if (Input.GetAxis("Vertical") < 0 && GUIController.curHeros != null)
                foreach (HeroBase curHero in GUIController.curHeros)
                    curHero.MoveBack();
            if (Input.GetAxis("Vertical") == 0 && GUIController.curHeros != null)
                foreach (HeroBase curHero in GUIController.curHeros)
                    curHero.MoveIdle();
        }

        // The button's name is compared against all five cached touch slots, so a finger with any
        // touch index counts.
        if (TouchController.getInstance().checkIfGameObjectTouched(name))
        {
            switch (curBUTTON_ACTION)
            {
                case BUTTON_ACTION.Do_MoveForward:
                    if (GUIController.curHeros != null)
                        foreach (HeroBase curHero in GUIController.curHeros)
                            curHero.MoveForward();
                    break;
                case BUTTON_ACTION.Do_MoveBack:
                    if (GUIController.curHeros != null)
                        foreach (HeroBase curHero in GUIController.curHeros)
                            curHero.MoveBack();
                    break;
            }

            isButtonPressed = true;
        }
        else
        {
            checkForRelease();
        }
    }

    /// <summary>
    /// This runs on every untouched frame but acts only on the first one after a press. Move
    /// buttons return the heroes to idle; the others play the click and open the menu or show or
    /// hide the map. Clearing the flag afterwards makes the release fire once.
    /// </summary>
    void checkForRelease()
    {
        if (isButtonPressed)
        {
            switch (curBUTTON_ACTION)
            {
                case BUTTON_ACTION.Do_MoveForward:
                    if (GUIController.curHeros != null)
                        foreach (HeroBase curHero in GUIController.curHeros)
                            curHero.MoveIdle();
                    break;
                case BUTTON_ACTION.Do_MoveBack:
                    if (GUIController.curHeros != null)
                        foreach (HeroBase curHero in GUIController.curHeros)
                            curHero.MoveIdle();
                    break;
                case BUTTON_ACTION.Do_Pause:
                    SoundController.getInstance().clickSounds.Play();
                    GUIController.getInstance().ShowInGameMenuView();
                    break;
                case BUTTON_ACTION.Do_ShowMap:
                    SoundController.getInstance().clickSounds.Play();
                    MapZoomController.getInstance().ShowMap();
                    break;
                case BUTTON_ACTION.Do_HideMap:
                    SoundController.getInstance().clickSounds.Play();
                    MapZoomController.getInstance().HideMap();
                    break;
            }
        }

        isButtonPressed = false;
    }

    /// <summary>
    /// Compares the name cached for this touch index at the last TouchController update with every
    /// active registered button. An empty name or an index of 5 or more gives false.
    /// </summary>
    public static bool hitTestWithAllButtons(int touchIndex)
    {
        string curHitTestName = TouchController.getInstance().getLastHitTestGameObject(touchIndex);

        if (curHitTestName != string.Empty)
            foreach (ButtonsActionsSprite curButton in buttonsList)
                if (curButton.gameObject.active)
                    if (curHitTestName == curButton.gameObject.name) return true;
        return false;
    }
}

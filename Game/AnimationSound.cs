/*
 * Plays the shared show sound from the sound controller whenever PlayShowSound is called.
 */
using UnityEngine;

public class AnimationSound : MonoBehaviour
{

    void PlayShowSound()
    {
        SoundController.getInstance().showSounds.Play();
    }

}

/*
 * Plays interface and beep sounds, and switches sound and music on or off to match the Settings
 * singleton. The first SoundController to wake registers itself as the shared instance. Its Start
 * builds three collections from Resources clips. A SoundCollection checks the sound setting and
 * its own delay, then hands its clips to that instance, which plays one of them at random at its
 * own position. So collections only work once a controller has run Awake.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SoundCollection
{
	public string clipGroupId = string.Empty;
	public AudioClip[] curAudioClipList;
	public RandomRange delay;
    public int concurentSoundCount = 1;
			public void Play ()
			{
				if (!Settings.GetInstance ().isSoundOn)
								return;
				// A lastPlayTime of -1 means the collection has not played yet. Otherwise, with
				// lastPlayTime 5 and delay 2, a call at time 7 is skipped because 5 + 2 >= 7, and
				// a call at 7.1 plays.
				if (delay != null && lastPlayTime != -1 && lastPlayTime + delay.curValue >= Time.time)
								return;
				SoundController.getInstance ().playRandomSound (curAudioClipList,clipGroupId,concurentSoundCount);
				lastPlayTime = Time.time;
				if (delay != null)
						delay.getNextValue ();
		}

		/// <summary>
		/// -1 is safe as a marker because Time.time never goes below zero.
		/// </summary>
		private float lastPlayTime = -1;
}

public class SoundController : MonoBehaviour
{
		public SoundCollection clickSounds;
		public SoundCollection showSounds;
		public SoundCollection beepSounds;

		private static SoundController _curSoundController = null;

		public static SoundController getInstance ()
		{
				// Returns null before any Awake has run and after the registered controller is
				// destroyed.
				return _curSoundController;
		}

		public void OnDestroy ()
		{
				// A second controller never took the slot in Awake, so destroying it leaves the
				// first one registered.
				if (_curSoundController == this)
						_curSoundController = null;
		}

		void Awake ()
		{
				if (_curSoundController == null) {
						_curSoundController = this;
				}
		}

		void Start ()
		{
		// Overwrites any collections set in the Inspector. These have no delay, so they are never
		// throttled.
		clickSounds = new SoundCollection ()
		{
		curAudioClipList = new AudioClip[]{(AudioClip)Resources.Load ( "Sounds/GUI/click" ,typeof(AudioClip))}
		};
		showSounds = new SoundCollection ()
		{
		curAudioClipList = new AudioClip[]{(AudioClip)Resources.Load ( "Sounds/GUI/Show" ,typeof(AudioClip))}
		};
		beepSounds = new SoundCollection ()
		{
		curAudioClipList = new AudioClip[]{(AudioClip)Resources.Load ( "Sounds/nearBeep/beep1" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep2" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep3" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep4" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep5" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep6" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep7" ,typeof(AudioClip)),
		(AudioClip)Resources.Load ( "Sounds/nearBeep/beep8" ,typeof(AudioClip))
		}
		};
		}

		// Update is called once per frame
		void Update ()
		{
		
		}

	public void playRandomSound (AudioClip[] audioClipList, string clipGroupId, int concurentSoundCount)
		{
				// The int overload's upper bound is exclusive, so eight beeps give indices 0 to 7.
				// The array must be non-empty.
				int rndSoundId = UnityEngine.Random.Range (0, audioClipList.Length);
				AudioSource.PlayClipAtPoint (audioClipList [rndSoundId], transform.position);
		}

		public static void Play (AudioClip audioClip)
		{
				if (Settings.GetInstance ().isSoundOn) {
						AudioSource.PlayClipAtPoint (audioClip, Camera.mainCamera.transform.position);
				}
		}

		public void UpdateOnOffSounds ()
		{
				UnityEngine.Object[] audioSourcesObjs = GameObject.FindObjectsOfType (typeof(AudioSource));
				foreach (AudioSource curSound in audioSourcesObjs) {
						// Skips this object's own source, which carries the music that
						// UpdateOnOffMusic controls.
						if (curSound != audio) {
								curSound.enabled = Settings.GetInstance ().isSoundOn;
						}
				}
				UnityEngine.Object[] gObjects = GameObject.FindObjectsOfType (typeof(GameObject));
				foreach (GameObject curGo in gObjects) {
						if (curGo != null)
								curGo.SendMessage ("OnSoundOn", SendMessageOptions.DontRequireReceiver);
				}
		}

		public void UpdateOnOffMusic ()
		{
				if (Settings.GetInstance ().isMusicOn) {
						// The check keeps a track that is already playing from being restarted.
						if (audio.isPlaying == false)
								audio.Play ();
				} else {
						audio.Pause ();
				}
		}

		public void OnOffProcessAudioSources (GameObject tarGO)
		{
				AudioSource[] tarAudioSources = tarGO.GetComponentsInChildren<AudioSource> ();
				foreach (AudioSource curAudioSource in tarAudioSources) {
						if (curAudioSource == audio)
								continue;
						curAudioSource.enabled = Settings.GetInstance ().isSoundOn;
				}
		}

		public static bool Play (AudioSource tarSound)
		{
				if (Settings.GetInstance ().isSoundOn) {
						tarSound.Play ();
						// Tells the caller whether the sound was actually started.
						return true;
				}
				return false;
		}
}

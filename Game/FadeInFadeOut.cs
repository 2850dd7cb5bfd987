/*
 * Builds two half-second clips, fadeIn and fadeOut, and plays them on request. They animate the
 * alpha of every exSprite color and of every exSpriteFont top, bottom and outline color under this
 * object. In fadeIn each alpha rises from 0 to the value it had when the clip was built, and
 * fadeOut runs the other way. Initialization can run in Awake, so the fade-in that Start plays
 * already finds its clip. Hiding at startup zeroes the alphas only after both clips have captured
 * them.
 */
using UnityEngine;

public class FadeInFadeOut : MonoBehaviour {
	public bool isFadeInOnStartup = true;
	public bool hideOnStartup = true;
	
	public bool InitOnWake = true;
		
	// Use this for initialization
	void Awake () 
	{
		// When InitOnWake is false, InitFadeInOut has to be called from elsewhere first. Until
		// then fadeIn and fadeOut silently do nothing, because they skip missing clips.
		if (InitOnWake)
		{
			InitFadeInOut();
		}
	}
	
	
	void Start()
	{
		if (isFadeInOnStartup)
		{
			fadeIn();     
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void InitFadeInOut()
	{
		// An Animation component is added if none exists, since the clips need one to be
		// registered on.
		if (gameObject.animation == null)
		{
			gameObject.AddComponent<Animation>();
		}
		
		
		// An existing clip under this name is kept, not rebuilt. A later call therefore does not
		// re-capture alphas that hiding has already set to 0.
		if (gameObject.animation["fadeIn"] == null)
		{
			AnimationClip fadeIn = new AnimationClip();
			
			foreach(exSprite sObj in gameObject.GetComponentsInChildren<exSprite>()) 
			{	
				// The curve path is relative to this object and is empty for the object itself.
				// The property string targets the alpha channel of the component's color_ field.
				fadeIn.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSprite), "color_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, 0.0f),
				                new Keyframe(0.50f, sObj.color.a)
				              ));
				
				
			}
			
			// Fonts get three curves each, one per color field, all sharing the same 0 to 0.5
			// second timing.
			foreach(exSpriteFont sObj in gameObject.GetComponentsInChildren<exSpriteFont>()) 
			{	
				fadeIn.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "topColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, 0.0f),
				                new Keyframe(0.50f, sObj.topColor.a)
				              ));
				fadeIn.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "botColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, 0.0f),
				                new Keyframe(0.50f, sObj.botColor.a)
				              ));
				fadeIn.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "outlineColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, 0.0f),
				                new Keyframe(0.50f, sObj.outlineColor.a)
				              ));
            	
			}
			animation.AddClip(fadeIn,"fadeIn");	   
		}
		
		if (gameObject.animation["fadeOut"] == null)
		{
			AnimationClip fadeOut = new AnimationClip();
			
			foreach(exSprite sObj in gameObject.GetComponentsInChildren<exSprite>()) 
			{
				fadeOut.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSprite), "color_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, sObj.color.a),
				                new Keyframe(0.5f, 0f)
				              ));
				
				
			}
			foreach(exSpriteFont sObj in gameObject.GetComponentsInChildren<exSpriteFont>()) 
			{
				fadeOut.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "topColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, sObj.topColor.a),
				                new Keyframe(0.5f, 0f)
				              ));
				fadeOut.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "botColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, sObj.botColor.a),
				                new Keyframe(0.5f, 0f)
				              ));
				fadeOut.SetCurve(GameObjectHelper.GetGONamePathForAnim(sObj.gameObject,gameObject), typeof(exSpriteFont), "outlineColor_.a", 
				              	new AnimationCurve(new Keyframe(0.0f, sObj.outlineColor.a),
				                new Keyframe(0.5f, 0f)
				              ));
			}
			animation.AddClip(fadeOut,"fadeOut");           
		}
		
		
		
		// Sprites and fonts are made transparent only after both clips have read their alpha, so the
		// curves keep the original values.
		if (hideOnStartup)
		{
			foreach(exSprite sObj in gameObject.GetComponentsInChildren<exSprite>()) 
			{
				sObj.color = new Color(sObj.color.r,sObj.color.g,sObj.color.b ,0);  
			}
			foreach(exSpriteFont sObj in gameObject.GetComponentsInChildren<exSpriteFont>()) 
			{
				//change color to transparent at start
				sObj.topColor = new Color(sObj.topColor.r,sObj.topColor.g,sObj.topColor.b,0);
				sObj.botColor = new Color(sObj.botColor.r,sObj.botColor.g,sObj.botColor.b,0);
				sObj.outlineColor = new Color(sObj.outlineColor.r,sObj.outlineColor.g,sObj.outlineColor.b,0);
			}
		}
	}
	
	/// <summary>
	/// Returns the clip's length in seconds, or 0 when there is no clip with that name.
	/// getFadeInTime works the same way.
	/// </summary>
	public float getFadeOutTime()
	{
		if (gameObject.animation["fadeOut"] != null)
		{
			return animation["fadeOut"].length;
		}
		return 0;
	}
	
	public float getFadeInTime()
	{
		if (gameObject.animation["fadeIn"] != null)
		{
			return animation["fadeIn"].length;
		}
		return 0;
	}
	
	public void fadeIn()
	{
		if (gameObject.animation["fadeIn"] != null)
		{
			animation.Play("fadeIn");
		}
	}
	
	public void fadeOut()
	{
		if (gameObject.animation["fadeOut"] != null)
		{
			animation.Play("fadeOut");			
		}
	}
}

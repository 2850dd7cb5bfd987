/*
 * A walking pedestrian whose sprite and animation follow its heading and who crashes into the
 * player. Update turns the z rotation into a direction and, only when it changes, flips the
 * sprite's y scale and picks MoveUp or MoveDown, so the animation is not restarted every frame.
 * Pause messages from the mover and from game pause both stop the sprite animation; a crash
 * damages player hero 0 and fades the human out six seconds later.
 */
using UnityEngine;

public class Human : MovableBase {
	
	private exSpriteAnimation curAnim;
	private exSprite curSprite;
	private CurveHelper.DIRECTION curDIRECTION;
	
	private bool isCrashed;
	
	public AudioClip crashSound;
	
	private int curDirection;
	
	public override void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "player"){
			Crash();
		}
	}
	
	public override void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "player"){
			Crash();
		}
	}
	
	void Awake () {
		// Both components live on the child named curImage.
		curAnim = transform.Find("curImage").gameObject.GetComponent<exSpriteAnimation>();
		curSprite = transform.Find("curImage").gameObject.GetComponent<exSprite>();
	}

	public override void Start () {
		base.Start();
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
	}
	
	// Update is called once per frame
	public override void Update () {
		// The +90 offsets the z angle before CurveHelper maps it to a direction.
		CurveHelper.DIRECTION tarDIRECTION = CurveHelper.getDirection(transform.eulerAngles.z + 90);
		if(tarDIRECTION != curDIRECTION){
			if(tarDIRECTION == CurveHelper.DIRECTION.D_RIGHT){
				// Right and up share a negative y scale and MoveUp; left and down use a positive y
				// scale and MoveDown.
				curSprite.scale = new Vector2(curSprite.scale.x, -Mathf.Abs (curSprite.scale.y));
				curAnim.Play("MoveUp");
			}
			if(tarDIRECTION == CurveHelper.DIRECTION.D_LEFT){
				curSprite.scale = new Vector2(curSprite.scale.x, Mathf.Abs (curSprite.scale.y));
				curAnim.Play("MoveDown");
			}
			if(tarDIRECTION == CurveHelper.DIRECTION.D_UP){
				curSprite.scale = new Vector2(curSprite.scale.x, -Mathf.Abs (curSprite.scale.y));
				curAnim.Play("MoveUp");
			}
			if(tarDIRECTION == CurveHelper.DIRECTION.D_DOWN){
				curSprite.scale = new Vector2(curSprite.scale.x, Mathf.Abs (curSprite.scale.y));
				curAnim.Play("MoveDown");
			}
			curDIRECTION = tarDIRECTION;
		}
		base.Update();
	}
	
	private void OnMovePause(){
		curAnim.Pause();
	}
	
	private void OnMoveContinue(){
		curAnim.Resume();
	}
	
	private void OnMoveStart(){
		// D_NONE forces the next Update to reapply the sprite direction for a reused human.
		curDIRECTION = CurveHelper.DIRECTION.D_NONE;
		curAnim.PlayDefault();
		isCrashed = false;
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();
		fadeInFadeOut.InitFadeInOut();
		fadeInFadeOut.fadeIn();
	}
	
	private void OnPauseGame()
	{
		OnMovePause();
	}
	
	private void OnUnPauseGame()
	{
		OnMoveContinue();
	}

	public void Crash(){
		if(isCrashed) return;
		isCrashed = true;
		
		if(crashSound != null){
			SoundController.Play(crashSound);
		}
		
		GameObjectHelper.CallParentMethod(transform, "OnMovePause");
		// Severity 3, against 2 for a car and 4 for a cow.
		MainGameController.GetPlayerHero(0).BusCrash(3);
		
		Invoke("RemoveAfterCrash", 6f);
	}
	
	public void RemoveAfterCrash()
	{
		FadeInFadeOut fadeInFadeOut = GetComponent<FadeInFadeOut>();		
		fadeInFadeOut.fadeOut();
		Invoke("Deactivate", fadeInFadeOut.getFadeOutTime());
	}
	
	public void Deactivate()
	{
		GameObjectHelper.CallParentMethod(transform, "AnimationComplete");
	}
}

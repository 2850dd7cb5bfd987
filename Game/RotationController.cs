/*
 * Steering wheel that turns the bus. Update builds a target angle from the keyboard axis or a
 * horizontal drag, eases it back to zero when there is no touch, and clamps it. It then eases the
 * wheel's z rotation toward the target, using the hero's handling as the smoothing time.
 */
using UnityEngine;

public class RotationController : MonoBehaviour {

	public float curAngle = 0;
	public float targetAngle = 0;

	private float curAngleVelocity = 0.0f;
	private HeroBase curHero;

	private float curAngleReturnVelocity = 0.0f;

	Vector2 initTap = Vector2.zero;

	// Use this for initialization
	void Start () {
		curHero = MainGameController.GetPlayerHero(0);

		string itemName = StoreSectionController.STORE_ITEMSToString(StoreSectionController.STORE_ITEMS.SI_rotation_soft);
		// The soft wheel sprite is used only if the store item is owned and selected.
		if ((Settings.GetInstance().GetShopItem(itemName) != 0) && Settings.GetInstance().isItemSelected(0, itemName))
		{
			exSprite curSprite = GetComponent<exSprite>();
			curSprite.SetSprite(curSprite.atlas, curSprite.atlas.GetIndexByName("rotation soft"), false);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (TouchController.isMouseControl)
		{
			targetAngle -= Input.GetAxis("Horizontal") * 3;
		}
			
		// Vector2.zero means no touch; initTap is then reset, so the next touch starts a new drag.
		Vector2 curTap = TouchController.getFreeFromButtonTouchPositionInRange(new Rect(0,0,Screen.width/2, Screen.height/2));
		float xDistancePercent = 0;
		float angleMu = 150;

		if (curTap != Vector2.zero)
		{
			if (initTap == Vector2.zero)
			{
				initTap = curTap;
			}

			// Right drags give negative angles. Screen.width/4 is integer division: a width of 800
			// gives 200, so a 20-pixel right drag gives -0.1, which times 150 adds -15 degrees.
			xDistancePercent = Mathf.Abs(curTap.x - initTap.x);
			if (curTap.x > initTap.x)
			{
				xDistancePercent *= -1;
			}

			xDistancePercent /= Screen.width/4;
			initTap = curTap;
		}
		else
		{
			initTap = Vector2.zero;
			xDistancePercent = 0;

			if (targetAngle != 0)
			{
				targetAngle = Mathf.SmoothDamp(targetAngle, 0, ref curAngleReturnVelocity, 0.5f);
			}
		}

		targetAngle += xDistancePercent * angleMu;

		if (targetAngle > 89)
		{
			targetAngle = 89.0f;
		}
		if (targetAngle < -89)
		{
			targetAngle = -89.0f;
		}

		// Converts the 0 to 360 euler value to a signed angle, so 350 becomes -10 and smoothing
		// runs the short way.
		float curAngleProc = transform.localEulerAngles.z > 270 ? transform.localEulerAngles.z - 360 : transform.localEulerAngles.z;

		curAngle = Mathf.SmoothDamp(curAngleProc, targetAngle, ref curAngleVelocity, curHero.curHeroBusConfig.handling);
		transform.localEulerAngles = new Vector3
			(
				transform.localEulerAngles.x,
				transform.localEulerAngles.y,
				curAngle
			);
	}
}

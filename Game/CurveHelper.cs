/*
 * Appends keyframes to seven animation curves to build a track. The curves hold the three position
 * axes and then the four quaternion components. Each new point is placed one clip length after the
 * last key of the first curve. Each append sets the previous key's out tangent to the
 * straight-line slope toward the new key, and the new key's in tangent to that slope times a
 * correction factor. A separate helper maps an angle in degrees to one of four screen directions.
 */
using UnityEngine;

public class CurveHelper : MonoBehaviour {
	public enum DIRECTION{
		D_NONE,
		D_LEFT,
		D_RIGHT,
		D_UP,
		D_DOWN
	};
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	
	/// <summary>
	/// Time is read only from curves[0], so the other six curves are expected to have keys at
	/// matching times. The array needs at least seven entries. Example: if the last key is at 2.0
	/// and clipLength is 0.5, all seven new keys go at 2.5.
	/// </summary>
	public static void AddTrackPoint(Vector3 tarPoint, AnimationCurve[] curves, float clipLength,Vector3 tangentCorrection, Quaternion qTo )
	{
		float lastTime = 0;
		if (curves[0].keys.Length > 0) 
		{
			lastTime = curves[0].keys[curves[0].keys.Length-1].time;
		}
		
		AddKey(curves[0], lastTime + clipLength, tarPoint.x,tangentCorrection.x);
		AddKey(curves[1], lastTime + clipLength, tarPoint.y,tangentCorrection.y);
		AddKey(curves[2], lastTime + clipLength, tarPoint.z,tangentCorrection.z);
		// Rotation components use a correction of 1, so their in tangent equals the incoming
		// slope.
		AddKey(curves[3], lastTime + clipLength, qTo.x,1);
		AddKey(curves[4], lastTime + clipLength, qTo.y,1);
		AddKey(curves[5], lastTime + clipLength, qTo.z,1);
		AddKey(curves[6], lastTime + clipLength, qTo.w,1);
		
	}
	
	
	/// <summary>
	/// Works the same as AddKey, except the new key starts with explicit zero tangents and only its
	/// in tangent is then overwritten.
	/// </summary>
	public static void AddKeyRot(AnimationCurve tmpCurve, float tarTime, float tarValue, float tangentCorrection)
	{
		Keyframe newKey = new Keyframe(tarTime, tarValue, 0,0);
		
		
		if (tmpCurve.keys.Length > 0) 
		{
			Keyframe lastKey = tmpCurve.keys[tmpCurve.keys.Length-1];
			lastKey.outTangent = (newKey.value - lastKey.value)/(newKey.time - lastKey.time);
			newKey.inTangent = lastKey.outTangent*tangentCorrection;
		
			tmpCurve.RemoveKey(tmpCurve.keys.Length-1);
			tmpCurve.AddKey(lastKey);
		}
		tmpCurve.AddKey(newKey);
	}



	
	
	public static void AddKey(AnimationCurve tmpCurve, float tarTime, float tarValue, float tangentCorrection)
	{
		Keyframe newKey = new Keyframe(tarTime,tarValue);
		
		if (tmpCurve.keys.Length > 0) 
		{
			Keyframe lastKey = tmpCurve.keys[tmpCurve.keys.Length-1];	
			// The slope is the change in value over the change in time. Example: from (1.0, 0) to
			// (1.5, 3) it is 6, and with a correction of 0.5 the new key's in tangent is 3.
			lastKey.outTangent = (newKey.value - lastKey.value)/(newKey.time - lastKey.time);
			newKey.inTangent = lastKey.outTangent*tangentCorrection;
		
			// Keyframe is a struct and lastKey is a copy, so the edited key has to be removed and
			// re-added before the curve sees the new out tangent.
			tmpCurve.RemoveKey(tmpCurve.keys.Length-1);
			tmpCurve.AddKey(lastKey);	
		}	
		tmpCurve.AddKey(newKey);
	}
	
	public static DIRECTION getDirection(float tarAngle)
	{
		
		
		// Angles in (-45, 45) or at 315 and above count as right. From 45 to 135 is up, from 135
		// to 225 is left, and from 225 to 315 is down. Angles of -45 or below fall through, so -90
		// returns D_NONE.
		if ((tarAngle < 45 && tarAngle > -45) || tarAngle >= 315)
		{
			return DIRECTION.D_RIGHT;
		}else if (tarAngle >= 45 && tarAngle < 135)
		{
			return DIRECTION.D_UP;
		}else if (tarAngle >= 135 && tarAngle < 225)
		{
			return DIRECTION.D_LEFT;
		}else if (tarAngle >= 225 && tarAngle < 315)
		{
			return DIRECTION.D_DOWN;
		}
		return DIRECTION.D_NONE;
	}
}

using UnityEngine;

/// <summary>
/// The player's vehicle. The buttons set a throttle state; each physics step moves the speed toward
/// it, turns the heading by the steering wheel's angle and sets the rigidbody's velocity. Crashes go
/// to the current level's rules.
/// </summary>
public class HeroBase : MonoBehaviour
{
	enum THROTTLE_STATE
	{
		TS_IDLE,
		TS_FORWARD,
		TS_BACK
	};

	public int playerIndex = 0;
	public HeroBusConfigItem curHeroBusConfig;
	/// <summary>
	/// Set inside a stop: releasing the throttle brakes to a halt instead of coasting.
	/// </summary>
	public bool isBreakonIdle = false;
	/// <summary>
	/// Degrees of heading per second for each degree of wheel and unit of speed.
	/// </summary>
	public float turnRate = 0.01f;
	public float skidTime = 0.5f;
	public float skidSpin = 60f;

	protected bool isStatic = false;
	private bool isHeld = false;
	private THROTTLE_STATE curTHROTTLE_STATE = THROTTLE_STATE.TS_IDLE;
	private float curSpeed = 0;
	private float skidEndTime = -1;
	private float moveAngle;

	// The buttons may call these several times a frame, so they only set the state.
	public void MoveForward()
	{
		curTHROTTLE_STATE = THROTTLE_STATE.TS_FORWARD;
	}

	public void MoveBack()
	{
		curTHROTTLE_STATE = THROTTLE_STATE.TS_BACK;
	}

	public void MoveIdle()
	{
		curTHROTTLE_STATE = THROTTLE_STATE.TS_IDLE;
	}

	public bool isStop()
	{
		return Mathf.Abs(curSpeed) < 0.5f;
	}

	/// <summary>
	/// Called every physics step on oil or dung: the bus keeps sliding the way it was going while
	/// its body spins, until skidTime after the last call.
	/// </summary>
	public void OilGround()
	{
		skidEndTime = Time.time + skidTime;
	}

	public void BusCrash(int coins)
	{
		LevelController.curLevel.CopProcessing(coins, transform);
	}

	/// <summary>
	/// Holds the bus still (the cop's stop) or releases it; isResetSpeed also drops its speed.
	/// </summary>
	public void KinematicSwitch(bool isKinematic, bool isResetSpeed)
	{
		isHeld = isKinematic;
		GetComponent<Rigidbody>().isKinematic = isKinematic;
		if (isResetSpeed)
		{
			curSpeed = 0;
		}
	}

	public void BusStopSounds()
	{
		foreach (AudioSource curSource in gameObject.GetComponentsInChildren<AudioSource>())
		{
			curSource.Stop();
		}
	}

	void FixedUpdate()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (isStatic || isHeld || MainGameController.isPaused)
		{
			body.velocity = Vector3.zero;
			return;
		}

		float dt = Time.deltaTime;
		switch (curTHROTTLE_STATE)
		{
		case THROTTLE_STATE.TS_FORWARD:
			curSpeed = curSpeed < 0 ? Approach(curSpeed, 0, curHeroBusConfig.braking * dt)
				: Approach(curSpeed, curHeroBusConfig.topSpeed, curHeroBusConfig.acceleration * dt);
			break;
		case THROTTLE_STATE.TS_BACK:
			// Brakes first, then reverses at a third of the top speed.
			curSpeed = curSpeed > 0 ? Approach(curSpeed, 0, curHeroBusConfig.braking * dt)
				: Approach(curSpeed, -curHeroBusConfig.topSpeed / 3, curHeroBusConfig.acceleration * dt);
			break;
		case THROTTLE_STATE.TS_IDLE:
			curSpeed = Approach(curSpeed, 0, (isBreakonIdle ? curHeroBusConfig.braking : curHeroBusConfig.acceleration / 4) * dt);
			break;
		}

		float heading = transform.localEulerAngles.z;
		if (GUIController.curRotationController != null)
		{
			heading += GUIController.curRotationController.curAngle * turnRate * curSpeed * dt;
		}

		bool isSkid = Time.time < skidEndTime;
		if (isSkid)
		{
			heading += skidSpin * dt;
		}
		else
		{
			moveAngle = heading;
		}
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, heading);

		float rad = moveAngle * Mathf.PI / 180;
		body.velocity = new Vector3(Mathf.Cos(rad) * curSpeed, Mathf.Sin(rad) * curSpeed, 0);
	}

	static float Approach(float cur, float tar, float step)
	{
		if (cur < tar) return Mathf.Min(cur + step, tar);
		return Mathf.Max(cur - step, tar);
	}

	/// <summary>
	/// A solid hit stops the bus.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		curSpeed = 0;
	}
}

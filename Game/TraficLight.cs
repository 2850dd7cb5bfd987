using UnityEngine;

/// <summary>
/// Light where two roads cross: the road along x and the road along y get green in turn, each for
/// switchTime seconds of game time.
/// </summary>
public class TraficLight : MonoBehaviour
{
	public float switchTime = 10;
	public bool isGreenAlongX = true;

	private float nextSwitchTime;

	void Start()
	{
		nextSwitchTime = MainGameController.GetGameTime() + switchTime;
	}

	void Update()
	{
		if (nextSwitchTime < MainGameController.GetGameTime())
		{
			isGreenAlongX = !isGreenAlongX;
			nextSwitchTime = MainGameController.GetGameTime() + switchTime;
		}
	}

	/// <summary>
	/// A car further from the light along x than along y is on the road along x.
	/// </summary>
	public bool GetPermition(Vector3 position)
	{
		bool isAlongX = Mathf.Abs(position.x - transform.position.x) > Mathf.Abs(position.y - transform.position.y);
		return isAlongX == isGreenAlongX;
	}
}

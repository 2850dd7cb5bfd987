using UnityEngine;

/// <summary>
/// A random value between minValue and maxValue; curValue holds the last draw.
/// </summary>
[System.Serializable]
public class RandomRange
{
	public float minValue;
	public float maxValue;
	public float curValue;

	public float getNextValue()
	{
		curValue = Random.Range(minValue, maxValue);
		return curValue;
	}
}

/*
 * Shows four stat bars for a bus type: ShowFeatures records the type, resizes the bars from that
 * type's config and plays the show animation, while HideFeatures only plays the hide animation.
 */
using UnityEngine;

public class BusFeaturesController : MonoBehaviour {

	public GameObject curAnimation;

	public exSprite topSpeedLine;
	public exSprite accelerationLine;
	public exSprite handlingLine;
	public exSprite breakingLine;
	
	HeroBus.BUS_TYPE curBUS_TYPE;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowFeatures(HeroBus.BUS_TYPE tarBUS_TYPE)
	{
		curBUS_TYPE = tarBUS_TYPE;
		
		UpdateIndicators(curBUS_TYPE);

		// Aniation
        curAnimation.animation.Play("MM_Features_Show");
	}
	
	public void HideFeatures()
	{
        curAnimation.animation.Play("MM_Features_Hide");
	}
	
	public void UpdateIndicators(HeroBus.BUS_TYPE tarBUS_TYPE)
	{
		HeroBusConfigItem config = HeroBusConfig.getConfig(tarBUS_TYPE);
		
		const float fixedHeight = 0.225f;
		
		// Each bar's width is its display value read as a percentage of fixedHeight; a value of 50
		// gives 0.5 × 0.225 = 0.1125, and the height stays 0.225.
		topSpeedLine.scale = new Vector2(config.topSpeed_display/100.0f * fixedHeight, fixedHeight);
		accelerationLine.scale = new Vector2(config.acceleration_display/100.0f * fixedHeight, fixedHeight);
		handlingLine.scale = new Vector2(config.handling_display/100.0f * fixedHeight, fixedHeight);
		breakingLine.scale = new Vector2(config.braking_display/100.0f * fixedHeight, fixedHeight);
		
	}
}

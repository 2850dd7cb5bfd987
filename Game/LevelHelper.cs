/*
 * Static helpers that build spawn frames from the main camera's viewport edges and pick random
 * points in them. A frame method returns a one-element Rect array, and GetRndPoint picks one of
 * those rects and a random point inside it, at a given z.
 */
using System;using UnityEngine;

public class LevelHelper
{
	public static Vector3 GetRndPoint(Rect[] positionFrame, int z_index)
	{
		// The int overload of Random.Range excludes its max, so every index from 0 to Length-1 can
		// be picked.
		Rect glavnPos = positionFrame[UnityEngine.Random.Range(0, positionFrame.Length)];
		// The offsets are subtracted, so the point lies left of and below the rect's x,y corner,
		// e.g. x=10, width=2 gives x in 8..10.
		return new Vector3(glavnPos.x-UnityEngine.Random.Range(0f,glavnPos.width), glavnPos.y-UnityEngine.Random.Range(0f,glavnPos.height), z_index);
	}

	public static Rect[] GetRndRightPlace()
	{
		// Viewport x 1.2 is past the right screen edge, so the frame's corner sits just off-screen
		// on the right, and the top and bottom viewport points give its height.
		Vector3 leftTop = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1.2f, 1.0f, 0f));
		Vector3 rightBottom = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1.2f, 0f, 0));
		Rect[] frameRect = new Rect[]{
			new Rect(leftTop.x, leftTop.y, 2f, leftTop.y - rightBottom.y)};
		return frameRect;
	}

		public static Rect[] GetRndLeftPlace()
		{
		// At viewport x -0.4, the same 2-unit-wide strip sits off-screen left.
		Vector3 leftTop = Camera.mainCamera.ViewportToWorldPoint(new Vector3(-0.4f, 1.0f, 0f));
		Vector3 rightBottom = Camera.mainCamera.ViewportToWorldPoint(new Vector3(-0.4f, 0f, 0));
		Rect[] frameRect = new Rect[]{
			new Rect(leftTop.x, leftTop.y, 2f, leftTop.y - rightBottom.y)};
		return frameRect;
		}

	public static Rect[] GetRndAnywherePlace()
	{
		Vector3 leftTop = Camera.mainCamera.ViewportToWorldPoint(new Vector3(-0.4f, 1.0f, 0f));
		// Spans viewport x -0.4 to 1.2, so this frame covers the screen and both off-screen
		// strips.
		Vector3 rightBottom = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1.2f, 0f, 0));
		Rect[] frameRect = new Rect[]{
			new Rect(leftTop.x, leftTop.y, leftTop.x - rightBottom.x, leftTop.y - rightBottom.y)};
		return frameRect;
	}
}

/*
 * Converts sizes to world units of the main camera: pixels of the 640-wide reference screen, and
 * dips (1/160 inch) on this device.
 */
using UnityEngine;

public static class TransformUtil
{
	/// <summary>
	/// The main camera shows orthographicSize * 2 world units over the screen's height, which is
	/// Screen.height * DeviceUtil.getScale() reference pixels.
	/// </summary>
	public static float toWorld(float pixel)
	{
		return pixel * Camera.main.orthographicSize * 2 / (Screen.height * DeviceUtil.getScale());
	}

	/// <summary>
	/// A dip is dpi / 160 device pixels, each DeviceUtil.getScale() reference pixels.
	/// </summary>
	public static float toWorldFromDip(float dip)
	{
		return toWorld(dip * DeviceUtil.getScaleFactor() * DeviceUtil.getScale());
	}
}

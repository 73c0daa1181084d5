/*
 * Converts screen sizes to world units: pixels of the 640-wide reference screen, and dips (160 dpi
 * units) on this device.
 */
using UnityEngine;

public static class TransformUtil
{
	/// <summary>
	/// World units per reference pixel: the main camera's height over the reference screen's.
	/// </summary>
	public static float toWorld(float pixel)
	{
		Camera camera = Camera.main;
		float worldHeight = camera == null ? UISettings.baseDeviceHeight / 100f : camera.orthographicSize * 2;
		return pixel * worldHeight / UISettings.baseDeviceHeight;
	}

	public static float toWorldFromDip(float dip)
	{
		return toWorld(dip * DeviceUtil.getScaleFactor() * DeviceUtil.getScale());
	}
}

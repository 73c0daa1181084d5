/*
 * Groups layout constants: a 640 by 1136 reference screen size plus ad, border, footer and header
 * sizes.
 */
using UnityEngine;

public struct UISettings
{
	public static readonly float baseDeviceWidth = 640f;

	public static readonly float baseDeviceHeight = 1136f;

	/// <summary>
	/// 50 and 250 match the standard banner and medium rectangle ad heights.
	/// </summary>
	public static readonly float adHeightDip = 50f;

	public static readonly float adHeightLargeDip = 250f;

	public static readonly float borderWidth = 8f;

	public static readonly float footerHeight = 128f;

	public static readonly float headerHeight = 112f;
}

/*
 * Holds one integer id as a static read-only value.
 */
using UnityEngine;

public struct FoxSetting
{
	public static readonly int tutorialLtvId = 10426;
}

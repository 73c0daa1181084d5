/*
 * Holds one integer id as a static read-only value.
 */
using UnityEngine;

public struct FoxSetting
{
	public static readonly int tuotrialLtvId = 10426;
}

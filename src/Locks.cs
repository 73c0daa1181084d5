/*
 * Serializable pair of type and value strings, held in arrays by LimitSkill, Special and Town.
 */
using System;

[System.Serializable]
public class Locks
{
	public string type;
	public string value;
}

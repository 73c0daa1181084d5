/*
 * Serializable towns with max and structure integers, string arrays for buildings, decorations and
 * special, and Locks and Pigg arrays; TownList holds an array of them.
 */
using System;

[System.Serializable]
public class Town
{
	public string id;
	public string name;
	public int max;
	public int structure;
	public string[] buildings;
	public string[] decorations;
	public string[] special;
	public Locks[] locks;
	public Pigg[] pigg;
}

[System.Serializable]
public class TownList
{
	public Town[] list;
}

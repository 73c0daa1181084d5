/*
 * Serializable records with Building's fields plus a Locks array; SpecialList holds an array of
 * them.
 */
using System;

[System.Serializable]
public class Special
{
	public string id;
	public string name;
	public double coin;
	public int cost;
	public Locks[] locks;
}

[System.Serializable]
public class SpecialList
{
	public Special[] list;
}

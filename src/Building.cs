/*
 * Serializable building records; BuildingList holds an array of them under list.
 */
using System;

[System.Serializable]
public class BuildingList
{
	public Building[] list;
}

[System.Serializable]
public class Building
{
	public string id;
	public string name;
	public double coin;
	public int cost;
}

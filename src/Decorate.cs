/*
 * Serializable records with the same fields as Building; DecorateList holds an array of them.
 */
using System;

[System.Serializable]
public class Decorate
{
	public string id;
	public string name;
	public double coin;
	public int cost;
}

[System.Serializable]
public class DecorateList
{
	public Decorate[] list;
}

/*
 * Serializable skill records with a limit, an interval, a type/value pair and a Locks array;
 * LimitSkillList holds an array of them.
 */
using System;

[System.Serializable]
public class LimitSkill
{
	public string id;
	public string name;
	public string description;
	public string description_au;
	public int limit;
	public int interval;

	public string type;
	public int value;

	public Locks[] locks;
}

[System.Serializable]
public class LimitSkillList
{
	public LimitSkill[] list;
}

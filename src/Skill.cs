/*
 * Serializable skills, each with a Levels array giving a coin and cost per level; SkillList holds
 * an array of skills.
 */
using System;

[System.Serializable]
public class SkillList
{
	public Skill[]	list;
}

[System.Serializable]
public class Skill
{
	public string	id;
	public string	name;
	public Levels[]	levels;
}

[System.Serializable]
public class Levels
{
	public int level;
	public int coin;
	public int cost;
}

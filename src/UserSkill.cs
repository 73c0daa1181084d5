/*
 * Serializable user skill data: an array of Skills entries, each pairing a code with a level.
 */
using System;

[System.Serializable]
public class UserSkill
{
	public Skills[]	skill;
}

[System.Serializable]
public class Skills
{
	public string code;
	public int level;
}

/*
 * Serializable login bonus entries with an integer id rather than a string one; LoginBonusList
 * holds an array of them.
 */
using System;

[System.Serializable]
public class LoginBonusList
{
	public LoginBonus[] list;
}

[System.Serializable]
public class LoginBonus
{
	public int id;
	public string type;
	public string code;
	public int value;
}

using System;

[System.Serializable]
public class Area
{
	public string id;
	public Keys[] keys;
}

[System.Serializable]
public class Keys
{
	public string grid;
	public string code;
	/// <summary>
	/// An int, unlike grid and code, which are strings.
	/// </summary>
	public int direction;
}

[System.Serializable]
public class AreaList
{
	public Area[] list;
}

/// <summary>
/// The {"keys":[...]} shape that an area row's keys column holds.
/// </summary>
[System.Serializable]
public class KeyList
{
	public Keys[] keys;
}

using System;

/// <summary>
/// A character placed in a town: its prefab code and the grid "x_y" it starts on.
/// </summary>
[System.Serializable]
public class Pigg
{
	public string code;
	public string grid;
}

/*
 * Holds tag names as static strings so code can compare or look up objects by tag without retyping
 * literals; each value must match a tag defined in the Unity project exactly, including case.
 */
using UnityEngine;

public class TagDefine
{
	public static readonly string Untagged = "Untagged";

	public static readonly string Respawn = "Respawn";

	public static readonly string Finish = "Finish";

	public static readonly string EditorOnly = "EditorOnly";

	public static readonly string MainCamera = "MainCamera";

	public static readonly string Player = "Player";

	public static readonly string GameController = "GameController";

	public static readonly string Temporary = "Temporary";

	public static readonly string Structures = "Structures";

	public static readonly string Pigg = "Pigg";

	public static readonly string Road = "Road";
}

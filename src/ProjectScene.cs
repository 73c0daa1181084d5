/*
 * Provides named scene values; each property fetches its value from PartialEnum by a string key on
 * every read, so each key must stay in step with whatever PartialEnum holds.
 */
using UnityEngine;

public class ProjectScene : PartialEnum<ProjectScene>
{
	public static ProjectScene Start
	{
		get
		{
			return PartialEnum<ProjectScene>.GetValue("Start");
		}
	}

	public static ProjectScene Main
	{
		get
		{
			return PartialEnum<ProjectScene>.GetValue("Main");
		}
	}

	public static ProjectScene Setting
	{
		get
		{
			return PartialEnum<ProjectScene>.GetValue("Setting");
		}
	}

	public static ProjectScene TownList
	{
		get
		{
			return PartialEnum<ProjectScene>.GetValue("TownList");
		}
	}

	public static ProjectScene Tutorial
	{
		get
		{
			return PartialEnum<ProjectScene>.GetValue("Tutorial");
		}
	}
}

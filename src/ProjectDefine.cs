/*
 * Exposes a single static version string that code can read at runtime.
 */
using UnityEngine;

public class ProjectDefine
{
	public static readonly string BUNDLE_VERSION = "1.0.0";
}

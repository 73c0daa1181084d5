/*
 * Serializable wrapper holding a plain array of strings under list.
 */
using System;

[System.Serializable]
public class TipsList
{
	public string[] list;
}

/*
 * Serializable shop entries with integer coin, diamond and time plus a type, value and interval;
 * ShopList holds an array of them.
 */
using System;

[System.Serializable]
public class ShopList
{
	public Shop[] list;
}

[System.Serializable]
public class Shop
{
	public string id;
	public string name;
	public string description;
	public string description_au;

	public int coin;
	public int diamond;

	public int time;

	public string type;
	public int value;
	public int interval;
}

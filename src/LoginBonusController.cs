/*
 * Gives the day's login bonus once a new day has begun.
 */
using UnityEngine;

public class LoginBonusController : MonoBehaviour
{
	private static LoginBonusController instance = null;

	public static LoginBonusController GetInstance() {
		return instance;
	}

	public void ShowLoginBonusIfNeeded() { }
}

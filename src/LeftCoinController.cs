/*
 * Grants and shows the coin earned while the app was away.
 */
using UnityEngine;

public class LeftCoinController : MonoBehaviour
{
	public void ShowDialog() { }
}

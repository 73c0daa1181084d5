/*
 * Grants and shows the coin earned while the app was away: the time-coin rate times the seconds
 * since the last update, which then becomes now.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeftCoinController : MonoBehaviour
{
	public void ShowDialog() {
		TimeData timeData = DBController.GetInstance().timeTable.SelectFromPrimaryKey(1);
		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);
		double leftCoin = PointController.GetInstance().GetTimeCoin() * (unixTime - timeData.lastUpdate);

		timeData.lastUpdate = unixTime;
		DBController.GetInstance().timeTable.UpdateLastUpdate(timeData);

		// Nothing earned, nothing shown: a town without buildings earns no time coin.
		if (leftCoin <= 0) {
			return;
		}

		PointController.GetInstance().IncreaseCoin(leftCoin);

		DialogController.GetInstance().Show(DialogController.Type.LeftCoin);
		GameObject.Find("DialogCanvas/LeftCoin/CoinText").GetComponent<Text>().text = CoinUtil.CalucUnit(leftCoin);
	}
}

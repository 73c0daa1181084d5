/*
 * Gives the day's login bonus once a new day has begun: the login count goes up, now is kept as
 * the last login, and the bonus for that count is granted and shown. The bonuses follow the
 * login count through the list and start over after the last one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusController : MonoBehaviour
{
	private static LoginBonusController instance = null;

	public static LoginBonusController GetInstance() {
		return instance;
	}

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public void ShowLoginBonusIfNeeded() {
		TimeData timeData = DBController.GetInstance().timeTable.SelectFromPrimaryKey(1);
		DateTime now = DateTime.Now;

		// Days are told apart on the local calendar.
		if (DateTimeOffset.FromUnixTimeSeconds(timeData.lastLogin).LocalDateTime.Date == now.Date) {
			return;
		}

		UserData userData = DBController.GetInstance().userTable.SelectFromPrimaryKey(1);
		userData.login++;
		DBController.GetInstance().userTable.UpdateLogin(userData);
		timeData.lastLogin = TimeUtil.GetUnixTime(now);
		DBController.GetInstance().timeTable.UpdateLastLogin(timeData);

		LoginBonus[] loginBonusList = MasterDataRepository.GetInstance().GetLoginBonusList();
		LoginBonus loginBonus = loginBonusList[(userData.login - 1) % loginBonusList.Length];
		// The value is shown as the coin labels show coin, and diamonds with the diamond glyph "j".
		string valueText = string.Empty;
		switch (loginBonus.type) {
		case "coin":
			PointController.GetInstance().IncreaseCoin(loginBonus.value);
			valueText = CoinUtil.CalucUnit(loginBonus.value);
			break;
		case "diamond":
			PointController.GetInstance().IncreaseDiamond(loginBonus.value);
			valueText = "j" + loginBonus.value;
			break;
		}

		MainCanvasController mainCanvasController = GameObject.Find("UIManager").GetComponent<MainCanvasController>();
		mainCanvasController.SetCoinText();
		mainCanvasController.SetDiamondText();

		DialogController.GetInstance().Show(DialogController.Type.LoginBonus);
		GameObject.Find("DialogCanvas/LoginBonus/ValueText").GetComponent<Text>().text = valueText;
		GameObject.Find("DialogCanvas/LoginBonus/DayText").GetComponent<Text>().text = "ログイン" + userData.login + "日目";
		GameObject.Find("DialogCanvas/LoginBonus/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/" + loginBonus.code);
	}
}

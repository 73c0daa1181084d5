/*
 * Keeps the limited-time skill and shop times in the Time table. While a skill runs its stored
 * time is the end of its effect, and its cooldown ends at that time plus its interval; the reset
 * skill stores when it was used and waits a fixed two hours. A reward shop row stores when it was
 * used and is usable again after its interval. Once a second the time-coin income goes into coin,
 * the time of that update is stored as last_update, and the menu's countdowns are refreshed.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeController : MonoBehaviour
{
	/// <summary>
	/// The reset skill has no master data, so its wait is fixed here, as TabBarController shows it.
	/// </summary>
	private static readonly long resetInterval = 7200L;

	private MainCanvasController mainCanvasController;
	private TabBarController tabBarController;

	void Awake() {
		mainCanvasController = GameObject.Find("UIManager").GetComponent<MainCanvasController>();
		tabBarController = GameObject.Find("UIManager").GetComponent<TabBarController>();
	}

	void Start() {
		StartCoroutine(DelayMethod(1.0f, UpdateTime));
	}

	public bool IsEffect(string skillCode) {
		return TimeUtil.GetUnixTime(DateTime.Now) < GetSkillTime(skillCode);
	}

	public bool IsSkillInterval(string skillCode) {
		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);
		long skillTime = GetSkillTime(skillCode);
		long interval = resetInterval;
		if (skillCode != "reset") {
			interval = MasterDataRepository.GetInstance().GetLimitSkill(skillCode).interval;
		}
		return skillTime <= unixTime && unixTime < skillTime + interval;
	}

	/// <summary>
	/// Codes with no column in the Time table give 0.
	/// </summary>
	public long GetSkillTime(string skillCode) {
		TimeData timeData = DBController.GetInstance().timeTable.SelectFromPrimaryKey(1);
		switch (skillCode) {
		case "youtuber":
			return timeData.youtuber;
		case "millionaire":
			return timeData.millionaire;
		case "entertainer":
			return timeData.entertainer;
		case "reset":
			return timeData.reset;
		}
		return 0;
	}

	public void UpdateSkillTime(string skillCode) {
		LimitSkill limitSkill = MasterDataRepository.GetInstance().GetLimitSkill(skillCode);
		SetSkillTime(skillCode, TimeUtil.GetUnixTime(DateTime.Now) + limitSkill.limit);
	}

	/// <summary>
	/// Frees the skills waiting out their cooldown; a running skill keeps its effect. The reset
	/// skill's own wait starts now.
	/// </summary>
	public void SkillTimeReset() {
		foreach (LimitSkill limitSkill in MasterDataRepository.GetInstance().GetLimitSkillList()) {
			if (IsSkillInterval(limitSkill.id)) {
				SetSkillTime(limitSkill.id, 0);
			}
		}
		SetSkillTime("reset", TimeUtil.GetUnixTime(DateTime.Now));
	}

	/// <summary>
	/// Only the reward rows "coin" and "diamond" have a column; any other row gives 0.
	/// </summary>
	public long GetShopTime(string shopId) {
		TimeData timeData = DBController.GetInstance().timeTable.SelectFromPrimaryKey(1);
		switch (shopId) {
		case "coin":
			return timeData.shopCoin;
		case "diamond":
			return timeData.shopDiamond;
		}
		return 0;
	}

	public void UpdateShopTime(string shopId) {
		TimeData timeData = new TimeData();
		timeData.id = 1;
		switch (shopId) {
		case "coin":
			timeData.shopCoin = TimeUtil.GetUnixTime(DateTime.Now);
			DBController.GetInstance().timeTable.UpdateShopCoin(timeData);
			break;
		case "diamond":
			timeData.shopDiamond = TimeUtil.GetUnixTime(DateTime.Now);
			DBController.GetInstance().timeTable.UpdateShopDiamond(timeData);
			break;
		}
	}

	public bool IsShopInterval(string shopId) {
		Shop shop = MasterDataRepository.GetInstance().GetShop(shopId);
		return TimeUtil.GetUnixTime(DateTime.Now) < GetShopTime(shopId) + shop.interval;
	}

	/// <summary>
	/// What the running skills multiply the income of this type ("tap" or "time") by: each running
	/// skill of the type by its value, so two running tap skills of 2 and 5 give 10.
	/// </summary>
	public double GetSkillMagnification(string type) {
		double magnification = 1;
		foreach (LimitSkill limitSkill in MasterDataRepository.GetInstance().GetLimitSkillList()) {
			if (limitSkill.type == type && IsEffect(limitSkill.id)) {
				magnification *= limitSkill.value;
			}
		}
		return magnification;
	}

	private void SetSkillTime(string skillCode, long skillTime) {
		TimeData timeData = new TimeData();
		timeData.id = 1;
		switch (skillCode) {
		case "youtuber":
			timeData.youtuber = skillTime;
			DBController.GetInstance().timeTable.UpdateYoutuber(timeData);
			break;
		case "millionaire":
			timeData.millionaire = skillTime;
			DBController.GetInstance().timeTable.UpdateMillionaire(timeData);
			break;
		case "entertainer":
			timeData.entertainer = skillTime;
			DBController.GetInstance().timeTable.UpdateEntertainer(timeData);
			break;
		case "reset":
			timeData.reset = skillTime;
			DBController.GetInstance().timeTable.UpdateReset(timeData);
			break;
		}
	}

	/// <summary>
	/// Runs once a second and schedules the next run, so the income stops with this object.
	/// </summary>
	private void UpdateTime() {
		double timeCoin = PointController.GetInstance().GetTimeCoin() * GetSkillMagnification("time");
		PointController.GetInstance().IncreaseCoin(timeCoin);

		TimeData timeData = new TimeData();
		timeData.id = 1;
		timeData.lastUpdate = TimeUtil.GetUnixTime(DateTime.Now);
		DBController.GetInstance().timeTable.UpdateLastUpdate(timeData);

		mainCanvasController.SetCoinText();
		tabBarController.UpdateShopTime();
		tabBarController.UpdateLimitSkillTime();

		StartCoroutine(DelayMethod(1.0f, UpdateTime));
	}

	private IEnumerator DelayMethod(float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action.Invoke();
	}
}

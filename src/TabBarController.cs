/*
 * Builds and drives the game's bottom menu. Each tab handler highlights one tab, clears the scroll
 * view's Content and rebuilds it with rows for skills, buildings, decorations, specials or shop
 * items, then records the choice in currentMenu. Rows read master data from MasterDataRepository,
 * balances from PointController, lock state from LockController and timers from TimeController,
 * and each row's click listener routes back into OnClickSkill, OnClickStructure or OnClickShop.
 * Every frame, Update walks the rows already built and pairs the n-th matching row with the n-th
 * master-data entry, switching affordable price buttons to their enabled look.
 * UpdateLimitSkillTime and UpdateShopTime refresh countdown text in place, and BuyShopItem
 * completes the diamond purchase whose item OnClickShop remembered. Warning 0649 is disabled
 * because the serialized prefab and font fields are assigned by Unity from the inspector rather
 * than in code.
 */
#pragma warning disable 0649
using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// Depends on scene objects named UIManager, LockManager, IsoWorld and TimeManager, and on a
/// MenuCanvas hierarchy with TabBar and ScrollView/Viewport/Content. If one of these is missing,
/// GameObject.Find returns null and the chained GetComponent call throws.
/// </summary>
public class TabBarController : MonoBehaviour {

	/// <summary>
	/// Coin price of the structure last tapped through OnClickStructure. It is reset to 0 at the
	/// start of each tap, so an unrecognised type leaves it at 0.
	/// </summary>
	public int cost;
	/// <summary>
	/// Coin value of the structure last tapped. Unlike cost it is not reset first, so an
	/// unrecognised type keeps the previous value.
	/// </summary>
	public double timeCoin;

	/// <summary>
	/// Row template shared by the building, decoration and special lists. Its LayoutElement
	/// preferred height is what sizes those lists.
	/// </summary>
	[SerializeField]
	private GameObject structureButtonPrefab;

	/// <summary>
	/// Separator instantiated after the limited-skill panel and after each list row.
	/// </summary>
	[SerializeField]
	private GameObject horizontalBarPrefab;

	/// <summary>
	/// Panel holding one button per limited skill plus the reset button. Its children are found by
	/// the skill id followed by "Button", so ids in master data must match child names in this
	/// prefab.
	/// </summary>
	[SerializeField]
	private GameObject limitSkillPanelPrefab;

	/// <summary>
	/// Skill row template, expected to contain Thumbnail, LevelText, TapCoinImage/Coin and a
	/// LevelUpButton with PriceText, TapCoinText, CoinIcon, TapIcon and UnitText children.
	/// </summary>
	[SerializeField]
	private GameObject skillButtonPrefab;

	[SerializeField]
	private GameObject skillPanelPrefab;

	/// <summary>
	/// Title row placed between the skill rows and the limited-skill description rows.
	/// </summary>
	[SerializeField]
	private GameObject skillListTitlePrefab;

	/// <summary>
	/// Shop row template. Each instance is renamed to ShopButton so per-frame code can find it by
	/// name.
	/// </summary>
	[SerializeField]
	private GameObject shopButtonPrefab;

	/// <summary>
	/// Font used for the ad prompt on reward rows and for lock messages on special rows.
	/// </summary>
	[SerializeField]
	private Font seurat;

	/// <summary>
	/// Font used for countdown text on reward rows while their interval runs.
	/// </summary>
	[SerializeField]
	private Font troyes;

	/// <summary>
	/// Scene controllers resolved once in Awake. ShowSpecialView and Update look up IsoWorld's
	/// AreaController again on their own.
	/// </summary>
	private MainCanvasController mainCanvasController;
	private LockController lockController;
	private AreaController areaController;
	private TimeController timeController;

	/// <summary>
	/// Icon and label of each of the five tabs, recoloured by DisableAll and Enable to mark the
	/// selected tab.
	/// </summary>
	private Text skillButtonIcon;
	private Text skillButtonText;
	private Text buildingButtonIcon;
	private Text buildingButtonText;
	private Text decorateButtonIcon;
	private Text decorateButtonText;
	private Text specialButtonIcon;
	private Text specialButtonText;
	private Text shopButtonIcon;
	private Text shopButtonText;

	/// <summary>
	/// disableColor and enableColor tint tab labels; moreColor and lessColor tint price buttons for
	/// affordable and unaffordable rows. disableColor and lessColor hold the same RGB values.
	/// </summary>
	private Color disableColor;
	private Color enableColor;
	private Color moreColor;
	private Color lessColor;

	/// <summary>
	/// Id of the shop row last tapped. OnClickShop sets it before any check, and BuyShopItem reads
	/// it to know what to charge for.
	/// </summary>
	private string shopCode;
	/// <summary>
	/// Holds "skill", "building", "decorate", "special" or "shop". It stays null until a tab is
	/// tapped, and ReloadMenuView then falls back to TapSkill.
	/// </summary>
	private string currentMenu;
	/// <summary>
	/// Set by the ad callback in OnClickShop and consumed by Update, which refreshes the coin and
	/// diamond labels once and then clears it.
	/// </summary>
	private bool isUpdate;


//-------------------------------------------------------
// 初期化
//-------------------------------------------------------
	void Awake() {
		// Every scene reference is resolved here once. The tab labels are found by full hierarchy
		// path, so renaming any node under MenuCanvas/Background/TabBar breaks Awake and every tab
		// handler.
		mainCanvasController = GameObject.Find("UIManager").GetComponent<MainCanvasController>();
		lockController = GameObject.Find("LockManager").GetComponent<LockController>();
		areaController = GameObject.Find("IsoWorld").GetComponent<AreaController>();
		timeController = GameObject.Find("TimeManager").GetComponent<TimeController>();

		skillButtonIcon = GameObject.Find("MenuCanvas/Background/TabBar/SkillButton/Icon").GetComponent<Text>();
		skillButtonText = GameObject.Find("MenuCanvas/Background/TabBar/SkillButton/Text").GetComponent<Text>();
		buildingButtonIcon = GameObject.Find("MenuCanvas/Background/TabBar/BuildingButton/Icon").GetComponent<Text>();
		buildingButtonText = GameObject.Find("MenuCanvas/Background/TabBar/BuildingButton/Text").GetComponent<Text>();
		decorateButtonIcon = GameObject.Find("MenuCanvas/Background/TabBar/DecorateButton/Icon").GetComponent<Text>();
		decorateButtonText = GameObject.Find("MenuCanvas/Background/TabBar/DecorateButton/Text").GetComponent<Text>();
		specialButtonIcon = GameObject.Find("MenuCanvas/Background/TabBar/SpecialButton/Icon").GetComponent<Text>();
		specialButtonText = GameObject.Find("MenuCanvas/Background/TabBar/SpecialButton/Text").GetComponent<Text>();
		shopButtonIcon = GameObject.Find("MenuCanvas/Background/TabBar/ShopButton/Icon").GetComponent<Text>();
		shopButtonText = GameObject.Find("MenuCanvas/Background/TabBar/ShopButton/Text").GetComponent<Text>();

		// Components are in Unity's 0 to 1 range, and alpha defaults to 1.
		disableColor = new Color(0.631f, 0.749f, 0.784f);
		enableColor = new Color(0.161f, 0.682f, 0.835f);

		moreColor = new Color(1.0f, 1.0f, 1.0f);
		lessColor = new Color(0.631f, 0.749f, 0.784f);
	}

	/// <summary>
	/// Runs every frame while MenuCanvas exists and moves price buttons of rows the player can now
	/// afford to the enabled sprite and colours. Rows are only switched towards the enabled look
	/// here; the disabled look is set by the Show…View methods when a list is built.
	/// </summary>
	void Update() {
		// Every Find below assumes the menu hierarchy exists, so the method stops when the canvas
		// is absent.
		if(GameObject.Find("MenuCanvas") == null) {
			return;
		}

		// Counts rows that reach the end of the switch and pairs the n-th counted row with the
		// n-th entry of the current master-data list. A continue skips the increment, so skipped
		// rows do not use up an entry.
		int index = 0;
		foreach(Transform child in GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").transform) {
			// Instantiate appends "(Clone)" to names, so splitting on '(' recovers the template
			// name; shop rows are already named ShopButton and pass unchanged. Separators, titles
			// and the limited-skill panel fail this test and never touch index.
			string prefabName = child.name.Split('(')[0];
			if(prefabName != "SkillButton" && prefabName != "StructureButton"  && prefabName != "ShopButton") {
				continue;
			}

			// Repository and town are fetched again for every row on every frame.
			MasterDataRepository repository = MasterDataRepository.GetInstance();
			AreaController areaController = GameObject.Find("IsoWorld").GetComponent<AreaController>();

			Town town = repository.GetTown(areaController.GetTownCode());

			// currentMenu decides which list index refers to. With a null currentMenu no case
			// matches, and index only counts rows.
			switch(currentMenu) {
				case "skill":
					// Rows without LevelUpButton are skipped and do not advance index.
					if(child.transform.Find("LevelUpButton") == null) {
						continue;
					}

					Skill[] skillList = repository.GetSkillList();
					// Rows beyond the number of skills are left untouched.
					if(skillList.Length <= index) {
						continue;
					}

					Skill skill = repository.GetSkill(skillList[index].id);
					long level = PointController.GetInstance().GetSkillLevel(skill.id);

					// At the maximum level, level equals the length of levels, so levels[level]
					// would be out of range; the row is set to the dashed, disabled state instead.
					if(level == skill.levels.Length) {
						child.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().text = "-";
						child.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().text = "-";
						child.transform.Find("LevelUpButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
						child.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().color = lessColor;
						child.transform.Find("LevelUpButton/CoinIcon").GetComponent<Text>().color = lessColor;
						child.transform.Find("LevelUpButton/TapIcon").GetComponent<Text>().color = lessColor;
						child.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().color = lessColor;
						child.transform.Find("LevelUpButton/UnitText").GetComponent<Text>().color = lessColor;
					} else {
						// levels[level] is the next level's entry, and its cost is the upgrade
						// price. Example: at level 2 with five entries, the price is
						// levels[2].cost.
						if(PointController.GetInstance().GetCoin() >= skill.levels[level].cost) {
							child.transform.Find("LevelUpButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
							child.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().color = moreColor;
							child.transform.Find("LevelUpButton/CoinIcon").GetComponent<Text>().color = moreColor;
							child.transform.Find("LevelUpButton/TapIcon").GetComponent<Text>().color = new Color(0.98f, 0.99f, 0.40f);
							child.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().color = new Color(0.98f, 0.99f, 0.40f);
							child.transform.Find("LevelUpButton/UnitText").GetComponent<Text>().color = new Color(0.98f, 0.99f, 0.40f);
						}
					}
					break;
				case "building":
					if(child.transform.Find("PriceButton") == null || child.transform.Find("PriceButton/Icon") == null) {
						continue;
					}

					// An index past the town's building ids leaves the row alone.
					if(town.buildings.Length <= index) {
						continue;
					}
					Building building = repository.GetBuilding(town.buildings[index]);

					// A row is enabled only when the player has the coins and GetBuildingCount is
					// still below town.structure, the same cap OnClickStructure enforces.
					if(PointController.GetInstance().GetCoin() >= building.cost && (areaController.GetBuildingCount() < town.structure)) {
						child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
						child.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
						child.transform.Find("PriceButton/Icon").GetComponent<Text>().color = moreColor;
					}
					break;
				case "decorate":
					if(child.transform.Find("PriceButton") == null || child.transform.Find("PriceButton/Icon") == null) {
						continue;
					}

					if(town.decorations.Length <= index) {
						continue;
					}
					Decorate decorate = repository.GetDecorate(town.decorations[index]);

					// Decorations count against the same structure cap as buildings.
					if(PointController.GetInstance().GetCoin() >= decorate.cost && (areaController.GetBuildingCount() < town.structure)) {
						child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
						child.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
						child.transform.Find("PriceButton/Icon").GetComponent<Text>().color = moreColor;
					}
					break;
				case "special":
					if(child.transform.Find("PriceButton") == null || child.transform.Find("PriceButton/Icon") == null) {
						continue;
					}

					if(town.special.Length <= index) {
						continue;
					}
					Special special = repository.GetSpecial(town.special[index]);

					// The first lock that reports locked ends the scan; a locked special keeps the
					// look ShowSpecialView gave it.
					bool isSpecialLock = false;
					for(int lockIndex=0; lockIndex<special.locks.Length; lockIndex++) {
						string lockType = special.locks[lockIndex].type;
						string lockValue = special.locks[lockIndex].value;
						if(lockController.isLock(lockType, lockValue)){
							isSpecialLock = true;
							break;
						}
					}

					// This break leaves the switch, not the foreach, so a locked special row still
					// advances index.
					if(isSpecialLock) {
						break;
					}

					if(PointController.GetInstance().GetCoin() >= special.cost && (areaController.GetBuildingCount() < town.structure)) {
						child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
						child.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
						child.transform.Find("PriceButton/Icon").GetComponent<Text>().color = moreColor;
					}
					break;
				case "shop":
					if(child.transform.Find("PriceButton") == null) {
						continue;
					}

					Shop[] shopList = repository.GetShopList();
					if(shopList.Length <= index) {
						continue;
					}
					Shop shop = repository.GetShop(shopList[index].id);
					// Reward rows have no gem price. Their button state is handled by
					// UpdateShopTime, but they still use up their index.
					if(shop.type == "reward") {
						break;
					}

					// A diamond-priced row is enabled once the diamond balance reaches shop.value.
					if(PointController.GetInstance().GetDiamond() >= shop.value) {
						child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
						child.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
					}
					break;
			}

			// Reached by every row that leaves its case through break, including locked specials
			// and reward shop rows.
			index++;
		}

		// The label refresh requested by the ad callback happens here, on a frame after the
		// callback has set the flag.
		if(isUpdate) {
			mainCanvasController.SetCoinText();
			mainCanvasController.SetDiamondText();
			isUpdate = false;
		}
	}

//-------------------------------------------------------
// タブバー
//-------------------------------------------------------
	public void TapSkill() {
		// DisableAll followed by Enable leaves only the skill tab highlighted.
		DisableAll();
		Enable(skillButtonIcon, skillButtonText);

		// Old rows are cleared before the skill list is built into the same Content.
		HideView();
		ShowSkillView();

		// From here on, Update and ReloadMenuView treat Content as the skill list.
		currentMenu = "skill";
	}

	public void TapBuilding() {
		// Same sequence as TapSkill, applied to the building list.
		DisableAll();
		Enable(buildingButtonIcon, buildingButtonText);

		HideView();
		ShowBuildingView();

		currentMenu = "building";
	}

	public void TapDecorate() {
		// Same sequence as TapSkill, applied to the decoration list.
		DisableAll();
		Enable(decorateButtonIcon, decorateButtonText);

		HideView();
		ShowDecorateView();

		currentMenu = "decorate";
	}

	public void TapSpecial() {
		// Same sequence as TapSkill, applied to the special list.
		DisableAll();
		Enable(specialButtonIcon, specialButtonText);

		HideView();
		ShowSpecialView();

		currentMenu = "special";
	}

	public void TapShop() {
		// Same sequence as TapSkill, applied to the shop list.
		DisableAll();
		Enable(shopButtonIcon, shopButtonText);

		HideView();
		ShowShopView();

		currentMenu = "shop";
	}

//-------------------------------------------------------
// アイテムを配置
//-------------------------------------------------------
	public void OnClickStructure(string id, string type, Town town, bool isLock) {
		// Reset so that an unrecognised type falls through with cost 0, which then passes the coin
		// check.
		cost = 0;

		MasterDataRepository repository = MasterDataRepository.GetInstance();
		// type selects the master-data table to look id up in. The values match those passed by
		// the three Show…View listeners.
		if(type == "building") {
			Building building = repository.GetBuilding(id);
			cost = building.cost;
			timeCoin = building.coin;
		} else if(type == "decorate") {
			Decorate decorate = repository.GetDecorate(id);
			cost = decorate.cost;
			timeCoin = decorate.coin;
		} else if(type == "special") {
			Special special = repository.GetSpecial(id);
			cost = special.cost;
			timeCoin = special.coin;
		}

		// The guards run in this order: structure cap, coin balance, then lock. Any failure
		// returns silently, after cost and timeCoin have already been updated.
		if(areaController.GetBuildingCount() >= town.structure) {
			return;
		}

		if(PointController.GetInstance().GetCoin() < cost) {
			return;
		}

		if(isLock) {
			return;
		}

		// Only a tap that passes all three guards enters placement mode. No coins are deducted in
		// this method.
		mainCanvasController.ShowPlaceMode(id);
	}

//-------------------------------------------------------
// ショップアイテムを購入
//-------------------------------------------------------
	public void OnClickShop(string id) {
		// Stored before the checks, so even a refused tap changes which item BuyShopItem would
		// charge for.
		shopCode = id;
		MasterDataRepository repository = MasterDataRepository.GetInstance();

		Shop shop = repository.GetShop(id);

		// While the item's interval is running, the tap does nothing.
		if(timeController.IsShopInterval(id)) {
			return;
		}

		// Reward items play a movie ad, and the grant happens only inside the callback passed to
		// Show.
		if(shop.type == "reward") {
			MovieAdLoader.GetInstance().Show(() => {
				// Coin takes precedence over diamond when both are positive. The shop time is
				// stamped only when something was granted, which starts the item's interval.
				if(shop.coin > 0) {
					PointController.GetInstance().IncreaseCoin(shop.coin);
					timeController.UpdateShopTime(shop.id);
				} else if(shop.diamond > 0) {
					PointController.GetInstance().IncreaseDiamond(shop.diamond);
					timeController.UpdateShopTime(shop.id);
				}
				// The callback only sets the flag; Update refreshes the coin and diamond labels on
				// a later frame.
				isUpdate = true;
			});
		} else {
			// Diamond items require shop.value diamonds. The charge itself happens in BuyShopItem.
			if(PointController.GetInstance().GetDiamond() < shop.value) {
				return;
			}

			// Only opens a confirmation dialog showing the price.
			mainCanvasController.ShowDecreaseConfirmDialog(shop.value);
		}
	}

//-------------------------------------------------------
// スキルをレベルアップ
//-------------------------------------------------------
	public void OnClickSkill(string id, long level) {
		// level is the current level captured when the row was built, and levels[level] is the
		// entry being bought.
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Skill skill = repository.GetSkill(id);

		// The balance is checked again here because the row's listener is attached even when its
		// button looks disabled.
		if(PointController.GetInstance().GetCoin() < skill.levels[level].cost) {
			return;
		}

		// Deducts the price, sets tap income to the new level's coin value and raises the stored
		// level, in that order.
		PointController.GetInstance().DecreaseCoin(skill.levels[level].cost);
		PointController.GetInstance().UpdateTapCoin(skill.levels[level].coin);
		PointController.GetInstance().IncreaseSkillLevel(skill.id);

		mainCanvasController.SetCoinText();
		mainCanvasController.SetTapCoinText();
		AudioPlayer.GetInstance().Play(AudioPlayer.Effect.LevelUp);

		// Rebuilding gives every row freshly captured levels and button states.
		ReloadMenuView();
	}

//-------------------------------------------------------
// メニュー一覧を再描画
//-------------------------------------------------------
	public void ReloadMenuView() {
		// Clears and rebuilds the current list without changing the tab colours.
		HideView();

		switch(currentMenu) {
			case "skill":
				ShowSkillView();
				break;
			case "building":
				ShowBuildingView();
				break;
			case "decorate":
				ShowDecorateView();
				break;
			case "special":
				ShowSpecialView();
				break;
			case "shop":
				ShowShopView();
				break;
			// With no tab chosen yet, TapSkill selects the skill tab and calls HideView a second
			// time on the already cleared Content.
			default:
				TapSkill();
				break;
		}
	}

	public void BuyShopItem() {
		// Charges for the item OnClickShop remembered. It pays coins worth shop.time at the
		// player's time-coin rate plus a flat 100, and takes shop.value diamonds without checking
		// the balance again. Example: rate 2.5 and time 3600 give 2.5 × 3600 + 100 = 9100 coins.
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Shop shop = repository.GetShop(shopCode);

		// お金計算
		double timeCoinRate = PointController.GetInstance().GetTimeCoin();
		double give = (timeCoinRate * shop.time) + 100;
		PointController.GetInstance().IncreaseCoin(give);
		PointController.GetInstance().DecreaseDiamond(shop.value);

		// 表示更新
		mainCanvasController.SetCoinText();
		mainCanvasController.SetDiamondText();
		
		// Rebuilding the list re-evaluates every row against the new balances.
		ReloadMenuView();
	}

//-------------------------------------------------------
// 期間限定スキルのボタン表示を更新
//-------------------------------------------------------
	public void UpdateLimitSkillTime() {
		// Refreshes, in place, the limited-skill panel built by ShowSkillView. When another tab is
		// shown the panel is not found and the method returns.
		GameObject skillPanel = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content/LimitSkillPanel");
		if(skillPanel == null) {
			return;
		}

		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		LimitSkill[] limitSkillList = repository.GetLimitSkillList();

		// Locked skills are skipped, so their lock display from ShowSkillView stays unchanged.
		for(int i=0; i<limitSkillList.Length; i++) {
			bool isLimitSkillLock = false;

			LimitSkill limitSkill = limitSkillList[i];

			// ロック判定
			for(int lockIndex=0; lockIndex<limitSkill.locks.Length; lockIndex++) {
				string lockType = limitSkill.locks[lockIndex].type;
				string lockValue = limitSkill.locks[lockIndex].value;
				if(lockController.isLock(lockType, lockValue)){
					isLimitSkillLock = true;
					break;
				}
			}

			if(isLimitSkillLock) {
				continue;
			}

			// 開放済み判定
			if(timeController.IsEffect(limitSkill.id)) {
				// While the effect runs, the countdown runs to the stored skill time itself.
				// Example: a stored time of 1,000,100 with now at 1,000,000 shows 100 left.
				long skillTime = timeController.GetSkillTime(limitSkill.id);
				long effectLeftTime = skillTime - unixTime;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(effectLeftTime);
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = "発動中";
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().color = new Color(1.0f, 0.28f, 0.7f);
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.11f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_jatsudou");
			} else if(timeController.IsSkillInterval(limitSkill.id)) {
				// During the cooldown, the target is the stored time plus limitSkill.interval.
				// Example: stored 1,000,000, interval 600 and now 1,000,200 leave 400.
				long availableTime = timeController.GetSkillTime(limitSkill.id) + limitSkill.interval;
				long intervalLeftTime = availableTime - unixTime;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(intervalLeftTime);
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = "待機中";
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.11f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_taiki");
			} else {
				// When the skill is neither active nor cooling down, both labels are cleared and
				// the image is shown at full opacity.
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = string.Empty;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = string.Empty;
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/defalt");
			}
		}

		// The reset button uses a fixed 7200 added to its stored time instead of an interval from
		// master data.
		if(timeController.IsSkillInterval("reset")) {
			long availableTime = timeController.GetSkillTime("reset") + 7200L;
			long intervalLeftTime = availableTime - unixTime;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(intervalLeftTime);
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().fontSize = 14;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().text = "待機中";
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
			skillPanel.transform.Find("resetButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_taiki");
		} else {
			// Ready state: a large glyph in white plus the skill-reset label.
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().text = "ý";
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().fontSize = 44;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f);
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().text = "スキル\nリセット";
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f);
			skillPanel.transform.Find("resetButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_reset");
		}
	}

//-------------------------------------------------------
// ショップアイテムのクールタイムを更新
//-------------------------------------------------------
	public void UpdateShopTime() {
		// Refreshes reward-row countdowns on the shop list built by ShowShopView, pairing rows
		// named ShopButton with shopList entries in order.
		GameObject contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content");
		if(contents == null) {
			return;
		}

		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Shop[] shopList = repository.GetShopList();
		int shopIndex = 0;
		foreach(Transform child in contents.transform) {
			// Only rows named exactly ShopButton are counted, so separators are skipped.
			if(child.name != "ShopButton") {
				continue;
			}

			Shop shop = repository.GetShop(shopList[shopIndex].id);
			// The index stops at the last entry, so any extra ShopButton rows read the last shop
			// again.
			if(shopIndex < shopList.Length-1) {
				shopIndex++;
			}

			long availableTime = timeController.GetShopTime(shop.id) + shop.interval;
			long leftTime = availableTime - unixTime;

			// Diamond items are left to Update; leftTime is used only for reward rows.
			if(shop.type != "reward") {
				continue;
			}

			// A positive leftTime means the interval is still running: the row shows the countdown
			// in troyes on a disabled button. Otherwise it shows the ad prompt in seurat.
			if(leftTime > 0) {
				child.transform.Find("PriceButton/Text").GetComponent<Text>().text = TimeUtil.ChangeFormat(leftTime);
				child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
				child.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
				child.transform.Find("PriceButton/Text").GetComponent<Text>().font = troyes;
			} else {
				child.transform.Find("PriceButton/Text").GetComponent<Text>().text = "動画広告を視聴";
				child.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
				child.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
				child.transform.Find("PriceButton/Text").GetComponent<Text>().font = seurat;
			}
		}
	}

//-------------------------------------------------------
// タブバーを初期化
//-------------------------------------------------------
	private void DisableAll() {
		// Greys all five tabs so that Enable can then highlight one.
		skillButtonIcon.color = disableColor;
		skillButtonText.color = disableColor;

		buildingButtonIcon.color = disableColor;
		buildingButtonText.color = disableColor;

		decorateButtonIcon.color = disableColor;
		decorateButtonText.color = disableColor;

		specialButtonIcon.color = disableColor;
		specialButtonText.color = disableColor;

		shopButtonIcon.color = disableColor;
		shopButtonText.color = disableColor;
	}

	private void Enable(Text icon, Text text) {
		icon.color = enableColor;
		text.color = enableColor;
	}

//-------------------------------------------------------
// メニューを再描画
//-------------------------------------------------------
	private void HideView() {
		// Unity defers Destroy until the end of the frame, so old rows stay in Content next to the
		// newly built ones until then. Code that walks Content in the same frame sees both.
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		foreach(Transform child in contents) {
			Destroy(child.gameObject);
		}
	}

	private void ShowSkillView() {
		// Builds, in order: the limited-skill panel, a separator, a SkillButton row plus separator
		// for each skill, the list title, then a description row plus separator for each limited
		// skill. Update relies on the SkillButton rows following skillList order.
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Skill[] skillList = repository.GetSkillList();
		LimitSkill[] limitSkillList = repository.GetLimitSkillList();

		int skillCount = skillList.Length;
		int limitSkillCount = limitSkillList.Length;
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		float spacing = contents.GetComponent<VerticalLayoutGroup>().spacing;
		float limitSkillPanelHeight = limitSkillPanelPrefab.GetComponent<LayoutElement>().preferredHeight;
		float skillItemHeight = skillButtonPrefab.GetComponent<LayoutElement>().preferredHeight;
		float skillPanelHeight = skillPanelPrefab.GetComponent<LayoutElement>().preferredHeight;
		float skillListTitleHeight = skillListTitlePrefab.GetComponent<LayoutElement>().preferredHeight;

		// Content height is set by hand from the prefab heights. Example: spacing 2, panel 200,
		// three skills of 100, title 40 and two panels of 80 give 202 + 306 + 42 + 164 = 714.
		float height = limitSkillPanelHeight + spacing;
		height += (skillItemHeight+spacing) * skillCount;
		height += (skillListTitleHeight + spacing);
		height += (skillPanelHeight+spacing) * limitSkillCount;
		contents.sizeDelta = new Vector2(0.0f, height);

		GameObject skillPanel = Instantiate(limitSkillPanelPrefab);
		skillPanel.transform.SetParent(contents, false);
		// The fixed name lets UpdateLimitSkillTime find the panel by path.
		skillPanel.name = "LimitSkillPanel";

		// One timestamp serves every countdown on the panel.
		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);

		// 期間限定スキルボタン
		for(int limitSkillIndex=0; limitSkillIndex<limitSkillList.Length; limitSkillIndex++) {
			// The first lock that reports locked shows a glyph and "レベル" followed by the lock
			// value, and makes the image transparent. The continue then skips the state and
			// listener setup, so locked buttons get no click handler.
			bool isLimitSkillLock = false;
			LimitSkill limitSkill = limitSkillList[limitSkillIndex];
			// ロック判定
			for(int lockIndex=0; lockIndex<limitSkill.locks.Length; lockIndex++) {
				string lockType = limitSkill.locks[lockIndex].type;
				string lockValue = limitSkill.locks[lockIndex].value;
				if(lockController.isLock(lockType, lockValue)) {
					skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = "&";
					skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().fontSize = 44;
					skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().color = lessColor;
					skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().color = lessColor;
					skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = "レベル" + lockValue;
					skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
					isLimitSkillLock = true;
					break;
				}
			}

			if(isLimitSkillLock) {
				continue;
			}

			// 開放済み判定
			if(timeController.IsEffect(limitSkill.id)) {
				// The same three states are repeated in UpdateLimitSkillTime on every refresh, so
				// a change here must also be made there.
				long skillTime = timeController.GetSkillTime(limitSkill.id);
				long effectLeftTime = skillTime - unixTime;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(effectLeftTime);
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = "発動中";
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().color = new Color(1.0f, 0.28f, 0.7f);
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.11f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_jatsudou");
			} else if(timeController.IsSkillInterval(limitSkill.id)) {
				long availableTime = timeController.GetSkillTime(limitSkill.id) + limitSkill.interval;
				long intervalLeftTime = availableTime - unixTime;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(intervalLeftTime);
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = "待機中";
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.11f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_taiki");
			} else {
				skillPanel.transform.Find(limitSkill.id + "Button/Image/TimeText").GetComponent<Text>().text = string.Empty;
				skillPanel.transform.Find(limitSkill.id + "Button/Image/LabelText").GetComponent<Text>().text = string.Empty;
				skillPanel.transform.Find(limitSkill.id + "Button/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/defalt");
			}

			// limitSkill is declared inside the loop body, so each listener captures its own
			// skill.
			skillPanel.transform.Find(limitSkill.id + "Button").GetComponent<Button>().onClick.AddListener(delegate() {
					mainCanvasController.UseSkill(limitSkill.id);
			});
		}

		if(timeController.IsSkillInterval("reset")) {
			long availableTime = timeController.GetSkillTime("reset") + 7200L;
			long intervalLeftTime = availableTime - unixTime;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().text = TimeUtil.ChangeFormat(intervalLeftTime);
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().fontSize = 14;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().text = "待機中";
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().color = new Color(0.43f, 0.56f, 0.59f);
			skillPanel.transform.Find("resetButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_taiki");
		} else {
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().text = "ý";
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().fontSize = 44;
			skillPanel.transform.Find("resetButton/Image/TimeText").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f);
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().text = "スキル\nリセット";
			skillPanel.transform.Find("resetButton/Image/LabelText").GetComponent<Text>().color = new Color(1.0f, 1.0f, 1.0f);
			skillPanel.transform.Find("resetButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/skill_oval_reset");
		}

		// The reset button always gets a listener, whether or not it is cooling down.
		skillPanel.transform.Find("resetButton").GetComponent<Button>().onClick.AddListener(delegate() {
				mainCanvasController.UseSkill("reset");
		});

		GameObject baseLine = Instantiate(horizontalBarPrefab);
		baseLine.transform.SetParent(contents, false);

		// スキルリスト
		for(int i=0; i<skillCount; i++) {
			// levels[level-1] is the current level's entry and levels[level] the next one, so
			// level must be at least 1 when the row is built.
			Skill skill = repository.GetSkill(skillList[i].id);
			long level = PointController.GetInstance().GetSkillLevel(skill.id);

			GameObject skillItem = Instantiate(skillButtonPrefab);
			skillItem.transform.SetParent(contents, false);

			skillItem.transform.Find("Thumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/basic");
			skillItem.transform.Find("LevelText").GetComponent<Text>().text = skill.name + "レベル" + level;
			skillItem.transform.Find("TapCoinImage/Coin").GetComponent<Text>().text = CoinUtil.CalucUnit(skill.levels[level-1].coin);
			// At the maximum level the row shows MAX and dashes, and no listener is added.
			if(level == skill.levels.Length) {
				skillItem.transform.Find("LevelText").GetComponent<Text>().text = skill.name + "レベルMAX";
				skillItem.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().text = "-";
				skillItem.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().text = "-";
				skillItem.transform.Find("LevelUpButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
				skillItem.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().color = lessColor;
				skillItem.transform.Find("LevelUpButton/CoinIcon").GetComponent<Text>().color = lessColor;
				skillItem.transform.Find("LevelUpButton/TapIcon").GetComponent<Text>().color = lessColor;
				skillItem.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().color = lessColor;
				skillItem.transform.Find("LevelUpButton/UnitText").GetComponent<Text>().color = lessColor;
			} else {
				skillItem.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().text = CoinUtil.CalucUnit(skill.levels[level].cost);
				skillItem.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().text = CoinUtil.CalucUnit(skill.levels[level].coin);

				// Unaffordable rows get the disabled look but still receive the listener below;
				// OnClickSkill checks the balance again.
				if(PointController.GetInstance().GetCoin() < skill.levels[level].cost) {
					skillItem.transform.Find("LevelUpButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
					skillItem.transform.Find("LevelUpButton/PriceText").GetComponent<Text>().color = lessColor;
					skillItem.transform.Find("LevelUpButton/CoinIcon").GetComponent<Text>().color = lessColor;
					skillItem.transform.Find("LevelUpButton/TapIcon").GetComponent<Text>().color = lessColor;
					skillItem.transform.Find("LevelUpButton/TapCoinText").GetComponent<Text>().color = lessColor;
					skillItem.transform.Find("LevelUpButton/UnitText").GetComponent<Text>().color = lessColor;
				}

				// レベルアップボタン
				skillItem.transform.GetComponent<Button>().onClick.AddListener(delegate() {
					OnClickSkill(skill.id, level);
				});
			}

			baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}

		// 期間限定スキル一覧
		GameObject listTitle = Instantiate(skillListTitlePrefab);
		// The title and description rows only show information and carry no listeners.
		listTitle.transform.SetParent(contents, false);
		for(int i=0; i<limitSkillCount; i++) {
			LimitSkill limitSkill = repository.GetLimitSkill(limitSkillList[i].id);
			GameObject limitSkillItem = Instantiate(skillPanelPrefab);
			limitSkillItem.transform.SetParent(contents, false);

			limitSkillItem.transform.Find("Thumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/" + limitSkill.id);
			limitSkillItem.transform.Find("Title").GetComponent<Text>().text = limitSkill.name;
			limitSkillItem.transform.Find("Description").GetComponent<Text>().text = limitSkill.description;

			baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}
	}

	private void ShowBuildingView() {
		MasterDataRepository repository = MasterDataRepository.GetInstance();

		// Lists the current town's buildings in master-data order, which Update's building case
		// relies on.
		Town town = repository.GetTown(areaController.GetTownCode());

		int buildingCount = town.buildings.Length;
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		float spacing = contents.GetComponent<VerticalLayoutGroup>().spacing;
		float itemHeight = structureButtonPrefab.GetComponent<LayoutElement>().preferredHeight;

		// Only rows and spacing are counted. Example: four buildings of 120 with spacing 5 give
		// 500.
		float height = (itemHeight+spacing)*buildingCount;
		contents.sizeDelta = new Vector2(0.0f, height);

		for(int i=0; i<buildingCount; i++) {
			Building building = repository.GetBuilding(town.buildings[i]);

			GameObject buildingItem = Instantiate(structureButtonPrefab);
			buildingItem.transform.SetParent(contents, false);

			buildingItem.transform.GetComponentInChildren<Text>().text = building.name;
			// The id's prefix before the first underscore becomes the folder. Example: id a_b
			// loads Sprites/a/build/buildings/a_b.
			buildingItem.transform.Find("Thumbnail/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + building.id.Split('_')[0] + "/build/buildings/" + building.id);
			buildingItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = CoinUtil.CalucUnit(building.cost);

			// A row looks disabled when coins are short or the town's structure cap is reached.
			if(PointController.GetInstance().GetCoin() < building.cost || (areaController.GetBuildingCount() >= town.structure)) {
				buildingItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
				buildingItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
				buildingItem.transform.Find("PriceButton/Icon").GetComponent<Text>().color = lessColor;
			}

			buildingItem.transform.GetComponent<Button>().onClick.AddListener(delegate() {
				// Buildings pass isLock as false, so only the cap and coin guards apply.
				OnClickStructure(building.id, "building", town, false);
			});

			GameObject baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}
	}

	private void ShowDecorateView() {
		MasterDataRepository repository = MasterDataRepository.GetInstance();

		// Mirrors ShowBuildingView for town.decorations, with sprites under build/decorations.
		Town town = repository.GetTown(areaController.GetTownCode());

		int decorateCount = town.decorations.Length;
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		float spacing = contents.GetComponent<VerticalLayoutGroup>().spacing;
		float itemHeight = structureButtonPrefab.GetComponent<LayoutElement>().preferredHeight;

		float height = (itemHeight+spacing)*decorateCount;
		contents.sizeDelta = new Vector2(0.0f, height);

		for(int i=0; i<decorateCount; i++) {
			Decorate decorate = repository.GetDecorate(town.decorations[i]);

			GameObject decorateItem = Instantiate(structureButtonPrefab);
			decorateItem.transform.SetParent(contents, false);

			decorateItem.transform.GetComponentInChildren<Text>().text = decorate.name;
			decorateItem.transform.Find("Thumbnail/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + decorate.id.Split('_')[0] + "/build/decorations/" + decorate.id);
			decorateItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = CoinUtil.CalucUnit(decorate.cost);

			if(PointController.GetInstance().GetCoin() < decorate.cost || (areaController.GetBuildingCount() >= town.structure)) {
				decorateItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
				decorateItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
				decorateItem.transform.Find("PriceButton/Icon").GetComponent<Text>().color = lessColor;
			}

			decorateItem.transform.GetComponent<Button>().onClick.AddListener(delegate() {
				OnClickStructure(decorate.id, "decorate", town, false);
			});

			GameObject baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}
	}

	private void ShowSpecialView() {
		// This local AreaController hides the field of the same name.
		AreaController areaController = GameObject.Find("IsoWorld").GetComponent<AreaController>();
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		Town town = repository.GetTown(areaController.GetTownCode());

		int specialCount = town.special.Length;
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		float spacing = contents.GetComponent<VerticalLayoutGroup>().spacing;
		float itemHeight = structureButtonPrefab.GetComponent<LayoutElement>().preferredHeight;

		float height = (itemHeight+spacing)*specialCount;
		contents.sizeDelta = new Vector2(0.0f, height);

		for(int i=0; i<specialCount; i++) {
			Special special = repository.GetSpecial(town.special[i]);

			GameObject specialItem = Instantiate(structureButtonPrefab);
			specialItem.transform.SetParent(contents, false);

			specialItem.transform.GetComponentInChildren<Text>().text = special.name;
			// Special sprites come from a single folder keyed by the full id.
			specialItem.transform.Find("Thumbnail/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/special/" + special.id);
			specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = CoinUtil.CalucUnit(special.cost);

			if(PointController.GetInstance().GetCoin() < special.cost || (areaController.GetBuildingCount() >= town.structure)) {
				specialItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
				specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
				specialItem.transform.Find("PriceButton/Icon").GetComponent<Text>().color = lessColor;
			}

			// The first lock that reports locked replaces the price with a lock icon and a message
			// chosen by lock type: total login days for login, completing the named town for town,
			// and a level for mayor. Other lock types keep the price text, with the smaller font
			// size applied.
			bool isLock = false;
			for(int j=0; j<special.locks.Length; j++) {
				string lockType = special.locks[j].type;
				string lockValue = special.locks[j].value;
				if(lockController.isLock(lockType, lockValue)){
					specialItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
					specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
					specialItem.transform.Find("PriceButton/Icon").GetComponent<Text>().color = lessColor;
					specialItem.transform.Find("PriceButton/Icon").GetComponent<Text>().text = "&";
					specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().fontSize = 16;
					switch(lockType) {
						case "login":
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = "累計" + lockValue + "日ログイン\nすると建てられます";
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().font = seurat;
							break;
						case "town":
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = lockValue + "を完成させると\n建てられます";
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().font = seurat;
							break;
						case "mayor":
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = "レベル" + lockValue;
							specialItem.transform.Find("PriceButton/Text").GetComponent<Text>().font = seurat;
							break;
					}
					isLock = true;
					break;
				}
			}

			specialItem.transform.GetComponent<Button>().onClick.AddListener(delegate() {
				// isLock is a per-row local captured by the listener, so OnClickStructure refuses
				// a locked special even when coins and the cap would allow it.
				OnClickStructure(special.id, "special", town, isLock);
			});

			GameObject baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}
	}

	private void ShowShopView() {
		MasterDataRepository repository = MasterDataRepository.GetInstance();
		// Builds one row per shop entry in master-data order, each followed by a separator.
		Shop[] shopList = repository.GetShopList();

		int shopCount = shopList.Length;
		RectTransform contents = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
		float spacing = contents.GetComponent<VerticalLayoutGroup>().spacing;
		float itemHeight = shopButtonPrefab.GetComponent<LayoutElement>().preferredHeight;

		float height = (itemHeight+spacing)*shopCount;
		contents.sizeDelta = new Vector2(0.0f, height);

		long unixTime = TimeUtil.GetUnixTime(DateTime.Now);

		for(int i=0; i<shopCount; i++) {
			Shop shop = repository.GetShop(shopList[i].id);

			GameObject shopItem = Instantiate(shopButtonPrefab);
			// The fixed name, without the clone suffix, lets Update and UpdateShopTime match these
			// rows.
			shopItem.name = "ShopButton";
			shopItem.transform.SetParent(contents, false);

			shopItem.transform.Find("Title").GetComponent<Text>().text = shop.name;
			// The thumbnail is chosen by coin first, then diamond, then time. For time items, hour
			// = time / 3600 uses integer division, so 7200 loads coin2 and 5400 loads coin1.
			if(shop.coin > 0) {
				shopItem.transform.Find("Thumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/coin");
			} else if(shop.diamond > 0) {
				shopItem.transform.Find("Thumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/diamond");
			} else if(shop.time > 0) {
				int hour = shop.time / 3600;
				shopItem.transform.Find("Thumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/coin" + hour);
			}

			shopItem.transform.Find("Description").GetComponent<Text>().text = shop.description;
			// Remaining time is the last shop time plus the interval minus now; zero or less means
			// the ad can be watched.
			long availableTime = timeController.GetShopTime(shop.id) + shop.interval;
			long leftTime = availableTime - unixTime;
			if(shop.type == "reward") {
				if(leftTime > 0) {
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = TimeUtil.ChangeFormat(leftTime);
					shopItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().font = troyes;
				} else {
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = "動画広告を視聴";
					shopItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = moreColor;
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().font = seurat;
				}
			} else {
				// Diamond items show the price after a fixed prefix and look disabled while the
				// balance is below shop.value.
				shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().text = "j " + shop.value;

				if(PointController.GetInstance().GetDiamond() < shop.value) {
					shopItem.transform.Find("PriceButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
					shopItem.transform.Find("PriceButton/Text").GetComponent<Text>().color = lessColor;
				}
			}

			// Every row gets a listener, and OnClickShop itself checks the interval and the
			// balance.
			shopItem.transform.GetComponent<Button>().onClick.AddListener(delegate() {
				OnClickShop(shop.id);
			});

			GameObject baseLine = Instantiate(horizontalBarPrefab);
			baseLine.transform.SetParent(contents, false);
		}
	}

}

/*
 * Drives the main town screen by switching canvases between the normal footer view, the sliding
 * menu, camera mode and building placement mode, and by refreshing the coin, time-coin, tap-coin
 * and diamond labels from PointController. Placement runs through ShowPlaceMode, then either
 * CancelPlaceMode or EndPlaceMode, and both return through HidePlaceMode to the menu. EndPlaceMode
 * charges the building cost, adds its time-coin income and, when the area reports completion,
 * plays the completion sequence, appends the town code to the stored user record and sends an
 * analytics event. Limited-time skills start through UseSkill, some only after a rewarded ad or a
 * share, and all end in SkillStart. Timed UI steps go through the DelayMethod coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cyz;

/// <summary>
/// Finds most scene objects by name or path once in Awake, so renaming a GameObject in the scene
/// breaks these lookups.
/// </summary>
public class MainCanvasController : MonoBehaviour
{
    /// <summary>
    /// Restores sprites and background images when placement mode ends.
    /// </summary>
    [SerializeField]
    private Material defaultMaterial;

    /// <summary>
    /// Dims everything except the building being placed while placement mode is active.
    /// </summary>
    [SerializeField]
    private Material grayMaterial;

    public Animator headerAnimator;

    public Animator menuAnimator;

    public Animator completeAnimator;

    public Animator limitSkillAnimator;

    public Animator addCoinAnimator;

    AreaController areaController;

    TabBarController tabBarController;

    TimeController timeController;

    GameObject cameraModeCanvas;

    GameObject footerCanvas;

    GameObject headerCanvas;

    GameObject menuCanvas;

    GameObject placeModeCanvas;

    GameObject completeFooterCanvas;

    GameObject settingButton;

    /// <summary>
    /// Set by the rewarded-ad callback for the "youtuber" skill and read in Update, which starts
    /// the skill on the following frame instead of inside the callback.
    /// </summary>
    bool isSkillStart = false;

    void Awake ()
    {
        areaController = GameObject.Find("IsoWorld").GetComponent<AreaController>();
        tabBarController = GameObject.Find("UIManager").GetComponent<TabBarController>();
        timeController = GameObject.Find("TimeManager").GetComponent<TimeController>();
        
        // The lookups must come before the SetActive(false) calls below, because GameObject.Find
        // only returns active objects.
        cameraModeCanvas = GameObject.Find("CameraModeCanvas");
        footerCanvas = GameObject.Find("FooterCanvas");
        headerCanvas = GameObject.Find("HeaderCanvas");
        menuCanvas = GameObject.Find("MenuCanvas");
        placeModeCanvas = GameObject.Find("PlaceModeCanvas");
        completeFooterCanvas = GameObject.Find("CompleteFooterCanvas");
        settingButton = GameObject.Find("HeaderCanvas/Background/SettingButton");

        
        cameraModeCanvas.SetActive(false);
        placeModeCanvas.SetActive(false);
        completeFooterCanvas.SetActive(false);
        
        // The flag is cleared after the dialog is shown, so the coin dialog appears only on the
        // first load of this scene, not each time it is reloaded.
        if (VitalMonitor.isInitialLoad)
        {
            LeftCoinController leftCoinController = GameObject.Find("LeftCoinManager").GetComponent<LeftCoinController>();
            leftCoinController.ShowDialog();
            VitalMonitor.isInitialLoad = false;
        }
    }

    // Use this for initialization
    void Start ()
    {
        // ログインボーナスが表示されるかチェック
        LoginBonusController.GetInstance().ShowLoginBonusIfNeeded();
        
        // The tips and ad loading overlays and the loading banner stay up for three seconds after
        // Start and are then hidden together.
        StartCoroutine(DelayMethod(3.0f, () => {
            LoadingController.GetInstance().Hide(LoadingController.Type.Tips);
            LoadingController.GetInstance().Hide(LoadingController.Type.Ad);
            BannerAdLoader.GetInstance().Hide(BannerAdLoader.Type.Loading);
        }));
    }
    
    // Update is called once per frame
    void Update () {
        // Checked every frame but costs nothing until an ad callback sets the flag, which is reset
        // once the skill has started.
        if(isSkillStart)
        {
            SkillStart("youtuber");
            isSkillStart = false;
        }
    }
    
    public void ShowSettingScene()
    {
        SceneManager.LoadScene("Setting");
    }

    public void ShowTownListScene()
    {
        SceneManager.LoadScene("TownList");
    }

    /// <summary>
    /// Hiding the setting button and footer leaves only the camera-mode canvas over the town.
    /// HideCameraMode reverses exactly these three changes.
    /// </summary>
    public void ShowCameraMode()
    {
        settingButton.SetActive(false);
        footerCanvas.SetActive(false);
        cameraModeCanvas.SetActive(true);
    }
    
    /// <summary>
    /// The two animators are toggled from their current value rather than set, so ShowMenu and
    /// HideMenu must alternate or the header and menu open states go out of step.
    /// </summary>
    public void ShowMenu()
    {
        footerCanvas.SetActive(false);
        menuCanvas.SetActive(true);
        headerAnimator.SetBool("IsOpen", !headerAnimator.GetBool("IsOpen"));
        menuAnimator.SetBool("IsOpen", !menuAnimator.GetBool("IsOpen"));

        RectTransform scrollContent = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        TabBarController tabBarController = GameObject.Find("UIManager").GetComponent<TabBarController>();

        // HideMenu empties this content after a short delay. An empty list is rebuilt through
        // TapSkill, while existing items are only refreshed.
        if(scrollContent.childCount == 0)
        {
            tabBarController.TapSkill();
        }
        else
        {
            tabBarController.ReloadMenuView();
        }
    }

    /// <summary>
    /// Hides the header and menu, greys out the world and starts a temporary placement of the
    /// building with this id in AreaController.
    /// </summary>
    public void ShowPlaceMode(string id)
    {
        placeModeCanvas.SetActive(true);
        headerCanvas.SetActive(false);
        menuCanvas.SetActive(false);

        GameObject space = GameObject.Find("IsoWorld");
        foreach(Transform child in space.transform)
        {
            // Skips base tiles, meaning children whose names split into exactly two parts with
            // "base" second. For example "road_base" is skipped, but "road_base_2" is dimmed.
            if(child.name.Split('_').Length == 2 &&  child.name.Split('_')[1]=="base")
            {
                continue;
            }
            // Pigg characters freeze both their animation and their movement while placing, and
            // HidePlaceMode starts them again.
            if(child.tag == "Pigg")
            {
                child.GetComponent<Animator>().speed = 0;
                PiggController.MoveStop();
            }
            // Only the first SpriteRenderer in each child's hierarchy is greyed and set to 30%
            // alpha.
            child.GetComponentInChildren<SpriteRenderer>().material = grayMaterial;
            child.GetComponentInChildren<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
        }
        // The front image is made fully transparent while placing and is set back to opaque in
        // HidePlaceMode.
        GameObject.Find("FrontCanvas/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        GameObject.Find("Back1Canvas/Image").GetComponent<Image>().material = grayMaterial;
        GameObject.Find("Back2Canvas/Image").GetComponent<Image>().material = grayMaterial;
        GameObject.Find("Back3Canvas/Image").GetComponent<Image>().material = grayMaterial;


        areaController.TemporaryPlace(id);

    }

    public void HideCameraMode()
    {
        settingButton.SetActive(true);
        footerCanvas.SetActive(true);
        cameraModeCanvas.SetActive(false);
    }
    
    /// <summary>
    /// The menu canvas stays active here. Only the animators slide it away, and the coin label is
    /// refreshed before it closes.
    /// </summary>
    public void HideMenu()
    {
        footerCanvas.SetActive(true);
        headerAnimator.SetBool("IsOpen", !headerAnimator.GetBool("IsOpen"));
        menuAnimator.SetBool("IsOpen", !menuAnimator.GetBool("IsOpen"));
        SetCoinText();
        // Clearing waits 0.25 s, so the items stay visible while the close animation runs. This
        // leaves the content empty for the next ShowMenu.
        StartCoroutine(DelayMethod(0.25f, () => {
            RectTransform scrollContent = GameObject.Find("MenuCanvas/Background/ScrollView/Viewport/Content").GetComponent<RectTransform>();
            foreach(Transform child in scrollContent)
            {
                Object.Destroy(child.gameObject);
            }
        }));
    }
    
    /// <summary>
    /// Mirrors ShowPlaceMode's changes and ends by calling ShowMenu, which toggles the header and
    /// menu animators again.
    /// </summary>
    public void HidePlaceMode()
    {
        placeModeCanvas.SetActive(false);
        headerCanvas.SetActive(true);
        menuCanvas.SetActive(true);

        GameObject space = GameObject.Find("IsoWorld");
        foreach(Transform child in space.transform)
        {
            if(child.name.Split('_').Length == 2 &&  child.name.Split('_')[1]=="base")
            {
                continue;
            }
            if(child.tag == "Pigg")
            {
                child.GetComponent<Animator>().speed = 1;
                PiggController.MoveStart();
            }            
            child.GetComponentInChildren<SpriteRenderer>().material = defaultMaterial;
            child.GetComponentInChildren<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        GameObject.Find("FrontCanvas/Image").GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        GameObject.Find("Back1Canvas/Image").GetComponent<Image>().material = defaultMaterial;
        GameObject.Find("Back2Canvas/Image").GetComponent<Image>().material = defaultMaterial;
        GameObject.Find("Back3Canvas/Image").GetComponent<Image>().material = defaultMaterial;

        ShowMenu();
        
    }

    /// <summary>
    /// Discards the temporary building before restoring the view, and no coins are charged.
    /// </summary>
    public void CancelPlaceMode()
    {
        areaController.CancelTemporaryPlace();
        HidePlaceMode();
    }

    /// <summary>
    /// Commits the placement, subtracts tabBarController.cost from coins and adds
    /// tabBarController.timeCoin to time-coin income. It relies on TabBarController still holding
    /// the values for the chosen building.
    /// </summary>
    public void EndPlaceMode()
    {
        areaController.DecideTemporaryPlace();
        double cost = tabBarController.cost;
        PointController.GetInstance().DecreaseCoin(cost);
        double timeCoin = tabBarController.timeCoin;
        PointController.GetInstance().IncreaseTimeCoin(timeCoin);
        HidePlaceMode();
        SetCoinText();
        areaController.SetBuildingCount();
        SetTimeCoinText();

        // Completion is checked after the building count is updated, so the building just placed
        // counts toward finishing the town.
        if(areaController.isComplete())
        {
            AudioPlayer.GetInstance().Play(AudioPlayer.Effect.CompTown);
            completeAnimator.SetBool("IsComplete", true);
            headerCanvas.SetActive(false);
            menuCanvas.SetActive(false);
            // The complete footer appears three seconds after the completion animation starts. The
            // header and menu stay hidden.
            StartCoroutine(DelayMethod(3.0f, () => {
                completeFooterCanvas.SetActive(true);
            }));

            UserData userData = DBController.GetInstance().userTable.SelectFromPrimaryKey(1);
            // The stored towns form a comma-separated list of codes. The town is appended only if
            // its code is not already in the list, so finishing a town again adds no duplicate.
            string[] towns = userData.town.Split(','); 
            if(System.Array.IndexOf(towns, areaController.GetTownCode()) < 0)
            {
                string playedTown = userData.town;
                // An empty string splits into one empty entry, so it passes the check above and
                // becomes just the code. Otherwise the code is appended: "A,B" plus "C" becomes
                // "A,B,C".
                if(userData.town.Length == 0)
                {
                    playedTown = areaController.GetTownCode();
                } else {
                    playedTown = playedTown + "," + areaController.GetTownCode();
                }
                UserData updateUserData = new UserData();
                updateUserData.id = 1;
                updateUserData.town = playedTown;
                DBController.GetInstance().userTable.UpdateTown(updateUserData);
            }

            // Sends the "town_comp" event to F.O.X with the town code each time the town
            // completes, including towns that were already recorded.
            FoxEvent foxEvent = new FoxEvent("town_comp");
            foxEvent.addParam("town_no", areaController.GetTownCode());
            Fox.trackEvent(foxEvent);
        }
    }

    public void RotateStructure()
    {
        areaController.RotateTemporaryPlace();

    }

    public void TakeCapture()
    {
        StartCoroutine(ScreenShare.GetInstance().SharePhoto());
    }

    /// <summary>
    /// GameObject.Find returns null for inactive objects, so only canvases that are currently
    /// active get their coin label updated.
    /// </summary>
    public void SetCoinText()
    {
        double coin = PointController.GetInstance().GetCoin();
        if(GameObject.Find("FooterCanvas") != null)
        {
            Text coinText = GameObject.Find("FooterCanvas/Background/CoinField/NumberText").GetComponent<Text>();

            coinText.text = CoinUtil.CalucUnit(coin);
        }
        if(GameObject.Find("MenuCanvas") != null)
        {
            Text coinText = GameObject.Find("MenuCanvas/Background/CoinField/NumberText").GetComponent<Text>();

            coinText.text = CoinUtil.CalucUnit(coin);            
        }
    }
    
    public void SetTapCoinText()
    {
         Text tapCoinText = GameObject.Find("MenuCanvas/Background/TapCoinField/NumberText").GetComponent<Text>();

         tapCoinText.text = CoinUtil.CalucUnit(PointController.GetInstance().GetTapCoin());
    }

    public void SetTimeCoinText()
    {
        Text timeCoinText = GameObject.Find("MenuCanvas/Background/TimeCoinField/NumberText").GetComponent<Text>();

        timeCoinText.text = CoinUtil.CalucUnit(PointController.GetInstance().GetTimeCoin());
    }

    /// <summary>
    /// Each active canvas shows the gain as "+" plus the formatted amount and fires its own
    /// "UpdateCoin" trigger, the footer on addCoinAnimator and the menu on menuAnimator.
    /// </summary>
    public void SetAddCoinText(double coin)
    {
        if(GameObject.Find("FooterCanvas") != null)
        {
            Text addCoinTextFooter = GameObject.Find("FooterCanvas/Background/CoinField/AddCoinText").GetComponent<Text>();

            addCoinTextFooter.text = "+" + CoinUtil.CalucUnit(coin);
            addCoinAnimator.SetTrigger("UpdateCoin");
        }
        if(GameObject.Find("MenuCanvas") != null)
        {
            Text addCoinTextMenu = GameObject.Find("MenuCanvas/Background/CoinField/AddCoinText").GetComponent<Text>();

            addCoinTextMenu.text = "+" + CoinUtil.CalucUnit(coin);
            menuAnimator.SetTrigger("UpdateCoin");
        }
    }

    public void SetDiamondText()
    {
        if(GameObject.Find("MenuCanvas") != null)
        {
            Text diamondText = GameObject.Find("MenuCanvas/Background/DiamondField/NumberText").GetComponent<Text>();

            diamondText.text = CoinUtil.CalucUnit(PointController.GetInstance().GetDiamond());
        }
    }

    /// <summary>
    /// Hides the complete footer and header before filling in the dialog. The thumbnail sprite is
    /// loaded from Resources under the town code.
    /// </summary>
    public void ShowCompleteDialog()
    {
        DialogController.GetInstance().Show(DialogController.Type.CompleteTown);
        completeFooterCanvas.SetActive(false);
        GameObject.Find("CompleteHeaderCanvas").SetActive(false);
        GameObject.Find("DialogCanvas/CompleteTown/TownNameText").GetComponent<Text>().text = areaController.GetTownName() + "が";
        GameObject.Find("DialogCanvas/CompleteTown/TownImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/town_thumb/" + areaController.GetTownCode());
    }

    public void ShowDecreaseConfirmDialog(int diamond)
    {
        DialogController.GetInstance().Show(DialogController.Type.DecreaseConfirm);
        GameObject.Find("DialogCanvas/DecreaseConfirm/DiamondText").GetComponent<Text>().text = "j" + diamond;
        GameObject.Find("DialogCanvas/DecreaseConfirm/Image/DiamondText").GetComponent<Text>().text = "j" + diamond;
    }
    
    public void HideDecreaseConfirmDialog()
    {
        DialogController.GetInstance().Hide(DialogController.Type.DecreaseConfirm);
    }

    public void HideCompleteDialog()
    {
        DialogController.GetInstance().Hide(DialogController.Type.CompleteTown);
    }


    /// <summary>
    /// Closes the confirmation dialog first and then leaves the purchase to TabBarController.
    /// </summary>
    public void BuyShopItem()
    {
        HideDecreaseConfirmDialog();
        tabBarController.BuyShopItem();
    }

    /// <summary>
    /// Ignores the request while the skill is still in effect or in its interval. Skill codes
    /// without a case below do nothing.
    /// </summary>
    public void UseSkill(string skillCode)
    {
        if(timeController.IsEffect(skillCode) || timeController.IsSkillInterval(skillCode))
        {
            return;
        }
        switch(skillCode)
        {
            case "reset":
                // The time reset and the youtuber flag are set only inside the rewarded-ad
                // callbacks, so they depend on that callback running.
                MovieAdLoader.GetInstance().Show(() => {
                    timeController.SkillTimeReset();
                });
                break;

            case "youtuber":
                MovieAdLoader.GetInstance().Show(() => {
                    isSkillStart = true;
                });
                break;

            case "millionaire":
                SkillStart(skillCode);
                break;

            // The skill starts three seconds after the share is opened, whether or not the share
            // finishes.
            case "entertainer":
                ScreenShare.GetInstance().Share();
                StartCoroutine(DelayMethod(3, () => {
                    SkillStart(skillCode);
                }));
                break;
        }
    }
    /// <summary>
    /// Unity stops running coroutines when this object is disabled or destroyed, so a delayed
    /// action pending at a scene load is dropped.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action.Invoke();
    }

    /// <summary>
    /// Builds the skill banner from master data and from sprites named after skillCode, and shows
    /// it for three seconds. It then records the skill time in TimeController before
    /// TabBarController refreshes its skill-time display.
    /// </summary>
    private void SkillStart(string skillCode)
    {
        MasterDataRepository masterDataRepository = MasterDataRepository.GetInstance();
        LimitSkill limitSkill = masterDataRepository.GetLimitSkill(skillCode);
        GameObject.Find("LimitSkillCanvas/RectangleLeft").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Rectangle_" + skillCode);
        GameObject.Find("LimitSkillCanvas/RectangleRight").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Rectangle_" + skillCode);
        GameObject.Find("LimitSkillCanvas/IconBack/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/menu_thumb/" + skillCode);
        GameObject.Find("LimitSkillCanvas/Title").GetComponent<Text>().text = limitSkill.name;
        GameObject.Find("LimitSkillCanvas/Description").GetComponent<Text>().text = limitSkill.description;
        limitSkillAnimator.SetBool("IsEffect", true);
        StartCoroutine(DelayMethod(3.0f, () => {
            limitSkillAnimator.SetBool("IsEffect", false);
            
        }));
        timeController.UpdateSkillTime(skillCode);
        tabBarController.UpdateLimitSkillTime();
    }
}

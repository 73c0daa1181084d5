/*
 * Drives a town selection screen with three canvases: a grid of towns, a detail list of the saved
 * areas of one town, and a history summary. After a three-second delay, Start builds the grid and
 * marks the towns that LockController reports as locked. Tapping an unlocked town calls
 * ShowDetail, whose panels lead to switching, renaming or deleting saved areas in DBController's
 * areaTable, or to creating a new area before the Main scene loads. The fields primaryKey,
 * decTimeCoin and townCode carry the choice made when a dialog or the detail view opens on to the
 * later DeleteTown, ChangeName and ReloadDetail calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cyz;

public class TownListCanvasController : MonoBehaviour
{
    [SerializeField]
    GameObject townButtonPrefab;
    [SerializeField]
    GameObject listPanelPrefab;
    [SerializeField]
    GameObject horizontalDotBarPrefab;
    [SerializeField]
    GameObject selectImagePrefab;

    GameObject listCanvas;
    GameObject detailCanvas;
    GameObject historyCanvas;
    LockController lockController;

    /// <summary>
    /// Area id chosen by DeleteConfirm or ChangeNameConfirm; DeleteTown and ChangeName act on it,
    /// so one of those must run before its dialog's OK button is pressed.
    /// </summary>
    int primaryKey;
    /// <summary>
    /// Time-coin rate worked out when the delete dialog opens; DeleteTown subtracts this stored
    /// value without recomputing it.
    /// </summary>
    double decTimeCoin;
    /// <summary>
    /// Town code of the open detail view; ReloadDetail rebuilds the view from it after a delete or
    /// a rename.
    /// </summary>
    string townCode;

    private void Awake()
    {
        // Looked up in Awake so that it is ready before Start's delayed callback calls isLock on
        // it.
        lockController = GameObject.Find("LockManager").GetComponent<LockController>();
    }

    // Use this for initialization
    void Start ()
    {
        // GameObject.Find only returns active objects, so these lookups must run while all three
        // canvases are still active; the delayed callback hides the detail and history canvases
        // afterwards.
        listCanvas = GameObject.Find("ListCanvas");
        detailCanvas = GameObject.Find("DetailCanvas");
        historyCanvas = GameObject.Find("HistoryCanvas");

        LoadingController.GetInstance().Show(LoadingController.Type.Tips);

        // The Tips loading overlay stays up for three seconds of scaled time before the grid is
        // built and the overlay is hidden.
        StartCoroutine(DelayMethod(3f, () =>
        {
            LoadingController.GetInstance().Hide(LoadingController.Type.Tips);

            // 町の一覧画面を作成
            MasterDataRepository repository = MasterDataRepository.GetInstance();
            Town[] towns = repository.GetTownList();

            // Two buttons per row; an odd count fills a last row with one button, e.g. 5 towns
            // give 3 rows.
            int row = (towns.Length + 1) / 2;
            // The content is sized by hand from the grid spacing and the button prefab's preferred
            // size, so the scroll range fits every row.
            RectTransform content = GameObject.Find("ListCanvas/ScrollView/Viewport/Content").GetComponent<RectTransform>();
            float spaceX = content.GetComponent<GridLayoutGroup>().spacing.x;
            float spaceY = content.GetComponent<GridLayoutGroup>().spacing.y;
            float prefabheight = townButtonPrefab.GetComponent<LayoutElement>().preferredHeight;
            float prefabwidth = townButtonPrefab.GetComponent<LayoutElement>().preferredWidth;
            float contentWidth = (prefabwidth + spaceX) * 2f; // 幅2個分
            float contentHeight = (prefabheight + spaceY) * row;
            content.sizeDelta = new Vector2(contentWidth, contentHeight);

            for (int i = 0; i < towns.Length; i++)
            {
                Town town = towns[i];

                GameObject townButton = Instantiate(townButtonPrefab);
                townButton.transform.SetParent(content, false);
                townButton.name = "SoundButton" + i;

                townButton.transform.Find("TownNameText").GetComponent<Text>().text = towns[i].name;
                townButton.transform.Find("TownImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/town_thumb/" + town.id);

                // Both isLock and town are declared inside the loop, so each button's click
                // closure captures its own values rather than those of the last town.
                bool isLock = false;
                for (int j = 0; j < towns[i].locks.Length; j++)
                {
                    string lockType = towns[i].locks[j].type;
                    string lockValue = towns[i].locks[j].value;
                    // Only the first lock that LockController reports as locked sets the label,
                    // and the loop then stops; an unrecognised lock type still locks the button
                    // but leaves the prefab's label unchanged.
                    if (lockController.isLock(lockType, lockValue))
                    {
                        switch (lockType)
                        {
                            case "login":
                                townButton.transform.Find("LockFilter/LockText").GetComponent<Text>().text = "累計" + lockValue + "日ログイン\nで解放";
                                break;
                            case "town":
                                // For a town lock, the value is another town's code, which is
                                // looked up here only to show that town's name.
                                Town lockTown = repository.GetTown(lockValue);
                                townButton.transform.Find("LockFilter/LockText").GetComponent<Text>().text = lockTown.name + "を\n完成させると解放";
                                break;
                            case "mayor":
                                townButton.transform.Find("LockFilter/LockText").GetComponent<Text>().text = "レベル" + lockValue + "\nで解放";
                                break;
                            default:
                                break;
                        }
                        isLock = true;
                        break;
                    }
                }
                // Unlocked buttons hide the filter; locked buttons keep it visible, and their
                // click handler returns before ShowDetail.
                if (!isLock)
                {
                    townButton.transform.Find("LockFilter").gameObject.SetActive(false);
                }
                townButton.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (isLock)
                    {
                        return;
                    }

                    ShowDetail(town.id);
                });
            }

            // These canvases are hidden only now, after Start has already found them while they
            // were active.
            detailCanvas.SetActive(false);
            historyCanvas.SetActive(false);

            DialogController.GetInstance().Hide(DialogController.Type.DeleteConfirm);
            DialogController.GetInstance().Hide(DialogController.Type.ChangeName);
        
            BannerAdLoader.GetInstance().Show(BannerAdLoader.Type.Footer);
        }));
    }

    public void ShowMainScene()
    {
        // Hides the footer banner and shows the Tips loading overlay before the Main scene loads.
        BannerAdLoader.GetInstance().Hide(BannerAdLoader.Type.Footer);
        LoadingController.GetInstance().Show(LoadingController.Type.Tips);
        SceneManager.LoadScene("Main");
    }

    public void ShowMainSceneAtAd()
    {
        // Does the same as ShowMainScene but uses the Ad loading overlay and the Loading banner;
        // the detail view calls it after an area is chosen or created.
        BannerAdLoader.GetInstance().Hide(BannerAdLoader.Type.Footer);
        LoadingController.GetInstance().Show(LoadingController.Type.Ad);
        BannerAdLoader.GetInstance().Show(BannerAdLoader.Type.Loading);
        SceneManager.LoadScene("Main");
    }

    // 町のリストへ戻る
    public void HideDetail()
    {
        // GameObject.Find returns null when the detail content is inactive, so this returns early
        // when the detail canvas is not showing.
        if (GameObject.Find("DetailCanvas/ScrollView/Viewport/Content") == null)
        {
            return;
        }

        RectTransform content = GameObject.Find("DetailCanvas/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        foreach (Transform childTrans in content)
        {
            // Destroy removes the panels and dot bars at the end of the frame, leaving the content
            // empty for the next ShowDetail.
            Destroy(childTrans.gameObject);
        }

        listCanvas.SetActive(true);
        detailCanvas.SetActive(false);
    }

    // 記録から戻る
    public void HideHistory()
    {
        listCanvas.SetActive(true);
        historyCanvas.SetActive(false);
    }

    /// <summary>
    /// Removes the saved town and takes back the time-coin rate worked out in DeleteConfirm; the
    /// time coin can go below zero, as nothing checks it.
    /// </summary>
    public void DeleteTown()
    {
        // primaryKey comes from DeleteConfirm, which opens the dialog only for an area that is not
        // current.
        DBController.GetInstance().areaTable.DeleteFromPrimaryKey(primaryKey);

        //回収するタイムコイン
        Time.timeScale = 0;
        // The point row with key 1 holds the coin totals; ShowHistory reads the same row.
        PointData point = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
        point.timeCoin -= decTimeCoin;
        DBController.GetInstance().pointTable.UpdateTimeCoin(point);
        // Scaled time is set back to 1 here, not to whatever value it had before the update.
        Time.timeScale = 1;

        // Closing the dialog and rebuilding the detail view removes the deleted panel and lowers
        // the header's count.
        HideDeleteConfirm();
        ReloadDetail();
    }

    public void ChangeName()
    {
        // Reads the InputField's displayed Text child; an empty name leaves the dialog open and
        // the database unchanged.
        string townName = GameObject.Find("DialogCanvas/ChangeName/InputField/Text").GetComponent<Text>().text;
        if (townName == string.Empty)
            return;

        // Only id and name are set on the new AreaData; the id is the one that ChangeNameConfirm
        // stored.
        AreaData data = new AreaData();
        data.id = primaryKey;
        data.name = townName;
        DBController.GetInstance().areaTable.UpdateName(data);

        HideChangeName();
        ReloadDetail();
    }
    
    public void CheckTownName()
    {
        // This only switches the OK button between its disabled and default looks and does not
        // block clicks, so ChangeName makes its own empty check.
        string townName = GameObject.Find("DialogCanvas/ChangeName/InputField/Text").GetComponent<Text>().text;
        if (townName == string.Empty)
        {
            // 変えたボタンを非活性
            GameObject.Find("DialogCanvas/ChangeName/OkButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
            GameObject.Find("DialogCanvas/ChangeName/OkButton/Text").GetComponent<Text>().color = new Color(161f / 255f, 191f / 255f, 200 / 255f);
        }
        else
        {
            // 変えたボタンを活性
            GameObject.Find("DialogCanvas/ChangeName/OkButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
            GameObject.Find("DialogCanvas/ChangeName/OkButton/Text").GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
        }
    }

    ////////////////////
    // 記録画面
    ////////////////////
    public void ShowHistory()
    {
        listCanvas.SetActive(false);
        historyCanvas.SetActive(true);
        
        PointData point = DBController.GetInstance().pointTable.SelectFromPrimaryKey(1);
        List<AreaData> areadatas = DBController.GetInstance().areaTable.SelectAll();

        MasterDataRepository repository = MasterDataRepository.GetInstance();
        Town[] townlist = repository.GetTownList();
        // Totals are the sum of each town's max and of max times structure, e.g. a town with max 3
        // and structure 10 plus a town with max 2 and structure 8 give 5 and 46.
        int townExistCount = 0;
        int structureExistCount = 0;
        for (int i = 0; i < townlist.Length; i++)
        {
            Town town = townlist[i];
            townExistCount += town.max;
            structureExistCount += town.max * town.structure;
        }

        int structure = 0;

        // Each saved key counts once if its code is in the town's buildings, decorations or
        // special list; the else-if chain keeps a code listed in several of them from counting
        // twice, and codes found in none are skipped.
        areadatas.ForEach(x =>
        {
            Keys[] keys = JsonUtility.FromJson<KeyList>(x.keys).keys;
            Town town = repository.GetTown(x.code);

            foreach (Keys key in keys)
            {
                string code = key.code;

                if (0 <= System.Array.IndexOf(town.buildings, code))
                {
                    structure++;
                }
                else if (0 <= System.Array.IndexOf(town.decorations, code))
                {
                    structure++;
                }
                else if (0 <= System.Array.IndexOf(town.special, code))
                {
                    structure++;
                }
            }
        });

        GameObject.Find("HistoryCanvas/ScrollView/Viewport/Content/TownSum/Count").GetComponent<Text>().text = areadatas.Count + "/" + townExistCount;
        GameObject.Find("HistoryCanvas/ScrollView/Viewport/Content/BuildSum/Count").GetComponent<Text>().text = structure + "/" + structureExistCount;
        // Coin totals go through CoinUtil.CalucUnit, e.g. 1500 is shown as 1.50k.
        GameObject.Find("HistoryCanvas/ScrollView/Viewport/Content/TapCoin/Count").GetComponent<Text>().text = CoinUtil.CalucUnit(point.tapCoin);
        GameObject.Find("HistoryCanvas/ScrollView/Viewport/Content/TimeCoin/Count").GetComponent<Text>().text = CoinUtil.CalucUnit(point.timeCoin);

        string[] tips = repository.GetTipsList();
        // With int arguments, Random.Range excludes the upper bound, so the index stays below
        // tips.Length.
        int index = Random.Range(0, tips.Length);
        string tip = tips[index];

        GameObject.Find("HistoryCanvas/ScrollView/Viewport/Content/Background/TipsText").GetComponent<Text>().text = tip;
    }

    public void HideDeleteConfirm()
    {
        DialogController.GetInstance().Hide(DialogController.Type.DeleteConfirm);
    }

    public void HideChangeName()
    {
        // Clearing the field and resetting the OK button to its disabled look makes the next
        // ChangeNameConfirm open an empty dialog.
        GameObject.Find("DialogCanvas/ChangeName/InputField").GetComponent<InputField>().text = string.Empty;

        // 変えたボタンを非活性
        GameObject.Find("DialogCanvas/ChangeName/OkButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
        GameObject.Find("DialogCanvas/ChangeName/OkButton/Text").GetComponent<Text>().color = new Color(161f / 255f, 191f / 255f, 200 / 255f);

        DialogController.GetInstance().Hide(DialogController.Type.ChangeName);
    }

    private void ShowDetail(string townCode)
    {
        // Stored so that ReloadDetail can rebuild this same view after a delete or a rename.
        this.townCode = townCode;
        listCanvas.SetActive(false);
        detailCanvas.SetActive(true);
        MasterDataRepository repository = MasterDataRepository.GetInstance();
        Town town = repository.GetTown(townCode);

        // Saved areas of this town; their count compared with town.max decides whether a new area
        // can be made.
        List<AreaData> areaDatas = DBController.GetInstance().areaTable.selectFromAreaCode(townCode);

        // 制作数を取得
        string headerTitle = town.name + "(" + areaDatas.Count + "/" + town.max + ")";
        GameObject.Find("DetailCanvas/HeaderPanel/TownNameText").GetComponent<Text>().text = headerTitle;
        GameObject.Find("DetailCanvas/TownImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/town_thumb/" + town.id);

        // ShowDetail runs again on every reload and every town tap, so earlier listeners are
        // removed first to keep taps from stacking several create-and-load handlers; a full town
        // gets no new listener, so its disabled-looking button does nothing.
        GameObject.Find("DetailCanvas/NewTownButton").GetComponent<Button>().onClick.RemoveAllListeners();

        // 作れる場合は作るボタンを活性
        if (areaDatas.Count < town.max)
        {
            GameObject.Find("DetailCanvas/NewTownButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
            GameObject.Find("DetailCanvas/NewTownButton/Text").GetComponent<Text>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f);

            GameObject.Find("DetailCanvas/NewTownButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                // UpdateCurrent clears the area that is current now, before CreateNewTown inserts
                // the new area with current set to true.
                UpdateCurrent();
                CreateNewTown(townCode);

                HideDetail();
                ShowMainSceneAtAd();
            });
        }
        else
        {
            GameObject.Find("DetailCanvas/NewTownButton").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
            GameObject.Find("DetailCanvas/NewTownButton/Text").GetComponent<Text>().color = new Color(161f / 255f, 191f / 255f, 200 / 255f);
        }

        // 作った町画面を作成
        RectTransform content = GameObject.Find("DetailCanvas/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        float spaceY = content.GetComponent<VerticalLayoutGroup>().spacing;
        float prefabheight = listPanelPrefab.GetComponent<LayoutElement>().preferredHeight;
        float dotBarHeight = horizontalDotBarPrefab.GetComponent<LayoutElement>().preferredHeight;
        // Height counts each panel and the dot bar added after it, with one spacing each.
        float contentHeight = (prefabheight + spaceY + dotBarHeight + spaceY) * areaDatas.Count;
        // Example: panels 100 high, a dot bar 4 high, spacing 10 and 3 areas give (100 + 10 + 4 +
        // 10) × 3 = 372; a width of 0 in sizeDelta leaves the width to the anchors.
        content.sizeDelta = new Vector2(0, contentHeight);

        // Panels are new instances on each build, so their listeners need no removal.
        areaDatas.ForEach(x =>
        {
            GameObject listPanel = Instantiate(listPanelPrefab);
            listPanel.transform.SetParent(content, false);
            listPanel.name = "ListPanel";

            listPanel.transform.Find("TownSelectButton/TownNameText").GetComponent<Text>().text = x.name;
            // Uses the same structure count as ShowHistory, here for one area, and shows it
            // against town.structure.
            int count = 0;
            Keys[] keys = JsonUtility.FromJson<KeyList>(x.keys).keys;
            foreach (Keys key in keys)
            {
                string code = key.code;

                if (0 <= System.Array.IndexOf(town.buildings, code))
                {
                    count++;
                }
                else if (0 <= System.Array.IndexOf(town.decorations, code))
                {
                    count++;
                }
                else if (0 <= System.Array.IndexOf(town.special, code))
                {
                    count++;
                }
            }
            listPanel.transform.Find("TownSelectButton/CountText").GetComponent<Text>().text = count + "/" + town.structure;

            // ボタンイベント
            listPanel.transform.Find("TownSelectButton").GetComponent<Button>().onClick.AddListener(() => {
                // ChangeTown flags this area as current before the detail view closes and the Main
                // scene loads.
                ChangeTown(x.id);
                HideDetail();
                ShowMainSceneAtAd();
            });

            listPanel.transform.Find("ChangeNameButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                ChangeNameConfirm(x.id);
            });

            listPanel.transform.Find("DeleteButton").GetComponent<Button>().onClick.AddListener(() =>
            {
                DeleteConfirm(x.id);
            });

            // SelectImage stays visible only on the panel of the area whose current flag is set.
            if (!x.current)
            {
                listPanel.transform.Find("SelectImage").gameObject.SetActive(false);
            }

            // Each panel is followed by a dot bar, which matches the height sum computed above.
            GameObject horizontalDotBarPanel = Instantiate(horizontalDotBarPrefab);
            horizontalDotBarPanel.transform.SetParent(content, false);
        });
    }

    private void CreateNewTown(string townCode)
    {
        MasterDataRepository repository = MasterDataRepository.GetInstance();

        Area area = repository.GetArea(townCode);
        Town town = repository.GetTown(townCode);

        // プライマリーキーを自動設定
        int maxPrimaryKeyNum = 0;
        // The new id is one above the largest existing id, e.g. ids 1, 2 and 5 give 6; an empty
        // table gives 1.
        List<AreaData> datas = DBController.GetInstance().areaTable.SelectAll();
        datas.ForEach(x => {
            if (maxPrimaryKeyNum < x.id)
            {
                maxPrimaryKeyNum = x.id;
            }
        });

        //新規町を作成してDBに登録
        AreaData data = new AreaData();
        data.id = maxPrimaryKeyNum + 1;
        data.code = townCode;
        data.name = town.name;
        data.timestamp = (int)TimeUtil.GetUnixTime(System.DateTime.Now);
        data.current = true;

        // The keys JSON is built by hand in the {"keys":[...]} shape that
        // JsonUtility.FromJson<KeyList> reads back, with commas only between items, e.g. two keys
        // give {"keys":[k0,k1]}; an area with no keys gives an empty array.
        string savedKeys = "{\"keys\":[";
        for (int j = 0; j < area.keys.Length; j++)
        {
            Keys key = area.keys[j];
            savedKeys += JsonUtility.ToJson(key);
            if (j + 1 < area.keys.Length)
            {
                savedKeys += ",";
            }
        }
        savedKeys += "]}";
        data.keys = savedKeys;

        DBController.GetInstance().areaTable.Insert(data);
    }

    // 今現在の町をfalseにする
    private void UpdateCurrent()
    {
        // Only the current flag is set on the AreaData sent to UpdateCurrent, using the id of the
        // area that SelectFromCurrentArea returns.
        int id = DBController.GetInstance().areaTable.SelectFromCurrentArea().id;
        AreaData data = new AreaData();
        data.id = id;
        data.current = false;

        DBController.GetInstance().areaTable.UpdateCurrent(data);
    }

    private void ChangeTown(int id)
    {
        int currentId = DBController.GetInstance().areaTable.SelectFromCurrentArea().id;
        // Choosing the area that is already current changes nothing; otherwise the old flag is
        // cleared before the new one is set.
        if (currentId == id)
        {
            return;
        }

        UpdateCurrent();

        // 引数の町をtrueにする
        AreaData data = new AreaData();
        data.id = id;
        data.current = true;

        DBController.GetInstance().areaTable.UpdateCurrent(data);
    }

    private void DeleteConfirm(int id)
    {
        // primaryKey is set before the current check, so it changes even when no dialog opens.
        primaryKey = id;
        AreaData data = DBController.GetInstance().areaTable.SelectFromPrimaryKey(id);

        // 現在選択している町が選択されたら、処理を抜ける
        if(data.current)
        {
            return;
        }

        DialogController.GetInstance().Show(DialogController.Type.DeleteConfirm);

        MasterDataRepository repository = MasterDataRepository.GetInstance();
        Town town = repository.GetTown(data.code);

        GameObject.Find("DialogCanvas/DeleteConfirm/TownNameText").GetComponent<Text>().text = data.name + "を";
        GameObject.Find("DialogCanvas/DeleteConfirm/AlertTownName").GetComponent<Text>().text = "町を削除すると" + data.name;

        Keys[] keys = JsonUtility.FromJson<KeyList>(data.keys).keys;

        // Time coin to take back is the sum of each placed structure's coin value (its time-coin
        // rate), looked up by which list its code is in.
        decTimeCoin = 0;
        // Because of the else-if order, each key adds one structure's coin value, and codes found
        // in no list add nothing; e.g. a building worth 100 and a decoration worth 50 give 150.
        foreach (Keys key in keys)
        {
            if (0 <= System.Array.IndexOf(town.buildings, key.code))
            {
                Building structure = repository.GetBuilding(key.code);
                decTimeCoin += structure.coin;
            }
            else if (0 <= System.Array.IndexOf(town.decorations, key.code))
            {
                Decorate structure = repository.GetDecorate(key.code);
                decTimeCoin += structure.coin;
            }
            else if (0 <= System.Array.IndexOf(town.special, key.code))
            {
                Special structure = repository.GetSpecial(key.code);
                decTimeCoin += structure.coin;
            }
        }

        // The dialog shows the value formatted by CalucUnit, while DeleteTown subtracts the
        // unformatted decTimeCoin.
        GameObject.Find("DialogCanvas/DeleteConfirm/CoinText").GetComponent<Text>().text = CoinUtil.CalucUnit(decTimeCoin);
    }

    private void ChangeNameConfirm(int id)
    {
        // Only stores the id and opens the dialog; ChangeName reads the id when OK is pressed.
        primaryKey = id;

        DialogController.GetInstance().Show(DialogController.Type.ChangeName);
    }

    // 詳細画面を更新する
    private void ReloadDetail()
    {
        // Unlike HideDetail, this has no null check, so the detail canvas must be active; the
        // destroyed children go at the end of the frame, after ShowDetail has added the new
        // panels.
        RectTransform content = GameObject.Find("DetailCanvas/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        foreach (Transform childTrans in content)
        {
            Destroy(childTrans.gameObject);
        }

        ShowDetail(townCode);
    }

    /// <summary>
    /// Runs the action after waitTime seconds of scaled time; WaitForSeconds does not advance while
    /// Time.timeScale is 0.
    /// </summary>
    private IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}

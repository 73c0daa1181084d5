/*
 * Steps a tutorial through its panels in order: prologue dialogue, three illustrated pages, an end
 * panel, then an agreement with a contract view. NextStep chooses what to do from which panel is
 * active, advancing prologueProgress through the parallel npcText and npcImage arrays and then
 * tutorialProgress through tutorialText and its numbered sprites, while Previous steps back one
 * page. isCheck holds the agreement checkbox state; StartGame proceeds only while it is true, then
 * marks the tutorial cleared, tracks an event and loads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cyz;

public class TutorialCanvasController : MonoBehaviour
{
    GameObject prologue;
    GameObject tutorialEnd;
    GameObject tutorialImage;
    GameObject agreement;
    GameObject contract;
    GameObject previousButton;

    Vector3 endPos;
    Vector3 startPos;

    /// <summary>
    /// npcText and npcImage are read with the same index, so they must keep the same length.
    /// </summary>
    private readonly string[] npcText = {
        "あ、いたいた！新しい町長さんですよね？\nはじめまして〜！わたしは秘書を務める、いそよっていいますですよ〜",
        "あなたには今日からプロ町長として色んな町の発展を頼みましたですよ！",
        "ではでは、今からさっそく町長さんのお仕事を説明するですよ〜！"
    };

    private readonly string[] npcImage = {
        "NPC_01",
        "NPC_03",
        "NPC_00"
    };

    /// <summary>
    /// The length of tutorialText sets the page count; sprite names use the page number, so index 0
    /// loads tutorial_pic01 and tutorial_3point01.
    /// </summary>
    private readonly string[] tutorialText = {
        "STEP1.\n町をタップしてコインを集めよう！",
        "STEP2.\nコインで町長スキルを高めよう！",
        "STEP3.\n集めたコインでたくさん建物を建てよう！"
    };

    /// <summary>
    /// Starts true, so StartGame goes ahead unless OnClickCheck has been pressed an odd number of
    /// times.
    /// </summary>
    bool isCheck = true;

    int prologueProgress;
    int tutorialProgress;

    void Awake()
    {
        // All panels are found in Awake while still active, because GameObject.Find skips inactive
        // objects; Start hides them afterwards.
        prologue = GameObject.Find("Canvas/Background/Button/Prologue");
        tutorialEnd = GameObject.Find("Canvas/Background/Button/TutorialEnd");
        tutorialImage = GameObject.Find("Canvas/Background/TutorialImage");
        agreement = GameObject.Find("Canvas/Background/Agreement");
        contract = GameObject.Find("ContractCanvas");
        previousButton = GameObject.Find("Canvas/Background/TutorialImage/HeaderPanel/Button");

        // コンテンツのサイズを設定
        Text contractText = GameObject.Find("ContractCanvas/ScrollView/Viewport/Content/Text").GetComponent<Text>();
        RectTransform content = GameObject.Find("ContractCanvas/ScrollView/Viewport/Content").GetComponent<RectTransform>();
        // Setting the content height to the text's preferred height lets the scroll view cover the
        // whole contract; a width of 0 leaves the width to the anchors.
        content.sizeDelta = new Vector2(0, contractText.preferredHeight);
    }

    void Start()
    {

        // Only the prologue stays active, which tells NextStep that it is at the first stage.
        tutorialEnd.SetActive(false);
        tutorialImage.SetActive(false);
        agreement.SetActive(false);
        contract.SetActive(false);

        prologueProgress = 0;
        tutorialProgress = 0;

        GameObject.Find("Canvas/Background/Button/Prologue/NPC").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/" + npcImage[prologueProgress]);
        GameObject.Find("Canvas/Background/Button/Prologue/Text").GetComponent<Text>().text = npcText[prologueProgress];
    }

    public void NextStep()
    {
        if (prologue.activeSelf)
        {
            // セリフを読む
            prologueProgress += 1;
            // While the index is inside npcText, the next line and its face are shown; at 3, which
            // equals npcText.Length, the first tutorial page opens instead.
            if (prologueProgress < npcText.Length)
            {
                GameObject.Find("Canvas/Background/Button/Prologue/NPC").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/" + npcImage[prologueProgress]);
                GameObject.Find("Canvas/Background/Button/Prologue/Text").GetComponent<Text>().text = npcText[prologueProgress];
            }
            else if (prologueProgress == 3)
            {
                //次の画面へ
                prologue.SetActive(false);
                tutorialImage.SetActive(true);
                // The back button is hidden on the first page; tutorialProgress is still 0 here,
                // so the sprite names end in 1.
                previousButton.SetActive(false);
                GameObject.Find("Canvas/Background/TutorialImage/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_pic0" + (tutorialProgress + 1).ToString());
                GameObject.Find("Canvas/Background/TutorialImage/PageControl").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_3point0" + (tutorialProgress + 1).ToString());
                GameObject.Find("Canvas/Background/TutorialImage/Text").GetComponent<Text>().text = tutorialText[tutorialProgress];
                GameObject.Find("Canvas/Background/TutorialImage/Button/Text").GetComponent<Text>().text = "つぎへ";
                
            }
        }
        else if (tutorialImage.activeSelf)
        {
            tutorialProgress += 1;
            // Any page past the first shows the back button.
            previousButton.SetActive(true);

            if (tutorialProgress < tutorialText.Length)
            {
                GameObject.Find("Canvas/Background/TutorialImage/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_pic0" + (tutorialProgress + 1).ToString());
                GameObject.Find("Canvas/Background/TutorialImage/PageControl").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_3point0" + (tutorialProgress + 1).ToString());
                GameObject.Find("Canvas/Background/TutorialImage/Text").GetComponent<Text>().text = tutorialText[tutorialProgress];
                // The last page relabels the button; one more tap pushes tutorialProgress to 3,
                // which falls to the else branch and shows the end panel.
                if (tutorialProgress == tutorialText.Length - 1)
                {
                    GameObject.Find("Canvas/Background/TutorialImage/Button/Text").GetComponent<Text>().text = "わかった！";
                }
                else
                {
                    GameObject.Find("Canvas/Background/TutorialImage/Button/Text").GetComponent<Text>().text = "つぎへ";
                }
            }
            else
            {
                // 準備完了
                tutorialImage.SetActive(false);
                tutorialEnd.SetActive(true);
            }
        }
        else if (tutorialEnd.activeSelf)
        {
            // 契約に進む
            tutorialEnd.SetActive(false);
            agreement.SetActive(true);
        }
    }

    public void OnClickCheck()
    {
        // Toggles the check sprite and the start button's look together with isCheck, which is the
        // only thing StartGame tests.
        if (isCheck)
        {
            GameObject.Find("Canvas/Background/Agreement/Check").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/off");
            GameObject.Find("Canvas/Background/Agreement/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_disabled");
            GameObject.Find("Canvas/Background/Agreement/Button/Text").GetComponent<Text>().color = new Color(0.11f, 0.67f, 0.83f);
            isCheck = false;
        }
        else
        {
            GameObject.Find("Canvas/Background/Agreement/Check").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/radio_button");
            GameObject.Find("Canvas/Background/Agreement/Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/button1_default");
            GameObject.Find("Canvas/Background/Agreement/Button/Text").GetComponent<Text>().color = new Color(255f / 255, 255f / 255, 255f / 255);
            isCheck = true;
        }
    }

    public void StartGame()
    {
        if (!isCheck)
        {
            return;
        }

        UserDataRepository userRepository = UserDataRepository.GetInstance();
        // The tutorial is marked cleared before the event is tracked and the Main scene loads.
        userRepository.SetTutorialCleared(true);

        FoxEvent ev = new FoxEvent("tutorial_comp", FoxSetting.tutorialLtvId);
        Fox.trackEvent(ev);
        SceneManager.LoadScene("Main");
    }

    public void ShowContract()
    {
        // ShowContract and Close swap between the contract canvas and the agreement panel.
        contract.SetActive(true);
        agreement.SetActive(false);
    }

    public void Close()
    {
        contract.SetActive(false);
        agreement.SetActive(true);
    }

    public void Previous()
    {
        // The back button is shown only past the first page and is hidden again on reaching 0; the
        // label is reset because stepping back from the last page leaves a page that is not the
        // last.
        tutorialProgress -= 1;

        GameObject.Find("Canvas/Background/TutorialImage/Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_pic0" + (tutorialProgress + 1).ToString());
        GameObject.Find("Canvas/Background/TutorialImage/PageControl").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/tutorial_3point0" + (tutorialProgress + 1).ToString());
        GameObject.Find("Canvas/Background/TutorialImage/Text").GetComponent<Text>().text = tutorialText[tutorialProgress];
        GameObject.Find("Canvas/Background/TutorialImage/Button/Text").GetComponent<Text>().text = "つぎへ";

        if (tutorialProgress == 0)
        {
            previousButton.SetActive(false);
        }
    }
}

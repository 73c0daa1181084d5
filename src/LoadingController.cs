/*
 * Manages three loading overlays found under LoadingCanvas, all hidden at Awake and kept across
 * scene loads together with the canvas. Show turns one on and fills in a random tip for the tips
 * and smart pass kinds. Hide turns one off and resets the shared timer. While the ad or tips
 * overlay is visible, Update counts up a percentage that reaches 100 after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
  private static LoadingController instance = null;

  // enum
  public enum Type
  {
    Ad,
    Tips,
    SmartPass,
  }
  
  // widgets
  private GameObject _adLoading;
  private GameObject _tipsLoading;
  private GameObject _smartPassLoading;
  private int _percent;
  private float time;

  public static LoadingController GetInstance() {
    return instance;
  }
  
  void Awake()
  {
    if (instance == null) {
      instance = this;
    } else if (instance != this) {
      Destroy(gameObject);    
      return;
    }
    
    _adLoading = GameObject.Find("LoadingCanvas/AdLoading");
    Hide(Type.Ad);
    _tipsLoading = GameObject.Find("LoadingCanvas/TipsLoading");
    Hide(Type.Tips);
    _smartPassLoading = GameObject.Find("LoadingCanvas/SmartPassLoading");
    Hide(Type.SmartPass);
    
    DontDestroyOnLoad(gameObject);
    DontDestroyOnLoad(GameObject.Find("LoadingCanvas"));
  }

  void Update()
  {
    if (_adLoading == null && _tipsLoading == null) {
      return;
    }
    // The timer advances only while the ad or tips overlay is visible; the smart pass overlay gets
    // no percent.
    if (!_adLoading.activeSelf && !_tipsLoading.activeSelf) {
      return;
    }
    
    time += Time.deltaTime;
    // Percent is elapsed seconds times 100 over 2.5, clamped and floored: 1.0 s gives 40, 2.0 s
    // gives 80, and 3 s gives 100.
    _percent = Mathf.FloorToInt(Mathf.Clamp(time * 100 / 2.5f, 0, 100));

    if (_adLoading.activeSelf) {
      GameObject.Find("LoadingCanvas/AdLoading/Percent").GetComponent<Text>().text = _percent + "%";
    }
    else if (_tipsLoading.activeSelf) {
      GameObject.Find("LoadingCanvas/TipsLoading/Percent").GetComponent<Text>().text = _percent + "%";
    }
  }
  
  public void Show(Type type)
  {
    switch (type) {
    case Type.Ad:
      _adLoading.SetActive(true);
      break;
      
    case Type.Tips:
      _tipsLoading.SetActive(true);
      
      string[] tips = MasterDataRepository.GetInstance().GetTipsList();
      // Random.Range with int arguments excludes the upper bound, so index stays between 0 and
      // Length-1; the tips list must be non-empty.
      int index = Random.Range(0, tips.Length);
      string tip = tips[index];
      GameObject.Find("LoadingCanvas/TipsLoading/Tips/Text").GetComponent<Text>().text = tip;
      break;

    case Type.SmartPass:
      _smartPassLoading.SetActive(true);
      
      string[] smartPassTips = MasterDataRepository.GetInstance().GetTipsList();
      index = Random.Range(0, smartPassTips.Length);
      string smartPassTip = smartPassTips[index];
      GameObject.Find("LoadingCanvas/SmartPassLoading/Tips/Text").GetComponent<Text>().text = smartPassTip;
      break;
    }
  }

  public void Hide(Type type)
  {
    switch (type) {
    case Type.Ad:
      _adLoading.SetActive(false);
      break;
      
    case Type.Tips:
      _tipsLoading.SetActive(false);
      break;
      
    case Type.SmartPass:
      _smartPassLoading.SetActive(false);
      break;
    }
    
    // Hiding any overlay restarts the count, so the next Show begins at 0%.
    _percent = 0;
    time = 0.0f;
  }
}

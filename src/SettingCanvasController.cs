/*
 * Drives the setting screen: BGM and sound effects on and off, saved through UserDataRepository
 * and applied to AudioPlayer at once, the contact mail, and the way back to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingCanvasController : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        UserDataRepository userRepository = UserDataRepository.GetInstance();
        SetSwitch("Canvas/Background/BgmSwitch", userRepository.IsEnabledBgm());
        SetSwitch("Canvas/Background/SeSwitch", userRepository.IsEnabledSe());
    }

    public void OnClickBgm()
    {
        UserDataRepository userRepository = UserDataRepository.GetInstance();
        bool isEnabled = !userRepository.IsEnabledBgm();
        userRepository.SetEnabledBgm(isEnabled);
        AudioPlayer.GetInstance().SetEnabledBgm(isEnabled ? 1 : 0);
        SetSwitch("Canvas/Background/BgmSwitch", isEnabled);
    }

    public void OnClickSe()
    {
        UserDataRepository userRepository = UserDataRepository.GetInstance();
        bool isEnabled = !userRepository.IsEnabledSe();
        userRepository.SetEnabledSe(isEnabled);
        AudioPlayer.GetInstance().SetEnabledSe(isEnabled ? 1 : 0);
        SetSwitch("Canvas/Background/SeSwitch", isEnabled);
    }

    // お問い合わせ
    public void OpenMail()
    {
        MailUtil.Open();
    }

    public void ShowMainScene()
    {
        LoadingController.GetInstance().Show(LoadingController.Type.Tips);
        SceneManager.LoadScene("Main");
    }

    // スイッチの見た目を切り替える
    private void SetSwitch(string path, bool isOn)
    {
        GameObject.Find(path).GetComponent<Image>().sprite = Resources.Load<Sprite>(isOn ? "Sprites/UI/switch_on" : "Sprites/UI/switch_off");
    }
}

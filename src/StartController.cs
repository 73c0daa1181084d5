/*
 * Starts the game from the Start scene: once DBController reports the database ready, applies the
 * saved BGM and SE settings to AudioPlayer, then opens the tutorial on a first run, or the main
 * scene behind the tips loading screen after it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartController : MonoBehaviour
{
    // Use this for initialization
    IEnumerator Start ()
    {
        // データベースの準備を待つ
        while (!DBController.GetInstance().IsCompleteDatabaseInit())
        {
            yield return null;
        }

        UserDataRepository userRepository = UserDataRepository.GetInstance();
        AudioPlayer.GetInstance().SetEnabledBgm(userRepository.IsEnabledBgm() ? 1 : 0);
        AudioPlayer.GetInstance().SetEnabledSe(userRepository.IsEnabledSe() ? 1 : 0);

        if (!userRepository.IsTutorialCleared())
        {
            SceneManager.LoadScene("Tutorial");
            yield break;
        }

        LoadingController.GetInstance().Show(LoadingController.Type.Tips);
        SceneManager.LoadScene("Main");
    }
}

/*
 * Keeps three on/off player settings (BGM, sound effects and tutorial completion) in PlayerPrefs
 * as the integers 1 or 0. Each Is method reads its key and falls back to the InitialUserData
 * default when the key was never written; only 1 counts as true. Each Set method writes 1 or 0 and
 * saves at once.
 */
using UnityEngine;

/// <summary>
/// ユーザ初期値
/// </summary>
public struct InitialUserData {
    // チュートリアルクリアフラグ
    public static int isTutorialCleared = 0;
    // BGMフラグ
    public static int isEnabledBgm = 1;
    // SEフラグ
    public static int isEnabledSe = 1;
}

/// <summary>
/// ユーザデータを管理するクラス
/// </summary>
public class UserDataRepository {

    private static UserDataRepository _instance = new UserDataRepository();

    /// <summary>
    /// コンストラクタ
    /// </summary>
    private UserDataRepository () {}

    /// <summary>
    /// インスタンスを取得します
    /// </summary>
    public static UserDataRepository GetInstance () {
        return _instance;
    }

    /// <summary>
    /// BGMが再生可能か調べます
    /// </summary>
    public bool IsEnabledBgm () {
        // With no stored value this yields 1, so BGM starts enabled; any stored value other than 1
        // reads as disabled.
        int isEnabledBgm = PlayerPrefs.GetInt("troyes_bgm", InitialUserData.isEnabledBgm);
        return isEnabledBgm == 1;
    }

    /// <summary>
    /// BGMの再生可能フラグを設定します
    /// </summary>
    /// <param name="isEnabledBgm">フラグ</param>
    public void SetEnabledBgm (bool isEnabledBgm) {
        int value = isEnabledBgm ? 1 : 0;
        PlayerPrefs.SetInt ("troyes_bgm", value);
        // Saving immediately writes the value to disk, so the choice survives a crash or forced
        // quit before a normal exit.
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// SEが再生可能か調べます
    /// </summary>
    public bool IsEnabledSe () {
        // The default is also 1, so sound effects start enabled on a fresh install.
        int isEnabledSe = PlayerPrefs.GetInt("troyes_se", InitialUserData.isEnabledSe);
        return isEnabledSe == 1;
    }

    /// <summary>
    /// SEの再生可能フラグを設定します
    /// </summary>
    /// <param name="isEnabledSe">フラグ</param>
    public void SetEnabledSe (bool isEnabledSe) {
        int value = isEnabledSe ? 1 : 0;
        PlayerPrefs.SetInt ("troyes_se", value);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// チュートリアルをクリアしたか調べます
    /// </summary>
    public bool IsTutorialCleared () {
        // The default 0 means a fresh install reports the tutorial as not cleared until
        // SetTutorialCleared(true) is called.
        int isTutorialCleared = PlayerPrefs.GetInt("troyes_tutorial", InitialUserData.isTutorialCleared);
        return isTutorialCleared == 1;
    }

    /// <summary>
    /// チュートリアルのクリアフラグを設定します
    /// </summary>
    /// <param name="isTutorialCleared">フラグ</param>
    public void SetTutorialCleared (bool isTutorialCleared) {
        int value = isTutorialCleared ? 1 : 0;
        PlayerPrefs.SetInt ("troyes_tutorial", value);
        PlayerPrefs.Save ();
    }
}

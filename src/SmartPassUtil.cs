using UnityEngine;
using System.Runtime.InteropServices;

public class SmartPassUtil
{
    #if UNITY_ANDROID && !UNITY_EDITOR

    // SmartPass対応で追加するクラス
    private const string appCheckClassName = "jp.co.connectone.cyacorelib.AppCheck";
    // 自前で作ったクラスのほうが便利な場合はそちらを使ってください。
    private const string appCheckMethodName = "IsInstalledInHostApp";

    private static AndroidJavaObject _appCheck;

    private static AndroidJavaObject appCheck {
        get {
            if (_appCheck == null) {
                _appCheck = new AndroidJavaObject(appCheckClassName);
            }

            return _appCheck;
        }
    }

    private static bool _isSmartPassApp = false;
    private static bool _isSmartPassAppChecked = false;

    public static bool IsSmartPassApp()
    {
        if (_isSmartPassAppChecked == false) {
            _isSmartPassAppChecked = true;
            _isSmartPassApp = appCheck.Call<bool>(appCheckMethodName);
        }
        return _isSmartPassApp;
    }

    #elif UNITY_IOS && !UNITY_EDITOR
    
    [DllImport ("__Internal")]
    private static extern bool _isInstalledInHostApp();

    public static bool IsSmartPassApp()
    {
        return _isInstalledInHostApp ();
    }

    #else
    public static bool IsSmartPassApp()
    {
        return false;
    }
    #endif
}

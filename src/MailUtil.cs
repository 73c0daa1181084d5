/*
 * Opens the device's mail client through a mailto URL with a fixed subject and a body holding a
 * notice line followed by the device model, operating system and app version. The subject and body
 * are percent-encoded with Uri.EscapeDataString so that line breaks, spaces and Japanese text stay
 * intact inside the URL.
 */
using UnityEngine;

public class MailUtil
{
    private static readonly string subject = "【お問い合わせ】ピグタウン";
    private static readonly string mailAddress = "app_support@mail.example";
    private static readonly string caution = "※ これ以降の文章は変更しないでください。";
    public static void Open()
    {
        string subject_sanitized = System.Uri.EscapeDataString(subject);
        string deviceName = SystemInfo.deviceModel;
        string mailBody = string.Format("\n\n{0}\n", caution);
        mailBody += string.Format("Device   : {0}\n", deviceName);
        mailBody += string.Format("OS       : {0}\n", SystemInfo.operatingSystem);
        mailBody += string.Format("Version  : {0}\n", Application.version);

        string mailBody_sanitized = System.Uri.EscapeDataString(mailBody);
        Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject_sanitized + "&body=" + mailBody_sanitized);
    }
}

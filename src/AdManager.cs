/*
 * Colors a banner background sprite black at start, then sizes it to the screen width and the ad
 * height.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{   
    public GameObject adBackground; // Banner広告用背景

    void Start()
    {
        InitColors();
        Adjust();
    }

    // 各種色を初期化する.
    private void InitColors()
    {
        SpriteRenderer adBackgroundRenderer = adBackground.GetComponent<SpriteRenderer>();
        adBackgroundRenderer.color = new Color(0.0f, 0.0f, 0.0f);
    }

    // 位置、サイズを調整する.
    private void Adjust()
    {
        // 使用するdisplay等
        Vector2 screenSize = DeviceUtil.getScreenSize();
        float adHeight = TransformUtil.toWorldFromDip(UISettings.adHeightDip);

        // Banner Background
        SpriteRenderer adBackgroundRenderer = adBackground.GetComponent<SpriteRenderer>();
        adBackgroundRenderer.size = new Vector2(screenSize.x, adHeight);
        // Centers the strip horizontally with its bottom edge on -screenSize.y/2: a screen height
        // of 10 and an ad height of 1 give a center of -4.5, spanning -5 to -4.
        Vector2 bgPosition = new Vector2(0.0f, (- screenSize.y / 2.0f) + (adHeight / 2.0f));
        adBackground.transform.position = bgPosition;
    }
}

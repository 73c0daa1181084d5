/*
 * Scale is UISettings.baseDeviceWidth divided by Screen.width; getScreenSize converts that base
 * width and Screen.height through TransformUtil.toWorld and multiplies both by the scale;
 * getScaleFactor returns Screen.dpi over 160.
 */
using UnityEngine;

public struct DeviceUtil
{
    public static float getScale()
    {
        return (UISettings.baseDeviceWidth) / (Screen.width);
    }

    public static Vector2 getScreenSize()
    {
        float scale = (UISettings.baseDeviceWidth) / (Screen.width);
        float width = TransformUtil.toWorld(UISettings.baseDeviceWidth) * scale;
        float height = TransformUtil.toWorld(Screen.height) * scale;

        return new Vector2(width, height);
    }

    public static float getScaleFactor()
    {
        float dpi = Screen.dpi;

        return dpi / 160;
    }
}

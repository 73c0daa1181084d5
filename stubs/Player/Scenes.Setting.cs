// Scene Setting: the BGM and SE switches, the contact mail and the way back to Main.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void SettingScene()
        {
            Add<SettingCanvasController>("Canvas");
            Obj("Canvas/Background/BgmSwitch");
            Obj("Canvas/Background/SeSwitch");
        }
    }
}

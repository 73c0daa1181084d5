// Scene Tutorial: the prologue, the three pages, the end screen, the agreement and the contract.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void TutorialScene()
        {
            Add<TutorialCanvasController>("Canvas");
            // Only the controller gets a script; every other path becomes an empty object, with
            // its missing parents made too.
            Obj("Canvas/Background/Button/Prologue/NPC");
            Obj("Canvas/Background/Button/Prologue/Text");
            Obj("Canvas/Background/Button/TutorialEnd");
            Obj("Canvas/Background/TutorialImage/Image");
            Obj("Canvas/Background/TutorialImage/PageControl");
            Obj("Canvas/Background/TutorialImage/Text");
            Obj("Canvas/Background/TutorialImage/Button/Text");
            Obj("Canvas/Background/TutorialImage/HeaderPanel/Button");
            Obj("Canvas/Background/Agreement/Check");
            Obj("Canvas/Background/Agreement/Button/Text");
            Obj("ContractCanvas/ScrollView/Viewport/Content/Text");
        }
    }
}

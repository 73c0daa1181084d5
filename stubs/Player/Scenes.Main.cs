// Scene Main: the town, its canvases and the managers of the main screen. DialogManager comes
// before UIManager, because MainCanvasController's Awake shows the coin earned while away.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void MainScene()
        {
            Add<MainDBController>("DatabaseManager");
            Add<AreaController>("IsoWorld");
            Add<TownTapController>("IsoWorld");
            Add<LockController>("LockManager");
            Add<TimeController>("TimeManager");
            Add<LeftCoinController>("LeftCoinManager");
            Add<LoginBonusController>("LoginBonusManager");
            Add<MovieAdLoader>("MovieAdLoader");
            Add<ScreenShare>("ScreenShare");

            var camera = Obj("MainCamera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, -21, -10);
            camera.AddComponent<Camera>().orthographicSize = 48;
            camera.AddComponent<CameraController>();
            Add<AdManager>("AdManager").adBackground = Obj("AdBackground");

            foreach (var image in new[] { "FrontCanvas/Image", "Back1Canvas/Image", "Back2Canvas/Image", "Back3Canvas/Image" }) Obj(image);
            Obj("HeaderCanvas/Background/SettingButton");
            Obj("HeaderCanvas/Background/HeaderBackground/TownNameText");
            Obj("HeaderCanvas/Background/HeaderBackground/StructureCount");
            Obj("FooterCanvas/Background/CoinField/NumberText");
            Obj("FooterCanvas/Background/CoinField/AddCoinText");
            foreach (var field in new[] { "CoinField/AddCoinText", "CoinField/NumberText", "TapCoinField/NumberText", "TimeCoinField/NumberText", "DiamondField/NumberText" })
                Obj("MenuCanvas/Background/" + field);
            foreach (var tab in new[] { "Skill", "Building", "Decorate", "Special", "Shop" })
            {
                Obj("MenuCanvas/Background/TabBar/" + tab + "Button/Icon");
                Obj("MenuCanvas/Background/TabBar/" + tab + "Button/Text");
            }
            Obj("MenuCanvas/Background/ScrollView/Viewport/Content");
            Add<CameraTouchController>("CameraModeCanvas");
            Obj("PlaceModeCanvas");
            Obj("CompleteHeaderCanvas");
            Obj("CompleteFooterCanvas");
            foreach (var part in new[] { "RectangleLeft", "RectangleRight", "IconBack/Icon", "Title", "Description" }) Obj("LimitSkillCanvas/" + part);

            foreach (var part in new[] { "CompleteTown/TownNameText", "CompleteTown/TownImage", "DecreaseConfirm/DiamondText", "DecreaseConfirm/Image/DiamondText",
                "LeftCoin/CoinText", "LoginBonus/DayText", "LoginBonus/Image", "LoginBonus/ValueText" })
                Obj("DialogCanvas/" + part);
            foreach (var dialog in new[] { "CompleteTown", "DecreaseConfirm", "LeftCoin", "LoginBonus" }) Off("DialogCanvas/" + dialog);
            Add<DialogController>("DialogManager");

            var canvas = Add<MainCanvasController>("UIManager");
            Set(canvas, "defaultMaterial", Resources.Load<Material>("Materials/Default"));
            Set(canvas, "grayMaterial", Resources.Load<Material>("Materials/Gray"));
            canvas.headerAnimator = Obj("HeaderCanvas").AddComponent<Animator>();
            canvas.menuAnimator = Obj("MenuCanvas").AddComponent<Animator>();
            canvas.completeAnimator = Obj("CompleteHeaderCanvas").AddComponent<Animator>();
            canvas.limitSkillAnimator = Obj("LimitSkillCanvas").AddComponent<Animator>();
            canvas.addCoinAnimator = Obj("FooterCanvas/Background/CoinField/AddCoinText").AddComponent<Animator>();
            var tabBar = Add<TabBarController>("UIManager");
            foreach (var row in new[] { "structureButton", "horizontalBar", "limitSkillPanel", "skillButton", "skillPanel", "skillListTitle", "shopButton" })
                Set(tabBar, row + "Prefab", Prefab(char.ToUpper(row[0]) + row.Substring(1)));
            Set(tabBar, "seurat", Resources.Load<Font>("Fonts/Seurat"));
            Set(tabBar, "troyes", Resources.Load<Font>("Fonts/Troyes"));
        }
    }
}

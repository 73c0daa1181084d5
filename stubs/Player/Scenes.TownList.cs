// Scene TownList: the town list, a town's saved copies, the play record, and the rename and delete
// dialogs.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        static void TownListScene()
        {
            Add<LockController>("LockManager");
            var controller = Add<TownListCanvasController>("UIManager");
            var townButton = Prefab("TownButton");
            townButton.GetComponent<LayoutElement>().preferredWidth = 280;
            townButton.GetComponent<LayoutElement>().preferredHeight = 240;
            var listPanel = Prefab("ListPanel");
            listPanel.GetComponent<LayoutElement>().preferredHeight = 120;
            // The current marker: a child of every copy, hidden on all but the current town.
            listPanel.transform.Find("SelectImage");
            Set(controller, "townButtonPrefab", townButton);
            Set(controller, "listPanelPrefab", listPanel);
            var dotBar = Prefab("HorizontalDotBar");
            dotBar.GetComponent<LayoutElement>().preferredHeight = 4;
            Set(controller, "horizontalDotBarPrefab", dotBar);
            Set(controller, "selectImagePrefab", Prefab("SelectImage"));

            Obj("ListCanvas/ScrollView/Viewport/Content").AddComponent<GridLayoutGroup>().spacing = new Vector2(20, 20);
            Obj("DetailCanvas/HeaderPanel/TownNameText");
            Obj("DetailCanvas/TownImage");
            Obj("DetailCanvas/NewTownButton/Text");
            Obj("DetailCanvas/ScrollView/Viewport/Content").AddComponent<VerticalLayoutGroup>().spacing = 10;
            foreach (var row in new[] { "TownSum", "BuildSum", "TapCoin", "TimeCoin" })
                Obj("HistoryCanvas/ScrollView/Viewport/Content/" + row + "/Count");
            Obj("HistoryCanvas/ScrollView/Viewport/Content/Background/TipsText");

            Add<DialogController>("DialogCanvas");
            Obj("DialogCanvas/DeleteConfirm/TownNameText");
            Obj("DialogCanvas/DeleteConfirm/AlertTownName");
            Obj("DialogCanvas/DeleteConfirm/CoinText");
            var field = Add<InputField>("DialogCanvas/ChangeName/InputField");
            field.textComponent = Add<Text>("DialogCanvas/ChangeName/InputField/Text");
            // This listener is added at run time, so RemoveAllListeners on this event would drop
            // it. In a Unity scene the link would be a persistent listener, which
            // RemoveAllListeners leaves in place.
            field.onValueChanged.AddListener(text => controller.CheckTownName());
            Obj("DialogCanvas/ChangeName/OkButton/Text");
        }
    }
}

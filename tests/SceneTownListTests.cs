// The town list scene on save data made here: lock texts, a town's saved copies, new copy, switch,
// rename, delete, play record, and the loading overlays and banners around it.
using System.Linq;
using System.Reflection;
using Player;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its saved town copies with Row, inserts them on a fresh save through Open,
    /// and then reads the TownList scene's canvases and the area table.
    /// </summary>
    public class SceneTownListTests
    {
        /// <summary>
        /// List ends with a slash so that button names can be appended; Detail has none because it
        /// is also used whole, as the content that holds the copy panels.
        /// </summary>
        const string List = "ListCanvas/ScrollView/Viewport/Content/";
        const string Detail = "DetailCanvas/ScrollView/Viewport/Content";

        static string Text(string path) { return Host.FindAny(path).GetComponent<Text>().text; }
        static bool Active(string path) { return Host.FindAny(path).activeInHierarchy; }
        static AreaTable Areas { get { return DBController.GetInstance().areaTable; } }

        /// <summary>A saved copy of town 01: its master keys with the first base tiles built on.</summary>
        static AreaData Row(int id, string name, bool current, params string[] built)
        {
            // Keys follow town 01's master order, and only the first built.Length keys take the
            // given codes. For example, Row(1, name, true, "01_house", "sp_tower") changes keys 0
            // and 1 and leaves the rest as in the master data.
            var keys = MasterDataRepository.GetInstance().GetArea("01").keys
                .Select((k, i) => JsonUtility.ToJson(new Keys { grid = k.grid, code = i < built.Length ? built[i] : k.code, direction = k.direction }));
            // Keys are stored as one JSON string of the form {"keys":[...]}, with each key
            // serialized by JsonUtility.
            return new AreaData { id = id, code = "01", name = name, current = current, keys = "{\"keys\":[" + string.Join(",", keys) + "]}" };
        }

        /// <summary>Starts on a fresh save, writes the rows and the user's login and towns, opens TownList.</summary>
        static Harness Open(int login, string towns, params AreaData[] rows)
        {
            var h = new Harness().Start();
            // Rows are inserted after Start so that they land in the fresh database before the
            // TownList scene reads it.
            foreach (var row in rows) Areas.Insert(row);
            // The user row is overwritten whole, so every test sets the login count and the
            // cleared-towns string together; an empty string means no town cleared.
            DBController.GetInstance().userTable.Update(new UserData { id = 1, login = login, town = towns });
            SceneManager.LoadScene("TownList");
            // The short wait only lets the scene start, and the tips overlay is still up
            // afterwards; most tests then wait 3.2 s for it to close.
            h.Do("wait 0.1");
            return h;
        }

        /// <summary>Presses a button of the i-th saved copy on the detail screen.</summary>
        static void Press(Harness h, int i, string button)
        {
            // Detail children alternate between a copy panel and its dot bar, so copy i is child
            // 2*i; for example, i = 1 gives child 2, the second copy.
            Host.FindAny(Detail).transform.GetChild(2 * i).Find(button).GetComponent<Button>().onClick.Invoke();
            h.Do("wait 0.1");
        }

        [Fact]
        public void TheListShowsLockTextsAndALockedTownRefusesItsDetail()
        {
            using (var h = Open(0, "", Row(1, "わたしの町", true)))
            {
                Assert.True(Active("LoadingCanvas/TipsLoading"));
                h.Do("wait 1");
                // After one second the counter lies between 40% and 43%, and by three seconds the
                // overlay is gone and the footer banner is shown.
                Assert.InRange(int.Parse(Text("LoadingCanvas/TipsLoading/Percent").TrimEnd('%')), 40, 43);
                h.Do("wait 2");
                Assert.False(Active("LoadingCanvas/TipsLoading"));
                Assert.Contains("[Ad] banner YOUR_FOOTER_AD_UNIT_ID shown", h.Log.ToString());
                Assert.Equal("はじまりの町", Text(List + "SoundButton0/TownNameText"));
                Assert.False(Active(List + "SoundButton0/LockFilter"));
                // Each locked town shows its own unlock rule: clearing the first town, a three-day
                // login total, or a level.
                Assert.Equal("はじまりの町を\n完成させると解放", Text(List + "SoundButton1/LockFilter/LockText"));
                Assert.Equal("累計3日ログイン\nで解放", Text(List + "SoundButton2/LockFilter/LockText"));
                Assert.Equal("レベル4\nで解放", Text(List + "SoundButton3/LockFilter/LockText"));
                Assert.False(Active("DialogCanvas/DeleteConfirm"));

                // Clicking a locked town opens no detail screen.
                h.Do("click " + List + "SoundButton1");
                Assert.False(Active("DetailCanvas"));

                // With three logins and town 01 cleared, the next two towns unlock, while the
                // level-locked one stays locked.
                DBController.GetInstance().userTable.Update(new UserData { id = 1, login = 3, town = "01" });
                SceneManager.LoadScene("TownList");
                h.Do("wait 3.2");
                Assert.False(Active(List + "SoundButton1/LockFilter"));
                Assert.False(Active(List + "SoundButton2/LockFilter"));
                Assert.True(Active(List + "SoundButton3/LockFilter"));
                h.Do("click " + List + "SoundButton1");
                Assert.True(Active("DetailCanvas"));
                // The header reads name(saved copies/maximum copies); this town has none of its
                // two.
                Assert.Equal("みなとの町(0/2)", Text("DetailCanvas/HeaderPanel/TownNameText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void AnOddTownCountGetsItsLastRow()
        {
            // The private _townList cache is replaced with the first three towns, and it is set
            // back to null in finally so the shortened list does not carry into later tests.
            var cache = typeof(MasterDataRepository).GetField("_townList", BindingFlags.NonPublic | BindingFlags.Instance);
            var repository = MasterDataRepository.GetInstance();
            cache.SetValue(repository, repository.GetTownList().Take(3).ToArray());
            try
            {
                using (var h = Open(0, ""))
                {
                    h.Do("wait 3.2");
                    // With three towns the content size comes out at 600×520, so the odd town
                    // still gets a row of its own.
                    Assert.Equal(new Vector2(600, 520), Host.FindAny(List.TrimEnd('/')).GetComponent<RectTransform>().sizeDelta);
                }
            }
            finally { cache.SetValue(repository, null); }
        }

        [Fact]
        public void TheDetailListsTheCopiesAndChoosingOneMakesItCurrent()
        {
            using (var h = Open(0, "", Row(1, "わたしの町", true, "01_house", "sp_tower"), Row(2, "べつの町", false, "01_tree")))
            {
                h.Do("wait 3.2", "click " + List + "SoundButton0");
                Assert.False(Active("ListCanvas"));
                // The header counts two saved copies of at most three for this town.
                Assert.Equal("はじまりの町(2/3)", Text("DetailCanvas/HeaderPanel/TownNameText"));
                Assert.Equal("わたしの町", Text(Detail + "/ListPanel/TownSelectButton/TownNameText"));
                // CountText follows how many keys Row gave a building code: two for this copy and
                // one for the second.
                Assert.Equal("2/4", Text(Detail + "/ListPanel/TownSelectButton/CountText"));
                var second = Host.FindAny(Detail).transform.GetChild(2);
                Assert.Equal("1/4", second.Find("TownSelectButton/CountText").GetComponent<Text>().text);
                // Only the current copy shows SelectImage.
                Assert.True(Active(Detail + "/ListPanel/SelectImage"));
                Assert.False(second.Find("SelectImage").gameObject.activeSelf);
                // Each copy is a panel and a dot bar, each with its spacing.
                Assert.Equal(2 * (120 + 10 + 4 + 10), Host.FindAny(Detail).GetComponent<RectTransform>().sizeDelta.y);

                // HideDetail empties the detail content, so the next click rebuilds the panels
                // from the table.
                h.Do("call UIManager TownListCanvasController.HideDetail");
                Assert.True(Active("ListCanvas"));
                Assert.Equal(0, Host.FindAny(Detail).transform.childCount);
                h.Do("click " + List + "SoundButton0");
                // Choosing the second copy makes it the only current row and moves to Main behind
                // the Ad overlay and the loading banner.
                Press(h, 1, "TownSelectButton");
                Assert.Equal(2, Areas.SelectFromCurrentArea().id);
                Assert.Single(Areas.SelectAll(), a => a.current);
                Assert.Equal("Main", Runtime.ActiveScene);
                Assert.True(Active("LoadingCanvas/AdLoading"));
                Assert.Contains("[Ad] banner YOUR_LOADING_AD_UNIT_ID shown", h.Log.ToString());
                // By the time Main is up, the footer banner's load has been logged twice.
                Assert.Equal(2, h.Log.ToString().Split('\n').Count(l => l == "[Ad] banner YOUR_FOOTER_AD_UNIT_ID loaded"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void ANewCopyBecomesCurrentAndIsRefusedAtTheTownsMax()
        {
            using (var h = Open(0, "", Row(1, "わたしの町", true), Row(2, "べつの町", false)))
            {
                // NewTownButton saves a copy and goes to Main in one click.
                h.Do("wait 3.2", "click " + List + "SoundButton0", "click DetailCanvas/NewTownButton");
                Assert.Equal("Main", Runtime.ActiveScene);
                var made = Areas.SelectFromCurrentArea();
                // The new row takes id 3, after the two inserted rows, takes the town's master
                // name, and becomes the only current copy.
                Assert.Equal(3, made.id);
                Assert.Equal("はじまりの町", made.name);
                Assert.Single(Areas.SelectAll(), a => a.current);

                SceneManager.LoadScene("TownList");
                h.Do("wait 3.2", "click " + List + "SoundButton0");
                Assert.Equal("はじまりの町(3/3)", Text("DetailCanvas/HeaderPanel/TownNameText"));
                // At 3/3 a further new copy is refused: the scene stays on TownList and the table
                // still holds three rows.
                h.Do("click DetailCanvas/NewTownButton");
                Assert.Equal("TownList", Runtime.ActiveScene);
                Assert.Equal(3, Areas.SelectAll().Count);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void RenameRefusesAnEmptyNameAndDeleteRefusesTheCurrentTown()
        {
            using (var h = Open(0, "", Row(1, "いまの町", true, "01_house"), Row(2, "むかしの町", false, "01_house", "sp_tower")))
            {
                // The first panel belongs to the current copy, so its delete button opens no
                // confirmation and removes nothing.
                h.Do("wait 3.2", "click " + List + "SoundButton0", "click " + Detail + "/ListPanel/DeleteButton");
                Assert.False(Active("DialogCanvas/DeleteConfirm"));
                Assert.Equal(2, Areas.SelectAll().Count);

                // ChangeName with the input still empty keeps the dialog open and leaves the saved
                // name unchanged.
                h.Do("click " + Detail + "/ListPanel/ChangeNameButton", "call UIManager TownListCanvasController.ChangeName");
                Assert.True(Active("DialogCanvas/ChangeName"));
                Assert.Equal("いまの町", Areas.SelectFromPrimaryKey(1).name);
                h.Do("type DialogCanvas/ChangeName/InputField あたらしい町");
                // Typing a name switches the OK button to its default, enabled sprite.
                Assert.Equal("Sprites/UI/button1_default", Host.FindAny("DialogCanvas/ChangeName/OkButton").GetComponent<Image>().sprite.name);
                h.Do("call UIManager TownListCanvasController.ChangeName");
                Assert.False(Active("DialogCanvas/ChangeName"));
                Assert.Equal("あたらしい町", Areas.SelectFromPrimaryKey(1).name);
                Assert.Equal("あたらしい町", Text(Detail + "/ListPanel/TownSelectButton/TownNameText"));
                // A successful rename clears the input for the next use.
                Assert.Equal("", Text("DialogCanvas/ChangeName/InputField/Text"));

                // Sixty time coins are added first so that the coin taken back on delete can be
                // measured.
                PointController.GetInstance().IncreaseTimeCoin(60);
                Press(h, 1, "DeleteButton");
                Assert.True(Active("DialogCanvas/DeleteConfirm"));
                Assert.Equal("むかしの町を", Text("DialogCanvas/DeleteConfirm/TownNameText"));
                // The confirmation shows the time-coin rate that the copy's buildings add, 51.50
                // for this copy.
                Assert.Equal("51.50", Text("DialogCanvas/DeleteConfirm/CoinText"));
                h.Do("call UIManager TownListCanvasController.DeleteTown");
                Assert.False(Active("DialogCanvas/DeleteConfirm"));
                Assert.Null(Areas.SelectFromPrimaryKey(2));
                // The deleted buildings' time-coin rate is taken back; coin stays.
                Assert.Equal(60 - 51.5, PointController.GetInstance().GetTimeCoin());
                Assert.Equal(200000, PointController.GetInstance().GetCoin());
                // One copy is left, as a panel and its dot bar, and the header drops to 1/3.
                Assert.Equal(2, Host.FindAny(Detail).transform.childCount);
                Assert.Equal("はじまりの町(1/3)", Text("DetailCanvas/HeaderPanel/TownNameText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void ThePlayRecordShowsTotalsAndATip()
        {
            using (var h = Open(0, "", Row(1, "いまの町", true, "01_house", "01_tree"), Row(2, "むかしの町", false, "sp_tower")))
            {
                h.Do("wait 3.2", "call UIManager TownListCanvasController.ShowHistory");
                const string content = "HistoryCanvas/ScrollView/Viewport/Content/";
                Assert.False(Active("ListCanvas"));
                // The totals span both saved copies: 2 copies, and 2 + 1 = 3 built keys.
                Assert.Equal("2/8", Text(content + "TownSum/Count"));
                Assert.Equal("3/32", Text(content + "BuildSum/Count"));
                // On a fresh save the tap-coin figure is 1.00 and the time-coin figure is 0.00.
                Assert.Equal("1.00", Text(content + "TapCoin/Count"));
                Assert.Equal("0.00", Text(content + "TimeCoin/Count"));
                Assert.Contains(Text(content + "Background/TipsText"), MasterDataRepository.GetInstance().GetTipsList());
                h.Do("call UIManager TownListCanvasController.HideHistory");
                Assert.True(Active("ListCanvas"));
                Assert.False(Active("HistoryCanvas"));
                Assert.Empty(Runtime.Errors);
            }
        }
    }
}

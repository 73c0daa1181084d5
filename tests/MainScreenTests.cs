// The main screen from the Player: opening it, the town tap, time-coin income, camera mode, the
// screenshot share, the walking characters and the ad strip, and
// the rules of the time table they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Save data and screen state of the main screen, read and written through the game's tables.</summary>
    static class MainSave
    {
        /// <summary>
        /// Path prefix of the scrolling menu's content, joined to child names by the skill panel
        /// and building tests.
        /// </summary>
        public const string Content = "MenuCanvas/Background/ScrollView/Viewport/Content/";
        /// <summary>
        /// Each read samples the clock again in whole Unix seconds, so two reads in one test can
        /// differ by a second; assertions that compare against it allow for that with ranges or two
        /// candidates.
        /// </summary>
        public static long Now { get { return TimeUtil.GetUnixTime(DateTime.Now); } }
        /// <summary>
        /// Each access queries row 1 again, so a value needed from before a step must be held in a
        /// local, as the tests do with coin.
        /// </summary>
        public static PointData Point { get { return DBController.GetInstance().pointTable.SelectFromPrimaryKey(1); } }
        public static TimeData Times { get { return DBController.GetInstance().timeTable.SelectFromPrimaryKey(1); } }
        public static TimeTable TimeTable { get { return DBController.GetInstance().timeTable; } }
        public static TimeController Timer { get { return Host.FindAny("TimeManager").GetComponent<TimeController>(); } }
        /// <summary>
        /// Sets the coin total by decreasing it by the difference. For example, a total of 201000
        /// and a target of 500 decrease it by 200500; a target above the total passes a negative
        /// amount.
        /// </summary>
        public static void SetCoin(double coin) { PointController.GetInstance().DecreaseCoin(Point.coin - coin); }
        public static GameObject At(string path) { return Host.FindAny(path); }
        public static string Text(string path) { return At(path).GetComponent<Text>().text; }
        /// <summary>The countdown to end as shown now or a second ago, when the refresh that drew it ran.</summary>
        public static string[] Countdown(long end) { return new[] { TimeUtil.ChangeFormat(end - Now), TimeUtil.ChangeFormat(end - Now + 1) }; }
        /// <summary>
        /// Returns the name of the sprite shown by the Image at path, which the login bonus test
        /// compares with a resource path.
        /// </summary>
        public static string Sprite(string path) { return At(path).GetComponent<Image>().sprite.name; }
        /// <summary>Starts on a fresh save, as a new process, and runs Main's first frames.</summary>
        public static Harness Open() { ForgetMasterData(); return new Harness().StartMain().Do("wait 0.1"); }
        /// <summary>A town built from master data shares its keys with the master cache, so building there changes the cache until the process ends.</summary>
        public static void ForgetMasterData()
        {
            // Reflection replaces the private static _instance with an object built through the
            // non-public constructor (the true argument allows it). Later reads of that field then
            // get a new repository instead of the one an earlier test built towns into.
            typeof(MasterDataRepository).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(MasterDataRepository), true));
        }
    }

    /// <summary>
    /// Every test opens Main on a fresh save with MainSave.Open, disposes the harness at the end,
    /// and finally asserts that Runtime.Errors is empty.
    /// </summary>
    public class MainScreenTests
    {
        [Fact]
        public void MainOpensTheMasterTownWithItsLabelsAndTheFirstLoginBonus()
        {
            using (var h = MainSave.Open())
            {
                // Direct children of IsoWorld only: the master town is expected to have four base
                // tiles, five road tiles and the pigg_01 character.
                var names = MainSave.At("IsoWorld").transform.Cast<Transform>().Select(t => t.name).ToList();
                Assert.Equal(4, names.Count(n => n == "01_base"));
                Assert.Equal(5, names.Count(n => n == "01_road"));
                Assert.Contains("pigg_01", names);
                Assert.Equal("はじまりの町", MainSave.Text("HeaderCanvas/Background/HeaderBackground/TownNameText"));
                // No structures are placed yet, out of four.
                Assert.Equal("0/4", MainSave.Text("HeaderCanvas/Background/HeaderBackground/StructureCount"));
                // 200000 seeded plus the first day's 1000.
                Assert.Equal("201.00k", MainSave.Text("FooterCanvas/Background/CoinField/NumberText"));
                // A tap is worth 1 before any skill runs, and no time coin is earned per second on
                // a new save.
                Assert.Equal("1.00", MainSave.Text("MenuCanvas/Background/TapCoinField/NumberText"));
                Assert.Equal("0.00", MainSave.Text("MenuCanvas/Background/TimeCoinField/NumberText"));
                Assert.Equal("50.00", MainSave.Text("MenuCanvas/Background/DiamondField/NumberText"));
                // The first open counts as login day 1, and its bonus dialog shows day 1 with a
                // value of 1.00k.
                Assert.Equal(1, DBController.GetInstance().userTable.SelectFromPrimaryKey(1).login);
                Assert.True(MainSave.At("DialogCanvas/LoginBonus").activeSelf);
                Assert.Equal("ログイン1日目", MainSave.Text("DialogCanvas/LoginBonus/DayText"));
                Assert.Equal("1.00k", MainSave.Text("DialogCanvas/LoginBonus/ValueText"));
                // Nothing was earned while away on a new save.
                Assert.False(MainSave.At("DialogCanvas/LeftCoin").activeSelf);
                // The dialog is closed through a harness call, the same way a button would call
                // DialogController.Hide.
                h.Do("call DialogManager DialogController.Hide LoginBonus");
                Assert.False(MainSave.At("DialogCanvas/LoginBonus").activeSelf);

                // The tips loading screen is still up 2.5 s after Show and gone by 3.0 s, so its
                // closing time falls between those two waits.
                LoadingController.GetInstance().Show(LoadingController.Type.Tips);
                h.Do("wait 2.5");
                Assert.True(MainSave.At("LoadingCanvas/TipsLoading").activeSelf);
                h.Do("wait 0.5");
                Assert.False(MainSave.At("LoadingCanvas/TipsLoading").activeSelf);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void MainOpenedAgainShowsTheSavedTownTheCoinEarnedAwayAndOneBonusADay()
        {
            using (var h = MainSave.Open())
            {
                // Time coin of 2 per second, with lastUpdate moved 100 s back, makes the next open
                // find at least 100 s away.
                PointController.GetInstance().IncreaseTimeCoin(2);
                long away = MainSave.Now - 100;
                MainSave.TimeTable.UpdateLastUpdate(new TimeData { id = 1, lastUpdate = away });
                DBController.GetInstance().areaTable.UpdateName(new AreaData { id = 1, name = "わたしの町" });
                // The coin total is taken before reopening so the away earnings can be checked as
                // a difference.
                double coin = MainSave.Point.coin;

                // Calling StartMain again on the same harness, without ForgetMasterData, reopens
                // on the saved data, so the renamed town must show.
                h.StartMain().Do("wait 0.1");
                Assert.Equal("わたしの町", MainSave.Text("HeaderCanvas/Background/HeaderBackground/TownNameText"));
                // Reopening stamps lastUpdate at or after now, so earned is 2 × (new lastUpdate −
                // away) and is at least 200. For example, a stamp of away + 101 gives 202.
                double earned = 2 * (MainSave.Times.lastUpdate - away);
                Assert.True(earned >= 200);
                Assert.Equal(coin + earned, MainSave.Point.coin);
                Assert.True(MainSave.At("DialogCanvas/LeftCoin").activeSelf);
                // The away dialog shows the earned amount in the same unit format that
                // CoinUtil.CalucUnit produces.
                Assert.Equal(CoinUtil.CalucUnit(earned), MainSave.Text("DialogCanvas/LeftCoin/CoinText"));
                // Same day: no second bonus.
                Assert.Equal(1, DBController.GetInstance().userTable.SelectFromPrimaryKey(1).login);
                Assert.False(MainSave.At("DialogCanvas/LoginBonus").activeSelf);

                // The eighth day starts the list over; the second gives diamonds.
                DBController.GetInstance().pointTable.UpdateTimeCoin(new PointData { id = 1, timeCoin = 0 });
                // Login is set to 7 and lastLogin to a day back, so the next open is a new day.
                // Time coin is zeroed on the line before so away earnings do not spoil the +1000
                // check. Day 8 is expected to pay the same 1000 as day 1.
                DBController.GetInstance().userTable.UpdateLogin(new UserData { id = 1, login = 7 });
                MainSave.TimeTable.UpdateLastLogin(new TimeData { id = 1, lastLogin = MainSave.Now - 86400 });
                coin = MainSave.Point.coin;
                h.StartMain().Do("wait 0.1");
                Assert.Equal(8, DBController.GetInstance().userTable.SelectFromPrimaryKey(1).login);
                Assert.Equal("ログイン8日目", MainSave.Text("DialogCanvas/LoginBonus/DayText"));
                Assert.Equal(coin + 1000, MainSave.Point.coin);
                // The bonus stamps lastLogin to within a second of now.
                Assert.True(MainSave.Now - MainSave.Times.lastLogin <= 1);

                // Another day back gives login 9, the second entry of the list. Diamonds go from
                // the seeded 50 to 53, and the value text and sprite are compared as stored.
                MainSave.TimeTable.UpdateLastLogin(new TimeData { id = 1, lastLogin = MainSave.Now - 86400 });
                h.StartMain().Do("wait 0.1");
                Assert.Equal(53, MainSave.Point.diamond);
                Assert.Equal("j3", MainSave.Text("DialogCanvas/LoginBonus/ValueText"));
                Assert.Equal("Sprites/UI/menu_thumb/diamond", MainSave.Sprite("DialogCanvas/LoginBonus/Image"));
                Assert.Equal("53.00", MainSave.Text("MenuCanvas/Background/DiamondField/NumberText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TappingTheTownAddsTapCoinMoreWhileTapSkillsRun()
        {
            using (var h = MainSave.Open())
            {
                // Sound effects are switched on with argument 1 so the tap sound is recorded as a
                // one-shot on SePlayer.
                h.Do("call AudioPlayer AudioPlayer.SetEnabledSe 1");
                double coin = MainSave.Point.coin;
                // One tap adds exactly 1. The footer gain text fires the UpdateCoin trigger, while
                // the total still reads 201.00k, because 201001 rounds to the same display.
                h.Do("click IsoWorld");
                Assert.Equal(coin + 1, MainSave.Point.coin);
                Assert.Equal("+1.00", MainSave.Text("FooterCanvas/Background/CoinField/AddCoinText"));
                Assert.Contains("UpdateCoin", MainSave.At("FooterCanvas/Background/CoinField/AddCoinText").GetComponent<Animator>().triggers);
                Assert.Equal("201.00k", MainSave.Text("FooterCanvas/Background/CoinField/NumberText"));
                Assert.Equal("Sounds/tap_coin", MainSave.At("AudioPlayer/SePlayer").GetComponent<AudioSource>().oneShots.Last().name);

                // Two tap skills running multiply together: 2 x 5.
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = MainSave.Now + 600 });
                MainSave.TimeTable.UpdateEntertainer(new TimeData { id = 1, entertainer = MainSave.Now + 600 });
                // Millionaire also runs, yet the second tap gains only 10. The expected coin + 11
                // is 1 from the first tap plus 10 from this one, so millionaire does not change
                // tap income.
                MainSave.TimeTable.UpdateMillionaire(new TimeData { id = 1, millionaire = MainSave.Now + 300 });
                h.Do("click IsoWorld");
                Assert.Equal(coin + 11, MainSave.Point.coin);
                // This second gain is expected on MenuCanvas's CoinField, not the footer's.
                Assert.Equal("+10.00", MainSave.Text("MenuCanvas/Background/CoinField/AddCoinText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TimeCoinComesInEverySecondAndTheCountdownsAreRefreshed()
        {
            using (var h = MainSave.Open())
            {
                // lastUpdate is set to 0, yet one second of running must add exactly 10. That
                // assertion would fail if the per-second income were multiplied by the time since
                // lastUpdate. Afterwards lastUpdate must sit within a second of now.
                PointController.GetInstance().IncreaseTimeCoin(10);
                MainSave.TimeTable.UpdateLastUpdate(new TimeData { id = 1, lastUpdate = 0 });
                double coin = MainSave.Point.coin;
                h.Do("wait 1");
                Assert.Equal(coin + 10, MainSave.Point.coin);
                Assert.True(MainSave.Now - MainSave.Times.lastUpdate <= 1);
                Assert.Equal(CoinUtil.CalucUnit(coin + 10), MainSave.Text("FooterCanvas/Background/CoinField/NumberText"));

                // With millionaire running, the next second adds 30 (40 − 10), three times the
                // base rate, as GetSkillMagnification("time") returns in the next test.
                MainSave.TimeTable.UpdateMillionaire(new TimeData { id = 1, millionaire = MainSave.Now + 300 });
                h.Do("wait 1");
                Assert.Equal(coin + 40, MainSave.Point.coin);

                // The menu is opened so the skill panel's texts exist and are refreshed each
                // second.
                h.Do("call UIManager MainCanvasController.ShowMenu");
                // Youtuber ended 100 s ago, so it is cooling down: the label reads 待機中 and the
                // time text counts to end + 3600. Countdown accepts the value of this second or
                // the one before.
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = MainSave.Now - 100 });
                h.Do("wait 1");
                string youtuber = MainSave.Content + "LimitSkillPanel/youtuberButton/Image/";
                Assert.Equal("待機中", MainSave.Text(youtuber + "LabelText"));
                Assert.Contains(MainSave.Text(youtuber + "TimeText"), MainSave.Countdown(MainSave.Times.youtuber + 3600));
                // After 3600 s the cooldown is over and the label is cleared to an empty string.
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = MainSave.Now - 3600 });
                h.Do("wait 1");
                Assert.Equal("", MainSave.Text(youtuber + "LabelText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TheTimeTableRulesForSkillsAndShopRows()
        {
            using (var h = MainSave.Open())
            {
                var timer = MainSave.Timer;
                long now = MainSave.Now;
                // Youtuber: effect until the stored time, then a 3600 s cooldown.
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = now + 5 });
                // Worked cases: now + 5 is in effect and not cooling; now − 3590 is cooling, 10 s
                // short of 3600; now − 3610 is past the cooldown.
                Assert.True(timer.IsEffect("youtuber"));
                Assert.False(timer.IsSkillInterval("youtuber"));
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = now - 3590 });
                Assert.False(timer.IsEffect("youtuber"));
                Assert.True(timer.IsSkillInterval("youtuber"));
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = now - 3610 });
                Assert.False(timer.IsSkillInterval("youtuber"));
                // Reset: stored when used, 7200 s wait.
                MainSave.TimeTable.UpdateReset(new TimeData { id = 1, reset = now - 7190 });
                // Reset has no effect phase; 7190 s after use it still waits, and 7210 s after it
                // does not.
                Assert.True(timer.IsSkillInterval("reset"));
                Assert.False(timer.IsEffect("reset"));
                MainSave.TimeTable.UpdateReset(new TimeData { id = 1, reset = now - 7210 });
                Assert.False(timer.IsSkillInterval("reset"));

                // UpdateSkillTime puts millionaire's end about 300 s ahead. The range 299–300
                // allows for a clock tick between the two reads.
                timer.UpdateSkillTime("millionaire");
                Assert.InRange(timer.GetSkillTime("millionaire") - MainSave.Now, 299, 300);
                // Time income is tripled while millionaire runs, and tap income is 1 because
                // youtuber ended long ago and entertainer was never set. A skill never set, such
                // as mayor, reads 0.
                Assert.Equal(3, timer.GetSkillMagnification("time"));
                Assert.Equal(1, timer.GetSkillMagnification("tap"));
                Assert.Equal(0, timer.GetSkillTime("mayor"));

                // A reset frees what cools down and leaves what runs.
                MainSave.TimeTable.UpdateEntertainer(new TimeData { id = 1, entertainer = now - 10 });
                // Entertainer ended 10 s ago and is cooling, so the reset clears it to 0 while
                // millionaire stays in effect. Reset was past its wait before the call and waits
                // after it, so the call stamps its own time.
                timer.SkillTimeReset();
                Assert.Equal(0, MainSave.Times.entertainer);
                Assert.True(timer.IsEffect("millionaire"));
                Assert.True(timer.IsSkillInterval("reset"));

                // Shop rows: usable again at stored time + interval; gem rows have no time.
                MainSave.TimeTable.UpdateShopDiamond(new TimeData { id = 1, shopDiamond = now - 7190 });
                // A diamond row bought 7190 s ago still waits. Coin was never stamped, so it does
                // not wait until UpdateShopTime stamps it.
                Assert.True(timer.IsShopInterval("diamond"));
                Assert.False(timer.IsShopInterval("coin"));
                timer.UpdateShopTime("coin");
                Assert.True(timer.IsShopInterval("coin"));
                // Stamping a gem row leaves its time at 0, and it never waits.
                timer.UpdateShopTime("gem_1h");
                Assert.Equal(0, timer.GetShopTime("gem_1h"));
                Assert.False(timer.IsShopInterval("gem_1h"));
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void CameraModeDragsAndPinchesWithinBounds()
        {
            using (var h = MainSave.Open())
            {
                var camera = Camera.main;
                // Outside camera mode a drag leaves the camera at its start position (0, −21,
                // −10).
                h.Do("touch 0 0", "touch 100 100", "touch end");
                Assert.Equal(new Vector3(0, -21, -10), camera.transform.position);

                // Camera mode hides the footer and the settings button; HideCameraMode brings the
                // footer back.
                h.Do("call UIManager MainCanvasController.ShowCameraMode");
                Assert.False(MainSave.At("FooterCanvas").activeSelf);
                Assert.False(MainSave.At("HeaderCanvas/Background/SettingButton").activeSelf);
                // At the widest zoom only x can move.
                h.Do("touch 100 100", "touch 200 300", "touch end");
                // A drag of (100, 200) moves x by −2 and leaves y unchanged.
                Assert.Equal(new Vector3(-2, -21, -10), camera.transform.position);
                // A two-finger spread from 200 px apart to 400 px apart sets the orthographic size
                // to 44. A spread far wider clamps it at 18, the smallest size reached here.
                h.Do("touch 100 500 300 500", "touch 0 500 400 500", "touch end");
                Assert.Equal(44, camera.orthographicSize);
                h.Do("touch 100 500 300 500", "touch -5000 500 5000 500", "touch end");
                Assert.Equal(18, camera.orthographicSize);
                // A huge drag at size 18 clamps the position at (−41.28, −50.28), compared to
                // three decimals.
                h.Do("touch 0 0", "touch 9000 9000", "touch end");
                Assert.Equal(-41.28f, camera.transform.position.x, 3);
                Assert.Equal(-50.28f, camera.transform.position.y, 3);

                // Once camera mode ends, drags no longer move the camera, so x stays at its
                // clamped value.
                h.Do("call UIManager MainCanvasController.HideCameraMode", "touch 0 0", "touch 500 500", "touch end");
                Assert.Equal(-41.28f, camera.transform.position.x, 3);
                Assert.True(MainSave.At("FooterCanvas").activeSelf);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TheScreenshotIsCapturedAndShared()
        {
            using (var h = MainSave.Open())
            {
                // LastShared is cleared so the assertion sees only this capture's share.
                SocialConnector.SocialConnector.LastShared = null;
                h.Do("call UIManager MainCanvasController.TakeCapture");
                string file = Path.Combine(h.Data, "screenshot.png");
                // The file must begin with the PNG signature bytes 0x89, 'P', 'N', 'G'.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
                // The share is recorded as message, URL and file path, joined by '|'.
                Assert.Equal("町をつくっています！|YOUR_STORE_URL|" + file, SocialConnector.SocialConnector.LastShared);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void CharactersWalkTheRoadsAndStopWhilePlacing()
        {
            using (var h = MainSave.Open())
            {
                // Seeding Unity's Random with 3 makes the walk repeatable; the corner tiles
                // asserted below hold only for this seed.
                UnityEngine.Random.InitState(3);
                var pigg = MainSave.At("IsoWorld/pigg_01").GetComponent<IsoTools.IsoObject>();
                // Road positions are collected from IsoWorld children tagged Road.
                var roads = MainSave.At("IsoWorld").transform.Cast<Transform>().Where(t => t.tag == "Road")
                    .Select(t => t.GetComponent<IsoTools.IsoObject>().position).ToList();
                var seen = new System.Collections.Generic.HashSet<Vector3>();
                // 40 samples, 0.25 s apart, cover 10 s of walking, and every sampled tile must be
                // a road tile.
                for (int i = 0; i < 40; i++)
                {
                    h.Do("wait 0.25");
                    var tile = pigg.tilePosition;
                    Assert.Contains(tile, roads);
                    seen.Add(tile);
                }
                // On this seed it walked both arms of the L-shaped road, turning at its corner.
                Assert.Contains(new Vector3(-3, -1, 0), seen);
                Assert.Contains(new Vector3(-1, -3, 0), seen);

                // Clicking the structure button in the building tab enters place mode, which must
                // freeze the character's position and set its animator speed to 0.
                h.Do("call UIManager MainCanvasController.ShowMenu", "call UIManager TabBarController.TapBuilding",
                    "click " + MainSave.Content + "StructureButton(Clone)");
                var stopped = pigg.position;
                h.Do("wait 1");
                Assert.Equal(stopped, pigg.position);
                Assert.Equal(0, pigg.GetComponent<Animator>().speed);
                // Cancelling place mode must get it moving again within a second.
                h.Do("call UIManager MainCanvasController.CancelPlaceMode", "wait 1");
                Assert.NotEqual(stopped, pigg.position);

                // A fourth road off the middle of the long arm makes a junction there; only a turn
                // on that junction's whole tile leads onto it.
                AreaData area = DBController.GetInstance().areaTable.SelectFromCurrentArea();
                // string.Replace swaps every "]}" in the keys text, so this acts as a single
                // insert of the 4_2 road only when the text has one such sequence, at its end.
                area.keys = area.keys.Replace("]}", ",{\"grid\":\"4_2\",\"code\":\"01_road\",\"direction\":1}]}");
                DBController.GetInstance().areaTable.UpdateKey(area);
                // Reopening rebuilds the town from the updated keys and creates a new pigg_01, so
                // the reference is fetched again.
                h.StartMain().Do("wait 0.1");
                // Reseeding after StartMain starts the walk from the same random state whatever
                // opening drew.
                UnityEngine.Random.InitState(3);
                pigg = MainSave.At("IsoWorld/pigg_01").GetComponent<IsoTools.IsoObject>();
                seen.Clear();
                // 120 samples, 0.5 s apart, give 60 s of walking, long enough on this seed to
                // reach the asserted tile.
                for (int i = 0; i < 120; i++)
                {
                    h.Do("wait 0.5");
                    seen.Add(pigg.tilePosition);
                }
                Assert.Contains(new Vector3(-4, -2, 0), seen);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TheAdStripAndTheScreenFigures()
        {
            using (var h = MainSave.Open())
            {
                var strip = MainSave.At("AdBackground").GetComponent<SpriteRenderer>();
                // The strip behind the ad banner is plain black.
                Assert.Equal(new Color(0, 0, 0), strip.color);
                // The camera shows 96 units over 1136 pixels; the banner is 50 dip at 320 dpi.
                Assert.Equal(54.085f, strip.size.x, 3);
                // Worked: 96 / 1136 ≈ 0.08451 units per pixel. The banner is 50 dip × 320 / 160 =
                // 100 px, so 8.451 units high; the 640 px width gives 54.085 units.
                Assert.Equal(8.451f, strip.size.y, 3);
                // It sits on the screen's bottom edge, behind the banner.
                Assert.Equal(-48 + 8.451f / 2, strip.transform.position.y, 2);
                // A 640 × 1136 screen with a scale factor of 2, which matches the 320 / 160 used
                // for the banner height above.
                Assert.Equal(640, GameScreen.width);
                Assert.Equal(1136, GameScreen.height);
                Assert.Equal(1, DeviceUtil.getScale());
                Assert.Equal(2, DeviceUtil.getScaleFactor());
                Assert.Empty(Runtime.Errors);
            }
        }
    }
}

// The main screen's menu from the Player: its tabs, the mayor skill, building and completing a
// town, the limited-time skills and the shop.
using System;
using System.Linq;
using Cyz;
using GoogleMobileAds.Api;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test opens a prepared save on the Main scene through MainSave and drives the menu with
    /// the Player's command strings. It reads the outcome back from scene objects, the save
    /// database and the log; Dispose has MainSave forget its master data after each test.
    /// </summary>
    public class MainMenuTests : IDisposable
    {
        public void Dispose() { MainSave.ForgetMasterData(); }

        const string Content = MainSave.Content;

        /// <summary>
        /// Splitting on the log marker yields one more piece than there are marker lines, hence the
        /// minus one.
        /// </summary>
        static int VideosShown(Harness h) { return h.Log.ToString().Split("[Ad] rewarded video shown").Length - 1; }

        /// <summary>
        /// Place mode is on exactly while PlaceModeCanvas is active.
        /// </summary>
        static bool Placing { get { return MainSave.At("PlaceModeCanvas").activeSelf; } }

        /// <summary>
        /// Names the children of the menu's content object in order; Content ends in a slash for
        /// child paths, so it is trimmed to address the object itself.
        /// </summary>
        static string Rows() { return string.Join(",", MainSave.At(Content.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.name)); }

        /// <summary>
        /// Opens the menu with too little coin and walks every tab, checking row order, labels and
        /// prices. A price button must switch from the disabled to the default sprite once coin or
        /// diamonds suffice.
        /// </summary>
        [Fact]
        public void TheMenuOpensClosesAndListsEachTabWithItsLooks()
        {
            using (var h = MainSave.Open())
            {
                MainSave.SetCoin(500);
                h.Do("call UIManager MainCanvasController.ShowMenu");
                Assert.True(MainSave.At("MenuCanvas").GetComponent<Animator>().GetBool("IsOpen"));
                Assert.False(MainSave.At("FooterCanvas").activeSelf);
                // The skill tab lists the limited-skill panel, a bar, the mayor's button, a bar
                // and the list title, then three skill panels each followed by a bar.
                Assert.Equal("LimitSkillPanel,HorizontalBar(Clone),SkillButton(Clone),HorizontalBar(Clone),SkillListTitle(Clone)"
                    + string.Concat(Enumerable.Repeat(",SkillPanel(Clone),HorizontalBar(Clone)", 3)), Rows());

                // The wait gives the tab a frame to rebuild its rows.
                h.Do("call UIManager TabBarController.TapBuilding", "wait 0.1");
                Assert.Equal("StructureButton(Clone),HorizontalBar(Clone),StructureButton(Clone),HorizontalBar(Clone)", Rows());
                var house = MainSave.At(Content + "StructureButton(Clone)");
                Assert.Equal("いえ", house.GetComponentInChildren<Text>().text);
                // The house costs 1000, shown through CoinUtil as 1.00k; with 500 coin its button
                // is disabled.
                Assert.Equal("1.00k", MainSave.Text(Content + "StructureButton(Clone)/PriceButton/Text"));
                Assert.Equal("Sprites/UI/button1_disabled", MainSave.Sprite(Content + "StructureButton(Clone)/PriceButton"));
                // Affordable now: the row lights up on the next frame.
                PointController.GetInstance().IncreaseCoin(1000);
                h.Do("wait 0.1");
                Assert.Equal("Sprites/UI/button1_default", MainSave.Sprite(Content + "StructureButton(Clone)/PriceButton"));

                h.Do("call UIManager TabBarController.TapDecorate", "wait 0.1");
                Assert.Equal("300.00", MainSave.Text(Content + "StructureButton(Clone)/PriceButton/Text"));
                // Logged in five days: the castle is open while the tower stays locked.
                DBController.GetInstance().userTable.Update(new UserData { id = 1, login = 5, town = "" });
                h.Do("call UIManager TabBarController.TapSpecial", "wait 0.1");
                // The first special row is locked, so it shows its requirement in place of a
                // price.
                Assert.Equal("レベル3", MainSave.Text(Content + "StructureButton(Clone)/PriceButton/Text"));
                Assert.Equal("&", MainSave.Text(Content + "StructureButton(Clone)/PriceButton/Icon"));
                Assert.Equal("Sprites/UI/button1_disabled", MainSave.Sprite(Content + "StructureButton(Clone)[1]/PriceButton"));
                // A row after a locked one still lights up once affordable.
                PointController.GetInstance().IncreaseCoin(50000);
                h.Do("wait 0.1");
                Assert.Equal("Sprites/UI/button1_default", MainSave.Sprite(Content + "StructureButton(Clone)[1]/PriceButton"));
                // Coin does not unlock a locked row: the first stays disabled.
                Assert.Equal("Sprites/UI/button1_disabled", MainSave.Sprite(Content + "StructureButton(Clone)/PriceButton"));

                // The seeded 50 diamonds drop to 20.
                PointController.GetInstance().DecreaseDiamond(30);
                h.Do("call UIManager TabBarController.TapShop", "wait 0.1");
                Assert.Equal(4, MainSave.At(Content.TrimEnd('/')).transform.Cast<Transform>().Count(t => t.name == "ShopButton"));
                Assert.Equal("動画広告を視聴", MainSave.Text(Content + "ShopButton/PriceButton/Text"));
                // The 25-diamond gem row, after the two reward rows, lights up once 20 diamonds become 25.
                Assert.Equal("Sprites/UI/button1_disabled", MainSave.Sprite(Content + "ShopButton[3]/PriceButton"));
                PointController.GetInstance().IncreaseDiamond(5);
                h.Do("wait 0.1");
                Assert.Equal("Sprites/UI/button1_default", MainSave.Sprite(Content + "ShopButton[3]/PriceButton"));

                h.Do("call UIManager MainCanvasController.HideMenu", "wait 0.1");
                Assert.True(MainSave.At("FooterCanvas").activeSelf);
                Assert.False(MainSave.At("MenuCanvas").GetComponent<Animator>().GetBool("IsOpen"));
                // Rows are cleared only once the close has run its course, after the first wait
                // and this one.
                h.Do("wait 0.25");
                Assert.Equal("", Rows());
                // Opened again on the skill tab.
                h.Do("call UIManager MainCanvasController.ShowMenu");
                // Reopening starts on the skill tab rather than the shop tab left open.
                Assert.StartsWith("LimitSkillPanel", Rows());
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// 99 coin is one short of the 100 for level 2, so nothing changes; 100 buys it and leaves
        /// 0 with a tap reward of 2. 111000 then pays exactly for levels 3 to 5, after which the
        /// button shows MAX and no price.
        /// </summary>
        [Fact]
        public void TheMayorSkillLevelsUpToMaxAndIsRefusedWhenCoinIsShort()
        {
            using (var h = MainSave.Open())
            {
                // Sound effects are enabled so the level-up sound is recorded as a one-shot.
                h.Do("call AudioPlayer AudioPlayer.SetEnabledSe 1", "call UIManager MainCanvasController.ShowMenu");
                MainSave.SetCoin(99);
                h.Do("click " + Content + "SkillButton(Clone)");
                Assert.Equal(1, PointController.GetInstance().GetSkillLevel("mayor"));
                Assert.Equal(99, MainSave.Point.coin);

                MainSave.SetCoin(100);
                h.Do("click " + Content + "SkillButton(Clone)", "wait 0.1");
                Assert.Equal(2, PointController.GetInstance().GetSkillLevel("mayor"));
                Assert.Equal(0, MainSave.Point.coin);
                Assert.Equal(2, MainSave.Point.tapCoin);
                Assert.Equal("2.00", MainSave.Text("MenuCanvas/Background/TapCoinField/NumberText"));
                Assert.Equal("町長レベル2", MainSave.Text(Content + "SkillButton(Clone)/LevelText"));
                Assert.Equal("Sounds/level_up", MainSave.At("AudioPlayer/SePlayer").GetComponent<AudioSource>().oneShots.Last().name);

                MainSave.SetCoin(111000);
                for (int i = 0; i < 4; i++) h.Do("click " + Content + "SkillButton(Clone)", "wait 0.1");
                Assert.Equal(5, PointController.GetInstance().GetSkillLevel("mayor"));
                Assert.Equal(20, MainSave.Point.tapCoin);
                Assert.Equal(0, MainSave.Point.coin);
                Assert.Equal("町長レベルMAX", MainSave.Text(Content + "SkillButton(Clone)/LevelText"));
                Assert.Equal("-", MainSave.Text(Content + "SkillButton(Clone)/LevelUpButton/PriceText"));
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// Place mode is refused when coin is short and for a locked special row, and entered for
        /// an affordable house. It is cancelled without cost, then confirmed with a rotation; after
        /// a restart the house stands turned on the same tile, with one fewer free tile.
        /// </summary>
        [Fact]
        public void ABuildingPlacedOnAChosenTileIsThereWhenMainOpensAgain()
        {
            using (var h = MainSave.Open())
            {
                h.Do("call UIManager MainCanvasController.ShowMenu", "call UIManager TabBarController.TapBuilding");
                MainSave.SetCoin(999);
                h.Do("click " + Content + "StructureButton(Clone)");
                Assert.False(Placing);
                h.Do("call UIManager TabBarController.TapSpecial");
                MainSave.SetCoin(100000);
                h.Do("click " + Content + "StructureButton(Clone)");
                Assert.False(Placing);

                h.Do("call UIManager TabBarController.TapBuilding", "click " + Content + "StructureButton(Clone)");
                Assert.True(Placing);
                Assert.False(MainSave.At("HeaderCanvas").activeSelf);
                // The base tiles of the town; the tile a pending building covers is hidden while
                // the others stay shown.
                var tiles = MainSave.At("IsoWorld").transform.Cast<Transform>().Where(t => t.name == "01_base").Select(t => t.gameObject).ToList();
                var pending = MainSave.At("IsoWorld/01_house");
                Assert.Equal("Temporary", pending.tag);
                // A pending building starts at (-1, -1), covering the first tile, which is hidden.
                Assert.Equal(new Vector3(-1, -1, 0), pending.GetComponent<IsoTools.IsoObject>().position);
                Assert.False(tiles[0].activeSelf);
                // The first shown tile is the next one, grid 2_1.
                h.Do("click IsoWorld/01_base");
                Assert.Equal(new Vector3(-2, -1, 0), pending.GetComponent<IsoTools.IsoObject>().position);
                Assert.True(tiles[0].activeSelf);
                Assert.False(tiles[1].activeSelf);
                h.Do("call UIManager MainCanvasController.CancelPlaceMode");
                // The menu canvas was hidden while placing, so its animator starts over and opens again.
                Assert.True(MainSave.At("UIManager").GetComponent<MainCanvasController>().menuAnimator.GetBool("IsOpen"));
                // Cancelling destroys the pending building and shows every tile again without
                // charging.
                Assert.True(pending == null);
                Assert.True(tiles.All(t => t.activeSelf));
                Assert.Equal(100000, MainSave.Point.coin);

                h.Do("call UIManager TabBarController.TapBuilding", "click " + Content + "StructureButton(Clone)",
                    "click IsoWorld/01_base", "call UIManager MainCanvasController.RotateStructure", "call UIManager MainCanvasController.EndPlaceMode");
                Assert.False(Placing);
                // Confirming pays 1000 of 100000 and raises time coin by 1.5; the key stores grid
                // 2_1 with direction -1 from the rotation.
                Assert.Equal(99000, MainSave.Point.coin);
                Assert.Equal(1.5, MainSave.Point.timeCoin);
                Assert.Equal("1/4", MainSave.Text("HeaderCanvas/Background/HeaderBackground/StructureCount"));
                Assert.Contains("{\"grid\":\"2_1\",\"code\":\"01_house\",\"direction\":-1}", DBController.GetInstance().areaTable.SelectFromCurrentArea().keys);

                // StartMain restarts the game on the same save folder and steps until Main is
                // open.
                h.StartMain().Do("wait 0.1");
                var house = MainSave.At("IsoWorld/01_house");
                Assert.Equal("Structures", house.tag);
                Assert.Equal(new Vector3(-2, -1, 0), house.GetComponent<IsoTools.IsoObject>().position);
                // The rotation shows as a mirrored x scale of -1, and the used tile is no longer
                // among the base tiles, leaving 3.
                Assert.Equal(-1, house.transform.localScale.x);
                Assert.Equal(3, MainSave.At("IsoWorld").transform.Cast<Transform>().Count(t => t.name == "01_base"));
                Assert.Equal("1/4", MainSave.Text("HeaderCanvas/Background/HeaderBackground/StructureCount"));
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// Four houses fill the four base tiles, and the town must complete exactly once. The town
        /// code is saved, one town_comp event is sent, the menu closes and the completion footer
        /// shows after three seconds.
        /// </summary>
        [Fact]
        public void BuildingOnEveryBaseTileCompletesTheTownOnce()
        {
            using (var h = MainSave.Open())
            {
                h.Do("call AudioPlayer AudioPlayer.SetEnabledSe 1", "call UIManager MainCanvasController.ShowMenu", "call UIManager TabBarController.TapBuilding");
                // Counted first so that only this test's completion event is measured.
                int sent = Fox.Sent.Count(e => e.eventName == "town_comp");
                for (int i = 0; i < 4; i++)
                    h.Do("click " + Content + "StructureButton(Clone)", "call UIManager MainCanvasController.EndPlaceMode");
                Assert.Equal("4/4", MainSave.Text("HeaderCanvas/Background/HeaderBackground/StructureCount"));
                Assert.Equal("Sounds/comp_town", MainSave.At("AudioPlayer/SePlayer").GetComponent<AudioSource>().oneShots.Last().name);
                Assert.True(MainSave.At("CompleteHeaderCanvas").GetComponent<Animator>().GetBool("IsComplete"));
                Assert.False(MainSave.At("MenuCanvas").activeSelf);
                Assert.Equal("01", DBController.GetInstance().userTable.SelectFromPrimaryKey(1).town);
                Assert.Equal(sent + 1, Fox.Sent.Count(e => e.eventName == "town_comp"));
                // Four buildings at 1.5 each give a time coin of 6.
                Assert.Equal(6, MainSave.Point.timeCoin);
                Assert.False(MainSave.At("CompleteFooterCanvas").activeSelf);
                h.Do("wait 3");
                Assert.True(MainSave.At("CompleteFooterCanvas").activeSelf);

                h.Do("call UIManager MainCanvasController.ShowCompleteDialog");
                Assert.True(MainSave.At("DialogCanvas/CompleteTown").activeSelf);
                Assert.Equal("はじまりの町が", MainSave.Text("DialogCanvas/CompleteTown/TownNameText"));
                Assert.Equal("Sprites/UI/town_thumb/01", MainSave.Sprite("DialogCanvas/CompleteTown/TownImage"));
                Assert.False(MainSave.At("CompleteHeaderCanvas").activeSelf);
                h.Do("call UIManager MainCanvasController.HideCompleteDialog");
                Assert.False(MainSave.At("DialogCanvas/CompleteTown").activeSelf);

                // No free tile is left.
                h.Do("call UIManager MainCanvasController.ShowMenu", "call UIManager TabBarController.TapBuilding", "click " + Content + "StructureButton(Clone)");
                Assert.False(Placing);
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// Youtuber runs 600 seconds after a video, and clicks during its run or cooldown show no
        /// video. Millionaire needs mayor level 2, and entertainer starts three seconds after
        /// sharing. Reset clears a cooldown while running skills continue.
        /// </summary>
        [Fact]
        public void LimitedTimeSkillsRunThenCoolDownAndAreRefusedMeanwhile()
        {
            using (var h = MainSave.Open())
            {
                h.Do("call UIManager MainCanvasController.ShowMenu");
                string panel = Content + "LimitSkillPanel/";
                h.Do("click " + panel + "youtuberButton");
                // One click shows one rewarded video before the skill starts.
                Assert.Equal(1, VideosShown(h));
                h.Do("wait 0.1");
                Assert.True(MainSave.Timer.IsEffect("youtuber"));
                // The stored youtuber time lies 600 seconds ahead while the effect runs, give or
                // take a second.
                Assert.InRange(MainSave.Times.youtuber - MainSave.Now, 599, 600);
                Assert.Equal("ユーチューバー", MainSave.Text("LimitSkillCanvas/Title"));
                Assert.True(MainSave.At("LimitSkillCanvas").GetComponent<Animator>().GetBool("IsEffect"));
                Assert.Equal("発動中", MainSave.Text(panel + "youtuberButton/Image/LabelText"));
                h.Do("wait 3");
                Assert.False(MainSave.At("LimitSkillCanvas").GetComponent<Animator>().GetBool("IsEffect"));
                // Refused while it runs and while it cools down: no video is shown.
                h.Do("click " + panel + "youtuberButton");
                // Moving that time ten seconds into the past puts youtuber in cooldown.
                MainSave.TimeTable.UpdateYoutuber(new TimeData { id = 1, youtuber = MainSave.Now - 10 });
                h.Do("click " + panel + "youtuberButton");
                Assert.Equal(1, VideosShown(h));

                // Millionaire is locked below mayor level 2: its button does nothing.
                h.Do("click " + panel + "millionaireButton", "wait 0.1");
                Assert.Equal(0, MainSave.Times.millionaire);
                PointController.GetInstance().IncreaseSkillLevel("mayor");
                // Reopening the skill tab rebuilds the panel at the new level before the click.
                h.Do("call UIManager TabBarController.TapSkill", "wait 0.1", "click " + panel + "millionaireButton");
                Assert.True(MainSave.Timer.IsEffect("millionaire"));
                Assert.Equal("億万長者", MainSave.Text("LimitSkillCanvas/Title"));

                // Entertainer starts three seconds after the share.
                SocialConnector.SocialConnector.LastShared = null;
                h.Do("call UIManager MainCanvasController.UseSkill entertainer");
                Assert.Equal("町をつくっています！|YOUR_STORE_URL|", SocialConnector.SocialConnector.LastShared);
                // 2.9 seconds is just before the three-second delay and 3.1 just after.
                h.Do("wait 2.9");
                Assert.False(MainSave.Timer.IsEffect("entertainer"));
                h.Do("wait 0.2");
                Assert.True(MainSave.Timer.IsEffect("entertainer"));

                // Reset, after a video: the cooling youtuber is free, the running ones keep going.
                h.Do("click " + panel + "resetButton", "wait 1");
                Assert.Equal(2, VideosShown(h));
                // Reset zeroes the cooling youtuber's time, so its label is blank, while
                // millionaire keeps running.
                Assert.Equal(0, MainSave.Times.youtuber);
                Assert.True(MainSave.Timer.IsEffect("millionaire"));
                Assert.Equal("待機中", MainSave.Text(panel + "resetButton/Image/LabelText"));
                Assert.Equal("", MainSave.Text(panel + "youtuberButton/Image/LabelText"));
                // A second reset is refused: the video count stays at 2.
                h.Do("click " + panel + "resetButton");
                Assert.Equal(2, VideosShown(h));
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// Reward rows pay after a video and then wait out an hour. Gem rows ask for confirmation
        /// and spend diamonds, and do nothing without enough.
        /// </summary>
        [Fact]
        public void ShopRewardRowsCoolDownAndGemRowsNeedDiamonds()
        {
            using (var h = MainSave.Open())
            {
                h.Do("call UIManager MainCanvasController.ShowMenu", "call UIManager TabBarController.TapShop");
                double coin = MainSave.Point.coin;
                h.Do("click " + Content + "ShopButton", "wait 1");
                Assert.Equal(coin + 10000, MainSave.Point.coin);
                Assert.Equal(CoinUtil.CalucUnit(coin + 10000), MainSave.Text("MenuCanvas/Background/CoinField/NumberText"));
                Assert.True(MainSave.Now - MainSave.Times.shopCoin <= 1);
                // The label counts down to an hour after the claim.
                Assert.Contains(MainSave.Text(Content + "ShopButton/PriceButton/Text"), MainSave.Countdown(MainSave.Times.shopCoin + 3600));
                Assert.Equal("Sprites/UI/button1_disabled", MainSave.Sprite(Content + "ShopButton/PriceButton"));
                h.Do("click " + Content + "ShopButton");
                Assert.Equal(coin + 10000, MainSave.Point.coin);
                Assert.Equal(1, VideosShown(h));

                // The diamond reward adds 5 to the 50 on the save.
                h.Do("call UIManager TabBarController.OnClickShop diamond");
                Assert.Equal(55, MainSave.Point.diamond);

                PointController.GetInstance().IncreaseTimeCoin(2);
                coin = MainSave.Point.coin;
                h.Do("call UIManager TabBarController.OnClickShop gem_1h");
                Assert.True(MainSave.At("DialogCanvas/DecreaseConfirm").activeSelf);
                Assert.Equal("j10", MainSave.Text("DialogCanvas/DecreaseConfirm/DiamondText"));
                h.Do("call UIManager MainCanvasController.BuyShopItem");
                Assert.False(MainSave.At("DialogCanvas/DecreaseConfirm").activeSelf);
                // With a time coin of 2, the hour bought gives 2 × 3600 = 7200 coin plus 100, and
                // costs 10 diamonds, 55 down to 45.
                Assert.Equal(coin + 2 * 3600 + 100, MainSave.Point.coin);
                Assert.Equal(45, MainSave.Point.diamond);

                // 45 − 21 leaves 24 diamonds, too few for gem_3h, so no confirmation opens.
                PointController.GetInstance().DecreaseDiamond(21);
                h.Do("call UIManager TabBarController.OnClickShop gem_3h");
                Assert.False(MainSave.At("DialogCanvas/DecreaseConfirm").activeSelf);
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// The coin reward uses up the one failing load. The diamond reward then finds no video, so
        /// it grants nothing and records no time.
        /// </summary>
        [Fact]
        public void AFailedVideoLoadGrantsNothingAndIsRetried()
        {
            using (var h = MainSave.Open())
            {
                // The next video's load, after this one closes, fails.
                AdNetwork.FailNextLoads = 1;
                h.Do("call UIManager TabBarController.OnClickShop coin");
                Assert.Equal(0, AdNetwork.FailNextLoads);
                h.Do("call UIManager TabBarController.OnClickShop diamond");
                Assert.Equal(50, MainSave.Point.diamond);
                Assert.Equal(0, MainSave.Times.shopDiamond);
                // After three seconds the reload has succeeded and the same click pays 5 diamonds.
                h.Do("wait 3", "call UIManager TabBarController.OnClickShop diamond");
                Assert.Equal(55, MainSave.Point.diamond);
                Assert.Empty(Runtime.Errors);
            }
        }
    }
}

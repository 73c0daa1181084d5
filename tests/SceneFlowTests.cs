// The Start scene's routing, the tutorial, the setting screen, the loading overlay and banners at
// start, and the back key, played through the Player's scene table.
using System;
using System.IO;
using System.Linq;
using Cyz;
using GoogleMobileAds.Api;
using Player;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SceneFlowTests
    {
        /// <summary>
        /// Each helper finds an object by its full hierarchy path through Host.FindAny and reads
        /// one property, so the tests name UI parts by path instead of holding references across
        /// scene loads.
        /// </summary>
        static string Text(string path) { return Host.FindAny(path).GetComponent<Text>().text; }
        /// <summary>
        /// activeInHierarchy is false whenever any parent is inactive, so this checks that the
        /// object is really shown and not only that its own flag is set.
        /// </summary>
        static bool Active(string path) { return Host.FindAny(path).activeInHierarchy; }
        /// <summary>
        /// The asserted sprite names carry their resource path, such as "Sprites/UI/switch_on", so
        /// comparisons use the whole path.
        /// </summary>
        static string Sprite(string path) { return Host.FindAny(path).GetComponent<Image>().sprite.name; }
        /// <summary>
        /// Music counts as playing when the AudioSource on AudioPlayer's bgmPlayer object reports
        /// isPlaying.
        /// </summary>
        static AudioSource Bgm() { return AudioPlayer.GetInstance().bgmPlayer.GetComponent<AudioSource>(); }

        /// <summary>Whether a tap coin sound plays now, i.e. whether SE is enabled in AudioPlayer.</summary>
        static bool SePlays()
        {
            var se = AudioPlayer.GetInstance().sePlayer.GetComponent<AudioSource>();
            // Counting one-shots before and after makes the check independent of sounds that
            // earlier steps played: the count grows only when this Play call reaches the SE
            // source.
            int before = se.oneShots.Count;
            AudioPlayer.GetInstance().Play(AudioPlayer.Effect.TapCoin);
            return se.oneShots.Count > before;
        }

        [Fact]
        public void AFirstRunOpensTheTutorialAndALaterRunMainBehindTheTips()
        {
            // Start boots on a fresh save, so after half a second a first run, with the tutorial
            // not cleared, lands on Tutorial and the database file and its default rows exist.
            using (var h = new Harness().Start())
            {
                h.Do("wait 0.5");
                Assert.Equal("Tutorial", Runtime.ActiveScene);
                Assert.True(File.Exists(Path.Combine(h.Data, "database.db")));
                var db = DBController.GetInstance();
                Assert.Equal(200000, db.pointTable.SelectFromPrimaryKey(1).coin);
                Assert.NotNull(db.timeTable.SelectFromPrimaryKey(1));
                Assert.Equal(0, db.userTable.SelectFromPrimaryKey(1).login);
                Assert.True(Bgm().isPlaying);
                Assert.True(SePlays());
                // On a first run the tips overlay is never shown; it appears only on the route
                // into Main.
                Assert.False(Active("LoadingCanvas/TipsLoading"));

                // The cleared flag is saved before the host stops, so the second Start reads it
                // from the same data folder and routes to Main.
                UserDataRepository.GetInstance().SetTutorialCleared(true);
                h.Host.Stop();
                h.Start().Do("wait 1");
                Assert.Equal("Main", Runtime.ActiveScene);
                Assert.True(Active("LoadingCanvas/TipsLoading"));
                Assert.Contains(Text("LoadingCanvas/TipsLoading/Tips/Text"), MasterDataRepository.GetInstance().GetTipsList());
                // After one second the overlay's counter reads 41%, the same value the Ad overlay
                // shows after one second in the overlay test.
                Assert.Equal("41%", Text("LoadingCanvas/TipsLoading/Percent"));
                Assert.True(Bgm().isPlaying);
                // Runtime.Errors gathers error messages logged during the run; each test ends by
                // requiring it to be empty.
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TheTutorialPagesThroughAndStartsOnlyWhenTheAgreementIsTicked()
        {
            using (var h = new Harness().Start())
            {
                // NextStep is the only forward control, and each call advances one page, so the
                // number of calls picks the page that is checked.
                const string next = "call Canvas TutorialCanvasController.NextStep";
                h.Do("wait 0.2", next, next);
                Assert.StartsWith("では", Text("Canvas/Background/Button/Prologue/Text"));
                // The third step leaves the prologue and shows STEP1, whose header back button
                // stays hidden on the first image page.
                h.Do(next);
                Assert.False(Active("Canvas/Background/Button/Prologue"));
                Assert.StartsWith("STEP1.", Text("Canvas/Background/TutorialImage/Text"));
                Assert.False(Active("Canvas/Background/TutorialImage/HeaderPanel/Button"));
                // Next followed by Previous comes back to STEP1 with its first picture, so
                // Previous undoes exactly one step.
                h.Do(next, "call Canvas TutorialCanvasController.Previous");
                Assert.StartsWith("STEP1.", Text("Canvas/Background/TutorialImage/Text"));
                Assert.Equal("Sprites/UI/tutorial_pic01", Sprite("Canvas/Background/TutorialImage/Image"));
                Assert.False(Active("Canvas/Background/TutorialImage/HeaderPanel/Button"));
                h.Do(next, next);
                Assert.StartsWith("STEP3.", Text("Canvas/Background/TutorialImage/Text"));
                Assert.Equal("わかった！", Text("Canvas/Background/TutorialImage/Button/Text"));
                // After STEP3 one step shows the TutorialEnd page and the next shows the Agreement
                // panel.
                h.Do(next);
                Assert.True(Active("Canvas/Background/Button/TutorialEnd"));
                h.Do(next);
                Assert.True(Active("Canvas/Background/Agreement"));

                // After this OnClickCheck the start button shows its disabled sprite, and
                // StartGame neither leaves the scene nor sets the cleared flag.
                h.Do("call Canvas TutorialCanvasController.OnClickCheck", "call Canvas TutorialCanvasController.StartGame", "wait 0.2");
                Assert.Equal("Tutorial", Runtime.ActiveScene);
                Assert.False(UserDataRepository.GetInstance().IsTutorialCleared());
                Assert.Equal("Sprites/UI/button1_disabled", Sprite("Canvas/Background/Agreement/Button"));

                // Opening the contract hides the agreement panel, and Close hides the contract
                // again.
                h.Do("call Canvas TutorialCanvasController.ShowContract");
                Assert.True(Active("ContractCanvas"));
                Assert.False(Active("Canvas/Background/Agreement"));
                h.Do("call Canvas TutorialCanvasController.Close");
                Assert.False(Active("ContractCanvas"));

                // The event count is recorded first so that only events sent by this start are
                // checked.
                int sent = Fox.Sent.Count;
                h.Do("call Canvas TutorialCanvasController.OnClickCheck", "call Canvas TutorialCanvasController.StartGame");
                Assert.Equal("Main", Runtime.ActiveScene);
                Assert.True(UserDataRepository.GetInstance().IsTutorialCleared());
                // Starting the game sends exactly one analytics event, named tutorial_comp.
                Assert.Equal("tutorial_comp", Fox.Sent.Skip(sent).Single().eventName);
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void SettingsAreSavedAppliedAndKeptAcrossARestart()
        {
            // StartMain boots straight into Main; the Setting scene is then loaded directly, the
            // way the game's menu would.
            using (var h = new Harness().StartMain())
            {
                SceneManager.LoadScene("Setting");
                h.Do("wait 0.1");
                Assert.Equal("Sprites/UI/switch_on", Sprite("Canvas/Background/BgmSwitch"));
                // Each switch takes effect at once: music stops, the tap sound goes silent, the
                // BGM flag is saved and both switch sprites turn off.
                h.Do("call Canvas SettingCanvasController.OnClickBgm", "call Canvas SettingCanvasController.OnClickSe");
                Assert.False(Bgm().isPlaying);
                Assert.False(SePlays());
                Assert.False(UserDataRepository.GetInstance().IsEnabledBgm());
                Assert.Equal("Sprites/UI/switch_off", Sprite("Canvas/Background/BgmSwitch"));
                Assert.Equal("Sprites/UI/switch_off", Sprite("Canvas/Background/SeSwitch"));

                // OpenMail is seen only through the host log's OpenURL line, and its body is
                // percent-escaped, so the expected OS and device lines are escaped with
                // Uri.EscapeDataString before matching.
                h.Do("call Canvas SettingCanvasController.OpenMail");
                string mail = h.Log.ToString().Split('\n').Single(l => l.StartsWith("[OpenURL] mailto:app_support@mail.example?subject="));
                Assert.Contains(Uri.EscapeDataString("OS       : Android OS 9 / API-28"), mail);
                Assert.Contains(Uri.EscapeDataString("Device   : " + SystemInfo.deviceModel), mail);

                // Going back to Main from settings also passes through the tips overlay.
                h.Do("call Canvas SettingCanvasController.ShowMainScene");
                Assert.Equal("Main", Runtime.ActiveScene);
                Assert.True(Active("LoadingCanvas/TipsLoading"));

                // After a restart on the same data, Main starts with music and tap sounds still
                // off, which shows both switches were saved.
                h.Host.Stop();
                h.Start().Do("wait 0.5");
                Assert.Equal("Main", Runtime.ActiveScene);
                Assert.False(Bgm().isPlaying);
                Assert.False(SePlays());

                SceneManager.LoadScene("Setting");
                h.Do("wait 0.1");
                Assert.Equal("Sprites/UI/switch_off", Sprite("Canvas/Background/BgmSwitch"));
                // A single toggle after the restart turns music back on and saves the flag as
                // enabled again.
                h.Do("call Canvas SettingCanvasController.OnClickBgm");
                Assert.True(Bgm().isPlaying);
                Assert.True(UserDataRepository.GetInstance().IsEnabledBgm());
                Assert.Empty(Runtime.Errors);
            }
        }

        [Fact]
        public void TheAdOverlayCountsItsPercentAndTheSmartPassOverlayShowsATip()
        {
            using (var h = new Harness().Start())
            {
                // The overlay name is passed as an argument, so Show and Hide drive the Ad and
                // SmartPass overlays through one controller.
                h.Do("call LoadingController LoadingController.Show Ad", "wait 1");
                Assert.Equal("41%", Text("LoadingCanvas/AdLoading/Percent"));
                h.Do("wait 2");
                // By three seconds the counter has climbed from 41% to 100%.
                Assert.Equal("100%", Text("LoadingCanvas/AdLoading/Percent"));
                h.Do("call LoadingController LoadingController.Hide Ad", "call LoadingController LoadingController.Show SmartPass");
                Assert.False(Active("LoadingCanvas/AdLoading"));
                Assert.Contains(Text("LoadingCanvas/SmartPassLoading/Tips/Text"), MasterDataRepository.GetInstance().GetTipsList());
                Assert.Empty(Runtime.Errors);

                // A second Start scene: its loading controller and banner loader give way to the kept ones.
                int banners = h.Log.ToString().Split('\n').Count(l => l.StartsWith("[Ad] banner"));
                SceneManager.LoadScene("Start");
                h.Do("wait 0.1");
                // The controller kept from the first scene stays enabled and keeps its SmartPass
                // overlay up, so the new scene neither replaced nor reset it.
                Assert.True(LoadingController.GetInstance().isActiveAndEnabled);
                Assert.True(Active("LoadingCanvas/SmartPassLoading"));
                Assert.Equal(banners, h.Log.ToString().Split('\n').Count(l => l.StartsWith("[Ad] banner")));
            }
        }

        [Fact]
        public void AFailedBannerLoadIsRetriedAfterTheSceneChanges()
        {
            // FailNextLoads is static, so it is set before the harness starts and cleared in
            // finally to keep later tests loading normally.
            AdNetwork.FailNextLoads = 1;
            try
            {
                using (var h = new Harness().Start())
                {
                    Assert.Contains("[Ad] banner YOUR_FOOTER_AD_UNIT_ID failed to load", h.Log.ToString());
                    // At 2.8 s no retry has loaded yet, and by 3.2 s the scene is Tutorial and the
                    // banner has loaded, so the retry comes with the scene change.
                    h.Do("wait 2.8");
                    Assert.DoesNotContain("YOUR_FOOTER_AD_UNIT_ID loaded", h.Log.ToString());
                    h.Do("wait 0.4");
                    Assert.Equal("Tutorial", Runtime.ActiveScene);
                    Assert.Contains("[Ad] banner YOUR_FOOTER_AD_UNIT_ID loaded", h.Log.ToString());
                    Assert.Empty(Runtime.Errors);
                }
            }
            finally { AdNetwork.FailNextLoads = 0; }
        }

        [Fact]
        public void TheBackKeyOpensOneExitDialogAndItsButtonsStayOrQuit()
        {
            using (var h = new Harness().StartMain())
            {
                // Exit dialogs are counted by their exact log line, so a changed title, message or
                // button text would make the count zero.
                Func<int> dialogs = () => h.Log.ToString().Split('\n').Count(l => l == "[Dialog] 確認: アプリケーションを終了させますか？ [終了] [キャンセル]");
                // Two Escape presses give one dialog, so a press while the dialog is open does not
                // stack a second one.
                h.Do("key Escape", "key Escape");
                Assert.Equal(1, dialogs());
                // A negative answer closes the dialog without quitting, and the next Escape opens
                // a fresh dialog, which raises the count to two.
                h.Do("answer negative", "wait 0.2");
                Assert.False(h.Host.Quit);
                h.Do("key Escape");
                Assert.Equal(2, dialogs());
                // Only the positive answer sets Host.Quit and writes the Quit log line.
                h.Do("answer positive", "wait 0.1");
                Assert.True(h.Host.Quit);
                Assert.Contains("[Quit]", h.Log.ToString());
                Assert.Empty(Runtime.Errors);
            }
        }
    }
}

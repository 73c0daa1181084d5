// The TalsaRa library, driven directly on the stand-in engine: each test makes
// the library's objects, runs frames and reads back what they did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using TalsaRa;
using UnityEngine;
using Xunit;

/// <summary>The settings class a LocalSaveManager caller writes: JSON files at the given path.</summary>
public class TalsaRaLocalSaveSettings : LocalSaveSettings
{
    /// <summary>
    /// Save writes the object as JsonUtility JSON and always reports success.
    /// </summary>
    public override bool Save<T>(string filePath, T dto) { File.WriteAllText(filePath, JsonUtility.ToJson(dto)); return true; }
    public override bool Load<T>(string filePath, out T dto)
    {
        // A missing file loads as default(T) and reports false.
        dto = File.Exists(filePath) ? JsonUtility.FromJson<T>(File.ReadAllText(filePath)) : default(T);
        return File.Exists(filePath);
    }
}

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the constructor and Dispose wrap every test
    /// with its own data folder and with cleared library statics.
    /// </summary>
    public class TalsaRaTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the tests' data folders apart.
        /// </summary>
        readonly string data = Path.Combine(Path.GetTempPath(), "talsara-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The content path and scene builder are recorded at construction so that Dispose can
        /// restore whatever a test changed.
        /// </summary>
        readonly string content = Runtime.ContentPath;
        readonly Action<string> scenes = Runtime.SceneBuilder;

        public TalsaRaTests()
        {
            Runtime.Reset();
            Runtime.DataPath = data;
            Directory.CreateDirectory(data);
            // Cached singletons and paths from an earlier test would otherwise point at that
            // test's deleted folder.
            ResetStatics();
        }

        public void Dispose()
        {
            Runtime.Reset();
            Runtime.ContentPath = content;
            Runtime.SceneBuilder = scenes;
            GUI.Pressed.Clear();
            ResetStatics();
            // A folder that cannot be deleted is left behind and does not fail the test.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }

        /// <summary>Process-wide caches the library keeps across objects: the log handler, the save manager, the documents path.</summary>
        static void ResetStatics()
        {
            // Each field is found by name through reflection; if a name no longer matches,
            // GetField returns null and the SetValue call throws.
            foreach (var (type, field) in new[] { (typeof(LoggerManager), "_logger"), (typeof(LocalSaveManager), "_instance"), (typeof(FileUtil), "_documentsPath") })
                type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>A content folder whose Resources hold the SoundDefine asset.</summary>
        void UseSoundDefine()
        {
            Runtime.ContentPath = Path.Combine(data, "content");
            Directory.CreateDirectory(Path.Combine(Runtime.ContentPath, "Resources"));
            // The define has one SE group, "ui", with tap and ok, and one BGM, "title", that loops
            // between 0.2 s and 0.8 s.
            File.WriteAllText(Path.Combine(Runtime.ContentPath, "Resources", "SoundDefine.json"),
                "{\"seGroup\":[{\"groupName\":\"ui\",\"se\":[{\"name\":\"tap\",\"fileName\":\"Sound/tap\"},{\"name\":\"ok\",\"fileName\":\"Sound/ok\"}]}]," +
                "\"bgm\":[{\"name\":\"title\",\"fileName\":\"Sound/BGM/title_theme\",\"loopSTime\":0.2,\"loopETime\":0.8}]}");
        }

        static AudioSource Bgm { get { return SoundManager.Instance.transform.Find("BGM").GetComponent<AudioSource>(); } }

        [Fact]
        public void SoundManagerPlaysLoopsFadesAndEndsBgmFromTheDefine()
        {
            UseSoundDefine();
            SoundManager.PlayBGM("title", true);
            Assert.Equal("title", SoundManager.GetPlayingBGMFile());
            Runtime.Run(1.5f);
            // 1.5 s on a 1 s clip looped at 0.2..0.8: jumps back at 0.8 twice, so 0.3 (the clip alone would give 0.5).
            Assert.Equal(0.3f, SoundManager.Instance.bgmTime, 2);
            // BGM plays at a default volume of 0.5.
            Assert.Equal(0.5f, Bgm.volume, 3);

            SoundManager.StopBGMFadeOut(1);
            Runtime.Run(0.5f);
            // A one-second fade halves the volume to 0.25 at 0.5 s, and by 1.1 s the track has
            // stopped.
            Assert.Equal(0.25f, Bgm.volume, 2);
            Runtime.Run(0.6f);
            Assert.False(SoundManager.IsPlayBGM());

            SoundManager.PlayBGMFadeIn("title", true, 1);
            // A fade-in starts at volume 0 and reaches 0.5 after one second.
            Assert.Equal(0f, Bgm.volume);
            Runtime.Run(0.5f);
            Assert.Equal(0.25f, Bgm.volume, 2);
            Runtime.Run(0.6f);
            Assert.Equal(0.5f, Bgm.volume, 3);
            SoundManager.StopBGM();
            Assert.False(SoundManager.IsPlayBGM());
            // With nothing playing, the playing file name is empty.
            Assert.Equal("", SoundManager.GetPlayingBGMFile());

            int ended = 0;
            // Started 0.3 s into the clip, so it ends 0.7 s later.
            SoundManager.PlayBGM("title", false, true, 0.3f, () => ended++);
            Assert.Equal(0.3f, Bgm.time, 3);
            Runtime.Run(0.6f);
            Assert.Equal(0, ended);
            // At 0.6 s the end has not come yet; by 0.8 s it has passed 0.7 s, so the callback
            // runs once and the track stops.
            Runtime.Run(0.2f);
            Assert.Equal(1, ended);
            Assert.False(SoundManager.IsPlayBGM());

            // A stop drops the callback: a stopped track never reports its end.
            SoundManager.PlayBGM("title", false, true, 0, () => ended++);
            SoundManager.StopBGM();
            Runtime.Run(1.5f);
            Assert.Equal(1, ended);

            // An unknown BGM name logs an error.
            SoundManager.PlayBGM("missing", true);
            Assert.Contains("missing bgm group is not contains in sound define.", Runtime.Errors);
        }

        [Fact]
        public void SoundManagerPlaysSeGroupsOnFreeLayersAndDucksBgmUnderVoice()
        {
            UseSoundDefine();
            // A group has to be loaded before PlaySE can find its entries.
            SoundManager.LoadSEGroup("ui");
            Assert.Equal(0, SoundManager.PlaySE("ui", "ok"));
            Assert.Equal("Sound/ok", SoundManager.GetSESource(0).clip.name);
            // SE layers also play at a volume of 0.5.
            Assert.Equal(0.5f, SoundManager.GetSESource(0).volume);
            // Auto layers are 0..SE_AUTO_LAYER_MAX; with all of them busy nothing is interrupted.
            for (int i = 1; i <= SoundManager.SE_AUTO_LAYER_MAX; i++) Assert.Equal(i, SoundManager.PlaySE("ui", "tap"));
            Assert.Equal(-1, SoundManager.PlaySE("ui", "tap"));
            // A layer given explicitly, here 12, is outside the auto range and plays even when
            // every auto layer is busy.
            Assert.Equal(12, SoundManager.PlaySE("ui", "tap", 12));
            SoundManager.StopSE(3);
            Assert.False(SoundManager.IsPlaySE(3));
            // Stopping layer 3 frees it, so the next auto play takes layer 3.
            Assert.Equal(3, SoundManager.PlaySE("ui", "tap"));
            // An unknown group or entry name returns -1.
            Assert.Equal(-1, SoundManager.PlaySE("sys", "tap"));
            Assert.Equal(-1, SoundManager.PlaySE("ui", "none"));

            // A group given as an asset; it is filled the way SoundManager fills the groups it builds.
            var jingle = ScriptableObject.CreateInstance<AudioGroupDefine>();
            jingle.groupName = "jingle";
            // The fanfare clip is 88200 samples at 44100 Hz, which is two seconds long.
            var fanfare = AudioClip.Create("fanfare", 88200, 1, 44100, false);
            typeof(AudioGroupDefine).GetField("_audio", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(jingle, new List<AudioDefine> { new AudioDefine("fanfare", fanfare, 0, 2) });
            SoundManager.LoadSEGroup(jingle);
            // StopSE with no layer stops every layer, so the fanfare takes layer 0 and the tap
            // takes layer 1.
            SoundManager.StopSE();
            Assert.Equal(0, SoundManager.PlaySE("jingle", "fanfare"));
            Assert.Equal(1, SoundManager.PlaySE("ui", "tap"));
            // At 1.5 s the two-second fanfare is still playing and the tap has finished.
            Runtime.Run(1.5f);
            Assert.True(SoundManager.IsPlaySE(0));
            Assert.False(SoundManager.IsPlaySE(1));

            // Unloading stops the group's layers and forgets it.
            SoundManager.PlaySE("ui", "tap", 1);
            SoundManager.UnLoadSEGroup("ui");
            Assert.False(SoundManager.IsPlaySE(1));
            Assert.True(SoundManager.IsPlaySE(0));
            Assert.Equal(-1, SoundManager.PlaySE("ui", "tap"));

            SoundManager.PlayBGM("title", true);
            // While the one-second voice plays, BGM is ducked to half, 0.25, and it returns to 0.5
            // once the voice ends.
            Assert.Equal(0, SoundManager.PlayVoice(AudioClip.Create("voice", 44100, 1, 44100, false)));
            Runtime.Run(0.3f);
            Assert.Equal(0.25f, Bgm.volume, 3);
            Runtime.Run(1.2f);
            Assert.False(SoundManager.IsPlayVoice(0));
            Assert.Equal(0.5f, Bgm.volume, 3);

            // The pitch reaches BGM, every SE layer up to 15 and voice layer 2 alike.
            SoundManager.SetPitch(2);
            Assert.Equal(2f, Bgm.pitch);
            Assert.Equal(2f, SoundManager.GetSESource(15).pitch);
            Assert.Equal(2f, SoundManager.GetVoiceSource(2).pitch);

            // Arguments are BGM, SE and voice volume in that order; BGM takes the new value after
            // one Step.
            SoundManager.SetUpGlovalVolume(0.8f, 0.4f, 0.6f);
            Runtime.Step();
            Assert.Equal(0.8f, Bgm.volume, 3);
            Assert.Equal(0.4f, SoundManager.GetSESource(SoundManager.PlaySE("jingle", "fanfare")).volume, 3);
            SoundManager.PlayVoice(AudioClip.Create("voice", 44100, 1, 44100, false), 1);
            Assert.Equal(0.6f, SoundManager.GetVoiceSource(1).volume, 3);
        }

        [Fact]
        public void SceneManagerReportsCompletesWaitsAndLoadsAdditively()
        {
            // Each loaded scene is built as one object named "Scene" plus the scene name, so a
            // scene's presence is checked with GameObject.Find.
            Runtime.SceneBuilder = name => new GameObject("Scene" + name);
            // "Old" plays the part of the current scene's content, which a non-additive change
            // removes.
            new GameObject("Old");
            var manager = TalsaRa.SceneManager.Instance;
            Runtime.Step();

            var progress = new List<float>();
            int completes = 0;
            // In wait-complete mode the load runs and reports progress but holds back the switch
            // until Complete is called.
            TalsaRa.SceneManager.RequestScene(ProjectScene.Main,
                new SceneChangeParms().OnUpdate(p => progress.Add(p)).OnComplete(() => completes++).SwitchWaitCompleteMode());
            Assert.True(TalsaRa.SceneManager.IsChangeScene());
            int refused = 0;
            // A request made while a change is running is refused with an error, and its
            // OnComplete never runs; refused is still 0 at the end.
            TalsaRa.SceneManager.RequestScene(ProjectScene.Setting, new SceneChangeParms().OnComplete(() => refused++));
            Assert.Contains("SceneManager: changing Main now, so cant change Setting", Runtime.Errors);

            // After one second the callbacks have run and CurrentScene is Main, yet the new scene
            // is not in place and Old remains, because the switch waits for Complete.
            Runtime.Run(1);
            Assert.Equal(1, completes);
            Assert.NotEmpty(progress);
            Assert.All(progress, p => Assert.InRange(p, 0f, 1f));
            Assert.Equal(ProjectScene.Main, manager.CurrentScene);
            Assert.Null(GameObject.Find("SceneMain"));
            Assert.NotNull(GameObject.Find("Old"));

            TalsaRa.SceneManager.Complete();
            Runtime.Run(0.1f);
            Assert.NotNull(GameObject.Find("SceneMain"));
            Assert.Null(GameObject.Find("Old"));
            Assert.False(TalsaRa.SceneManager.IsChangeScene());
            // The manager instance survives the change.
            Assert.Same(manager, TalsaRa.SceneManager.Instance);

            // The first change's handlers were removed; an additive load keeps the scene's objects.
            TalsaRa.SceneManager.RequestScene(ProjectScene.Setting, new SceneChangeParms().SwitchLoadAdditiveMode());
            Runtime.Run(0.2f);
            Assert.NotNull(GameObject.Find("SceneSetting"));
            Assert.NotNull(GameObject.Find("SceneMain"));
            Assert.Equal(1, completes);
            Assert.Equal(0, refused);
            // The additive load still updates PrevScene and CurrentScene.
            Assert.Equal(ProjectScene.Main, manager.PrevScene);
            Assert.Equal(ProjectScene.Setting, manager.CurrentScene);
        }

        [Fact]
        public void LoggerManagerWritesTheDaysFilePrunesOldOnesAndEncryptsInsideStartEncrypt()
        {
            string dir = Path.Combine(data, "Private Documents", "logs");
            Directory.CreateDirectory(dir);
            // The 20 ms pauses give the nine files distinct write times, so they can be ordered by
            // age.
            for (int i = 0; i < 9; i++)
            {
                File.WriteAllText(Path.Combine(dir, "old" + i + ".log"), "");
                System.Threading.Thread.Sleep(20);
            }
            new GameObject("LoggerManager").AddComponent<LoggerManager>();
            // The archive count (7) keeps the newest files.
            Assert.Equal(Enumerable.Range(2, 7).Select(i => "old" + i + ".log"), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));

            // LoggerSetupper gives the logger its crypter.
            new GameObject("LoggerSetupper").AddComponent<LoggerSetupper>();
            Assert.NotNull(LoggerManager.Instance.crypter);
            LoggerManager.logger.Log("plain line");
            // StartEncrypt returns a disposable scope; entries inside it are encrypted, and
            // disposing the scope turns encryption off again.
            using (LoggerManager.StartEncrypt())
            {
                LoggerManager.logger.LogWarning("tag", "secret");
            }
            Assert.False(LoggerManager.Instance.enableEncrypt);
            LoggerManager.logger.LogException(new InvalidOperationException("boom"));
            LoggerManager.Instance.CloseWriter();

            string[] lines = File.ReadAllLines(Path.Combine(dir, "app_log_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            // Each entry is two lines, a header ending in a tab, the level and a tab, followed by
            // the message; the file is named by the local date.
            Assert.EndsWith("\tLog\t", lines[0]);
            Assert.Equal("plain line", lines[1]);
            Assert.EndsWith("\tWarning\t", lines[2]);
            // An encrypted message is written as "#$" followed by the crypter's Base64 output; the
            // 11 bytes of "tag: secret" come out as 16 bytes.
            Assert.Equal("#$" + LoggerManager.Instance.crypter.EncryptBase64(Encoding.UTF8.GetBytes("tag: secret")), lines[3]);
            Assert.Equal(16, Convert.FromBase64String(lines[3].Substring(2)).Length);
            Assert.EndsWith("\tException\t", lines[4]);
            Assert.Equal("System.InvalidOperationException: boom", lines[5]);
            Assert.Empty(Runtime.Errors);
        }

        [Fact]
        public void SimpleLoggerWritesItsTimeInJapanAsHeader()
        {
            var logged = new List<string>();
            Application.LogCallback handler = (text, stack, type) => logged.Add(text);
            Application.logMessageReceived += handler;
            try { SimpleLogger.Log("hello"); }
            finally { Application.logMessageReceived -= handler; }
            string[] parts = logged.Single().Split('\n');
            Assert.Equal("hello", parts[1]);
            Assert.StartsWith("=== ", parts[0]);
            Assert.EndsWith(" ===", parts[0]);
            // The header has the form "=== time ===", so 4 characters are cut from each end, and
            // the time is expected within five seconds of UTC+9.
            var time = DateTime.Parse(parts[0].Substring(4, parts[0].Length - 8));
            Assert.InRange((time - DateTime.UtcNow.AddHours(9)).TotalSeconds, -5, 5);
        }

        [Fact]
        public void DelayCallerRunsScaledAndRealtimeCallsAndDropsCancelledOnes()
        {
            var calls = new List<string>();
            // At time scale 0.5 a scaled one-second call needs two real seconds, while the
            // realtime call fires after one.
            Time.timeScale = 0.5f;
            DelayCaller.DelayCall(1, () => calls.Add("scaled"));
            DelayCaller.DelayCallRealtime(1, () => calls.Add("realtime"));
            // DelayCall returns an id that CancelCall uses to drop the call before it runs.
            int? cancelled = DelayCaller.DelayCall(0.2f, () => calls.Add("cancelled"));
            DelayCaller.CancelCall(cancelled);
            Runtime.Run(1.1f);
            Assert.Equal(new[] { "realtime" }, calls);
            Runtime.Run(1);
            // The scaled call lands between 1.1 s and 2.1 s of real time.
            Assert.Equal(new[] { "realtime", "scaled" }, calls);

            DelayCaller.DelayCall(0.2f, () => calls.Add("reset"));
            DelayCaller.DelayCallRealtime(0.2f, () => calls.Add("reset"));
            // Reset drops pending calls of both kinds, so the count stays at two.
            DelayCaller.Reset();
            Runtime.Run(1);
            Assert.Equal(2, calls.Count);
            // With a null first argument, DelayCall returns null instead of an id.
            Assert.Null(DelayCaller.DelayCall(null, 1, () => calls.Add("no executor")));
        }

        public class Sample { public string name; public int count; }

        [Fact]
        public void LocalSaveManagerUsesItsCallersSettingsAndFailsWithoutThem()
        {
            Sample loaded;
            // Without a settings class, Save and Load both fail and log an error.
            Assert.False(LocalSaveManager.Save("sample.json", new Sample { name = "a", count = 1 }));
            Assert.False(LocalSaveManager.Load("sample.json", out loaded));
            Assert.Contains("LocalSaveSettings is not defined. Please define TalsaRaLocalSaveSettings class override this.", Runtime.Errors);

            // The caller's class lives in another assembly here; the runtime asks where it is.
            ResolveEventHandler resolve = (sender, args) => args.Name == "TalsaRaLocalSaveSettings" ? typeof(TalsaRaLocalSaveSettings).Assembly : null;
            AppDomain.CurrentDomain.TypeResolve += resolve;
            try
            {
                // The cached manager is cleared so that it looks for the settings class again now
                // that the type can be resolved.
                ResetStatics();
                Assert.True(LocalSaveManager.Save("sample.json", new Sample { name = "b", count = 2 }));
                // A relative file name is saved at the root of the data path.
                Assert.True(File.Exists(Path.Combine(data, "sample.json")));
                Assert.True(LocalSaveManager.Load("sample.json", out loaded));
                Assert.Equal("b", loaded.name);
                Assert.Equal(2, loaded.count);
                Assert.True(LocalSaveManager.Delete("sample.json"));
                Assert.False(LocalSaveManager.Exist("sample.json"));
            }
            finally { AppDomain.CurrentDomain.TypeResolve -= resolve; }
        }

        [Fact]
        public void QualityManagerRatesTheApiLevel()
        {
            // The phone reports API-28.
            Assert.Equal(Quality.HIGH, QualityManager.QualityLevel);
            // An OS string without an API level.
            Runtime.OperatingSystem = "iOS 12.1";
            // Setting a maximum device type does not change the level for an OS string without an
            // API level.
            QualityManager.SetQualityMaxDevice(QualityMaxDeviceType.IPHONE_5);
            Assert.Equal(Quality.HIGH, QualityManager.QualityLevel);
        }

        public class Target : MonoBehaviour
        {
            public readonly List<object> got = new List<object>();
            /// <summary>
            /// OnPress is private and is reached only by name, through the debug event button, with
            /// the button's value.
            /// </summary>
            void OnPress(object value) { got.Add(value); }
        }

        [Fact]
        public void DebugManagerDrawsMessagesUntilTheyExpireTextAndEventButtons()
        {
            var target = new GameObject("Target").AddComponent<Target>();
            DebugManager.Instance.IsDrawDebugInfo = true;
            // One short message and seven long ones fill eight boxes, so the ninth, "dropped", is
            // not drawn.
            DebugManager.DrawDebugMessageBox("short", 0.5f);
            for (int i = 1; i < 8; i++) DebugManager.DrawDebugMessageBox("long" + i, 2);
            DebugManager.DrawDebugMessageBox("dropped", 2);
            DebugManager.AddDebugText("text");
            // The event button sends the value 5 to the method named OnPress on the target.
            DebugManager.AddEventButton("Press", target.gameObject, "OnPress", 5);
            Runtime.Step();
            Assert.Contains("box: short", GUI.Drawn);
            Assert.Contains("box: long7", GUI.Drawn);
            Assert.DoesNotContain("box: dropped", GUI.Drawn);
            Assert.Contains("label: text" + Environment.NewLine, GUI.Drawn);
            Assert.Contains("button: Press", GUI.Drawn);

            // A name added to GUI.Pressed is treated as a press on the next Step, which calls the
            // handler.
            GUI.Pressed.Add("Press");
            Runtime.Step();
            Assert.Equal(new object[] { 5 }, target.got);

            // The expired message frees its slot for the next one.
            Runtime.Run(0.6f);
            Assert.DoesNotContain("box: short", GUI.Drawn);
            DebugManager.DrawDebugMessageBox("later", 1);
            Runtime.Step();
            Assert.Contains("box: later", GUI.Drawn);
            // The long messages, two seconds each, are still drawn next to the new one.
            Assert.Contains("box: long1", GUI.Drawn);
        }
    }
}

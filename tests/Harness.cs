// Starts the game the way the Player does, on a fresh save folder, and drives it with the
// Player's own commands.
using System;
using System.IO;
using Player;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Harness : IDisposable
    {
        public readonly StringWriter Log = new StringWriter();
        public readonly Host Host;
        public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public Harness() { Host = new Host(Log); }

        /// <summary>Starts (or restarts) the game on this harness's save folder, as a new process would.</summary>
        public Harness Start()
        {
            VitalMonitor.isInitialLoad = true;
            PiggController.MoveStart();
            Host.Start(Data);
            return this;
        }

        /// <summary>Starts on a save whose tutorial is cleared and runs until Main is open.</summary>
        public Harness StartMain()
        {
            Runtime.Reset();
            Runtime.DataPath = Data;
            UserDataRepository.GetInstance().SetTutorialCleared(true);
            Start();
            for (int i = 0; i < 300 && Runtime.ActiveScene != "Main"; i++) Runtime.Step();
            if (Runtime.ActiveScene != "Main") { UnityEngine.SceneManagement.SceneManager.LoadScene("Main"); Runtime.Step(); }
            return this;
        }

        public Harness Do(params string[] lines) { foreach (var l in lines) Host.Execute(l); return this; }

        public void Dispose()
        {
            Runtime.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}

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

        /// <summary>Starts (or restarts) the game on this harness's save folder.</summary>
        public Harness Start() { Host.Start(Data); return this; }

        public Harness Do(params string[] lines) { foreach (var l in lines) Host.Execute(l); return this; }

        public void Dispose()
        {
            Runtime.Reset();
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }
}

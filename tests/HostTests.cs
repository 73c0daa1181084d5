/*
 * Starts the game on a fresh save through the Harness, which moves straight on to the tutorial on
 * a first run, then checks that the Player's wait, call, show and quit commands take effect.
 */
using Player;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HostTests
    {
        [Fact]
        public void StartsAtSceneStartAndAnswersCommands()
        {
            using (var h = new Harness().Start())
            {
                Assert.Equal("Tutorial", Runtime.ActiveScene); // a first run leaves Start for the tutorial in its first frame
                h.Do("wait 1", "call AudioPlayer AudioPlayer.SetEnabledBgm 1", "show LoadingCanvas", "quit");
                Assert.True(GameObject.Find("AudioPlayer/BgmPlayer").GetComponent<AudioSource>().isPlaying);
                Assert.Contains("TipsLoading [off]", h.Log.ToString());
                Assert.True(h.Host.Quit);
                Assert.Empty(Runtime.Errors);
            }
        }
    }
}

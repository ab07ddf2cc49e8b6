/*
 * Drives a fresh game harness through startup, checking that the company screen runs alone and
 * plays its clip, then gives way to a title screen with music.
 */
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using XNALibrary;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void CompanyScreenRunsAloneThenTitleWithMusic()
        {
            using (var h = new GameHarness())
            {
                Assert.Equal(new[] { "Company" }, h.Running());
                h.Seconds(1.5);
                Assert.Equal(Screen.ScreenState.Active, h.Screen("Company").CurrentScreenState);
                Assert.Equal(MediaState.Playing, h.Screen<Backyard_Battles.CompanyScreen>("Company").player.State);

                // The clip plays for its length in real time.
                var clock = System.Diagnostics.Stopwatch.StartNew();
                // Capped at five wall-clock seconds, so if the title screen never appears the loop
                // ends and the later assertions fail instead of hanging.
                while (clock.Elapsed.TotalSeconds < 5 && !h.Running().Contains("Title"))
                    h.Frames(1);
                h.Seconds(1.1);
                // Comparing with a one-element array means the company screen must no longer be
                // running.
                Assert.Equal(new[] { "Title" }, h.Running());
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(GameManager.audio.IsSongActive);
            }
        }
    }
}

/*
 * Drives the trial level through a test harness that feeds keyboard and virtual gamepad input
 * frame by frame. It then checks the player, enemies, projectiles, pickups and screens by reading
 * and writing their fields by name. Each test builds its own harness in a using block and starts
 * the trial level. Many tests place actors directly with GameHarness.Set, so a case is reached in
 * a few frames rather than by play. The tests cover movement and yard bounds, squirting and
 * refills, hits and deaths, spawn areas, the win and death screens, and the spawn areas of each
 * purchased level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using Xunit;
using XNALibrary;
using Backyard_Battles;

namespace Tests
{
    /// <summary>
    /// The trial level as the README's start reaches it, with keys and the pad.
    /// </summary>
    public class GameplayTests
    {
        /// <summary>
        /// Counts an effect's particles by reading its member named Particles as a list; tests take
        /// a count above zero as proof that the effect was started.
        /// </summary>
        static int Particles(ParticleEffect effect)
        {
            return GameHarness.Get<IList>(effect, "Particles").Count;
        }

        [Fact]
        public void PlayerWalksTurnsAndTheCameraSunAndListenerFollow()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                float startX = player.position.X;

                h.Press(Keys.Right, 30);
                // Checks the distance as a range of 50 to 70 units rather than an exact value.
                Assert.InRange(player.position.X - startX, 50, 70);
                Assert.Equal(Player.States.walkingRight, player.currState);
                // The camera follows a frame behind.
                Assert.InRange(player.position.X - 640 - g.cam.Position.X, 0, 2);
                // The sun sits ahead of the camera by an offset that shrinks from 1091 at camera x
                // 0 to 700 at x 12800; at camera x 6400, for example, the sun is at camera x plus
                // 895.5, checked to one decimal place.
                Assert.Equal(g.cam.Position.X + MathHelper.Lerp(1091, 700, g.cam.Position.X / 12800f), g.sun.Position.X, 1);
                // The audio listener's X must match the X of the player's position, built as the
                // same Vector3 of position and depth.
                Assert.Equal(new Vector3(player.position, player.depth).X, GameManager.audio.ListenerPosition.X);

                h.Press(Keys.Left, 10);
                Assert.Equal(Player.States.walkingLeft, player.currState);

                float depth = player.depth;
                h.Press(Keys.Down, 20);
                Assert.Equal(Player.States.walkingDown, player.currState);
                // Walking down must increase the player's depth.
                Assert.True(player.depth > depth);
            }
        }

        [Fact]
        public void PlayerStaysInTheYardAndObstaclesStopIt()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;

                // Starting 10 units inside each edge and pushing outward shows the clamp: x stops
                // at 640 on the left and at 12158 on the right.
                player.position = new Vector2(650, 360);
                h.Press(Keys.Left, 20);
                Assert.Equal(640, player.position.X);
                player.position = new Vector2(12148, 360);
                h.Press(Keys.Right, 20);
                Assert.Equal(12158, player.position.X);

                // The fountain at x 1500 stands in the way at this height, and not higher up.
                player.position = new Vector2(1420, 300);
                h.Press(Keys.Right, 40);
                Assert.True(player.position.X > 1480);

                // At y 420 the player must move at least one unit past 1420 but stay at or below
                // 1470.
                player.position = new Vector2(1420, 420);
                h.Press(Keys.Right, 40);
                Assert.InRange(player.position.X, 1421, 1470);
            }
        }

        [Fact]
        public void TriggerSquirtsOnceAPressWhileAmmoLasts()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                // The player's list of water bullets in flight, read once by name; later counts
                // read the same list object, so they see bullets added and removed.
                var bullets = GameHarness.Get<IList>(player, "waterBullets");

                h.Pad.Axis(VirtualPad.RightTrigger, 1);
                // The trigger stays held for ten frames in all but must make only one bullet.
                h.Frames(2);
                Assert.Single(bullets);
                h.Frames(8);
                h.Pad.Axis(VirtualPad.RightTrigger, -1);
                h.Frames(1);
                // After that single squirt the ammo must read 148.
                Assert.Equal(148f, GameHarness.Get<float>(player, "ammo"));

                // The water arcs down and splats on the ground.
                for (int i = 0; i < 40 && bullets.Count > 0; i++)
                    h.Frames(1);
                // The loop waited up to 40 frames for the water to land; once the list is empty,
                // the splat effect must have particles.
                Assert.Empty(bullets);
                Assert.True(Particles(GameHarness.Get<ParticleEffect>(player, "splat")) > 0);

                // With ammo at zero, a full press and release of the trigger must make no bullet.
                GameHarness.Set(player, "ammo", 0f);
                h.Pad.Axis(VirtualPad.RightTrigger, 1);
                h.Frames(2);
                h.Pad.Axis(VirtualPad.RightTrigger, -1);
                h.Frames(1);
                Assert.Empty(bullets);
            }
        }

        [Fact]
        public void RightStickAimsTheArms()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                // The right arm sprite, read by name; its Rotation is tested as an angle through
                // sine and cosine.
                var arm = GameHarness.Get<Sprite>(g.mainPlayer, "rightArm");

                h.Pad.Axis(VirtualPad.RightY, -1);
                h.Frames(3);
                // Pushing the right stick fully up gives a rotation of 5.4, to two decimal places.
                Assert.Equal(5.4f, arm.Rotation, 2);

                h.Pad.Axis(VirtualPad.RightY, 0);
                h.Pad.Axis(VirtualPad.RightX, 1);
                h.Frames(3);
                // Pointing right is checked through sine and cosine, so a rotation of 0 or any
                // whole turn passes.
                Assert.Equal(0f, (float)Math.Sin(arm.Rotation), 2);
                Assert.True(Math.Cos(arm.Rotation) > 0.99);
            }
        }

        [Fact]
        public void WaterThatHitsAnAntSplashesAndThreeHitsKillIt()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                var bullets = GameHarness.Get<IList>(player, "waterBullets");
                // Spawns one ant from the second ant area and takes the newest entry in the list.
                g.antSpawn2.Spawn();
                var ant = g.ants.Last();

                // Squirts once, and each frame until the water lands hands it to place first.
                void Squirt(Action<Projectile> place)
                {
                    h.Pad.Axis(VirtualPad.RightTrigger, 1);
                    h.Frames(2);
                    h.Pad.Axis(VirtualPad.RightTrigger, -1);
                    // Stops after 60 frames or when the list is empty, whichever comes first;
                    // place sees the bullet before each frame that may resolve its hit.
                    for (int i = 0; i < 60 && bullets.Count > 0; i++)
                    {
                        place((Projectile)bullets[0]);
                        h.Frames(1);
                    }
                }

                // Aims right, so the water flies ahead of the player.
                h.Pad.Axis(VirtualPad.RightX, 1);
                // Put the ant where the water comes down, at the player's depth.
                Squirt(water =>
                {
                    // Moves the ant only once the falling water is below y 425, so the ant meets
                    // the water at landing height rather than mid-arc.
                    if (water.position.Y > 425)
                        GameHarness.Set(ant, "position", water.position);
                });

                // One hit leaves the ant at health 2, and the player's splash effect must have
                // particles.
                Assert.Equal(2f, GameHarness.Get<float>(ant, "health"));
                Assert.True(Particles(GameHarness.Get<ParticleEffect>(player, "splash")) > 0);

                // Two more hits through TakeHit make three, which must leave the ant dead.
                ant.TakeHit();
                ant.TakeHit();
                Assert.Equal(Ant.Activities.dead, ant.currentlyDoing);
                // 3.2 seconds later the dead ant must be gone from the list.
                h.Seconds(3.2);
                Assert.DoesNotContain(ant, g.ants);

                // A grasshopper far nearer the back of the yard than the player is not hit, though the
                // water passes over it on screen.
                g.hopperSpawn1.Spawn();
                var hopper = g.hoppers.Last();
                GameHarness.Set(hopper, "timeLeft", TimeSpan.FromSeconds(100));
                // While the water is above y 380 the hopper is kept 80 units above it, and after
                // that 500 units below it; its health must stay at 5.
                Squirt(water => GameHarness.Set(hopper, "position", water.position - new Vector2(0, water.position.Y < 380 ? 80 : -500)));
                Assert.Equal(5f, GameHarness.Get<float>(hopper, "health"));
            }
        }

        [Fact]
        public void DyingBeeMayDropAHeartThatHealsThePlayer()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                g.beeSpawn.Spawn();
                var bee = g.bees.Last();
                // One frame runs before the five hits that kill the bee.
                h.Frames(1);
                for (int i = 0; i < 5; i++)
                    bee.TakeHit();

                // Waits up to 120 frames for a heart to appear.
                for (int i = 0; i < 120 && g.hearts.Count == 0; i++)
                    h.Frames(1);
                var heart = Assert.Single(g.hearts);
                h.Seconds(1.5);
                // After 1.5 seconds the heart must rest exactly at its ground height.
                Assert.Equal(heart.groundHeight, heart.position.Y);

                GameHarness.Set(player, "health", 50f);
                player.position = heart.position;
                h.Frames(2);
                // Touching the heart raises health by 37, from 50 to 87, and removes the heart
                // from the list.
                Assert.Equal(87f, GameHarness.Get<float>(player, "health"));
                Assert.Empty(g.hearts);
            }
        }

        [Fact]
        public void BeeKilledDuringItsAttackDoesNotStingThePlayer()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                g.beeSpawn.Spawn();
                var bee = g.bees.Last();
                // A zero timeLeft and a spot 200 units to the right at the same depth must put the
                // bee into attacking after one frame.
                GameHarness.Set(bee, "timeLeft", TimeSpan.Zero);
                GameHarness.Set(bee, "position", player.position + new Vector2(200, 0));
                bee.depth = player.depth;
                h.Frames(1);
                Assert.Equal(Bee.Activities.attacking, bee.currentlyDoing);
                float health = GameHarness.Get<float>(player, "health");

                // No heart, which would heal the player back.
                GameHarness.Set(bee, "heartDropped", true);
                // The bee is moved onto the player and killed before the ten frames run; the
                // health read earlier must be unchanged.
                GameHarness.Set(bee, "position", player.position);
                for (int i = 0; i < 5; i++)
                    bee.TakeHit();
                h.Frames(10);
                Assert.Equal(health, GameHarness.Get<float>(player, "health"));
            }
        }

        [Fact]
        public void AnEnemyThatReachesThePlayerHurtsItAndDeathShowsTheDeathScreen()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;
                GameHarness.Set(player, "health", 15f);
                g.antSpawn2.Spawn();
                var ant = g.ants.Last();
                h.Frames(1);

                for (int i = 0; i < 120 && GameHarness.Get<float>(player, "health") == 15f; i++)
                {
                    // Each frame the ant is placed below the player by 240 times its scale and
                    // forced into attacking, until health changes from 15 or 120 frames pass.
                    GameHarness.Set(ant, "position", player.position + new Vector2(0, 240 * ant.image.Scale.X));
                    ant.currentlyDoing = Ant.Activities.attacking;
                    h.Frames(1);
                }
                // One hit costs 10 health, leaving 5.
                Assert.Equal(5f, GameHarness.Get<float>(player, "health"));

                // With health below zero, the hit must leave the player dead; after 3.3 seconds
                // the death screen runs and the main game is covered.
                GameHarness.Set(player, "health", -1f);
                player.TakeHit(10);
                Assert.Equal(Player.States.dead, player.currState);
                h.Seconds(3.3);
                Assert.Contains("Death", h.Running());
                Assert.Equal(Screen.ScreenState.CoveredBy, g.CurrentScreenState);
            }
        }

        [Fact]
        public void RefillAreaShowsTheIconAndXRefillsThereWhileVRefillsAnywhere()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                var player = g.mainPlayer;

                // Facing the left fountain's tap.
                player.position = new Vector2(1430, 437);
                // Ammo is set to 100 so there is room to refill.
                GameHarness.Set(player, "ammo", 100f);
                h.Frames(2);
                // Two frames run before refillNow is checked at the tap.
                Assert.True(g.refillNow);
                h.Press(Keys.X);
                h.Frames(60);
                // Sixty frames after X the ammo must read 149, and the player's state must be
                // walkingRight.
                Assert.Equal(149f, GameHarness.Get<float>(player, "ammo"));
                Assert.Equal(Player.States.walkingRight, player.currState);

                player.position = new Vector2(5000, 360);
                GameHarness.Set(player, "ammo", 100f);
                h.Frames(2);
                Assert.False(g.refillNow);
                // Away from the fountain, X must leave the ammo at 100.
                h.Press(Keys.X);
                Assert.Equal(100f, GameHarness.Get<float>(player, "ammo"));
                // V refills anywhere, to the same 149.
                h.Press(Keys.V);
                h.Frames(60);
                Assert.Equal(149f, GameHarness.Get<float>(player, "ammo"));
            }
        }

        [Fact]
        public void TrialSpawnAreasReleaseAntsGrasshoppersAndBees()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                // After 2.1 seconds the areas must have released two ants, three grasshoppers and
                // one bee.
                h.Seconds(2.1);

                Assert.Equal(2, g.ants.Count);
                // Three grasshoppers at a time, from the first three of the five areas.
                Assert.Equal(3, g.hoppers.Count);
                Assert.Single(g.bees);
                // The spawnCount left: 4 for the first ant area and 3 for the bee area.
                Assert.Equal(4, g.antSpawn.spawnCount);
                Assert.Equal(3, g.beeSpawn.spawnCount);
            }
        }

        [Fact]
        public void LevelIsWonWhenEverySpawnAreaIsSpentAndNoEnemyIsLeft()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                // Every area's spawnCount is set to zero.
                foreach (var area in new[] { g.beeSpawn, g.antSpawn, g.antSpawn2, g.hopperSpawn1, g.hopperSpawn2, g.hopperSpawn3, g.hopperSpawn4, g.hopperSpawn5 })
                    area.spawnCount = 0;
                // The second ant area is spent last: until then no enemy is left, but it still runs.
                GameHarness.Set(g.antSpawn2, "timeLeft", TimeSpan.FromSeconds(5));
                h.Seconds(1.5);
                // After 1.5 seconds, and again after 2.2 seconds in all, only MainGame runs while
                // the second ant area's five-second timeLeft has not run out.
                Assert.Equal(new[] { "MainGame" }, h.Running());

                h.Seconds(0.7);
                Assert.Equal(new[] { "MainGame" }, h.Running());
                // Setting that timer to zero must make LevelWon the only running screen within
                // three frames.
                GameHarness.Set(g.antSpawn2, "timeLeft", TimeSpan.Zero);
                h.Frames(3);
                Assert.Equal(new[] { "LevelWon" }, h.Running());
            }
        }

        [Fact]
        public void FountainsSpray()
        {
            using (var h = new GameHarness())
            {
                var g = h.StartTrialLevel();
                h.Frames(5);
                // Five frames in, each fountain's effect must have particles, and its sound cue
                // must sit at its position and image depth.
                foreach (var fountain in g.obstacles.OfType<Fountain>())
                {
                    Assert.True(Particles(GameHarness.Get<ParticleEffect>(fountain, "effect")) > 0);
                    // Its water sounds from where it stands.
                    var cue = GameHarness.Get<SoundCue>(fountain, "cue");
                    Assert.Equal(new Vector3(fountain.position, fountain.image.Depth), cue.Position);
                }
            }
        }

        /// <summary>
        /// Each row gives a purchased level, the keys of the areas it enables in the dictionary's
        /// order, and the sum of their spawnCount; level 7, for example, enables all eight areas
        /// with 205 enemies.
        /// </summary>
        [Theory]
        [InlineData(0, "ant ant2", 80)]
        [InlineData(1, "hop1 hop2 hop3 hop4 hop5", 25)]
        [InlineData(2, "bee", 20)]
        [InlineData(3, "bee ant ant2 hop1 hop2 hop3 hop4 hop5", 70)]
        [InlineData(4, "ant ant2", 120)]
        [InlineData(5, "hop1 hop2 hop3 hop4 hop5", 50)]
        [InlineData(6, "bee", 35)]
        [InlineData(7, "bee ant ant2 hop1 hop2 hop3 hop4 hop5", 205)]
        public void PurchasedLevelsStartWithTheirOwnSpawnAreas(int level, string enabled, int enemies)
        {
            using (var h = new GameHarness(purchased: true))
            {
                // The level number is set before MainGameScreen is constructed directly, instead
                // of going through StartTrialLevel.
                GameManager.data.currLevel = level;
                var g = new MainGameScreen(GameManager.screens);
                var areas = new Dictionary<string, SpawnArea>
                {
                    { "bee", g.beeSpawn }, { "ant", g.antSpawn }, { "ant2", g.antSpawn2 }, { "hop1", g.hopperSpawn1 },
                    { "hop2", g.hopperSpawn2 }, { "hop3", g.hopperSpawn3 }, { "hop4", g.hopperSpawn4 }, { "hop5", g.hopperSpawn5 }
                };

                var on = areas.Where(a => a.Value.CheckEnabled()).ToList();
                Assert.Equal(enabled, string.Join(" ", on.Select(a => a.Key)));
                Assert.Equal(enemies, on.Sum(a => a.Value.spawnCount));

                // Spawning from the first enabled area must add exactly one enemy, counting ants,
                // bees and hoppers together.
                on[0].Value.Spawn();
                Assert.Equal(1, g.ants.Count + g.bees.Count + g.hoppers.Count);
            }
        }
    }
}

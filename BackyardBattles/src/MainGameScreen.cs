/*
 * Runs the side-scrolling backyard level. The constructor places scenery, obstacles and eight
 * spawn areas. LevelSelect enables some of those areas for the current level or for trial mode,
 * and SpawnAreas then hooks their spawn events to handlers that add bees, ants and grasshoppers to
 * shared lists. Each Update reads input, makes the camera follow the player, ticks the spawn
 * areas, tests for victory, updates and prunes enemies and hearts, runs player collision against
 * the obstacle polygons and handles ammo refills in fixed rectangles. Draw renders everything in
 * one camera-transformed batch, placing screen-fixed items at the camera position plus an offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using ProjectMercury;
using ProjectMercury.Renderers;

namespace Backyard_Battles
{
    /// <summary>
    /// Holds all state for one play of the level. Enemy lists start empty and fill only through the
    /// spawn handlers. The level ends when every spawn area reports disabled and the bee, ant and
    /// grasshopper lists are all empty.
    /// </summary>
    public class MainGameScreen : Screen
    {
        /// <summary>
        /// HandleInput keeps X at the player's X minus 640 and Y at 0. Draw passes this camera's
        /// Transform to the single sprite batch, so every draw position below is in world
        /// coordinates.
        /// </summary>
        public Camera2D cam;
        public Sprite backyard;
        public Map map;

        /// <summary>
        /// The sky is drawn once at the camera position. The middle layer is tiled from middleLoc,
        /// which Update moves more slowly than the camera.
        /// </summary>
        public Sprite sky, middle, refillIcon;
        /// <summary>
        /// Recomputed every Update from the ammo rectangles and the player's state. Draw reads it
        /// to decide whether to show the refill icon.
        /// </summary>
        public bool refillNow;
        /// <summary>
        /// Only the X component changes after construction; Draw uses its own fixed Y of 310 for
        /// the tiles, not this Y.
        /// </summary>
        public Vector2 middleLoc;
        public Player mainPlayer;
        /// <summary>
        /// Shared by every spawn area of the matching kind. Both ant areas add to ants, and all
        /// five hopper areas add to hoppers, so the handler limits apply to the combined count.
        /// </summary>
        public List<Bee> bees;
        /// <summary>
        /// Filled only by HeartDropHandler when a bee raises its heart event. Entries are removed
        /// in Update once a heart reports isUsed.
        /// </summary>
        public List<Heart> hearts;

        public List<GrassHopper> hoppers;

        public List<Ant> ants;
        /// <summary>
        /// LevelSelect may replace these instances for some levels. Handlers are attached only
        /// afterwards, so any replacement must happen before SpawnAreas runs.
        /// </summary>
        public SpawnArea beeSpawn, hopperSpawn1, hopperSpawn2, hopperSpawn3, hopperSpawn4, hopperSpawn5, antSpawn, antSpawn2;

        public List<Sprite> decor;
        public List<Obstacle2D> obstacles;
        public Sprite sun;

        public Sprite lifeMeter, ammoMeter;
        /// <summary>
        /// World-space trigger zones that are fixed for the level. Update tests each one against a
        /// point 100 or 80 pixels below the player's position.
        /// </summary>
        public Rectangle ammoFill1, ammoFill2, ammoFill3, ammoFill4, ammoFill5, ammoFill6;

        bool levelMade = false;

        public MainGameScreen(ScreenManager screenManager)
        {
            // The start X of 4360 equals the player's start X of 5000 minus 640, which is the same
            // offset HandleInput applies. The view therefore does not jump on the first frame.
            cam = new Camera2D(1.0f, new Vector2(4360.0f, 0.0f), 0.0f);
            backyard = new Sprite(@"MainGameScreen\backyard");
            sky = new Sprite(@"MainGameScreen\sky");
            middle = new Sprite(@"MainGameScreen\sky middle");
            refillIcon = new Sprite(@"MainGameScreen\fill");
            refillNow = false;
            middleLoc = new Vector2(640.0f, 200.0f);
            // Starting near the middle of the scenery, which spans roughly X 220 to 12570 going by
            // the end fences.
            mainPlayer = new Player(new Vector2(5000.0f, 360.0f));
            bees = new List<Bee>();
            hearts = new List<Heart>();
            hoppers = new List<GrassHopper>();
            ants = new List<Ant>();

            // These instances are used as built for trial mode and for levels 0 to 2. Levels 3 to
            // 7 discard some of them and create replacements with other values.
            beeSpawn = new SpawnArea(new Vector2(3495, 217), SpawnArea.SpawnMode.Single, 20, 3);
            // The hopper areas sit 50 pixels above the grasshopper plant decor placed later. For
            // example, this area is at (2560, 324) and its plant is at (2560, 374). The
            // replacements in LevelSelect move the areas down onto the plant positions.
            hopperSpawn1 = new SpawnArea(new Vector2(2560, 324), SpawnArea.SpawnMode.Single, 5, 1);
            hopperSpawn2 = new SpawnArea(new Vector2(4960, 442), SpawnArea.SpawnMode.Single, 5, 1);
            hopperSpawn3 = new SpawnArea(new Vector2(5870, 551), SpawnArea.SpawnMode.Single, 5, 1);
            hopperSpawn4 = new SpawnArea(new Vector2(7810, 442), SpawnArea.SpawnMode.Single, 5, 1);
            hopperSpawn5 = new SpawnArea(new Vector2(9810, 324), SpawnArea.SpawnMode.Single, 5, 1);
            // The two ant areas sit at the two sandbox obstacles created further down, at X 8779
            // and 600.
            antSpawn = new SpawnArea(new Vector2(8777, 390), SpawnArea.SpawnMode.Single, 40, 10);
            antSpawn2 = new SpawnArea(new Vector2(600, 390), SpawnArea.SpawnMode.Single, 40, 10);

            decor = new List<Sprite>();
            obstacles = new List<Obstacle2D>();
            sun = new Sprite(@"MainGameScreen\sun", 1, 12, 200, 200, 12, 7.0f);
            lifeMeter = new Sprite(@"MainGameScreen\life meter");
            ammoMeter = new Sprite(@"MainGameScreen\ammo meter");
            // Rectangle.Contains includes the left and top edges and excludes the right and bottom
            // ones, so ammoFill1 covers X 4164 to 4225 and Y 492 to 546. With the +100 probe used
            // in Update, the player's Y must lie between 392 and 446.
            ammoFill1 = new Rectangle(4164, 492, 62, 55);
            // ammoFill1 and ammoFill2 flank the pool obstacle at X 4474. ammoFill3 and ammoFill4
            // flank the fountain at X 1500, and ammoFill5 and ammoFill6 flank the fountain at X
            // 10370.
            ammoFill2 = new Rectangle(4714, 492, 62, 55);
            ammoFill3 = new Rectangle(1405, 502, 55, 30);
            ammoFill4 = new Rectangle(1540, 502, 55, 30);
            ammoFill5 = new Rectangle(10275, 502, 55, 30);
            ammoFill6 = new Rectangle(10410, 502, 55, 30);

            // The screen starts active, so HandleInput processes input from the first frame.
            this.screenManager = screenManager;
            this.currentScreenState = ScreenState.Active;
            // Background layers get the largest depth values: backyard 100, sky 99, middle and sun
            // 98. Decor and obstacles later use values from about 96.5 down to 2.28, and the
            // refill icon uses -10.
            sky.Depth = 99.0f;
            middle.Depth = 98.0f;
            backyard.Depth = 100.0f;
            sun.Depth = 98.0f;

            #region decor
            //trees
            Sprite decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            // All seven plain trees share scale 1.2 and depth 96.5; only their X differs.
            decorInter.Position = new Vector2(2585, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(4867, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(7500, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(8400, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(9385, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(11475, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree");
            decorInter.Position = new Vector2(12520, 190);
            decorInter.Scale = new Vector2(1.2f);
            decorInter.Depth = 96.5f;
            decor.Add(decorInter);

            //bee tree
            decorInter = new Sprite(@"MainGameScreen\Obstacles\tree bee hive");
            // The hive tree stands beside beeSpawn at (3495, 217) and is given depth 95.
            decorInter.Position = new Vector2(3500, 150);
            decorInter.Depth = 95.0f;
            decor.Add(decorInter);

            //hoppers
            decorInter = new Sprite(@"MainGameScreen\grasshopper plant");
            // Plant depth falls as Y grows. Plants at Y 374 get 9.01, those at 492 get 5.39 and
            // the one at 601 gets 2.28, so plants lower on screen carry smaller depths.
            decorInter.Position = new Vector2(2560, 374);
            decorInter.Scale = new Vector2(0.35f);
            decorInter.Depth = 9.01f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\grasshopper plant");
            decorInter.Position = new Vector2(4960, 492);
            decorInter.Scale = new Vector2(0.45f);
            decorInter.Depth = 5.39f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\grasshopper plant");
            decorInter.Position = new Vector2(5870, 601);
            decorInter.Scale = new Vector2(0.45f);
            decorInter.Depth = 2.28f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\grasshopper plant");
            decorInter.Position = new Vector2(7810, 492);
            decorInter.Scale = new Vector2(0.45f);
            decorInter.Depth = 5.39f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\grasshopper plant");
            decorInter.Position = new Vector2(9810, 374);
            decorInter.Scale = new Vector2(0.45f);
            decorInter.Depth = 9.01f;
            decor.Add(decorInter);

            //fences
            decorInter = new Sprite(@"MainGameScreen\Obstacles\end fence");
            // The end fences bound the scenery at X 220 and 12570. The right one is mirrored so
            // both face inward.
            decorInter.Position = new Vector2(220, 495);
            decorInter.Depth = 30.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\Obstacles\end fence");
            decorInter.Position = new Vector2(12570, 495);
            decorInter.Depth = 30.0f;
            decorInter.Effect = SpriteEffects.FlipHorizontally;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            // Fence tiles repeat every 1280 pixels from X 640 to 12160, making ten tiles in all.
            decorInter.Position = new Vector2(640, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(1920, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(3200, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(4480, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(5760, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(7040, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(8320, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(9600, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(10880, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            decorInter = new Sprite(@"MainGameScreen\fence");
            decorInter.Position = new Vector2(12160, 320);
            decorInter.Depth = 96.0f;
            decor.Add(decorInter);
            #endregion

            #region obstacles
            #region Fort
            // The fort's scale is set on the obstacle itself, unlike the trees below, which scale
            // only their image.
            Fort inter = new Fort(new Vector2(1895, 305));
            inter.scale = new Vector2(0.5f);
            obstacles.Add(inter);
            #endregion
            #region Trees
            Vector2 treePos = new Vector2(1000, 150);
            // All four trees use the same small collision polygon and the same texture; only the
            // world position differs.
            Obstacle2D treeInter = new Obstacle2D(treePos, new Polygon2D(new Vector2(180, 558), new Vector2(223, 558), new Vector2(223, 575), new Vector2(180, 575)), @"MainGameScreen\Obstacles\tree 14");
            treeInter.image.Scale = new Vector2(0.7f);
            // The four tree depths (8.51, 8.49, 8.5, 8.52) differ slightly, so no two trees share
            // a depth value.
            treeInter.image.Depth = 8.51f;
            obstacles.Add(treeInter);

            Vector2 treePos2 = new Vector2(6000, 150);
            treeInter = new Obstacle2D(treePos2, new Polygon2D(new Vector2(180, 558), new Vector2(223, 558), new Vector2(223, 575), new Vector2(180, 575)), @"MainGameScreen\Obstacles\tree 14");
            treeInter.image.Scale = new Vector2(0.7f);
            treeInter.image.Depth = 8.49f;
            obstacles.Add(treeInter);

            Vector2 treePos3 = new Vector2(10550, 150);
            treeInter = new Obstacle2D(treePos3, new Polygon2D(new Vector2(180, 558), new Vector2(223, 558), new Vector2(223, 575), new Vector2(180, 575)), @"MainGameScreen\Obstacles\tree 14");
            treeInter.image.Scale = new Vector2(0.7f);
            treeInter.image.Depth = 8.5f;
            obstacles.Add(treeInter);

            Vector2 treePos4 = new Vector2(10200, 150);
            treeInter = new Obstacle2D(treePos4, new Polygon2D(new Vector2(180, 558), new Vector2(223, 558), new Vector2(223, 575), new Vector2(180, 575)), @"MainGameScreen\Obstacles\tree 14");
            treeInter.image.Scale = new Vector2(0.7f);
            treeInter.image.Depth = 8.52f;
            obstacles.Add(treeInter);
            
            #endregion
            #region Fountain
            Vector2 fountPos = new Vector2(1500, 470);
            // Both fountains use identical polygons, and the ammo rectangles placed in the
            // constructor flank each one.
            Fountain fountInter = new Fountain(fountPos, new Polygon2D(new Vector2(37, 163), new Vector2(97, 163), new Vector2(97, 183), new Vector2(37, 183)));
            obstacles.Add(fountInter);
            fountPos = new Vector2(10370, 470);
            fountInter = new Fountain(fountPos, new Polygon2D(new Vector2(37, 163), new Vector2(97, 163), new Vector2(97, 183), new Vector2(37, 183)));
            obstacles.Add(fountInter);
            #endregion
            #region pool
            Vector2 poolPos = new Vector2(4474, 481);
            // The pool's eight-point outline is passed in order around the shape. Its scale of 0.8
            // by 0.6 is set on the obstacle, as for the fort and the swing set.
            Obstacle2D poolInter = new Obstacle2D(poolPos, new Polygon2D(new Vector2(17, 257), new Vector2(138, 231), new Vector2(321, 222), new Vector2(506, 233),
                new Vector2(619, 257), new Vector2(498, 290), new Vector2(315, 301), new Vector2(130, 299)), @"MainGameScreen\Obstacles\new pool");
            poolInter.scale = new Vector2(0.8f, 0.6f);
            poolInter.image.Depth = 4.9f;
            obstacles.Add(poolInter);
            #endregion
            #region Sandbox1Top
            // Each sandbox is split into a top obstacle at Y 363 and a bottom obstacle at Y 425
            // with separate polygons. Both halves share depth 10.
            Vector2 sandTopPos = new Vector2(600, 363);
            Obstacle2D sandTopInter = new Obstacle2D(sandTopPos, new Polygon2D(new Vector2(44, 2), new Vector2(233, 1),
                new Vector2(275, 50), new Vector2(2, 49)), @"MainGameScreen\Obstacles\sandbox top");
            sandTopInter.image.Depth = 10.0f;
            obstacles.Add(sandTopInter);
            #endregion
            #region sandbox1Bot
            Vector2 sandBottomPos = new Vector2(600, 425);
            Obstacle2D sandBottomInter = new Obstacle2D(sandBottomPos, new Polygon2D(new Vector2(38, 2), new Vector2(313, 2),
                new Vector2(350, 44), new Vector2(350, 70), new Vector2(3, 70), new Vector2(2, 46)), @"MainGameScreen\Obstacles\sandbox bottom");
            sandBottomInter.image.Depth = 10.0f;
            obstacles.Add(sandBottomInter);
            #endregion
            #region Sandbox2Top
            // A second sandbox with the same two polygons, 8179 pixels to the right of the first.
            sandTopPos = new Vector2(8779, 363);
            sandTopInter = new Obstacle2D(sandTopPos, new Polygon2D(new Vector2(44, 2), new Vector2(233, 1),
                new Vector2(275, 50), new Vector2(2, 49)), @"MainGameScreen\Obstacles\sandbox top");
            sandTopInter.image.Depth = 10.0f;
            obstacles.Add(sandTopInter);
            #endregion
            #region sandbox2Bot
            sandBottomPos = new Vector2(8779, 425);
            sandBottomInter = new Obstacle2D(sandBottomPos, new Polygon2D(new Vector2(38, 2), new Vector2(313, 2),
                new Vector2(350, 44), new Vector2(350, 70), new Vector2(3, 70), new Vector2(2, 46)), @"MainGameScreen\Obstacles\sandbox bottom");
            sandBottomInter.image.Depth = 10.0f;
            obstacles.Add(sandBottomInter);
            #endregion
            #region SwingSet
            // The swing set's polygon covers only the lower band of its image, Y 406 to 518 in
            // polygon coordinates.
            Vector2 swingPos = new Vector2(9500, 335);
            Obstacle2D swingInter = new Obstacle2D(swingPos, new Polygon2D(new Vector2(149, 406), new Vector2(524, 410),
                new Vector2(674, 518), new Vector2(3, 518)), @"MainGameScreen\Obstacles\swingset");
            swingInter.scale = new Vector2(0.7f);
            swingInter.image.Depth = 7.6f;
            obstacles.Add(swingInter);
            #endregion
            #endregion

            // Runs at construction, so the set of enabled spawn areas depends on
            // GameManager.data.currLevel and trial mode at the moment this screen is created.
            LevelSelect();

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Attaches a handler to each spawn area's spawnEvent. C# events accept repeated
        /// subscriptions, so calling this twice on the same instances would run each handler twice
        /// per spawn. It is reached once per LevelSelect path.
        /// </summary>
        public void SpawnAreas()
        {
            // Both ant areas and all five hopper areas share one handler per kind, and the sender
            // argument tells the handler which area's limit and count to use.
            beeSpawn.spawnEvent += new spawnDelegate(BeeSpawnHandler);
            antSpawn.spawnEvent += new spawnDelegate(AntSpawnHandler);
            antSpawn2.spawnEvent += new spawnDelegate(AntSpawnHandler);
            hopperSpawn1.spawnEvent += new spawnDelegate(HopperSpawnHandler);
            hopperSpawn2.spawnEvent += new spawnDelegate(HopperSpawnHandler);
            hopperSpawn3.spawnEvent += new spawnDelegate(HopperSpawnHandler);
            hopperSpawn4.spawnEvent += new spawnDelegate(HopperSpawnHandler);
            hopperSpawn5.spawnEvent += new spawnDelegate(HopperSpawnHandler);
        }

        public void LevelSelect()
        {
            // Trial mode enables all eight areas with reduced spawn counts and ignores currLevel.
            if (Guide.IsTrialMode)
            {
                antSpawn.Enable();
                // spawnCount is assigned after Enable. The spawn handlers decrement it on each
                // successful spawn.
                antSpawn.spawnCount = 5;
                antSpawn2.Enable();
                antSpawn2.spawnCount = 5;
                hopperSpawn1.Enable();
                hopperSpawn1.spawnCount = 2;
                hopperSpawn2.Enable();
                hopperSpawn2.spawnCount = 2;
                hopperSpawn3.Enable();
                hopperSpawn3.spawnCount = 2;
                hopperSpawn4.Enable();
                hopperSpawn4.spawnCount = 2;
                hopperSpawn5.Enable();
                hopperSpawn5.spawnCount = 2;
                beeSpawn.Enable();
                beeSpawn.spawnCount = 4;
                SpawnAreas();

            }
            else
            {
                // Levels 0 to 2 enable the constructor's areas for one enemy kind each. Levels 3
                // to 7 build new areas with other values. A currLevel outside 0 to 7 enables
                // nothing here.
                switch (GameManager.data.currLevel)
                {
                    case 0:
                        antSpawn.Enable();
                        antSpawn2.Enable();
                        break;
                    case 1:
                        hopperSpawn1.Enable();
                        hopperSpawn2.Enable();
                        hopperSpawn3.Enable();
                        hopperSpawn4.Enable();
                        hopperSpawn5.Enable();
                        break;
                    case 2:
                        beeSpawn.Enable();
                        break;
                    case 3:
                        // Replacing the field drops the constructor's instance. The new area
                        // receives its handler only through the SpawnAreas call after the switch.
                        antSpawn = new SpawnArea(new Vector2(8777, 390), SpawnArea.SpawnMode.Single, 20, 10);
                        antSpawn.Enable();
                        antSpawn2 = new SpawnArea(new Vector2(600, 390), SpawnArea.SpawnMode.Single, 20, 10);
                        antSpawn2.Enable();

                        // The replacement hopper areas use the plant Y values (374, 492, 601, 492,
                        // 374) rather than the constructor's values, which are 50 pixels higher.
                        hopperSpawn1 = new SpawnArea(new Vector2(2560, 374), SpawnArea.SpawnMode.Single, 4, 1);
                        hopperSpawn1.Enable();
                        hopperSpawn2 = new SpawnArea(new Vector2(4960, 492), SpawnArea.SpawnMode.Single, 4, 1);
                        hopperSpawn2.Enable();
                        hopperSpawn3 = new SpawnArea(new Vector2(5870, 601), SpawnArea.SpawnMode.Single, 4, 1);
                        hopperSpawn3.Enable();
                        hopperSpawn4 = new SpawnArea(new Vector2(7810, 492), SpawnArea.SpawnMode.Single, 4, 1);
                        hopperSpawn4.Enable();
                        hopperSpawn5 = new SpawnArea(new Vector2(9810, 374), SpawnArea.SpawnMode.Single, 4, 1);
                        hopperSpawn5.Enable();
                        beeSpawn = new SpawnArea(new Vector2(3495, 217), SpawnArea.SpawnMode.Single, 10, 2);
                        beeSpawn.Enable();
                        break;
                    case 4:
                        antSpawn = new SpawnArea(new Vector2(8777, 390), SpawnArea.SpawnMode.Single, 60, 15);
                        antSpawn.Enable();
                        antSpawn2 = new SpawnArea(new Vector2(600, 390), SpawnArea.SpawnMode.Single, 60, 15);
                        antSpawn2.Enable();
                        break;
                    case 5:
                        hopperSpawn1 = new SpawnArea(new Vector2(2560, 374), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn1.Enable();
                        hopperSpawn2 = new SpawnArea(new Vector2(4960, 492), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn2.Enable();
                        hopperSpawn3 = new SpawnArea(new Vector2(5870, 601), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn3.Enable();
                        hopperSpawn4 = new SpawnArea(new Vector2(7810, 492), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn4.Enable();
                        hopperSpawn5 = new SpawnArea(new Vector2(9810, 374), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn5.Enable();
                        break;
                    case 6:
                        beeSpawn = new SpawnArea(new Vector2(3495, 217), SpawnArea.SpawnMode.Single, 35, 7);
                        beeSpawn.Enable();
                        break;
                    case 7:
                        antSpawn = new SpawnArea(new Vector2(8777, 390), SpawnArea.SpawnMode.Single, 60, 15);
                        antSpawn.Enable();
                        antSpawn2 = new SpawnArea(new Vector2(600, 390), SpawnArea.SpawnMode.Single, 60, 15);
                        antSpawn2.Enable();

                        hopperSpawn1 = new SpawnArea(new Vector2(2560, 374), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn1.Enable();
                        hopperSpawn2 = new SpawnArea(new Vector2(4960, 492), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn2.Enable();
                        hopperSpawn3 = new SpawnArea(new Vector2(5870, 601), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn3.Enable();
                        hopperSpawn4 = new SpawnArea(new Vector2(7810, 492), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn4.Enable();
                        hopperSpawn5 = new SpawnArea(new Vector2(9810, 374), SpawnArea.SpawnMode.Single, 10, 3);
                        hopperSpawn5.Enable();
                        beeSpawn = new SpawnArea(new Vector2(3495, 217), SpawnArea.SpawnMode.Single, 35, 7);
                        beeSpawn.Enable();
                        break;
                }
                // Must follow the switch so the replacement instances, not the discarded ones, get
                // the handlers.
                SpawnAreas();
            }
        }

        /// <summary>
        /// Polled every Update. The win condition needs all eight spawn areas to report not enabled
        /// and the bee, ant and grasshopper lists to be empty. Hearts still lying on the ground do
        /// not block it.
        /// </summary>
        public void CheckLevelWon()
        {
            if (!beeSpawn.CheckEnabled() && !antSpawn.CheckEnabled() && !antSpawn2.CheckEnabled() && !hopperSpawn1.CheckEnabled() && !hopperSpawn2.CheckEnabled() && !hopperSpawn3.CheckEnabled()
                && !hopperSpawn4.CheckEnabled() && !hopperSpawn5.CheckEnabled()
                && bees.Count == 0 && ants.Count == 0 && hoppers.Count == 0)
            {
                // Swapping away from "MainGame" ends this level's play; no other state is reset
                // here.
                GameManager.screens.SwapScreen("MainGame", "LevelWon");
            }
        }
        /// <summary>
        /// Loads textures for everything built in the constructor. Enemies spawned later load their
        /// own content inside the spawn handlers, so they do not depend on this method.
        /// </summary>
        public override void LoadContent()
        {
            backyard.LoadContent(GameManager.content);
            sky.LoadContent(GameManager.content);
            middle.LoadContent(GameManager.content);

            // These loops only matter if enemies already exist when content is loaded; the
            // constructor itself adds none.
            for (int i = 0; i < ants.Count; i++)
            {
                ants[i].LoadContent(GameManager.content);
            }
            for (int i = 0; i < hoppers.Count; i++)
            {
                hoppers[i].LoadContent(GameManager.content);
            }
            for (int i = 0; i < bees.Count; i++)
            {
                bees[i].LoadContent(GameManager.content);
            }
            for (int i = 0; i < decor.Count; i++)
            {
                decor[i].LoadContent(GameManager.content);
            }
            for (int i = 0; i < obstacles.Count; i++)
            {
                obstacles[i].LoadContent(GameManager.content);
            }

            mainPlayer.LoadContent(GameManager.content);
            sun.LoadContent(GameManager.content);
            lifeMeter.LoadContent(GameManager.content);
            ammoMeter.LoadContent(GameManager.content);
            refillIcon.LoadContent(GameManager.content);
            base.LoadContent();
        }

        /// <summary>
        /// Called from Update rather than by the screen manager alone. The early return leaves the
        /// camera unchanged while the screen is not active.
        /// </summary>
        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active) return;
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Start) || GameManager.input.keyPressed(Keys.Escape))
            {
                // A fresh PauseScreen is installed under the "Pause" key each time before the
                // swap, so the pause screen starts from new state on every pause.
                GameManager.screens.ReplaceScreen("Pause", "Pause", new PauseScreen(screenManager));
                GameManager.screens.SwapScreen("MainGame", "Pause");
            }
            
            // The V key refills ammo anywhere, without the position and facing checks used for the
            // X button in Update.
            if (GameManager.input.keyPressed(Keys.V)) mainPlayer.Fill();

            mainPlayer.HandleInput(GameManager.input, GameManager.player.Index);
            // Follows the player horizontally only. For example, a player at X 5000 gives a camera
            // X of 4360.
            cam.Position = new Vector2(mainPlayer.position.X - 640, 0);
            base.HandleInput();
        }

        /// <summary>
        /// Order matters here. Input and camera movement come first. The spawn areas tick next,
        /// then the win check runs, then enemies and hearts are updated and pruned. Player
        /// collision, projectile hits and the player's own update come after that, and ammo refills
        /// are handled last.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            HandleInput();
            // Pauses when the player's gamepad disconnects or the system guide is showing.
            DisconnectOrGuide();
            beeSpawn.Update(gameTime);
            hopperSpawn1.Update(gameTime);
            hopperSpawn2.Update(gameTime);
            hopperSpawn3.Update(gameTime);
            hopperSpawn4.Update(gameTime);
            hopperSpawn5.Update(gameTime);
            antSpawn.Update(gameTime);
            antSpawn2.Update(gameTime);


            // Runs before this frame's pruning loops, so enemies that become inactive this frame
            // only count as gone on the next frame's check.
            CheckLevelWon();

            // Removing at index i shifts later items down one place. The i-- makes the loop
            // revisit the same index instead of skipping the next enemy.
            for (int i = 0; i < ants.Count; i++)
            {
                ants[i].Update(gameTime);
                if (!ants[i].isActive)
                {
                    ants.Remove(ants[i]);
                    i--;
                }
            }
            for (int i = 0; i < bees.Count; i++)
            {
                bees[i].Update(gameTime);
                if (!bees[i].isActive)
                {
                    bees.Remove(bees[i]);
                    i--;
                }
            }
            // Heal runs on every frame that Collide returns true. Removal depends only on isUsed,
            // which the heart manages itself.
            for (int i = 0; i < hearts.Count; i++)
            {
                hearts[i].Update(gameTime);
                if (hearts[i].Collide(mainPlayer.position, mainPlayer.depth))
                    mainPlayer.Heal();
                if (hearts[i].isUsed)
                {
                    hearts.Remove(hearts[i]);
                    i--;
                }
            }
            for (int i = 0; i < hoppers.Count; i++)
            {
                hoppers[i].Update(gameTime);
                if (!hoppers[i].isActive)
                {
                    hoppers.Remove(hoppers[i]);
                    i--;
                }
            }
            // Obstacles update in place and are never removed, so their list and polygons stay the
            // same size all level.
            for (int i = 0; i < obstacles.Count; i++)
            {
                obstacles[i].Update(gameTime);
            }

            // This is the camera's X as a fraction of 12800. It is 0 at camera X 0, and 0.340625
            // at the start position of 4360.
            float camProgress = cam.Position.X / 12800f;

            // The sun stays almost fixed on screen while drifting 391 pixels left over the full
            // range. At camera X 4360, the offset is 1091 - 391 * 0.340625 ≈ 957.8, so the sun
            // sits at world X ≈ 5317.8.
            sun.Position = new Vector2(cam.Position.X + MathHelper.Lerp(1091, 700, camProgress), 101);
            sun.Update(gameTime);
            // This equals 640 + 0.45 * camera X, so the middle layer scrolls at 45 percent of
            // camera speed. At camera X 4360, the offset is 640 - 7040 * 0.340625 = -1758, giving
            // middleLoc.X = 2602.
            middleLoc = new Vector2(cam.Position.X + MathHelper.Lerp(640, -6400, camProgress), 200);

            //player collisions with obstacles
            List<Polygon2D> startList = new List<Polygon2D>();
            // The polygon list is rebuilt every frame from each obstacle's current collisionPoly,
            // so the player collides with whatever the obstacles hold after their own Update.
            for (int i = 0; i < obstacles.Count; i++)
            {
                startList.Add(obstacles[i].collisionPoly);
            }
            // Runs before mainPlayer.Update in the same frame.
            mainPlayer.PlayerCollideCheck(startList);

            //camera offset changes
            mainPlayer.SetCameraOffset(cam.View.Left);

            //bullet collide with enemies
            mainPlayer.ProjectileCollisionCheck(bees, hoppers, ants);

            // The player updates after collision, camera offset and projectile checks have all run
            // against this frame's state.
            mainPlayer.Update(gameTime);
            #region ammo fill stuff
            // The else-if chain stops at the first match. Each left-hand rectangle (1, 3, 5) needs
            // the walkingRight state and each right-hand one (2, 4, 6) needs walkingLeft, so the
            // player must move toward the feature between them. The pool pair probes 100 pixels
            // below the player; the fountain pairs probe 80 pixels below.
            if (ammoFill1.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 100) &&
                mainPlayer.currState == Player.States.walkingRight)
            {
                refillNow = true;
            }
            else if (ammoFill2.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 100) &&
                mainPlayer.currState == Player.States.walkingLeft)
            {
                refillNow = true;
            }
            else if (ammoFill3.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80) &&
                mainPlayer.currState == Player.States.walkingRight)
            {
                refillNow = true;
            }
            else if (ammoFill4.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80) &&
                mainPlayer.currState == Player.States.walkingLeft)
            {
                refillNow = true;
            }
            else if (ammoFill5.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80) &&
                mainPlayer.currState == Player.States.walkingRight)
            {
                refillNow = true;
            }
            else if (ammoFill6.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80) &&
                mainPlayer.currState == Player.States.walkingLeft)
            {
                refillNow = true;
            }
            else
                refillNow = false;

            #region refill upon pressing
            // These tests repeat the rectangle, probe offset and state conditions of the refillNow
            // chain above and add an X key or X button press. The two blocks must be changed
            // together, or the icon and the refill will disagree.
            if (ammoFill1.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 100)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingRight)
            {
                mainPlayer.Fill();
            }
            if (ammoFill2.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 100)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingLeft)
            {
                mainPlayer.Fill();
            }
            if (ammoFill3.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingRight)
            {
                mainPlayer.Fill();
            }
            if (ammoFill4.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingLeft)
            {
                mainPlayer.Fill();
            }
            if (ammoFill5.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingRight)
            {
                mainPlayer.Fill();
            }
            if (ammoFill6.Contains((int)mainPlayer.position.X, (int)mainPlayer.position.Y + 80)
                && (GameManager.input.keyPressed(Keys.X) ||
                    GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X))
                && mainPlayer.currState == Player.States.walkingLeft)
            {
                mainPlayer.Fill();
            }
            #endregion
            #endregion
            #region generate 1st level polys
            if (!levelMade)
            {
                List<Polygon2D> obstaclePolys = new List<Polygon2D>();
                foreach (Obstacle2D obstacle in obstacles)
                {
                    obstaclePolys.Add(obstacle.collisionPoly);
                }
                levelMade = true;
            }
            #endregion
            base.Update(gameTime);
        }

        /// <summary>
        /// Both tests swap to the existing "Pause" screen without creating a new PauseScreen,
        /// unlike the Start or Escape path in HandleInput.
        /// </summary>
        public void DisconnectOrGuide()
        {
            if (!GameManager.input.GamePads[(int)GameManager.player.Index].IsConnected) GameManager.screens.SwapScreen("MainGame", "Pause");
            if (Guide.IsVisible) GameManager.screens.SwapScreen("MainGame", "Pause");
        }

        /// <summary>
        /// Everything is drawn in one batch with cam.Transform. Layering comes from BackToFront
        /// sorting on depth rather than from call order.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, XNALibrary.PrimitiveBatch primBatch)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, cam.Transform);

            // Ten copies of the backyard image are laid end to end, starting at the screen centre
            // and spaced by the image width.
            for (int i = 0; i < 10; i++)
            {
                // RGB is TransitionPosition * 255 truncated to a byte, so 1.0 gives full
                // brightness 255 and 0.5 gives 127. The alpha comes straight from TransitionAlpha.
                // Every draw call below repeats this tint.
                backyard.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X + i * backyard.Width, GameManager.screens.screenCenter.Y),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            
            // Placed at the camera X plus the screen centre, so the sky stays fixed on screen
            // while everything else scrolls.
            sky.Draw(spriteBatch, new Vector2(cam.Position.X + GameManager.screens.screenCenter.X, 0 + sky.Origin.Y),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            // Seven 1280-pixel tiles start at middleLoc.X, which Update moves for parallax.
            for (int i = 0; i < 7; i++)
            {
                middle.Draw(spriteBatch, new Vector2(middleLoc.X + 1280 * i, 310), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            // Uses the Position computed in Update, so the sun needs no explicit position here.
            sun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            for (int i = 0; i < decor.Count; i++)
            {
                decor[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            for (int i = 0; i < ants.Count; i++)
            {
                ants[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            for (int i = 0; i < hoppers.Count; i++)
            {
                hoppers[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            for (int i = 0; i < bees.Count; i++)
            {
                bees[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            for (int i = 0; i < hearts.Count; i++)
            {
                hearts[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            // The player also receives the camera transform, unlike every other Draw call in this
            // method.
            mainPlayer.Draw(spriteBatch, cam.Transform, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            // HUD meters are placed at the camera position plus fixed offsets, so they stay in the
            // lower right of the view.
            lifeMeter.Draw(spriteBatch, cam.Position + new Vector2(1052, 628),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            ammoMeter.Draw(spriteBatch, cam.Position + new Vector2(1054, 597),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            
            // Drawn after the HUD in call order, but BackToFront sorting still layers obstacles by
            // their own depths.
            for (int i = 0; i < obstacles.Count; i++)
            {
                obstacles[i].Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }
            if (refillNow)
            {
                // A depth of -10 is lower than every other depth set in this class, so the icon
                // sorts in front of everything.
                refillIcon.Depth = -10.0f;
                // Centred horizontally on the view at Y 650.
                refillIcon.Draw(spriteBatch, new Vector2(base.ScreenManager.screenCenter.X + cam.Position.X, 650), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)TransitionAlpha));
            }

            spriteBatch.End();
            // The base draw runs after the batch is ended, so it cannot add sprites to this batch.
            base.Draw(spriteBatch, primBatch);
        }

        #region Temporary Enemy Spawn Handlers 
        /// <summary>
        /// Spawns a bee only while the list holds fewer bees than the sending area's
        /// maxNumOfEnemies. spawnCount drops only when a bee is actually added, so refused spawns
        /// leave the area's count unchanged.
        /// </summary>
        public void BeeSpawnHandler(object sender, EventArgs e, Vector2 pos)
        {
            if (bees.Count < (sender as SpawnArea).maxNumOfEnemies)
            {
                Bee inter = new Bee(mainPlayer, pos);
                // Subscribes before the bee is added, so any heart it drops from then on goes to
                // HeartDropHandler.
                inter.heartEvent += new dropHeart(HeartDropHandler);
                bees.Add(inter);
                // Content is loaded here because LoadContent on the screen has already run by the
                // time enemies spawn.
                inter.LoadContent(GameManager.content);
                (sender as SpawnArea).spawnCount--;
            }
        }

        /// <summary>
        /// The limit is twice the sender's maxNumOfEnemies but applies to the one ants list shared
        /// by both ant areas. For example, if each area's maxNumOfEnemies is 10, ants stop spawning
        /// from either area once 20 ants exist in total.
        /// </summary>
        public void AntSpawnHandler(object sender, EventArgs e, Vector2 pos)
        {
            if (ants.Count < (sender as SpawnArea).maxNumOfEnemies * 2)
            {
                Ant inter = new Ant(mainPlayer, pos);
                ants.Add(inter);
                inter.LoadContent(GameManager.content);
                (sender as SpawnArea).spawnCount--;
            }
        }

        /// <summary>
        /// The limit is three times the sender's maxNumOfEnemies but applies to the one hoppers
        /// list shared by all five hopper areas. For example, a maxNumOfEnemies of 1 caps the
        /// combined grasshoppers at 3.
        /// </summary>
        public void HopperSpawnHandler(object sender, EventArgs e, Vector2 pos)
        {
            if (hoppers.Count < (sender as SpawnArea).maxNumOfEnemies * 3)
            {
                GrassHopper inter = new GrassHopper(mainPlayer, pos);
                hoppers.Add(inter);
                inter.LoadContent(GameManager.content);
                (sender as SpawnArea).spawnCount--;
            }
        }

        /// <summary>
        /// Places a heart at the dropping bee's absolute position, taking ground height and depth
        /// from the GroundHeight argument. The sender is cast to Bee, matching the subscription
        /// made in BeeSpawnHandler.
        /// </summary>
        public void HeartDropHandler(object sender, GroundHeight g)
        {
            hearts.Add(new Heart((sender as Bee).AbsolutePosition(), g.groundHeight, g.depth));
        }
        #endregion
    }
}

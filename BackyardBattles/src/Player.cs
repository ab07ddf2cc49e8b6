/*
 * Runs the player character. Input is turned into a one-frame velocity and a state, and the player
 * moves unless a predicted polygon collision blocks the step. The player fires water projectiles,
 * which are tested against enemies and the ground. Drawing covers the body, arms, shadow, HUD bars
 * and particle effects. HandleInput and then PlayerCollideCheck must run before Update each frame,
 * since Update applies velocity only when willCollide is false and then zeroes it. The States
 * value chooses which sprite Draw uses and which input is honoured, and health and ammo both cap
 * at 149, drawn as one chip per unit.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using ProjectMercury;
using ProjectMercury.Renderers;

namespace Backyard_Battles
{
    public class Player
    {
        /// <summary>
        /// The walking states also record facing for Draw; beingHit and dead block movement input,
        /// and the two filling states block all input.
        /// </summary>
        public enum States { walkingLeft, walkingRight, walkingDown, walkingUp, beingHit, fillingR, fillingL, dead }

        /// <summary>
        /// True selects the boy asset set in LoadContent and the "Boy" sound in TakeHit, false the
        /// girl ones; copied from GameManager.data in the constructor.
        /// </summary>
        public bool isBoyorGirl;

        public States currState;

        Sprite profile;
        Sprite hitTaken;

        Sprite leftArm, rightArm;
        Sprite front;
        Sprite back;
        Sprite shadow;

        public Vector2 position = new Vector2(640, 360);
        /// <summary>
        /// Set by HandleInput, applied once by Update and then reset to zero, so movement lasts
        /// only while a direction is held.
        /// </summary>
        Vector2 velocity = Vector2.Zero;

        /// <summary>
        /// Recomputed each Update from Y: Y 285 gives 0 and Y 600 gives 10. It drives scale, draw
        /// layer, ground height and the depth tolerance of hits.
        /// </summary>
        public float depth = 5;

        /// <summary>
        /// Starts at the 149 cap that Heal enforces; Draw shows one chip per whole unit.
        /// </summary>
        float health = 149;
        Sprite healthChip;
        Vector2 healthChipLoc;

        /// <summary>
        /// Accumulates only while dead; after allottedDeathTime passes, Dead swaps the screen, and
        /// until then deathAlpha flashes.
        /// </summary>
        TimeSpan timeDead;
        float deathAlpha = 255;
        TimeSpan allottedDeathTime = TimeSpan.FromSeconds(3);

        /// <summary>
        /// Costs one per shot and is refilled by one per frame in FillUp, up to 149.
        /// </summary>
        float ammo = 149;
        Sprite ammoChip;
        Vector2 ammoChipLoc;

        /// <summary>
        /// Written by PlayerCollideCheck and read by Update; true cancels the whole step for that
        /// frame.
        /// </summary>
        bool willCollide;
        /// <summary>
        /// Y at which projectiles splat, from depth: Lerp(360, 700, depth / 10), so depth 5 gives
        /// 530.
        /// </summary>
        float groundHeight;

        /// <summary>
        /// Remembers facing at the moment of a hit so the hit sprite and the walking state restored
        /// afterwards face the same way.
        /// </summary>
        bool wasFacingRight;

        public Polygon2D collisionPoly;

        List<Projectile> waterBullets;

        ParticleEffect splash;
        ParticleEffect splat;

        ProjectMercury.Renderers.SpriteRenderer renderer;

        /// <summary>
        /// Added to the HUD chip X positions so the bars follow the camera's horizontal offset.
        /// </summary>
        float camOffset;

        //============================================
        //              CONSTRUCTION
        //============================================

        public Player(Vector2 pos)
        {
            currState = States.walkingRight;

            // Local-space rectangle with y from 418 to 445, so only a low band of the character is
            // tested. PlayerCollideCheck places and scales it with the profile sprite.
            collisionPoly = new Polygon2D(new Vector2[]
            {
                new Vector2(30,418),
                new Vector2(157,418),
                new Vector2(157,445),
                new Vector2(30,445)
            });

            profile = new Sprite(1, 12, 180, 460, 12, 10);
            hitTaken = new Sprite(1, 1, 180, 460, 1, 2);

            leftArm = new Sprite("MainGameScreen//Player//left arm side");
            rightArm = new Sprite("MainGameScreen//Player//right arm side");

            front = new Sprite(1, 16, 150, 460, 16, 14);
            back = new Sprite(1, 16, 150, 460, 16, 14);

            shadow = new Sprite("MainGameScreen//Player//boy shadow");

            healthChip = new Sprite("MainGameScreen//Player//healthChip");
            ammoChip = new Sprite("MainGameScreen//Player//ammoChip");

            position = pos;

            // Draw overwrites these scales each frame from depth.
            profile.Scale = new Vector2(.5f);
            front.Scale = new Vector2(.5f);
            back.Scale = new Vector2(.5f);
            // fps 0 keeps the profile animation still until a left or right input sets it to 10.
            profile.fps = 0;

            rightArm.Scale = new Vector2(.5f);
            leftArm.Scale = new Vector2(.5f);

            hitTaken.Play(0);

            waterBullets = new List<Projectile>();

            renderer = new ProjectMercury.Renderers.SpriteRenderer();
            // The particle renderer needs the game's graphics device service before RenderEffect
            // is called in Draw.
            renderer.GraphicsDeviceService = GameManager.graphics;

            if (GameManager.data.isBoyorGirl) isBoyorGirl = true;
            else isBoyorGirl = false;
        }

        /// <summary>
        /// Loads the boy or girl walking and hit sprites according to isBoyorGirl, then the shared
        /// arm, shadow, HUD and particle assets.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            if (isBoyorGirl == true)
            {
                profile.LoadContent(content, "MainGameScreen//Player//boy walking profile");
                profile.Depth = 4.5f;
                front.LoadContent(content, "MainGameScreen//Player//boy walking front");
                front.Depth = 4.5f;
                back.LoadContent(content, "MainGameScreen//Player//boy walking back");
                back.Depth = 4.5f;

                hitTaken.LoadContent(content, "MainGameScreen//Player//boy hit");
            }

            if (isBoyorGirl == false)
            {
                profile.LoadContent(content, "MainGameScreen//Player//girl walking profile");
                profile.Depth = 4.5f;
                front.LoadContent(content, "MainGameScreen//Player//girl walking front");
                front.Depth = 4.5f;
                back.LoadContent(content, "MainGameScreen//Player//girl walking back");
                back.Depth = 4.5f;

                hitTaken.LoadContent(content, "MainGameScreen//Player//girl hit");
            }

            shadow.LoadContent(content);

            rightArm.LoadContent(content);
            // Both arms share this origin so one rotation value turns them about the same point.
            rightArm.Origin = new Vector2(24, 26);
            rightArm.Depth = 4;

            leftArm.LoadContent(content);
            leftArm.Origin = new Vector2(24, 26);
            leftArm.Depth = 5f;

            // Each particle effect is loaded, given its own content and initialised before Update
            // triggers or updates it.
            splash = content.Load<ParticleEffect>("MainGameScreen//splash");
            splash.LoadContent(content);
            splash.Initialise();

            splat = content.Load<ParticleEffect>("MainGameScreen//splat");
            splat.LoadContent(content);
            splat.Initialise();

            ammoChip.LoadContent(content);
            healthChip.LoadContent(content);
        }

        public void SetCameraOffset(float camOffset)
        {
            this.camOffset = camOffset;
        }

        /// <summary>
        /// Does nothing while filling. Movement is read only outside beingHit and dead, but arm
        /// aiming and firing still run in those states.
        /// </summary>
        public void HandleInput(InputManager input, PlayerIndex pIndex)
        {
            if (currState != States.fillingL && currState != States.fillingR)
            {
                if (currState != States.beingHit && currState != States.dead)
                {
                    // The four direction checks run in order and each overwrites velocity and
                    // state, so the last match wins. For example, holding Left and Up gives
                    // velocity (0, -1) and walkingUp. Stick input counts only past 0.8 in
                    // magnitude.
                    if (input.isHoldingKey(Keys.Left) || input.IsButtonDown(pIndex, Buttons.DPadLeft) || input.ThumbStickPositionX(pIndex, false) < -.8f)
                    {
                        profile.fps = 10;
                        velocity = new Vector2(-2, 0);
                        profile.Effect = SpriteEffects.FlipHorizontally;
                        currState = States.walkingLeft;
                    }

                    if (input.isHoldingKey(Keys.Right) || input.IsButtonDown(pIndex, Buttons.DPadRight) || input.ThumbStickPositionX(pIndex, false) > .8f)
                    {
                        profile.fps = 10;
                        velocity = new Vector2(2, 0);
                        profile.Effect = SpriteEffects.None;
                        currState = States.walkingRight;
                    }

                    if (input.isHoldingKey(Keys.Down) || input.IsButtonDown(pIndex, Buttons.DPadDown) || input.ThumbStickPositionY(pIndex, false) > .8f)
                    {
                        front.fps = 14;
                        velocity = new Vector2(0, 1);
                        currState = States.walkingDown;
                    }

                    if (input.isHoldingKey(Keys.Up) || input.IsButtonDown(pIndex, Buttons.DPadUp) || input.ThumbStickPositionY(pIndex, false) < -.8f)
                    {
                        back.fps = 14;
                        velocity = new Vector2(0, -1);
                        currState = States.walkingUp;
                    }

                    // Velocity is still zero when no direction was held, because Update cleared
                    // it. All three walking animations then freeze on frame 0.
                    if (velocity == Vector2.Zero)
                    {
                        profile.fps = 0;
                        profile.CurrFrame = 0;

                        front.fps = 0;
                        front.CurrFrame = 0;

                        back.fps = 0;
                        back.CurrFrame = 0;
                    }
                }
                ManageArms(input, pIndex);

                // Either trigger fires, but not while walking up or down, and only when ammo is
                // above 0.
                if (((input.ButtonPressed(pIndex, Buttons.LeftTrigger) || input.ButtonPressed(pIndex, Buttons.RightTrigger))
                    && currState != States.walkingDown && currState != States.walkingUp) && ammo>0)
                {
                    ammo -= 1;
                    GameManager.audio.PlaySound("Squirt");
                    // Translating by 86 and then rotating moves the point (86, 0) around the
                    // shoulder by the arm's angle. At rotation 0 the nozzle is (86, 0); at π/2 it
                    // is about (0, 86).
                    Matrix mat = Matrix.CreateTranslation(new Vector3(86, 0, 0)) * Matrix.CreateRotationZ(rightArm.Rotation);
                    Vector3 nozzle = Vector3.Transform(Vector3.Zero, mat);

                    if (profile.Effect == SpriteEffects.None)
                    {
                        // The (-7, -20) and (7, -20) offsets move the nozzle to the shoulder, near
                        // the arm offsets Draw uses for each facing. The projectile takes the arm
                        // angle and the profile's layer depth.
                        Projectile bullet = new Projectile(new Vector2(nozzle.X, nozzle.Y) + position + new Vector2(-7, -20), rightArm.Rotation, profile.Depth);
                        waterBullets.Add(bullet);
                        bullet.LoadContent(GameManager.content);
                    }
                    if (profile.Effect == SpriteEffects.FlipHorizontally)
                    {
                        Projectile bullet = new Projectile(new Vector2(nozzle.X, nozzle.Y) + position + new Vector2(7, -20), rightArm.Rotation, profile.Depth);
                        waterBullets.Add(bullet);
                        bullet.LoadContent(GameManager.content);
                    }
                }
            }
        }

        /// <summary>
        /// Syncs the polygon to the profile sprite's position, origin and scale. MovePoints then
        /// recomputes its points, and the polygon is tested against each obstacle along the current
        /// velocity.
        /// </summary>
        public void PlayerCollideCheck(List<Polygon2D> polysToCheck)
        {
            collisionPoly.Position = position - profile.Origin;
            collisionPoly.Center = profile.Origin;
            collisionPoly.Scale = profile.Scale;
            collisionPoly.MovePoints();

            // Reset on every call, so one blocking polygon in the list is enough to stop this
            // frame's step.
            willCollide = false;

            for (int i = 0; i < polysToCheck.Count; i++)
            {
                if (Collision.PolygonFutureCollison(polysToCheck[i], collisionPoly, velocity))
                {
                    willCollide = true;
                }
            }
        }

        /// <summary>
        /// Each enemy list is checked against every bullet. A hit needs the bullet within 20 pixels
        /// of the enemy and a depth difference under a per-type tolerance: ants 0.9, grasshoppers
        /// 2, bees 0.3. A hitting bullet is removed, so it cannot hit a second enemy.
        /// </summary>
        public void ProjectileCollisionCheck(List<Bee> bees, List<GrassHopper> grassHoppers, List<Ant> ants)
        {
            for (int i = 0; i < ants.Count; i++)
            {
                for (int n = 0; n < waterBullets.Count; n++)
                {
                    try
                    {
                        if ((ants[i].AbsolutePosition() - waterBullets[n].position).Length() < 20 && Math.Abs(ants[i].depth - depth) < 0.9f)
                        {
                            ants[i].TakeHit();

                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());
                            splash.Trigger(ants[i].AbsolutePosition());


                            // Removing shifts later bullets down one slot, and n-- makes the loop
                            // revisit this index so the shifted bullet is not skipped.
                            waterBullets.Remove(waterBullets[n]);
                            n--;
                        }
                    }
                    catch { }
                }
            }

            for (int i = 0; i < grassHoppers.Count; i++)
            {
                for (int n = 0; n < waterBullets.Count; n++)
                {
                    try
                    {
                        if ((grassHoppers[i].AbsolutePosition() - waterBullets[n].position).Length() < 20 && Math.Abs(grassHoppers[i].depth - depth) < 2)
                        {
                            grassHoppers[i].TakeHit();

                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());
                            splash.Trigger(grassHoppers[i].AbsolutePosition());

                            waterBullets.Remove(waterBullets[n]);
                            n--;
                        }
                    }
                    catch { }
                }
            }

            for (int i = 0; i < bees.Count; i++)
            {
                for (int n = 0; n < waterBullets.Count; n++)
                {
                    try
                    {
                        if ((bees[i].AbsolutePosition() - waterBullets[n].position).Length() < 20 && Math.Abs(bees[i].depth - depth) < .3f)
                        {
                            bees[i].TakeHit();

                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());
                            splash.Trigger(bees[i].AbsolutePosition());

                            waterBullets.Remove(waterBullets[n]);
                            n--;
                        }
                    }
                    catch { }
                }
            }

            // Bullets that fall past groundHeight are pinned to it so the splat appears on the
            // ground line, then removed. groundHeight comes from the previous Update's depth.
            for (int n = 0; n < waterBullets.Count; n++)
            {
                if (waterBullets[n].position.Y > groundHeight)
                {
                    waterBullets[n].position.Y = groundHeight;

                    splat.Trigger(waterBullets[n].position);
                    splat.Trigger(waterBullets[n].position);
                    splat.Trigger(waterBullets[n].position);
                    splat.Trigger(waterBullets[n].position);
                    splat.Trigger(waterBullets[n].position);
                    splat.Trigger(waterBullets[n].position);

                    waterBullets.Remove(waterBullets[n]);
                    n--;
                }
            }
        }

        /// <summary>
        /// Advances animations, moves by velocity unless blocked, and places the audio listener at
        /// the player. It then clears velocity and updates bullets and particles. Depth comes from
        /// Y, and Y and X are clamped to the playfield. Hit, death and filling states are also
        /// advanced here.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            profile.Update(gameTime);
            front.Update(gameTime);
            back.Update(gameTime);
            hitTaken.Update(gameTime);

            collisionPoly.Update(gameTime);

            shadow.Depth = profile.Depth + 0.1f;

            if (willCollide == false)
                position += velocity;

            GameManager.audio.ListenerPosition = new Vector3(position.X, position.Y, depth);

            velocity = Vector2.Zero;

            // Uses depth before it is recomputed below, so the ground line lags one frame.
            groundHeight = MathHelper.Lerp(360, 700, depth / 10);

            for (int i = 0; i < waterBullets.Count; i++)
            {
                waterBullets[i].Update(gameTime);
            }

            splash.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            splat.Update((float)gameTime.ElapsedGameTime.TotalSeconds);

            // Maps Y 285..600 to 0..1. For example, Y 442.5 gives 0.5, so depth is 5. This uses Y
            // before the clamp on the next lines.
            float percent = (position.Y - 285) / 315;

            depth = MathHelper.Lerp(0, 10, percent);

            position = new Vector2(position.X, MathHelper.Clamp(position.Y, 285f, 600f));

            // Ends the hit state once hitTaken's LoopNumber is back to 0 after the Play(1) in
            // TakeHit, restoring the facing stored in wasFacingRight.
            if (hitTaken.LoopNumber == 0 && currState == States.beingHit)
            {
                if (wasFacingRight == true)
                    currState = States.walkingRight;
                else
                    currState = States.walkingLeft;
            }

            ammoChipLoc = new Vector2(992 + camOffset, 597);
            healthChipLoc = new Vector2(992 + camOffset, 585);

            if (currState == States.dead)
            {
                timeDead += gameTime.ElapsedGameTime;
                Dead();
            }


            if (currState == States.fillingL || currState == States.fillingR)
                FillUp();

            // Keeps X within 640..12158. At either limit, the state and profile flip are forced to
            // walking toward that limit, replacing whatever state was active.
            if (position.X < 640)
            {
                position.X = 640;
                currState = States.walkingLeft;
                profile.Effect = SpriteEffects.FlipHorizontally;
            }

            if (position.X > 12158)
            {
                position.X = 12158;
                currState = States.walkingRight;
                profile.Effect = SpriteEffects.None;
            }
        }

        /// <summary>
        /// Aims both arms from the stick given by the true argument, scaled by 10, using FaceTarget
        /// plus 180 degrees. The result is then limited to an arc for the current facing.
        /// </summary>
        public void ManageArms(InputManager input, PlayerIndex pIndex)
        {
            if (profile.Effect == SpriteEffects.None)
            {
                rightArm.Rotation = Movement.FaceTarget(rightArm.Position - new Vector2(0,15), rightArm.Position - new Vector2(0,15)+(input.ThumbStickPosition(pIndex, true)) * 10) + MathHelper.ToRadians(180);
                leftArm.Rotation = rightArm.Rotation;

                // When facing right, angles strictly between 1 and 5.4 snap to the bound nearer by
                // plain difference, so the allowed arc wraps through 0. For example, 2.0 gives
                // differences of -3.4 and 1.0, and snaps to 1.
                if (rightArm.Rotation < 5.4f && rightArm.Rotation > 1f)
                {
                    float rad1 = rightArm.Rotation - 5.4f;
                    float rad2 = rightArm.Rotation - 1f;

                    if (Math.Abs(rad1) > Math.Abs(rad2))
                    {
                        rightArm.Rotation = 1;
                        leftArm.Rotation = 1;
                    }
                    else
                    {
                        rightArm.Rotation = 5.4f;
                        leftArm.Rotation = 5.4f;
                    }
                }
            }

            if (profile.Effect == SpriteEffects.FlipHorizontally)
            {
                rightArm.Rotation = Movement.FaceTarget(rightArm.Position + new Vector2(0,15), rightArm.Position +new Vector2(0,15)+ (input.ThumbStickPosition(pIndex, true)) * 10) + MathHelper.ToRadians(180);
                leftArm.Rotation = rightArm.Rotation;

                // When facing left, a centred stick defaults to 2.1. Angles outside 2.1..4 snap to
                // the nearer bound by plain difference: 4.5 snaps to 4, and 0.5 snaps to 2.1.
                if (input.ThumbStickPosition(pIndex, true) == Vector2.Zero)
                {
                    rightArm.Rotation = 2.1f;
                    leftArm.Rotation = 2.1f;
                }

                if (rightArm.Rotation > 4f || rightArm.Rotation < 2.1f)
                {

                    float rad1 = rightArm.Rotation - 4f;
                    float rad2 = rightArm.Rotation - 2.1f;

                    if (Math.Abs(rad1) > Math.Abs(rad2))
                    {
                        rightArm.Rotation = 2.1f;
                        leftArm.Rotation = 2.1f;
                    }
                    else
                    {
                        rightArm.Rotation = 4f;
                        leftArm.Rotation = 4f;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored once dead. Facing is recorded only from walkingLeft or walkingRight; other
        /// states keep the previous wasFacingRight.
        /// </summary>
        public void TakeHit(float damage)
        {
            if (currState == States.dead) return;

            if (isBoyorGirl == true) GameManager.audio.PlaySound("Boy");
            else GameManager.audio.PlaySound("Girl");

            if (currState == States.walkingLeft)
                wasFacingRight = false;

            if (currState == States.walkingRight)
                wasFacingRight = true;


            currState = States.beingHit;

            health -= damage;

            hitTaken.Play(1);

            // Death needs health strictly below zero. From 10 health, a 10-damage hit leaves 0 and
            // the player alive.
            if (health < 0)
            {
                currState = States.dead;
            }
        }

        /// <summary>
        /// Only a walking-left or walking-right player enters a filling state; other states are
        /// left unchanged.
        /// </summary>
        public void Fill()
        {
            profile.fps = 0;
            if (currState == States.walkingLeft) currState = States.fillingL;
            if (currState == States.walkingRight) currState = States.fillingR;
        }

        /// <summary>
        /// Runs every Update while filling and plays the fill sound each call. It turns both arms
        /// toward a point 100 pixels behind the facing direction and adds one ammo per frame, so an
        /// empty tank needs 149 frames.
        /// </summary>
        void FillUp()
        {
            GameManager.audio.PlaySound("Fill");
            if (currState == States.fillingR)
            {
                leftArm.Rotation = Movement.TurnToTarget(position - new Vector2(0, 15), position - new Vector2(100, 15), leftArm.Rotation, 1);
                rightArm.Rotation = Movement.TurnToTarget(position - new Vector2(0, 15), position - new Vector2(100, 15), rightArm.Rotation, 1);

                ammo += 1;

                if (ammo >= 149)
                {
                    ammo = 149;
                    currState = States.walkingRight;
                }
            }

            if (currState == States.fillingL)
            {

                leftArm.Rotation = Movement.TurnToTarget(position - new Vector2(0, 15), position - new Vector2(-100, 15), leftArm.Rotation, 1);
                rightArm.Rotation = Movement.TurnToTarget(position - new Vector2(0, 15), position - new Vector2(-100, 15), rightArm.Rotation, 1);

                ammo += 1;

                if (ammo >= 149)
                {
                    ammo = 149;
                    currState = States.walkingLeft;
                }
            }
        }

        public void Dead()
        {
            // After three seconds dead the game swaps to the death screen. Until then the alpha
            // follows sin(6t)·125+125, which ranges over 0..250 and repeats about every 1.05
            // seconds, starting at 125.
            if (timeDead > allottedDeathTime)
                GameManager.screens.SwapScreen("MainGame", "Death");
            else
            deathAlpha = (float)(Math.Sin(timeDead.TotalSeconds * 6) * 125) + 125;
        }

        public void Heal()
        {
            // Example: 130 + 37 = 167, which is capped to 149.
            health += 37;

            if (health > 149)
                health = 149;
        }

        public void Draw(SpriteBatch spriteBatch, Matrix transform, Color color)
        {
            // Scale grows with depth from 0.8/2 = 0.4 at depth 0 to 1.15/2 = 0.575 at depth 10;
            // the arms and shadow copy the profile's scale.
            profile.Scale = new Vector2(MathHelper.Lerp(.8f, 1.15f, depth / 10) / 2);
            front.Scale = new Vector2(MathHelper.Lerp(.8f, 1.15f, depth / 10) / 2);
            back.Scale = new Vector2(MathHelper.Lerp(.8f, 1.15f, depth / 10) / 2);
            hitTaken.Scale = new Vector2(MathHelper.Lerp(.8f, 1.15f, depth / 10) / 2);
            leftArm.Scale = profile.Scale;
            rightArm.Scale = profile.Scale;
            shadow.Scale = profile.Scale;

            // The shadow is drawn at the Position set by the previous Draw, since its position is
            // assigned further down.
            shadow.Draw(spriteBatch, color);

            // The layer is 10 minus depth. The arms sit 0.1 either side of the body's layer so one
            // draws behind and one in front.
            profile.Depth = 10 - depth;
            front.Depth = 10 - depth;
            back.Depth = 10 - depth;
            hitTaken.Depth = 10 - depth;
            leftArm.Depth = 10 - depth + .1f;
            rightArm.Depth = 10 - depth - .1f;


            // Facing left flips the arms vertically and mirrors the shoulder offset to (6, -20).
            // The order is left arm, then body, then right arm.
            if (currState == States.walkingLeft || currState == States.fillingL)
            {
                leftArm.Effect = SpriteEffects.FlipVertically;
                rightArm.Effect = SpriteEffects.FlipVertically;
                leftArm.Draw(spriteBatch, position + new Vector2(6, -20), new Color(color, (byte)deathAlpha));
                profile.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));
                rightArm.Draw(spriteBatch, position + new Vector2(6, -20), new Color(color, (byte)deathAlpha));

                shadow.Position = new Vector2(position.X - 6, position.Y + 5);
            }

            // Bullets are drawn between the left-facing and right-facing branches, whichever one
            // ran.
            for (int i = 0; i < waterBullets.Count; i++)
            {
                waterBullets[i].Draw(spriteBatch, transform, Color.White);
            }

            // A dead player is drawn with the right-facing profile and arms, faded by deathAlpha.
            if (currState == States.walkingRight || currState == States.dead || currState == States.fillingR)
            {
                leftArm.Effect = SpriteEffects.None;
                rightArm.Effect = SpriteEffects.None;
                leftArm.Draw(spriteBatch, position + new Vector2(-6, -20), new Color(color, (byte)deathAlpha));
                profile.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));
                rightArm.Draw(spriteBatch, position + new Vector2(-6, -20), new Color(color, (byte)deathAlpha));

                shadow.Position = new Vector2(position.X + 5, position.Y + 5);
            }

            if (currState == States.walkingDown)
            {
                front.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));
                shadow.Position = new Vector2(position.X + 1, position.Y + 5);
            }

            if (currState == States.walkingUp)
            {
                back.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));
                shadow.Position = new Vector2(position.X + 1, position.Y + 5);
            }

            // The hit pose draws no arms and flips according to the facing stored when the hit
            // landed.
            if (currState == States.beingHit)
            {
                if (wasFacingRight == true)
                    hitTaken.Effect = SpriteEffects.None;
                else
                    hitTaken.Effect = SpriteEffects.FlipHorizontally;

                hitTaken.Draw(spriteBatch, position, new Color(color, (byte)deathAlpha));
            }

            // Chips sit one pixel apart, so each bar's width in pixels equals its whole-unit
            // value; depth -1 is their layer.
            for (int i = 0; i < ammo; i++)
            {
                Vector2 loc = new Vector2(ammoChipLoc.X + i, ammoChipLoc.Y);

                ammoChip.Depth = -1;

                ammoChip.Draw(spriteBatch, loc, color);
            }

            for (int i = 0; i < health; i++)
            {
                // The health bar is drawn at a fixed Y of 628.
                Vector2 loc = new Vector2(healthChipLoc.X + i, 628);

                healthChip.Depth = -1;

                healthChip.Draw(spriteBatch, loc, color);
            }

            // Both particle effects render at the profile's layer so they sort with the player.
            renderer.Depth = this.profile.Depth;

            renderer.RenderEffect(splat, spriteBatch);
            renderer.RenderEffect(splash, spriteBatch);
        }
    }
}

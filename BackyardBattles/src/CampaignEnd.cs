/*
 * Plays the closing kitchen scene as a timed chain of speech bubbles and then hands over to the
 * credits. Update feeds elapsed game time into ManageDiscussion, which walks discussPos through
 * the DicussionTimeline stages. Draw shows only the bubble for the current stage, on top of a
 * full-screen background, the player sprite and its arm. timePassed is a single clock shared by
 * every stage and is zeroed at each step. Pressing B jumps straight to "Credits", and so does
 * reaching the end of the timeline.
 */
#region Using Statements
using System;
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
#endregion

namespace Backyard_Battles
{
    public class CampaignEnd : Screen
    {
        /// <summary>
        /// Stages of the ending conversation; ManageDiscussion visits them in declaration order,
        /// from begin through the four child stages and mom1 to end.
        /// </summary>
        public enum DicussionTimeline
        {
            begin, child1, child2, child3, child4, mom1, end
        }

        public DicussionTimeline discussPos = DicussionTimeline.begin;
        public Sprite mainPlayer = new Sprite(12, 1, 180, 460, 12, 0f);
        public Sprite arms = new Sprite("MainGameScreen//Player//right arm side");
        /// <summary>
        /// Time spent in the current stage; it is compared against the per-stage durations below
        /// and reset on every stage change.
        /// </summary>
        public TimeSpan timePassed = TimeSpan.Zero;
        /// <summary>
        /// How long each stage lasts before the next starts; childTalks1 times both begin and
        /// child1, so with these values the whole scene takes 3+3+3+3+3+7 = 22 seconds.
        /// </summary>
        public TimeSpan childTalks1 = TimeSpan.FromSeconds(3);
        public TimeSpan childTalks2 = TimeSpan.FromSeconds(3);
        public TimeSpan childTalks3 = TimeSpan.FromSeconds(3);
        public TimeSpan childTalks4 = TimeSpan.FromSeconds(3);
        public TimeSpan momTalks = TimeSpan.FromSeconds(7);
        public Sprite talkBubble1 = new Sprite("Campaign End//Talk 6a");
        public Sprite talkBubble2 = new Sprite("Campaign End//Talk 6b");
        public Sprite talkBubble3 = new Sprite("Campaign End//Talk 6c");
        public Sprite talkBubble4 = new Sprite("Campaign End//Talk 6d");
        public Sprite talkBubble5 = new Sprite("Campaign End//Talk 7");
        public Sprite pressA = new Sprite("PressA");
        public Sprite skip = new Sprite("Campaign Intro//Skip");
        /// <summary>
        /// While true, ManageDiscussion stops adding elapsed time, holding the current bubble on
        /// screen.
        /// </summary>
        public bool progress = false;
        Sprite background = new Sprite("Campaign Intro//kitchen");
       
        public CampaignEnd(ScreenManager screenManager)
            : base(screenManager)
        {
            this.screenManager = screenManager;
            // The screen starts in UnloadTo, and HandleInput ignores every press while the screen
            // is in that state.
            currentScreenState = ScreenState.UnloadTo;
            // The four child bubbles share one spot so each appears to replace the last in place;
            // the mother's bubble sits higher and further right.
            talkBubble1.Position = new Vector2(625, 304);
            talkBubble2.Position = new Vector2(625, 304);
            talkBubble3.Position = new Vector2(625, 304);
            talkBubble4.Position = new Vector2(625, 304);
            talkBubble5.Position = new Vector2(935, 204);
            // Body and arm are both drawn at half size, and the arm is turned a quarter turn.
            mainPlayer.Scale = new Vector2(0.5f);
            arms.Scale = new Vector2(0.5f);
            arms.Rotation = MathHelper.ToRadians(90);
            pressA.Scale = new Vector2(1.2f);
            // Content is loaded from the constructor, so GameManager.content and GameManager.data
            // must already be set up when this screen is built.
            LoadContent();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            
            background.LoadContent(GameManager.content);
            // Exactly one of the two branches runs: true loads the boy walking sheet, false the
            // girl one.
            if (GameManager.data.isBoyorGirl)
                mainPlayer.LoadContent(GameManager.content, "MainGameScreen//Player//boy walking profile");
            if (!GameManager.data.isBoyorGirl)
                mainPlayer.LoadContent(GameManager.content, "MainGameScreen//Player//girl walking profile");
            arms.LoadContent(GameManager.content);
            talkBubble1.LoadContent(GameManager.content);
            talkBubble2.LoadContent(GameManager.content);
            talkBubble3.LoadContent(GameManager.content);
            talkBubble4.LoadContent(GameManager.content);
            talkBubble5.LoadContent(GameManager.content);
            pressA.LoadContent(GameManager.content);
            skip.LoadContent(GameManager.content);
            base.LoadContent();
        }

        

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.UnloadTo)
                return;

            // B on the player's pad or keyboard skips the rest of the scene and swaps this screen
            // for the credits.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||
                GameManager.input.keyPressed(Keys.B))
            {
                GameManager.screens.SwapScreen("Campaign End", "Credits");
            }
            // Clearing progress restarts the clock if it had been held.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                GameManager.input.keyPressed(Keys.A))
            {
                progress = false;
            }

            base.HandleInput();
        }

       
        public override void Update(GameTime gameTime)
        {
            ManageDiscussion(gameTime.ElapsedGameTime);
            // The walking animation advances every frame, whatever the stage.
            mainPlayer.Update(gameTime);
            HandleInput();
            base.Update(gameTime);
        }

        public void ManageDiscussion(TimeSpan elapsedTime)
        {
            // Elapsed time builds up only while progress is false.
            if (!progress)
                timePassed += elapsedTime;

            // The checks run top to bottom in one call, but each one zeroes timePassed, so with
            // these positive durations at most one stage advances per frame; e.g. after 3.01 s in
            // begin the screen moves to child1, and the child1 check below then sees 0 and waits.
            if (timePassed >= childTalks1 && discussPos == DicussionTimeline.begin)
            {
                discussPos = DicussionTimeline.child1;
                timePassed = TimeSpan.Zero;
            }
            if (timePassed >= childTalks1 && discussPos == DicussionTimeline.child1)
            {
                discussPos = DicussionTimeline.child2;
                timePassed = TimeSpan.Zero;
            }
            if (timePassed >= childTalks2 && discussPos == DicussionTimeline.child2)
            {
                discussPos = DicussionTimeline.child3;
                timePassed = TimeSpan.Zero;
            }
            if (timePassed >= childTalks3 && discussPos == DicussionTimeline.child3)
            {
                discussPos = DicussionTimeline.child4;
                timePassed = TimeSpan.Zero;
            }
            if (timePassed >= childTalks4 && discussPos == DicussionTimeline.child4)
            {
                discussPos = DicussionTimeline.mom1;
                timePassed = TimeSpan.Zero;
            }
            // The last stage zeroes the clock and swaps to "Credits"; once discussPos is end no
            // check matches, so this swap is requested only once.
            if (timePassed >= momTalks && discussPos == DicussionTimeline.mom1)
            {
                discussPos = DicussionTimeline.end;
                timePassed = TimeSpan.Zero;
                GameManager.screens.SwapScreen("Campaign End", "Credits");
            }
        }
      
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            #region SpriteBatch Draws

            spriteBatch.Begin();

            // The background is stretched over the whole screen. Every draw here uses the same
            // tint: each colour channel is TransitionPosition * 255 cast to byte, so at 0.5 the
            // channel is 127 and the image is darkened, while alpha comes from TransitionAlpha.
            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, GameManager.screens.screenHeight)
                , new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
          
            // Only one bubble draws per frame because discussPos holds a single stage; begin and
            // end show no bubble.
            if (discussPos == DicussionTimeline.child1)
                talkBubble1.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha)); 
            if (discussPos == DicussionTimeline.child2)
                talkBubble2.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            if (discussPos == DicussionTimeline.child3)
                talkBubble3.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            if (discussPos == DicussionTimeline.child4)
                talkBubble4.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            if (discussPos == DicussionTimeline.mom1)
                talkBubble5.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            // The body is drawn after the bubbles and the arm after the body, so under
            // SpriteBatch's default ordering the later calls appear on top.
            mainPlayer.Draw(spriteBatch, new Vector2(535, 525), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            arms.Draw(spriteBatch, new Vector2(528, 540), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                TransitionAlpha));
            // The skip hint stays on screen for the whole scene.
            skip.Draw(spriteBatch, new Vector2(280, 110), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            TransitionAlpha));
            spriteBatch.End();

            #endregion


          



            base.Draw(spriteBatch, primBatch);
        }
       
    }
}

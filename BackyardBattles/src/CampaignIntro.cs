/*
 * Plays the opening kitchen conversation before the first game, advancing a fixed chain of speech
 * and thought bubbles on a timer and then swapping to "MainGame". The constructor builds and
 * positions every sprite and loads content at once. Update runs ManageDiscussion on the elapsed
 * time, animates the player (and the think bubble during one stage), then reads input. Draw picks
 * a bubble from the current discussPos stage and layers the player and arm over a full-screen
 * background. The Back button or the B key skips to "MainGame".
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XNALibrary;

namespace Backyard_Battles
{
    public class CampaignIntro : Screen
    {
        Sprite background;
        /// <summary>
        /// Stage names; ManageDiscussion does not visit them in this declaration order, because
        /// mom1 comes straight after child1.
        /// </summary>
        public enum DicussionTimeline { begin, child1, child2, child3, child4, mom1, end}
        public DicussionTimeline discussPos = DicussionTimeline.begin;
        public Sprite mainPlayer, arms;

        /// <summary>
        /// Clock for the current stage, zeroed whenever the stage changes.
        /// </summary>
        public TimeSpan timePassed = TimeSpan.Zero;
        /// <summary>
        /// Per-stage durations, all 3 seconds here; the walk is begin, child1, mom1, child2,
        /// child3, child4, end, which is six 3-second steps or 18 seconds in total.
        /// </summary>
        public TimeSpan childTalks1 = TimeSpan.FromSeconds(3);
        public TimeSpan childTalks2 = TimeSpan.FromSeconds(3);
        public TimeSpan childTalks3 = TimeSpan.FromSeconds(3);
        public TimeSpan childThinks = TimeSpan.FromSeconds(3);
        public TimeSpan momTalks = TimeSpan.FromSeconds(3);

        public Sprite talkBubble1, talkBubble2, talkBubble3, thinkBubble, 
            talkBubble4, pressA, skip;
        

        /// <summary>
        /// While true the clock is held and the current bubble stays on screen.
        /// </summary>
        public bool progress = false;
        

        public CampaignIntro(ScreenManager screenManager)
        {
            background = new Sprite("Campaign Intro//kitchen");
            mainPlayer = new Sprite(12, 1, 180, 460, 12, 0f);
            arms = new Sprite("MainGameScreen//Player//right arm side");
            talkBubble1 = new Sprite("Campaign Intro//Talk 1");
            talkBubble2 = new Sprite("Campaign Intro//Talk 2");
            talkBubble3 = new Sprite("Campaign Intro//Talk 3");
            // The think bubble is built from a multi-frame sheet, unlike the single-image talk
            // bubbles, and it is the only bubble that gets its own Update.
            thinkBubble = new Sprite("Campaign Intro//Talk 4", 1, 3, 362, 253, 3, 1.5f);
            talkBubble4 = new Sprite("Campaign Intro//Talk 5");
            pressA = new Sprite("PressA");
            skip = new Sprite("Campaign Intro//Skip");

            this.screenManager = screenManager;
            // HandleInput ignores presses while the screen is in TransitionOn, which is the state
            // it starts in.
            currentScreenState = ScreenState.TransitionOn;
                        

            talkBubble1.Position = new Vector2(625, 304);
            // talkBubble2 is the bubble shown during mom1, so it gets the upper-right position
            // instead of the child position.
            talkBubble2.Position = new Vector2(935, 204);
            talkBubble3.Position = new Vector2(625, 304);
            talkBubble4.Position = new Vector2(625, 304);
            thinkBubble.Position = new Vector2(669, 263);

            thinkBubble.LoopNumber = 1;
            thinkBubble.LoopBack = false;

            mainPlayer.Scale = new Vector2(0.5f);
            arms.Scale = new Vector2(0.5f);
            arms.Rotation = MathHelper.ToRadians(90);

            pressA.Scale = new Vector2(1.2f);                  
            
            // Content is loaded here in the constructor, so GameManager.content and
            // GameManager.data must be ready before the screen is created.
            LoadContent();
        }

        #region Inherited Methods

        public override void Initialize()
        {

            base.Initialize();
        }

        public override void LoadContent()
        {
            background.LoadContent(GameManager.content);

            // One of the two branches always runs: true loads the boy walking sheet, false the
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
            thinkBubble.LoadContent(GameManager.content);
            pressA.LoadContent(GameManager.content);
            skip.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState == ScreenState.TransitionOn)
                return;

            // Skips the remaining stages and goes straight to "MainGame", the same target the
            // timeline reaches at its end.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Back) ||
                GameManager.input.keyPressed(Keys.B))
            {
                GameManager.screens.SwapScreen("Campaign Intro", "MainGame"); 
            }

            // Clearing progress restarts the clock if it was held.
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
            mainPlayer.Update(gameTime);
            // The think bubble's animation advances only while it is the visible bubble.
            if (discussPos == DicussionTimeline.child3)
                thinkBubble.Update(gameTime);
            
            HandleInput();
            

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            background.Draw(spriteBatch, new Rectangle(0, 0, GameManager.screens.screenWidth, 
                GameManager.screens.screenHeight),
                new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));


            // Stage-to-bubble mapping: child1 draws talkBubble1, child2 draws talkBubble3, child3
            // the think bubble, child4 talkBubble4 and mom1 talkBubble2; begin and end draw none.
            // Each colour channel is TransitionPosition * 255 cast to byte, e.g. 127 at 0.5.
            if (discussPos == DicussionTimeline.child1)
                talkBubble1.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));

            if (discussPos == DicussionTimeline.child2)
                talkBubble3.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));

            if (discussPos == DicussionTimeline.child3)
                thinkBubble.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));

            if (discussPos == DicussionTimeline.child4)
                talkBubble4.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));

            if (discussPos == DicussionTimeline.mom1)
                talkBubble2.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                    (byte)(TransitionPosition * 255), TransitionAlpha));
                         
            // The body and then the arm are drawn after the bubbles, so they sit on top under the
            // default sprite ordering.
            mainPlayer.Draw(spriteBatch, new Vector2(535, 525),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                        (byte)(TransitionPosition * 255), TransitionAlpha));

            arms.Draw(spriteBatch, new Vector2(528, 540),
                    new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                        (byte)(TransitionPosition * 255), TransitionAlpha));

            skip.Draw(spriteBatch, new Vector2(280, 110),
                        new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255),
                            (byte)(TransitionPosition * 255), TransitionAlpha));

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }

        #endregion Inherited Methods

        #region Extra

        public void ManageDiscussion(TimeSpan elapsedTime)
        {
            // Time builds up only while progress is false.
            if (!progress)
                timePassed += elapsedTime;

            // Each branch zeroes timePassed, so with these positive durations only one stage
            // advances per call; e.g. after 3.02 s in child1 the screen moves to mom1, and the
            // mom1 check below then sees zero.
            if (timePassed >= childTalks1 && discussPos == DicussionTimeline.begin)
            {
                discussPos = DicussionTimeline.child1;
                timePassed = TimeSpan.Zero;
            }

            // momTalks sets how long child1's bubble stays up before the mother speaks.
            if (timePassed >= momTalks && discussPos == DicussionTimeline.child1)
            {
                discussPos = DicussionTimeline.mom1;
                timePassed = TimeSpan.Zero;
            }

            if (timePassed >= childTalks2 && discussPos == DicussionTimeline.mom1)
            {
                discussPos = DicussionTimeline.child2;
                timePassed = TimeSpan.Zero;
            }

            // childThinks times the child2 stage, after which the think bubble appears.
            if (timePassed >= childThinks && discussPos == DicussionTimeline.child2)
            {
                discussPos = DicussionTimeline.child3;
                timePassed = TimeSpan.Zero;
            }

            if (timePassed >= childTalks3 && discussPos == DicussionTimeline.child3)
            {
                discussPos = DicussionTimeline.child4;
                timePassed = TimeSpan.Zero;
            }

            // childTalks3 also times child4; when it runs out the scene ends and the screen swaps
            // to the main game, and after that no branch matches end.
            if (timePassed >= childTalks3 && discussPos == DicussionTimeline.child4)
            {
                discussPos = DicussionTimeline.end;
                timePassed = TimeSpan.Zero;
                GameManager.screens.SwapScreen("Campaign Intro", "MainGame");                
            }
        }
        #endregion Extra
    }
}

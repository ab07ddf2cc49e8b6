/*
 * Shows a trial-mode menu with three side-by-side entries: Purchase, Sign In and Continue. Left
 * and Right input moves the selection with wrap-around, and A runs the chosen entry through the
 * platform Guide or swaps to the main menu. Each Update first checks whether the game is still in
 * trial mode and leaves for the main menu once it is not, then handles navigation and activation.
 * Draw fades everything by TransitionPosition, and a gun sprite turns toward the selected entry.
 * GetButtonResult is the callback for the message box shown when purchasing is not possible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Backyard_Battles{
    //menu screen that is automatically shown when the user is accessing the game in trial mode
    public class TrialScreenMain : XNALibrary.MenuScreen{
        XNALibrary.Sprite background = new XNALibrary.Sprite("Trial//Trial mode");
        public XNALibrary.Sprite gun = new XNALibrary.Sprite("MainMenuScreen//gun");
        public XNALibrary.Sprite strip = new XNALibrary.Sprite("MainMenuScreen//black strip");

        public bool soundOn = true, musicOn = true;

        //initializes the object and adds the menu entries
        public TrialScreenMain(XNALibrary.ScreenManager screenManager):base(){
            this.screenManager = screenManager;
            currentScreenState = ScreenState.TransitionOn;
            IsPopup = true;
            menuEntries = new List<XNALibrary.MenuEntry>();
            // Insertion order sets the selectedEntry indices 0, 1 and 2 that the switch in
            // HandleInput tests and that Draw uses to place each entry at x = 350 + 290*i (350,
            // 640 and 930).
            menuEntries.Add(new XNALibrary.MenuEntry(1, "Purchase"));
            menuEntries.Add(new XNALibrary.MenuEntry(2, "Sign In"));
            menuEntries.Add(new XNALibrary.MenuEntry(3, "Continue"));
        }
        //initializes the screen class
        public override void Initialize(){
            base.Initialize();
        }

        //loads content related to the screen
        public override void LoadContent(){
            background.LoadContent(XNALibrary.GameManager.content);
            gun.LoadContent(XNALibrary.GameManager.content);
            strip.LoadContent(XNALibrary.GameManager.content);

            base.LoadContent();
        }
        public override void HandleMenuInput(){
            if(XNALibrary.GameManager.input.keyPressed(Keys.Left)|| XNALibrary.GameManager.input.ButtonPressed(XNALibrary.GameManager.player.Index,Buttons.DPadLeft)||XNALibrary.GameManager.input.ThumbStickTimedLeft(XNALibrary.GameManager.player.Index,false)) selectedEntry--;
            if(XNALibrary.GameManager.input.keyPressed(Keys.Right)|| XNALibrary.GameManager.input.ButtonPressed(XNALibrary.GameManager.player.Index,Buttons.DPadRight)||XNALibrary.GameManager.input.ThumbStickTimedRight(XNALibrary.GameManager.player.Index,false)) selectedEntry++;
            // Wrap-around example: with 3 entries, Left at index 0 gives -1, which becomes 2.
            // Right at index 2 gives 3, which becomes 0.
            if(selectedEntry < 0)selectedEntry = menuEntries.Count -1;
            if(selectedEntry > menuEntries.Count - 1) selectedEntry = 0;
        }

        //handles input within the screen
        //"A" activates the selected option
        public override void HandleInput(){
            // Activation is ignored while the screen is transitioning, so A cannot fire an entry
            // during its slide in or out.
            if(currentScreenState != ScreenState.Active) return;

            if(XNALibrary.GameManager.input.keyPressed(Keys.A)|| XNALibrary.GameManager.input.ButtonPressed(XNALibrary.GameManager.player.Index,Buttons.A)){
                switch(selectedEntry){
                        //buy
                    case 0:
                        // If the player cannot buy content, they get a two-button box instead.
                        // Button 0 ("Sign in") is the default, and GetButtonResult handles the
                        // answer asynchronously.
                        if(XNALibrary.GameManager.player.IsAbleToPurchaseContent(XNALibrary.GameManager.player.Index)){
                            // Any exception from the Guide is swallowed, so a failed call leaves
                            // the menu unchanged.
                            try{Guide.ShowMarketplace(XNALibrary.GameManager.player.Index);}catch{}
                        }
                        else{
                            var buttons = new List<string>{"Sign in","Cancel"};
                            try{Guide.BeginShowMessageBox("Sign in","Must sign into a valid Xbox Live profile.",buttons,0,MessageBoxIcon.Error,GetButtonResult, null);}catch{}
                        }
                        break;
                        //login
                    case 1:
                        // The arguments request one sign-in pane and allow profiles that are not
                        // online.
                        try{Guide.ShowSignIn(1,false);}
                        catch(System.Exception)
                        {
                        }

                        break;
                        //continue
                    case 2:
                        XNALibrary.GameManager.screens.SwapScreen("TrialMain", "MainMenu");
                        break;
                }
            }
            base.HandleInput();
        }

        //updates anything within this screen
        //includes if statment to redirect to the main menu if the game is no longer in trial mode
        public override void Update(GameTime gameTime){
            // Only the trial flag is checked. Input handling below still runs in the same frame
            // after the swap.
            if (!Guide.IsTrialMode){
                XNALibrary.GameManager.screens.SwapScreen("TrialMain", "MainMenu");
            }
            HandleMenuInput();
            HandleInput();
            base.Update(gameTime);
        }

        //draws the screen and any content associated with the screen
        public override void Draw(SpriteBatch spriteBatch, XNALibrary.PrimitiveBatch primBatch){
            spriteBatch.Begin();
            // Only the x coordinate slides with the transition, and y stays at the screen center.
            // Each colour channel is TransitionPosition scaled to 0–255, so 0.5 gives about 127 (a
            // half-bright grey).
            background.Draw(spriteBatch, new Vector2(XNALibrary.TransitionEffect.slideInAndOut(ScreenManager.screenCenter, TransitionPosition, currentScreenState).X
                , XNALibrary.GameManager.screens.screenCenter.Y), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
            for(int i=0; i < menuEntries.Count; i++){
                    if(selectedEntry == i){
                        // The selected entry brightens with the transition.
                        XNALibrary.GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + (290 * i), XNALibrary.TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                    }
                    else{
                        // Multiplying by 0 makes every channel 0, so unselected entries are always
                        // black and only their alpha follows the transition.
                        XNALibrary.GameManager.gameText["Hobo"].Draw(menuEntries[i].EntryText, new Vector2(350 + (290 * i), XNALibrary.TransitionEffect.slideInAndOut(new Vector2(0, 440), TransitionPosition, currentScreenState).Y), new Color((byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), (byte)(TransitionPosition * 0), TransitionAlpha));
                    }
            }

            for(int i=0; i < menuEntries.Count;i++){
                    if(selectedEntry == i){
                        // The gun's pivot is fixed at (640, 700). Its rotation feeds back into
                        // TurnToTarget with a 0.1f step, so the gun turns toward the entry's point
                        // at (350 + 290*i, 440) over successive draws.
                        gun.Position = new Vector2(640, 700);
                        gun.Rotation = XNALibrary.Movement.TurnToTarget(gun.Position, new Vector2(350 + 290*i, 440), gun.Rotation, 0.1f);
                        gun.Draw(spriteBatch, new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
                    }
            }
            // The strip is drawn after the gun, so it is layered over any part of the gun it
            // overlaps.
            strip.Draw(spriteBatch, new Vector2(640, 695), new Color((byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), (byte)(TransitionPosition * 255), TransitionAlpha));
            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
        private void GetButtonResult(IAsyncResult r){
            // The result is the index of the pressed button, matching the order of the list passed
            // in HandleInput, or null. A null never equals 0.
            int? buttonPressed = Guide.EndShowMessageBox(r);
            if(buttonPressed == 0){
                // The loop spins until the message box's Guide is closed, because the Guide cannot
                // open another dialog while one is still visible.
                while(Guide.IsVisible){}
                try{
                    Guide.ShowSignIn(1,false);
                }
                catch(System.Exception)
                {
                }
            }
        }
    }
}

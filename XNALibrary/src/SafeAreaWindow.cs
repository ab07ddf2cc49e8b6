/*
 * Draws four border sprites marking the edges of the safe area. Positions come from the safeArea
 * and screenCenter of GameManager.screens. LoadContent must run before Draw so that each Sprite
 * has its texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class SafeAreaWindow
    {
        ScreenManager screenManager;

        Sprite leftBorder;
        Sprite rightBorder;
        Sprite topBorder;
        Sprite bottomBorder;

        public SafeAreaWindow(ScreenManager screenManager)
        {
            this.screenManager = screenManager;

            leftBorder = new Sprite();
            rightBorder = new Sprite();
            topBorder = new Sprite();
            bottomBorder = new Sprite();
        }

        public void LoadContent(ContentManager content)
        {
            // Left and right use the asset named HorizontalBorder, and top and bottom use
            // VerticleBorder. Both names must match the content names exactly.
            leftBorder.LoadContent(content, "HorizontalBorder");
            rightBorder.LoadContent(content, "HorizontalBorder");
            topBorder.LoadContent(content, "VerticleBorder");
            bottomBorder.LoadContent(content, "VerticleBorder");
        }

        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            // Opens and closes its own batch, so this must not be called while the same
            // SpriteBatch is already between Begin and End; a nested Begin throws.
            spriteBatch.Begin();
            leftBorder.Draw(spriteBatch, new Vector2(GameManager.screens.safeArea.Left, GameManager.screens.screenCenter.Y), color);
            // The right and bottom borders sit half a pixel inside the far edge, while left and
            // top sit on the edge itself. Each is placed at the screen centre on the other axis.
            rightBorder.Draw(spriteBatch, new Vector2(GameManager.screens.safeArea.Right - 0.5f, GameManager.screens.screenCenter.Y), color);
            topBorder.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X, GameManager.screens.safeArea.Top), color);
            bottomBorder.Draw(spriteBatch, new Vector2(GameManager.screens.screenCenter.X, GameManager.screens.safeArea.Bottom - 0.5f), color);
            spriteBatch.End();
        }
    }
}

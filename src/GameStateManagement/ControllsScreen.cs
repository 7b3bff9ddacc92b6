/*
 * Shows a full-screen picture of the controller layout with a Back prompt near the lower-right
 * corner, and closes itself when the player backs out. The textures are fetched once from the
 * shared TextureManager at construction, and HandleInput and Draw reuse them on every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MazeGame;
using GameStateManagement;

namespace GameStateManagement
{
    /// <summary>
    /// Shows the controller layout of the game.
    /// </summary>
    class ControllsScreen : GameStateManagementSample.MenuScreen
    {
        Texture2D controllerBackground;
        Texture2D m_BButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ControllsScreen()
            : base("")
        {            
            LoadContent();
        }

        public void LoadContent()
        {
            this.controllerBackground = TextureManager.Current.Controls;
            this.m_BButton = TextureManager.Current.BButton;
        }
        /// <summary>
        /// Leaves the screen when Back, B or Escape is pressed.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;
            // Back and B count for as long as they are held, but Escape counts only on the frame
            // it is first pressed; any of the three exits the screen.
            if (input.IsButtonPressed(Buttons.Back, ControllingPlayer, out player) || input.IsButtonPressed(Buttons.B, ControllingPlayer, out player) || input.IsNewKeyPress(Keys.Escape, ControllingPlayer, out player))
            {
                ExitScreen();
            }
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // The background is drawn at its own size from the top-left corner, not stretched to
            // fit the viewport.
            spriteBatch.Draw(this.controllerBackground, Vector2.Zero, Color.White);
            TextWrapper wrapper = new TextWrapper(ScreenManager.SpriteBatch, ScreenManager.Font);
            // The prompt sits 100 pixels from the right edge and 25 from the bottom, so on a 1280
            // by 720 viewport it is placed at (1180, 695).
            wrapper.DrawTextWithIcon(string.Empty, "Back", m_BButton, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width -100, ScreenManager.GraphicsDevice.Viewport.Height - 25), Color.White);
             
            spriteBatch.End();
        }
    }
}

/*
 * Shows a full-screen completion picture with a centred gradient panel, a trophy and a
 * congratulation message, and waits for a press. Any of the confirm or cancel inputs starts the
 * return: it switches to menu music, then calls LoadingScreen.Load with a fresh background screen
 * and main menu screen. The screen sets no transition times, so it keeps GameScreen's zero
 * defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using GameStateManagementSample;

namespace MazeGame
{
    /// <summary>
    /// Shown after the last level: a trophy, then back to the main menu.
    /// </summary>
    class GameCompleteScreen : GameScreen
    {
        #region Fields

        InputAction m_MenuContinue;

        #endregion

        #region Init

        public GameCompleteScreen()
        {
            // Confirm and cancel inputs are merged into one action, so A, Start, B, Back, Enter,
            // Space and Escape all lead back to the menu.
            m_MenuContinue = new InputAction(new[] { Buttons.A, Buttons.Start, Buttons.B, Buttons.Back }, new[] { Keys.Enter, Keys.Space, Keys.Escape }, true);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Any continue or back press returns to the main menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;

            if (m_MenuContinue.Evaluate(input, ControllingPlayer, out player))
            {
                // The music is switched before the load call, so the menu track is already chosen
                // when the loading begins.
                MusicManager.SwitchToMenuMusic();
                LoadingScreen.Load(ScreenManager, true, null, new BackgroundScreen(), new MainMenuScreen());
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Texture2D trophy = TextureManager.Current.TropyIcon;
            Texture2D gradient = TextureManager.Current.GradientLarge;

            spriteBatch.Begin();
            spriteBatch.Draw(TextureManager.Current.GameCompleteBackground, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            // The panel is centred by subtracting half its width from the viewport's midpoint; for
            // example, a 1280-wide viewport and a 600-wide gradient put it at x 340, 80 pixels
            // down.
            spriteBatch.Draw(gradient, new Vector2(viewport.Width / 2 - gradient.Width / 2, 80), Color.White);
            // The trophy top sits at 120, and the text below starts at 140 plus the trophy's
            // height, which leaves a 20-pixel gap under the trophy.
            spriteBatch.Draw(trophy, new Vector2(viewport.Width / 2 - trophy.Width / 2, 120), Color.White);

            TextWrapper wrapper = new TextWrapper(spriteBatch, ScreenManager.Font);
            wrapper.WrapText("Congratulations!\nYou have completed every level.", new Vector2(viewport.Width / 2, 140 + trophy.Height), Color.Black);
            // The continue prompt is anchored 125 pixels from the right edge and 50 from the
            // bottom, so it follows the viewport size.
            wrapper.DrawTextWithIcon(string.Empty, "Continue", TextureManager.Current.AButton, new Vector2(viewport.Width - 125, viewport.Height - 50), Color.White);
            spriteBatch.End();
        }

        #endregion
    }
}

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using Microsoft.Xna.Framework.Audio;
using MazeGame;
#endregion

namespace GameStateManagementSample
{
    /// <summary>
    /// The loading screen coordinates transitions between the menu system and the
    /// game itself. Normally one screen will transition off at the same time as
    /// the next screen is transitioning on, but for larger transitions that can
    /// take a longer time to load their data, we want the menu system to be entirely
    /// gone before we start loading the game. This is done as follows:
    ///
    /// - Tell all the existing screens to transition off.
    /// - Activate a loading screen, which will transition on at the same time.
    /// - The loading screen watches the state of the previous screens.
    /// - When it sees they have finished transitioning off, it activates the real
    ///   next screen, which may take a long time to load its data. The loading
    ///   screen will be the only thing displayed while this load is taking place.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        // Put any assets in this class also.
        private Texture2D m_LoadingBackground;

        /// <summary>
        /// When false, this screen draws nothing, so fast loads show a blank frame instead of a
        /// flashed message.
        /// </summary>
        bool loadingIsSlow;
        /// <summary>
        /// Set in Draw and read in Update, so the swap happens on the Update after a frame has been
        /// drawn without the old screens.
        /// </summary>
        bool otherScreensAreGone;

        GameScreen[] screensToLoad;

        /// <summary>
        /// The constructor of the loading screen.
        /// </summary>
        /// <param name="screenManager"></param>
        /// <param name="loadingIsSlow"></param>
        /// <param name="screensToLoad"></param>
        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow,
                              GameScreen[] screensToLoad)
        {
            // Set the assets needed to display this screen.
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            // Set the background.
            m_LoadingBackground = TextureManager.Current.GetLevelImage(Player.CurrentLevel);
        }


        /// <summary>
        /// Activates the loading screen.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow,
                                PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Tell all the current screens to transition off.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            // Create and activate the loading screen.
            LoadingScreen loadingScreen = new LoadingScreen(screenManager,
                                                            loadingIsSlow,
                                                            screensToLoad);

            // Added after the ExitScreen loop so the loading screen is not told to exit itself.
            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }


        /// <summary>
        /// Updates the loading screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (otherScreensAreGone)
            {
                // Removing itself first means this branch runs only once.
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    // Null entries in the array are skipped.
                    if (screen != null)
                    {
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }

                // Once the load has finished, we use ResetElapsedTime to tell the game's
                // timing mechanism that we have just finished a very long frame, and that
                // it should not try to catch up.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        /// <summary>
        /// Draws the loading screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // If we are the only active screen, that means all the previous screens
            // must have finished transitioning off. We check for this in the Draw
            // method, rather than in Update, because it isn't enough just for the
            // screens to be gone: in order for the transition to look good we must
            // have actually drawn a frame without them before we perform the load.
            if ((ScreenState == ScreenState.Active) &&
                (ScreenManager.GetScreens().Length == 1))
            {
                // Only this screen remains in the manager.
                otherScreensAreGone = true;
            }

            // The gameplay screen takes a while to load, so we display a loading
            // message while that is going on, but the menus load very quickly, and
            // it would look silly if we flashed this up for just a fraction of a
            // second while returning from the game to the menus. This parameter
            // tells us how long the loading is going to take, so we know whether
            // to bother drawing the message.
            if (loadingIsSlow)
            {
                // The message and background are drawn only when loadingIsSlow is set.
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                const string message = "Loading...";

                // Center the text in the viewport.
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message);
                // Centred horizontally, 50 pixels above the bottom. For example, a 1280×720
                // viewport and 120×30 text give (580, 640).
                Vector2 textPosition = new Vector2(viewportSize.X / 2f - textSize.X / 2f, viewportSize.Y - textSize.Y - 50);

                int extraX = 100;
                int extraY = 60;

                float rectanglW = textSize.X + extraX;
                float rectanglH = textSize.Y + extraY;

                // Pads the text by 50 pixels left and right and 30 above and below. With the
                // example above that is (530, 610, 220, 90).
                Rectangle gradient = new Rectangle(Convert.ToInt32(textPosition.X - extraX / 2), Convert.ToInt32(textPosition.Y - extraY / 2), Convert.ToInt32(rectanglW), Convert.ToInt32(rectanglH));

                // Draw the text in black over the background and gradient.
                spriteBatch.Begin();
                // Drawn at native size from the top-left corner, not stretched to the viewport.
                spriteBatch.Draw(m_LoadingBackground, Vector2.Zero, Color.White);
                spriteBatch.Draw(TextureManager.Current.Gradient, gradient, Color.White);
                // The text uses plain black, unaffected by TransitionAlpha.
                spriteBatch.DrawString(font, message, textPosition, Color.Black);
                spriteBatch.End();
            }
        }
    }
}

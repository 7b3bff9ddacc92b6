using Microsoft.Xna.Framework;
using GameStateManagement;
using GameStateManagementSample;
using MazeGame.Screens;

namespace MazeGame
{
    /// <summary>
    /// The game: a 1280x720 window whose screen manager starts on the background and the
    /// "Press Start" title.
    /// </summary>
    public class StarterGame : Game
    {
        #region Fields

        GraphicsDeviceManager m_Graphics;
        ScreenManager m_ScreenManager;

        /// <summary>
        /// The running game, through which shared content is loaded.
        /// </summary>
        public static StarterGame Instance;

        #endregion

        #region Init

        public StarterGame()
        {
            Instance = this;

            m_Graphics = new GraphicsDeviceManager(this);
            m_Graphics.PreferredBackBufferWidth = 1280;
            m_Graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";

            m_ScreenManager = new ScreenManager(this);
            Components.Add(m_ScreenManager);

            m_ScreenManager.AddScreen(new BackgroundScreen(), null);
            m_ScreenManager.AddScreen(new PressStartScreen(), null);
        }

        #endregion

        #region Draw

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }

        #endregion
    }
}

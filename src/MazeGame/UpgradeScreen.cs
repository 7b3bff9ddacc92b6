using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using GameStateManagementSample;

namespace MazeGame
{
    /// <summary>
    /// The trial's upgrade offer. A buys the full game through the marketplace; Back returns
    /// to the main menu.
    /// </summary>
    class UpgradeScreen : MenuScreen
    {
        #region Fields

        InputAction m_MenuSelect;
        InputAction m_MenuCancel;

        /// <summary>
        /// True when opened from the main menu, which still lies beneath; false when the last
        /// trial level has just been completed, so the level is over.
        /// </summary>
        bool m_IsFromMainMenu;

        #endregion

        #region Init

        public UpgradeScreen(bool isFromMainMenu)
            : base("")
        {
            m_IsFromMainMenu = isFromMainMenu;
            m_MenuSelect = new InputAction(new[] { Buttons.A, Buttons.Start }, new[] { Keys.Enter, Keys.Space }, true);
            m_MenuCancel = new InputAction(new[] { Buttons.B, Buttons.Back }, new[] { Keys.Escape }, true);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// A goes to the marketplace, Back leaves the offer.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;

            if (m_MenuSelect.Evaluate(input, ControllingPlayer, out player))
            {
                ShowMarketplace(player);
            }
            else if (m_MenuCancel.Evaluate(input, ControllingPlayer, out player))
            {
                OnCancel(player);
            }
        }

        /// <summary>
        /// From the main menu the offer closes; after the trial's last level the game returns
        /// to the main menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            if (m_IsFromMainMenu)
            {
                ExitScreen();
            }
            else
            {
                MusicManager.SwitchToMenuMusic();
                LoadingScreen.Load(ScreenManager, true, null, new BackgroundScreen(), new MainMenuScreen());
            }
        }

        /// <summary>
        /// Any failure of the marketplace is shown as a message instead of ending the game.
        /// </summary>
        void ShowMarketplace(PlayerIndex index)
        {
            try
            {
                Guide.ShowMarketplace(index);
            }
            catch
            {
                MessageBoxScreen messageBox = new MessageBoxScreen("There was a problem\naccessing the Marketplace.\nPlease ensure you are using\na valid Xbox Live account.\n", true, MessageBoxButtons.AButton);
                ScreenManager.AddScreen(messageBox, index);
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Texture2D gradient = TextureManager.Current.GradientLarge;

            spriteBatch.Begin();
            spriteBatch.Draw(TextureManager.Current.UpgradeBackground, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);
            spriteBatch.Draw(gradient, new Vector2(viewport.Width / 2 - gradient.Width / 2, 80), Color.White);

            TextWrapper wrapper = new TextWrapper(spriteBatch, ScreenManager.Font);
            string message = "Upgrade to the full game\nto play all " + Player.NumberOfLevels + " levels\nand track the secrets you collect\nfrom the main menu.";
            if (!m_IsFromMainMenu)
            {
                message = "You have completed the trial!\n\n" + message;
            }
            wrapper.WrapText(message, new Vector2(viewport.Width / 2, 120), Color.Black);

            wrapper.DrawTextWithIcon(string.Empty, "Upgrade", TextureManager.Current.AButton, new Vector2(viewport.Width - 275, viewport.Height - 50), Color.White);
            wrapper.DrawTextWithIcon(string.Empty, "Back", TextureManager.Current.BButton, new Vector2(viewport.Width - 125, viewport.Height - 50), Color.White);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}

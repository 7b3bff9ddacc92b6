/*
 * Shows the in-game pause menu over the level, with entries to resume, view the controls image,
 * reset the level or quit to the main menu. Building the screen pauses the gameplay music, and
 * each path back into play resumes it before handing off to the base cancel handling with the
 * player who chose it. Reset and quit each go through a MessageBoxScreen confirmation first, and a
 * confirmed reset is passed to listeners through the LevelReset event. One flag switches both
 * input and drawing between the menu, with its level-statistics panel, and a full-screen controls
 * image.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;

namespace GameStateManagementSample
{
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        /// <summary>
        /// Controls image, fetched again from the texture manager on every draw while the controls
        /// view is up.
        /// </summary>
        Texture2D m_Controls;

        public delegate void LevelResetEvent(object sender, EventArgs e);
        /// <summary>
        /// Subscribers perform the actual reset; this screen only asks for confirmation and then
        /// raises the event.
        /// </summary>
        public event LevelResetEvent LevelReset;

        /// <summary>
        /// Panel background; it also acts as the lazy-load marker in Draw, so all the icon fields
        /// below are filled the first time it is found null.
        /// </summary>
        Texture2D m_LevelInformationBackground;


        Texture2D m_EnergyIcon;
        Texture2D m_GoldCoinIcon;
        Texture2D m_SilverCoinIcon;
        Texture2D m_BronzeCoinIcon;
        Texture2D m_SecretBoxIcon;
        /// <summary>
        /// Supplies the per-pickup totals used as the right-hand side of each collected count.
        /// </summary>
        MazeGame.LevelInformation m_LevelInformation;
        /// <summary>
        /// When true, HandleInput and Draw bypass the menu entirely and only the controls image is
        /// shown, until a back input clears it.
        /// </summary>
        bool m_ShowControls = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PauseMenuScreen(MazeGame.LevelInformation information)
            : base("")
        {
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("   Resume Game  ");
            // The padding spaces are part of each entry's text, so they are drawn and also counted
            // in the width MenuEntry measures.
            MenuEntry showControlsGameMenuEntry = new MenuEntry("     Controls    ");
            MenuEntry resetLevelGameMenuEntry = new MenuEntry("    Reset Level  ");
            MenuEntry quitGameMenuEntry = new MenuEntry("     Quit Game   ");

            // Hook up menu event handlers.
            showControlsGameMenuEntry.Selected += ControlsGameMenuEntrySelected;
            resumeGameMenuEntry.Selected += resumeGameMenuEntry_Selected;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            resetLevelGameMenuEntry.Selected += resetGameMenuEntry_Selected;
            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(showControlsGameMenuEntry);
            MenuEntries.Add(resetLevelGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);

            m_LevelInformation = information;

            // The music is paused as soon as the screen is constructed, before it is added to the
            // screen manager.
            MazeGame.MusicManager.PauseGamePlay();
        }

        void resetGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // With no LevelReset subscriber, the Reset Level entry does nothing, not even showing
            // the confirmation box.
            if (LevelReset != null)
            {
                const string message = "Are you sure you want to reset the level?";

                MessageBoxScreen confirmReserMessageBox = new MessageBoxScreen(message);

                // Only Accepted is handled; cancelling the box leaves the pause menu open as it
                // was.
                confirmReserMessageBox.Accepted += confirmReserMessageBox_Accepted;

                ScreenManager.AddScreen(confirmReserMessageBox, ControllingPlayer);

            }

        }

        /// <summary>
        /// Listeners reset the level first, then the music resumes and the menu is dismissed
        /// through the base cancel path, using the index of the player who confirmed.
        /// </summary>
        void confirmReserMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            LevelReset(this, EventArgs.Empty);
            MazeGame.MusicManager.ResumeGamePlay();
            OnCancel(e.PlayerIndex);
        }

        #region Handle Input


        /// <summary>
        /// Event handler for when the Resume Game menu entry is selected.
        /// </summary>
        void resumeGameMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            // Resuming the music here balances the pause done in the constructor.
            MazeGame.MusicManager.ResumeGamePlay();
            OnCancel(e.PlayerIndex);
        }

        void ControlsGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Only sets the flag; the next HandleInput and Draw calls switch to the controls view.
            m_ShowControls = true;
        }

        /// <summary>
        /// Event handler for when the Quit Game menu entry is selected.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            const string message = "Are you sure you want to quit this game?";

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // While the controls are shown, base menu input is skipped, so neither selection nor
            // cancel reaches the menu entries.
            if (m_ShowControls == false)
            {
                base.HandleInput(gameTime, input);
            }
            else
            {
                // B, Back and Escape are each tested separately, and any one of them returns to
                // the menu; every other input is ignored in this mode.
                PlayerIndex playerIndex;
                // we cancel the current menu screen if the user presses the back button
                if (input.IsButtonPressed(Buttons.B, ControllingPlayer, out playerIndex))
                {
                    m_ShowControls = false;
                }

                if (input.IsButtonPressed(Buttons.Back, ControllingPlayer, out playerIndex))
                {
                    m_ShowControls = false;
                }

                if (input.IsKeyPressed(Keys.Escape, ControllingPlayer, out playerIndex))
                {
                    m_ShowControls = false;
                }
            }
        }


        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Menu music replaces the gameplay music, and LoadingScreen brings up a fresh
            // background and main menu; ResumeGamePlay is not called on this path.
            MazeGame.MusicManager.SwitchToMenuMusic();
            LoadingScreen.Load(ScreenManager, true, null, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() });
        }


        #endregion

        public override void Draw(GameTime gameTime)
        {
            if (m_ShowControls == false)
            {
                // The base menu is drawn first so the statistics panel is painted over it.
                base.Draw(gameTime);

                // In the standard screen-manager model, IsActive is false while another screen has
                // focus, so the panel is hidden while a confirmation box is up.
                if (IsActive)
                {
                    if (m_LevelInformationBackground == null)
                    {
                        m_LevelInformationBackground = MazeGame.TextureManager.Current.GradientLarge;

                        m_EnergyIcon = MazeGame.TextureManager.Current.EnergyIcon;
                        m_GoldCoinIcon = MazeGame.TextureManager.Current.GoldCoinIcon;
                        m_SilverCoinIcon = MazeGame.TextureManager.Current.SilverCoinIcon;
                        m_BronzeCoinIcon = MazeGame.TextureManager.Current.BronzeCoinIcon;
                        m_SecretBoxIcon = MazeGame.TextureManager.Current.SecretIcon;
                    }
                    SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                    spriteBatch.Begin();


                    int width = 576;
                    int height = 450;
                    // Panel of 576 by 450, centred and raised 80 pixels; on a 1280 by 720 viewport
                    // its top-left corner is at (352, 55).
                    spriteBatch.Draw(m_LevelInformationBackground, new Rectangle(ScreenManager.GraphicsDevice.Viewport.Width / 2 - width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2 - height / 2 - 80, width, height), Color.White);

                    MazeGame.TextWrapper wrapper = new MazeGame.TextWrapper(ScreenManager.SpriteBatch, ScreenManager.Font);
                    StringBuilder display = new StringBuilder();
                    display.AppendLine(string.Format("Your current score is : {0}", MazeGame.Player.CurrentLevelScore.ToString()));
                    // The high-score key uses CurrentLevel minus one, so with CurrentLevel 3 the
                    // lookup key is "Level2HighScore".
                    display.AppendLine(string.Format("Your previous high score is : {0}", MazeGame.Player.GetLevelHighScore(string.Format("Level{0}HighScore", (MazeGame.Player.CurrentLevel - 1).ToString()))));
                    display.AppendLine("");
                    display.AppendLine("You have collected...");
                    wrapper.WrapText(display.ToString(), new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 100), Color.Black);
                    // Coins sit in a row at y 300, 150 pixels apart around the centre, with bronze
                    // on the left, silver in the middle and gold on the right.
                    wrapper.DrawTextWithIcon("", string.Format("{0}/{1}", MazeGame.Player.NumberOfBronzeCoinsCollected, m_LevelInformation.NumberOfBronzeCoins), m_BronzeCoinIcon, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - 150, 300), Color.Black);
                    wrapper.DrawTextWithIcon("", string.Format("{0}/{1}", MazeGame.Player.NumberOfSilverCoinsCollected, m_LevelInformation.NumberOfSilverCoins), m_SilverCoinIcon, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 300), Color.Black);
                    wrapper.DrawTextWithIcon("", string.Format("{0}/{1}", MazeGame.Player.NumberOfGoldCoinsCollected, m_LevelInformation.NumberOfGoldCoins), m_GoldCoinIcon, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 + 150, 300), Color.Black);

                    // Energy and secret counts form a second row at y 420, 100 pixels either side
                    // of the centre.
                    wrapper.DrawTextWithIcon("", string.Format("{0}/{1}", MazeGame.Player.NumberOfEnergyCollected, m_LevelInformation.NumberOfEnergyPickups), m_EnergyIcon, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - 100, 420), Color.Black);
                    // HasFoundSecret is formatted as it stands, over a fixed total of one.
                    wrapper.DrawTextWithIcon("", string.Format("{0}/1", m_LevelInformation.HasFoundSecret), m_SecretBoxIcon, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 + 100, 420), Color.Black);
                    spriteBatch.End();
                }
            }
            else
            {
                m_Controls = MazeGame.TextureManager.Current.Controls;
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                spriteBatch.Begin();
                // Centres the controls image using its own width and height.
                spriteBatch.Draw(m_Controls, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - m_Controls.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2 - m_Controls.Height / 2), Color.White);
                spriteBatch.End();
            }
        }
    }
}

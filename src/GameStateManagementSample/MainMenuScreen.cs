#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using GameStateManagement;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace GameStateManagementSample
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// True once the menu shows Secrets rather than Upgrade. Draw reads it so the swap happens
        /// only once.
        /// </summary>
        bool m_HasUpgraded = false;
        MenuEntry upgradeMenuEntry;
        MenuEntry secretsMenuEntry;

        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen() :
            base("")
        {
            // Haxxx (Currently the main menu is drawing both languages at once)
            MazeGame.Screens.PressStartScreen.IsCurrentlyShowing = false;

            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("  Play Game  ");
            MenuEntry levelSelectMenuEntry = new MenuEntry("Level Select");
            // Upgrade and Secrets are kept as fields so Draw can swap one for the other after a
            // purchase.
            upgradeMenuEntry = new MenuEntry("  Upgrade  ");
            secretsMenuEntry = new MenuEntry("  Secrets ");
            MenuEntry creditsEntry = new MenuEntry("   Credits  ");
            MenuEntry exitMenuEntry = new MenuEntry("    Exit     ");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            levelSelectMenuEntry.Selected += levelSelectMenuEntrySelected;
            secretsMenuEntry.Selected += SecretsMenuEntrySelected;
            creditsEntry.Selected += creditsMenuEntry_Selected;
            upgradeMenuEntry.Selected += upgradeMenuEntry_Selected;
            // Exit goes through the OnCancel override, so it asks for confirmation just like the
            // back button does.
            exitMenuEntry.Selected += OnCancel;
            
            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(levelSelectMenuEntry);
            // Trial mode decides which of Upgrade or Secrets takes index 2, right after Level
            // Select.
            if (Guide.IsTrialMode)
            {
                MenuEntries.Add(upgradeMenuEntry);
                m_HasUpgraded = false;
            }
            else
            {
                MenuEntries.Add(secretsMenuEntry);
                m_HasUpgraded = true;
            }
            MenuEntries.Add(creditsEntry);
            MenuEntries.Add(exitMenuEntry);
            MazeGame.Player.LoadHighScores();
        }

        void upgradeMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MazeGame.UpgradeScreen(true), null);
        }

        void creditsMenuEntry_Selected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CreditsScreen(), null);
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // CurrentLevel is set to 1 so it agrees with the level passed to GameplayScreen.
            MazeGame.Player.CurrentLevel = 1;
            // The true flag marks the load as slow, so the loading screen shows while the gameplay
            // screen loads.
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                new MazeGame.GameplayScreen(1));
        }

        /// <summary>
        /// Event handler for when the Level Select menu entry is selected.
        /// </summary>
        void levelSelectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MazeGame.Screens.LevelSelectScreen(), null);
        }

        /// <summary>
        /// Event handler for when the Secrets menu entry is selected.
        /// </summary>
        void SecretsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new MazeGame.Screens.SecretsScreen(), null);
        }

        /// <summary>
        /// When the user cancels the main menu, ask if they want to exit the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit the game?";

            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            // Passing playerIndex means only the player who cancelled can answer the prompt.
            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        #endregion

        #region Status upgrade
        public override void Draw(GameTime gameTime)
        {
            // The game can be bought while this menu is open, so trial mode is checked on every
            // draw. The flag keeps the swap from repeating.
            if(!Guide.IsTrialMode && !m_HasUpgraded)
            {
                m_HasUpgraded = true;
                MenuEntries.Remove(upgradeMenuEntry);
                // Inserting at 2 puts Secrets where Upgrade was. selectedEntry is not changed, so
                // the highlight stays on the same index.
                MenuEntries.Insert(2,secretsMenuEntry);
            }

            base.Draw(gameTime);
        }
        #endregion

        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            this.ScreenManager.Game.Exit();
        }
    }
}

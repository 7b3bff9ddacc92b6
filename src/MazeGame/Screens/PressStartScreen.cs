/*
 * Runs the title screen: a splash image covers a single Press Start menu entry for a fixed number
 * of updates, and all input is ignored during that time. Once the countdown ends, choosing the
 * entry sets up an EasyStorage shared save device and prompts for storage. Selecting a device
 * stores it on Player and opens the main menu while the static IsCurrentlyShowing flag is true.
 * Cancelling asks for confirmation and then exits the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using GameStateManagement;
using EasyStorage;

namespace MazeGame.Screens
{
    class PressStartScreen : GameStateManagementSample.MenuScreen
    {
        /// <summary>
        /// Counted in Update calls, not in seconds.
        /// </summary>
        const int TIME_TO_SHOW_SPLASH_IN_UPDATES = 250;

        /// <summary>
        /// Makes sure the gamer services component is added to the game at most once per instance
        /// of this screen.
        /// </summary>
        bool hasABeenPressed = false;
        IAsyncSaveDevice saveDevice;
        public PressStartScreen()
            : base("")
        {
            IsCurrentlyShowing = true;
            GameStateManagementSample.MenuEntry startMenuEntry = new GameStateManagementSample.MenuEntry("Press Start");
            startMenuEntry.Selected += StartMenuEntrySelected;

            MenuEntries.Add(startMenuEntry);
            m_IsShowingSplashScreen = true;
            // The splash starts visible with a full countdown, so nothing can be selected until it
            // ends.
            m_SplashScreenTimer = TIME_TO_SHOW_SPLASH_IN_UPDATES;
        }

        public override void Activate(bool instancePreserved)
        {
            base.Activate(instancePreserved);
            m_SplashScreen = TextureManager.Current.SplashScreenBackground;

        }

        public override void HandleInput(GameTime gameTime, GameStateManagement.InputState input)
        {
            // While the splash shows, all input is dropped, including cancel.
            if (m_IsShowingSplashScreen == false)
            {
                base.HandleInput(gameTime, input);
            }
            else
            { 
            }
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                   bool coveredByOtherScreen)
        {
            // Starting from 250, the first 250 updates count the timer down to zero, and the flag
            // clears on the 251st.
            if (m_SplashScreenTimer > 0)
            {
                m_SplashScreenTimer--;
            }
            else
            {
                m_IsShowingSplashScreen = false;
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // The splash is drawn after the base menu so it covers the Press Start entry.
            base.Draw(gameTime);
            if (m_IsShowingSplashScreen)
            {
                // Both level-image loads are called on every draw while the splash is showing.
                TextureManager.Current.LoadFirstHalfLevelImages();
                TextureManager.Current.LoadSecondHalfLevelImages();
                ScreenManager.SpriteBatch.Begin();
                ScreenManager.SpriteBatch.Draw(m_SplashScreen, Vector2.Zero, Color.White);
                ScreenManager.SpriteBatch.End();
            }
        }

        void StartMenuEntrySelected(object sender, GameStateManagementSample.PlayerIndexEventArgs e)
        {
            PromptMe(e.PlayerIndex);
        }


        void PromptMe(PlayerIndex playerIndex)
        {
            try
            {
                // Configure gamer file settings
                EasyStorageSettings.SetSupportedLanguages(Language.English);

                // Create the SaveDevice
                SharedSaveDevice saveDevice = new SharedSaveDevice();
                // The device is registered as a game component and is also kept in the saveDevice
                // field.
                ScreenManager.Game.Components.Add(saveDevice);
                this.saveDevice = saveDevice;

                // Attach the SaveDevice event handlers
                saveDevice.DeviceSelectorCanceled += (s, e) =>
                    e.Response = SaveDeviceEventResponse.Force;
                saveDevice.DeviceDisconnected += (s, e) =>
                    e.Response = SaveDeviceEventResponse.Prompt;

                // Prompt for a device
                saveDevice.PromptForDevice();

                // This handler is attached after PromptForDevice is called. When it runs, the
                // chosen device becomes Player.SaveDevice and the main menu is added with no
                // controlling player.
                saveDevice.DeviceSelected += (s, e) =>
                {
                    Player.SaveDevice = (SaveDevice)s;
                    if (IsCurrentlyShowing)
                        ScreenManager.AddScreen(new GameStateManagementSample.MainMenuScreen(), null);
                };
                if (!hasABeenPressed)
                {
                    // The catch below discards any exception from this setup, so a failure leaves
                    // the title screen in place.
                    ScreenManager.Game.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(ScreenManager.Game));
                    hasABeenPressed = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Overrides the base cancel so that backing out of the title screen asks for confirmation
        /// before the game exits.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit the game?";

            GameStateManagementSample.MessageBoxScreen confirmExitMessageBox = new GameStateManagementSample.MessageBoxScreen(message);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, GameStateManagementSample.PlayerIndexEventArgs e)
        {
            ScreenManager.Game.Exit();
        }

        private Texture2D m_SplashScreen;

        bool m_IsShowingSplashScreen;

        int m_SplashScreenTimer;
        /// <summary>
        /// Static, so it is shared by all instances; the constructor sets it to true, and the
        /// device-selected handler reads it.
        /// </summary>
        public static bool IsCurrentlyShowing;
    }
}

/*
 * A menu screen that shows the selected level as a large card between dimmed cards for its
 * neighbours, with secret-status icons, trial lock overlays, the high score, the play count and
 * button prompts. Left and right change the selection inside the range 1 to Player.NumberOfLevels.
 * Confirming passes through LoadLevel, which offers a marketplace upgrade for levels locked in
 * trial mode, and then SelectLevel, which blocks the final level until all levels are unlocked.
 * Otherwise it opens a loading screen for a GameplayScreen of that level. Draw calls
 * SetLevelImages every frame, so the cards follow the selection without a separate refresh step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameStateManagement;
using GameStateManagementSample;
using Microsoft.Xna.Framework.Input;
using MazeGame;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace MazeGame.Screens
{
    class LevelSelectScreen : MenuScreen
    {
        /// <summary>
        /// The level number is 1-based, and HandleInput keeps it within 1 to Player.NumberOfLevels;
        /// the texture list and Player's per-level secret lookups are indexed with it minus one.
        /// </summary>
        private int m_SelectedLevel;
        private Texture2D m_CurrentLevelImage;
        private Texture2D m_CurrentLevelSecret;


        private Texture2D m_PreviousLevelImage;
        private Texture2D m_PreviousLevelSecret;


        private Texture2D m_NextLevelImage;
        private Texture2D m_NextLevelSecret;
        private Texture2D m_SecretLocked;
        private Texture2D m_SecretUnlocked;
        private Texture2D m_LevelLocked;
        private List<Texture2D> m_LevelTextures;

        private MessageBoxScreen message;

        //keeps track of whether Player has unlocked last level or not
        private bool m_LastLevelUnlocked;
        

        /// <summary>
        /// Passes an empty title to the base menu and sets zero transition times, so the screen
        /// appears and leaves at once. Textures are fetched in the constructor, so
        /// TextureManager.Current must already be set when the screen is created.
        /// </summary>
        public LevelSelectScreen()
            : base("")
        {
            m_SelectedLevel = 1;
     
            TransitionOnTime = TimeSpan.Zero;
            TransitionOffTime = TimeSpan.Zero;
            LoadContent();
        }

        private void LoadContent()
        {
            m_LevelTextures = TextureManager.Current.LevelImages;
            m_SecretLocked = TextureManager.Current.SecretLockedIcon;
            m_SecretUnlocked = TextureManager.Current.SecretUnlockedIcon;
            m_LevelLocked = TextureManager.Current.LevelLocked;
            // Read once at construction, so levels unlocked while this instance stays alive are
            // not picked up until a new screen is made.
            m_LastLevelUnlocked = Player.HasPlayerUnlockedAllLevels;
        }

        /// <summary>
        /// Maps the 1-based selection onto the 0-based texture list; for level 3 the previous card
        /// uses index 1, the current card index 2 and the next card index 3. At the first or last
        /// level the missing neighbour is skipped and its fields keep their old values, but Draw
        /// tests the same conditions, so it never draws those stale fields.
        /// </summary>
        private void SetLevelImages()
        {

            if (m_SelectedLevel != 1)
            {
                m_PreviousLevelImage = m_LevelTextures.ElementAt(m_SelectedLevel - 2);
                if (Player.HasSecretBeenUnlockedOnLevel(m_SelectedLevel - 2))
                {
                    m_PreviousLevelSecret = m_SecretUnlocked;
                }
                else
                {
                    m_PreviousLevelSecret = m_SecretLocked;
                }
            }

   
            m_CurrentLevelImage = m_LevelTextures.ElementAt(m_SelectedLevel - 1);
            if (Player.HasSecretBeenUnlockedOnLevel(m_SelectedLevel - 1))
            {
                m_CurrentLevelSecret = m_SecretUnlocked;
            }
            else
            {
                m_CurrentLevelSecret = m_SecretLocked;
            }


            if (m_SelectedLevel != Player.NumberOfLevels)
            {
                m_NextLevelImage = m_LevelTextures.ElementAt(m_SelectedLevel);
                if (Player.HasSecretBeenUnlockedOnLevel(m_SelectedLevel))
                {
                    m_NextLevelSecret = m_SecretUnlocked;
                }
                else
                {
                    m_NextLevelSecret = m_SecretLocked;
                }
            }
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // The checks that follow are independent, so a confirm, a back and a direction pressed
            // in the same frame are all handled, in that order.
            if (IsActive)
            {
                PlayerIndex index;

                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out index) ||
                        input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out index) ||
                        input.IsNewKeyPress(Keys.Enter, ControllingPlayer, out index))
                {
                    // Records which pad or keyboard confirmed, so the message boxes and the
                    // loading screen are opened for that player.
                    ControllingPlayer = index;
                    LoadLevel();

                }
                if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out index) ||
                        input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out index) ||
                        input.IsNewKeyPress(Keys.Escape, ControllingPlayer, out index))
                {
                    ExitScreen();

                }
                if (input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out index) ||
                        input.IsNewButtonPress(Buttons.LeftThumbstickRight, ControllingPlayer, out index) ||
                        input.IsNewKeyPress(Keys.Right, ControllingPlayer, out index))
                {
                    // The selection stops at the last level and does not wrap around to the first.
                    if (m_SelectedLevel < Player.NumberOfLevels)
                    {
                        m_SelectedLevel++;
                    }
                   
                }
                if (input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out index) ||
                        input.IsNewButtonPress(Buttons.LeftThumbstickLeft, ControllingPlayer, out index) ||
                        input.IsNewKeyPress(Keys.Left, ControllingPlayer, out index))
                {
                    if (m_SelectedLevel > 1)
                    {
                        m_SelectedLevel--;
                    }
                   
                }
            }
        }
        /// <summary>
        /// Draws the backdrop and, unless the screen is leaving, the three cards, lock overlays,
        /// labels and prompts, all inside one sprite batch.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);

            ScreenManager.SpriteBatch.Begin();
            Viewport vp = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, vp.Width, vp.Height);
            ScreenManager.SpriteBatch.Draw(TextureManager.Current.LevelSelectScreenBackground, fullscreen, Color.White);
            if(!IsExiting)
            {
                SetLevelImages();
                // Card anchors sit at half the viewport width, a quarter minus 100 and three
                // quarters plus 100, all at y 200; on a 1280-wide viewport that gives x 640, 220
                // and 1060.
                Vector2 mainLevelImagePosition = new Vector2(StarterGame.Instance.GraphicsDevice.Viewport.Width / 2, 200);

                Vector2 previousLevelPosition = new Vector2(StarterGame.Instance.GraphicsDevice.Viewport.Width / 4 - 100, 200);

                Vector2 nextLevelPosition = new Vector2(StarterGame.Instance.GraphicsDevice.Viewport.Width/4 * 3 + 100, 200);

                Vector2 previousImagePosition;
                Vector2 nextImagePosition;

                if (m_SelectedLevel != 1)
                {
                    // Subtracting (178, -50) centres the 356-wide side card on its anchor and
                    // moves it 50 lower; the gradient behind it extends 5 pixels on each side,
                    // which gives the -5 offsets and the 366 by 210 size.
                    previousImagePosition = previousLevelPosition - (new Vector2(178, -50));
                    ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, new Rectangle(Convert.ToInt32(previousImagePosition.X - 5), Convert.ToInt32(previousImagePosition.Y - 5), 366, 210), Color.Gray);
                    ScreenManager.SpriteBatch.Draw(m_PreviousLevelImage, new Rectangle(Convert.ToInt32(previousImagePosition.X), Convert.ToInt32(previousImagePosition.Y), 356, 200), Color.Gray);
                    ScreenManager.SpriteBatch.Draw(m_PreviousLevelSecret, new Rectangle(Convert.ToInt32(previousImagePosition.X), Convert.ToInt32(previousImagePosition.Y), 356, 200), Color.Gray);

                    // Trial locks compare a level number with TrialLevelLimit using >=; with a
                    // limit of 3, levels 3 and above show the lock. This check is for the previous
                    // card's level, m_SelectedLevel - 1.
                    if (Guide.IsTrialMode && m_SelectedLevel - 1 >= Player.TrialLevelLimit)
                    {
                        ScreenManager.SpriteBatch.Draw(m_LevelLocked, new Rectangle(Convert.ToInt32(previousImagePosition.X), Convert.ToInt32(previousImagePosition.Y), 356, 200), Color.Gray);
                    }


                }

                if (m_SelectedLevel != Player.NumberOfLevels)
                {
                    nextImagePosition = nextLevelPosition - (new Vector2(178, -50));

                    ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, new Rectangle(Convert.ToInt32(nextImagePosition.X - 5), Convert.ToInt32(nextImagePosition.Y - 5), 366, 210), Color.Gray);
                    ScreenManager.SpriteBatch.Draw(m_NextLevelImage, new Rectangle(Convert.ToInt32(nextImagePosition.X), Convert.ToInt32(nextImagePosition.Y), 356, 200), Color.Gray);
                    ScreenManager.SpriteBatch.Draw(m_NextLevelSecret, new Rectangle(Convert.ToInt32(nextImagePosition.X), Convert.ToInt32(nextImagePosition.Y), 356, 200), Color.Gray);

                    // Same rule for the next card's level, m_SelectedLevel + 1.
                    if (Guide.IsTrialMode && m_SelectedLevel + 1 >= Player.TrialLevelLimit)
                    {
                        ScreenManager.SpriteBatch.Draw(m_LevelLocked, new Rectangle(Convert.ToInt32(nextImagePosition.X), Convert.ToInt32(nextImagePosition.Y), 356, 200), Color.Gray);
                    }
                }

                // Subtracting (384, 50) centres the 768-wide main card on its anchor and raises it
                // 50 pixels to y 150; its frame extends 10 pixels on each side, giving 788 by 452.
                Vector2 mainImagePosition   = mainLevelImagePosition - (new Vector2(384, 50));
                ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, new Rectangle(Convert.ToInt32(mainImagePosition.X - 10), Convert.ToInt32(mainImagePosition.Y - 10), 788, 452), Color.Gray);
                // The main card is drawn untinted in white, while the side cards use gray, which
                // dims them.
                ScreenManager.SpriteBatch.Draw(m_CurrentLevelImage, new Rectangle(Convert.ToInt32(mainImagePosition.X), Convert.ToInt32(mainImagePosition.Y), 768, 432), Color.White);
                ScreenManager.SpriteBatch.Draw(m_CurrentLevelSecret, new Rectangle(Convert.ToInt32(mainImagePosition.X), Convert.ToInt32(mainImagePosition.Y), 768, 432), Color.White);

                if (Guide.IsTrialMode && m_SelectedLevel >= Player.TrialLevelLimit)
                {
                    ScreenManager.SpriteBatch.Draw(m_LevelLocked, new Rectangle(Convert.ToInt32(mainImagePosition.X), Convert.ToInt32(mainImagePosition.Y), 768, 432), Color.White);
                }




                //Draws the label first, then we draw the highscore and timesplayed over the label.
                int labelHeight = 50;
                int labelWidth = 200;

                // The label box is centred on the anchor x and on y 525; with the 200 by 50 size
                // its top-left corner is 100 left of the anchor, at y 500.
                ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, new Rectangle(Convert.ToInt32(mainLevelImagePosition.X ) - labelWidth/2, 525 - labelHeight/2, labelWidth, labelHeight), Color.White);

                // Player's stored keys count from zero, so selecting level 1 reads Level0HighScore
                // and Level0PlayedAmount.
                string highscore = string.Format("High score : {0}", Player.GetLevelHighScore(string.Format("Level{0}HighScore", m_SelectedLevel - 1)));

                // Subtracting half the measured width centres each string horizontally on the
                // anchor.
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, highscore, new Vector2(mainLevelImagePosition.X - ScreenManager.Font.MeasureString(highscore).X / 2, 500), Color.Black);


                string timesPlayed = string.Format("Times played : {0}", Player.GetTimesLeveldPlayed(string.Format("Level{0}PlayedAmount", m_SelectedLevel - 1)));

                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, timesPlayed, new Vector2(mainLevelImagePosition.X - ScreenManager.Font.MeasureString(timesPlayed).X / 2, 520), Color.Black);

                // The second label box, centred on y 200, holds the level number and overlaps the
                // top of the main card, which starts at y 150.
                ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, new Rectangle(Convert.ToInt32(mainLevelImagePosition.X ) - labelWidth / 2, 200 - labelHeight / 2, labelWidth, labelHeight), Color.White);
                string level = string.Format("Level {0}", m_SelectedLevel);
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, level, new Vector2(mainLevelImagePosition.X - ScreenManager.Font.MeasureString(level).X / 2, 185), Color.Black);




                TextWrapper textWrapper = new TextWrapper(ScreenManager.SpriteBatch, ScreenManager.Font);

                // The prompts sit 275 and 125 pixels in from the right edge and 50 pixels above
                // the bottom edge.
                Vector2 selectPromptPosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 275, ScreenManager.GraphicsDevice.Viewport.Height - 50);





                textWrapper.DrawTextWithIcon(String.Empty, "Select", TextureManager.Current.AButton, selectPromptPosition, Color.Black);



                Vector2 backPromptPosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 125, ScreenManager.GraphicsDevice.Viewport.Height - 50);


                

                textWrapper.DrawTextWithIcon(String.Empty, "Back", TextureManager.Current.BButton, backPromptPosition, Color.Black);

            }
          









            // End sits outside the IsExiting check, so the batch begun above is closed even when
            // only the backdrop was drawn.
            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// The trial check comes first: in trial mode, a level at or past TrialLevelLimit opens an
        /// upgrade prompt instead of loading. Otherwise SelectLevel applies the final-level rule.
        /// </summary>
        private void LoadLevel()
        {
            if (Guide.IsTrialMode && m_SelectedLevel >= Player.TrialLevelLimit)
            {
                message = new MessageBoxScreen("This level is not available in the trial\nWould you like to upgrade to the full version to play this level?");


                // The box is kept in a field so the cancel handler can close it.
                message.Accepted += message_Accepted;
                message.Cancelled += message_Cancelled;


                ScreenManager.AddScreen(message, ControllingPlayer);

            }
            else
            {
                SelectLevel();
            }
        }

        /// <summary>
        /// The final level needs m_LastLevelUnlocked to be set. Any other level is stored as
        /// Player.CurrentLevel before a loading screen builds a GameplayScreen for the selected
        /// number.
        /// </summary>
        private void SelectLevel()
         {
             if(m_SelectedLevel == Player.NumberOfLevels && !m_LastLevelUnlocked)
             {
                 message = new MessageBoxScreen("You must complete all the other levels before playing this one\n", true, MessageBoxButtons.AButton);
                 ScreenManager.AddScreen(message, ControllingPlayer);
             }
             else
             {
                 //update player's current level
                 Player.CurrentLevel = m_SelectedLevel;

                
                
                         LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameplayScreen(m_SelectedLevel));
                    
             
             }


        }

        /// <summary>
        /// Closes whichever message box the field currently holds.
        /// </summary>
        void message_Cancelled(object sender, PlayerIndexEventArgs e)
        {
            message.ExitScreen();
        }

        void message_Accepted(object sender, PlayerIndexEventArgs e)
        {
            ShowMarketplace(e.PlayerIndex);
        }

        /// <summary>
        /// Any exception from opening the marketplace is caught and shown to the same player as an
        /// error box, so it does not escape input handling.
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
    }
}

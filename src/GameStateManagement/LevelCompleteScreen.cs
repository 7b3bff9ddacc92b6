/*
 * Shows a popup after a level ends that reports the level score and the bronze, silver and gold
 * coins, energy pickups and secret collected against the level's totals, and asks whether to load
 * the next level. Activate caches the prompt text and the textures from TextureManager.Current.
 * Draw lays these out over a darkened screen. HandleInput raises Accepted or Cancelled with the
 * index of the player who pressed, then closes the screen.
 */
using System;
using System.Text;
using MazeGame;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class LevelCompleteScreen : GameScreen
    {
        #region Public Fields

        /// <summary>
        /// Raised when a select input is detected; subscribers get the PlayerIndex that matched.
        /// </summary>
        public event EventHandler<GameStateManagementSample.PlayerIndexEventArgs> Accepted;
        public event EventHandler<GameStateManagementSample.PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Fields

        /// <summary>
        /// The buttons and keys listed here are the only inputs HandleInput treats as select (A,
        /// Start, Space, Enter) and cancel (B, Back, Escape, Backspace).
        /// </summary>
        InputAction menuSelect = new InputAction(new Buttons[] { Buttons.A, Buttons.Start }, new Keys[] { Keys.Space, Keys.Enter }, true);
        InputAction menuCancel = new InputAction(new Buttons[] { Buttons.B, Buttons.Back }, new Keys[] { Keys.Escape, Keys.Back }, true);

        Texture2D gradientTexture = null;
        Texture2D aButton = null;
        Texture2D bButton = null;

        Texture2D m_EnergyIcon = null;
        Texture2D m_GoldCoinIcon = null;
        Texture2D m_SilverCoinIcon = null;
        Texture2D m_BronzeCoinIcon = null;
        Texture2D m_SecretBoxIcon = null;

        /// <summary>
        /// Supplies the per-level totals used as the denominator of each collected count; the
        /// numerators come from the static Player state.
        /// </summary>
        LevelInformation m_LevelInformation = null;

        string message = null;
        string okText = null;  
              
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor for the LevelCompleteScreen.
        /// </summary>
        public LevelCompleteScreen(LevelInformation levelInformation)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            // Marks the screen as a popup over the screen beneath, which Draw darkens rather than
            // replaces.
            IsPopup = true;

            m_LevelInformation = levelInformation;
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // Text and textures are only set up on a fresh activation. When the instance is
            // preserved, the fields keep their earlier values. Draw depends on these strings and
            // textures being set before it runs.
            if (!instancePreserved)
            {
                message = "Would you like to load the next level?";
                // The spaces pad okText so that its measured width, which Draw uses to place the B
                // button, lines that icon up under the cancel label.
                okText = "\n       ok      ";

                string cancelText = "       cancel";
                string messageBody = okText + cancelText;

                // Because okText itself starts with a newline, message reads as the question, an
                // empty line, then ok and cancel on one line. Draw measures this whole string to
                // size the prompt box.
                message = message + "\n" + messageBody;

                gradientTexture = TextureManager.Current.GradientLarge;
                aButton = TextureManager.Current.AButton;
                bButton = TextureManager.Current.BButton;

                m_EnergyIcon = TextureManager.Current.EnergyIcon;
                m_GoldCoinIcon = TextureManager.Current.GoldCoinIcon;
                m_SilverCoinIcon = TextureManager.Current.SilverCoinIcon;
                m_BronzeCoinIcon = TextureManager.Current.BronzeCoinIcon;
                m_SecretBoxIcon = TextureManager.Current.SecretIcon;
            }
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Handles input for accepting or cancelling the dialog.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            // Pressing A or Start will accept the dialog.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Handlers are invoked before ExitScreen is called; with no subscribers the screen
                // still closes.
                if (Accepted != null)
                    Accepted(this, new GameStateManagementSample.PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            // Pressing B, Back, or Escape will cancel the dialog.
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new GameStateManagementSample.PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        /// <summary>
        /// Draws the level complete dialog.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn once the screen is exiting, so the popup disappears at once instead
            // of being drawn through TransitionOffTime.
            if (!IsExiting)
            {
                var spriteBatch = this.ScreenManager.SpriteBatch;
                var font = this.ScreenManager.Font;

                // Dividing TransitionAlpha by 3 darkens the screen behind to at most a third of
                // full black.
                this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 1.0f / 3.0f);

                var viewport = this.ScreenManager.GraphicsDevice.Viewport;
                var viewportSize = new Vector2(viewport.Width, viewport.Height);

                TextWrapper textWrapper = new TextWrapper(spriteBatch, font);

                // Header text with the current level score; it is wrapped and drawn above the
                // collected counts.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Level complete!");
                sb.AppendLine(string.Format("You scored {0}", Player.CurrentLevelScore.ToString()));
                sb.AppendLine("");
                sb.AppendLine("You collected");

                var textSize = font.MeasureString(message);
                // Centres the prompt in the viewport, then moves it 250 pixels down below the
                // summary. For an 800x480 viewport and a 300x90 message, this gives (250, 195)
                // before the shift and (250, 445) after.
                var textPosition = (viewportSize - textSize) / 2.0f;
                textPosition.Y = textPosition.Y + 250;

                var okTextLength = this.ScreenManager.Font.MeasureString(okText).X;

                // The prompt box adds 32 pixels of padding left and right and 16 above and below
                // the measured text.
                var backgroundRectangle = new Rectangle(
                    (int)textPosition.X - 32,
                    (int)textPosition.Y - 16,
                    (int)textSize.X + 64, (int)textSize.Y + 32);

                // Both icons sit 16 pixels above the box's bottom edge. A is at the left padding
                // under ok. B is shifted right by the width of okText so it sits under cancel.
                var aButtonPosition = new Vector2(backgroundRectangle.Left + 32, backgroundRectangle.Bottom - 16 - aButton.Height);
                var bButtonPosition = new Vector2(backgroundRectangle.Left + 32 + okTextLength, backgroundRectangle.Bottom - 16 - bButton.Height);

                spriteBatch.Begin();

                //Draw all the JUNK
                int gradientWidth = 576;
                int gradientHeight = 450;
                // A 576x450 backdrop is centred horizontally and raised 80 pixels above the
                // vertical centre. It is drawn first so the summary text and the icons appear on
                // top of it.
                spriteBatch.Draw(gradientTexture, new Rectangle(this.ScreenManager.GraphicsDevice.Viewport.Width / 2 - gradientWidth / 2 , this.ScreenManager.GraphicsDevice.Viewport.Height / 2 - gradientHeight / 2 - 80, gradientWidth, gradientHeight), Color.White);
                textWrapper.WrapText(sb.ToString(), new Vector2(viewportSize.X / 2, viewportSize.Y / 2 - 300 + 50), Color.Black);
                spriteBatch.Draw(gradientTexture, backgroundRectangle, Color.White);
                spriteBatch.Draw(aButton, aButtonPosition, Color.White);
                spriteBatch.Draw(bButton, bButtonPosition, Color.White);
                
                spriteBatch.DrawString(font, message, textPosition, Color.Black);

                // Each count is drawn as collected/total beside its icon. Coins form a row at y
                // 300, spaced 150 pixels around the horizontal centre. Energy and secret share a
                // row at y 420, 100 pixels either side of the centre.
                textWrapper.DrawTextWithIcon("", string.Format("{0}/{1}", Player.NumberOfBronzeCoinsCollected, m_LevelInformation.NumberOfBronzeCoins), m_BronzeCoinIcon, new Vector2((this.ScreenManager.GraphicsDevice.Viewport.Width / 2) - 150, 300), Color.Black);
                textWrapper.DrawTextWithIcon("", string.Format("{0}/{1}", Player.NumberOfSilverCoinsCollected, m_LevelInformation.NumberOfSilverCoins), m_SilverCoinIcon, new Vector2((this.ScreenManager.GraphicsDevice.Viewport.Width / 2) - 0, 300), Color.Black);
                textWrapper.DrawTextWithIcon("", string.Format("{0}/{1}", Player.NumberOfGoldCoinsCollected, m_LevelInformation.NumberOfGoldCoins), m_GoldCoinIcon, new Vector2((this.ScreenManager.GraphicsDevice.Viewport.Width / 2) + 150, 300), Color.Black);

                textWrapper.DrawTextWithIcon("", string.Format("{0}/{1}", Player.NumberOfEnergyCollected, m_LevelInformation.NumberOfEnergyPickups), m_EnergyIcon, new Vector2((this.ScreenManager.GraphicsDevice.Viewport.Width / 2) - 100, 420), Color.Black);
                textWrapper.DrawTextWithIcon("", string.Format("{0}/1", m_LevelInformation.HasFoundSecret), m_SecretBoxIcon, new Vector2((this.ScreenManager.GraphicsDevice.Viewport.Width / 2) + 100, 420), Color.Black);
                
                spriteBatch.End();


            }
        }

        #endregion
    }
}

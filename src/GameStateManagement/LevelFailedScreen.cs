using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using GameStateManagementSample;
using MazeGame;

namespace GameStateManagement
{
    /// <summary>
    /// A popup screen shown when the level is failed, asking
    /// whether the player wants to retry the level.
    /// </summary>
    class LevelFailedScreen : GameScreen
    {
        #region Fields

        Texture2D gradientTexture;
        Texture2D aButton;
        Texture2D bButton;
        Texture2D m_EnergyIcon;
        LevelInformation m_LevelInformation;
        InputAction menuSelect;
        InputAction menuCancel;

        string message;
        string okText;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the user selects ok.
        /// </summary>
        public event EventHandler<GameStateManagementSample.PlayerIndexEventArgs> Accepted;


        /// <summary>
        /// Event raised when the user cancels the message box.
        /// </summary>
        public event EventHandler<GameStateManagementSample.PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public LevelFailedScreen(LevelInformation levelInformation)
        {
            // Short 0.2 second transitions; as a popup, the screens beneath stay drawn.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
            IsPopup = true;
            // Select accepts A, Start, Space or Enter; cancel accepts B, Back, Escape or
            // Backspace.
            menuSelect =  new InputAction(new Buttons[]{Buttons.A, Buttons.Start},new Keys[]{Keys.Space, Keys.Enter},true);
            menuCancel =  new InputAction(new Buttons[] { Buttons.B, Buttons.Back }, new Keys[] { Keys.Escape, Keys.Back }, true);

            m_LevelInformation = levelInformation;
        }

       

        /// <summary>
        /// Builds the message text and fetches the textures for this screen
        /// from the texture manager.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            // The text and textures are set only on a fresh activation; a preserved instance keeps
            // them.
            if (!instancePreserved)
            {
                message = "Would you like to retry the level?";
                // The padding spaces set the B icon's offset, since its X is shifted by the
                // measured width of this string.
                okText = "\n       ok      ";
                const string cancelText = "       cancel";
                
                string usageText = okText + (cancelText);
                // The message becomes three lines: the question, an empty line, then the ok and
                // cancel labels.
                this.message = this.message + "\n" + usageText;
                gradientTexture = TextureManager.Current.GradientLarge;
                aButton = TextureManager.Current.AButton;
                bButton = TextureManager.Current.BButton;
                m_EnergyIcon = TextureManager.Current.EnergyIcon;
            }
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            // We pass in our ControllingPlayer, which may either be null (to
            // accept input from any player) or a specific index. If we pass a null
            // controlling player, the InputState helper returns to us which player
            // actually provided the input. We pass that through to our Accepted and
            // Cancelled events, so they can tell which player triggered them.
            if (menuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, new GameStateManagementSample.PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, new GameStateManagementSample.PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }


        #endregion

        #region Draw


        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn once exiting, so the popup vanishes at once instead of fading out.
            if (!IsExiting)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                // Darken down any other screens that were drawn beneath the popup.
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 1f / 3f);

                // Center the message text in the viewport.
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);



                TextWrapper wrapper = new TextWrapper(spriteBatch, font);
                StringBuilder display = new StringBuilder();

                #region Create Display
                display.AppendLine("Level failed");
                display.AppendLine("");
                display.AppendLine("You ran out of energy!");
                display.AppendLine("");
                display.AppendLine("Look out for energy packs that are");
                display.AppendLine("scattered throughout the level");
                display.AppendLine("to help keep you on the move.");
                #endregion

                Vector2 textSize = font.MeasureString(message);
                // The message is centred, then pushed 250 pixels down; with a 1280x720 viewport
                // and 300x90 text it lands at (490, 565).
                Vector2 textPosition = (viewportSize - textSize) / 2;
                textPosition.Y = textPosition.Y + 250;

                float buttonTextWidth = ScreenManager.Font.MeasureString(okText).X;

                // The background includes a border somewhat larger than the text itself.
                Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                              (int)textPosition.Y - 16,
                                                              (int)textSize.X + 64,
                                                              (int)textSize.Y + 32);
                // Both icons sit 16 pixels above the background's bottom; A is at the left
                // padding, and B follows after the ok label's width.
                Vector2 aButtonPosition = new Vector2(backgroundRectangle.Left + 32, backgroundRectangle.Bottom - 16 - aButton.Height);
                Vector2 bButtonPosition = new Vector2(backgroundRectangle.Left + 32 + buttonTextWidth, backgroundRectangle.Bottom - 16 - bButton.Height);

                spriteBatch.Begin();

                int width = 576;
                int height = 450;
                // The same 576x450 panel as the pause menu, centred and raised 80 pixels.
                spriteBatch.Draw(gradientTexture, new Rectangle(ScreenManager.GraphicsDevice.Viewport.Width / 2 - width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2 - height / 2 - 80, width, height), Color.White);

                // The explanation starts 250 pixels above the vertical centre, e.g. Y = 110 on a
                // 720-pixel viewport.
                wrapper.WrapText(display.ToString(), new Vector2(viewportSize.X / 2, viewportSize.Y / 2 - 300 + 50), Color.Black);

                // The message background, icons and text are drawn after the panel, and the text
                // last, so each sits on top of the one before.
                spriteBatch.Draw(gradientTexture, backgroundRectangle, Color.White);
                spriteBatch.Draw(aButton, aButtonPosition, Color.White);
                spriteBatch.Draw(bButton, bButtonPosition, Color.White);
                spriteBatch.DrawString(font, message, textPosition, Color.Black);
                spriteBatch.End();
            }
        }


        #endregion
    }
}

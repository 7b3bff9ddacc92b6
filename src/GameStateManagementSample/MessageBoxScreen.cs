#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using MazeGame;
#endregion

namespace GameStateManagementSample
{
    /// <summary>
    /// The buttons a message box offers.
    /// </summary>
    public enum MessageBoxButtons
    {
        /// <summary>
        /// Ok (A) and cancel (B).
        /// </summary>
        AButtonAndBButton,

        /// <summary>
        /// Only ok (A).
        /// </summary>
        AButton,
    }

    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages and notices.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string m_Message;
        string m_OkText;
        MessageBoxButtons m_Buttons;

        Texture2D m_GradientTexture;
        Texture2D m_AButton;
        Texture2D m_BButton;

        InputAction m_MenuSelect;
        InputAction m_MenuCancel;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the user selects ok.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;

        /// <summary>
        /// Event raised when the user cancels the message box.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor for a box offering ok and cancel.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true, MessageBoxButtons.AButtonAndBButton)
        {
        }

        /// <summary>
        /// Constructor that chooses whether the button prompts are shown, and which.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText, MessageBoxButtons buttons)
        {
            m_Buttons = buttons;
            m_OkText = "\n       ok      ";
            const string cancelText = "       cancel";

            if (includeUsageText)
            {
                string usageText = buttons == MessageBoxButtons.AButton ? m_OkText : m_OkText + cancelText;
                m_Message = message + "\n" + usageText;
            }
            else
            {
                m_Message = message;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            m_MenuSelect = new InputAction(new Buttons[] { Buttons.A, Buttons.Start }, new Keys[] { Keys.Space, Keys.Enter }, true);
            m_MenuCancel = new InputAction(new Buttons[] { Buttons.B, Buttons.Back }, new Keys[] { Keys.Escape }, true);
        }

        /// <summary>
        /// Fetches the box's textures from the texture manager.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                m_GradientTexture = TextureManager.Current.GradientLarge;
                m_AButton = TextureManager.Current.AButton;
                m_BButton = TextureManager.Current.BButton;
            }
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Accepts or cancels the message box, then exits it.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex playerIndex;

            if (m_MenuSelect.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            else if (m_MenuCancel.Evaluate(input, ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the message box the way the level failed box is drawn.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!IsExiting)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;

                // Darken down any other screens that were drawn beneath the popup.
                ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2f / 3f);

                // Center the message text in the viewport.
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(m_Message);
                Vector2 textPosition = (viewportSize - textSize) / 2;

                float buttonTextWidth = font.MeasureString(m_OkText).X;

                // The background includes a border somewhat larger than the text itself.
                Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32,
                                                              (int)textPosition.Y - 16,
                                                              (int)textSize.X + 64,
                                                              (int)textSize.Y + 32);
                Vector2 aButtonPosition = new Vector2(backgroundRectangle.Left + 32, backgroundRectangle.Bottom - 16 - m_AButton.Height);
                Vector2 bButtonPosition = new Vector2(backgroundRectangle.Left + 32 + buttonTextWidth, backgroundRectangle.Bottom - 16 - m_BButton.Height);

                spriteBatch.Begin();

                spriteBatch.Draw(m_GradientTexture, backgroundRectangle, Color.White);
                spriteBatch.Draw(m_AButton, aButtonPosition, Color.White);
                if (m_Buttons != MessageBoxButtons.AButton)
                {
                    spriteBatch.Draw(m_BButton, bButtonPosition, Color.White);
                }
                spriteBatch.DrawString(font, m_Message, textPosition, Color.Black);

                spriteBatch.End();
            }
        }

        #endregion
    }
}

#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
#endregion

namespace GameStateManagementSample
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;

        /// <summary>
        /// Kept between 0 and 1 and moved by 4 per second, so a full fade takes a quarter of a
        /// second.
        /// </summary>
        float selectionFade;

        private Vector2 position;



        #endregion

        #region Properties

        public string Text
        {
            get { return text; }
            set { text = value; }
        }


        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }




        #endregion

        #region Events
        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        #endregion

        #region Initialization
        /// <summary>
        /// Raises the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }
        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }
        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
            GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // Clamped at both ends; at 60 frames per second each step is about 0.067, roughly 15
            // frames for a full fade.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1f);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0f);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected,
                                                    GameTime gameTime)
        {
            // The selected entry is black and the others white; both are scaled by TransitionAlpha
            // so the entries fade with the screen.
            Color color = isSelected ? Color.Black : Color.White;

            // Draw text, centered on the middle of each line.
            float scale = 1;

            color *= screen.TransitionAlpha;

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            SpriteFont font = screenManager.Font;
                // A vertical origin of half the line spacing centres the text on Position.Y, while
                // Position.X stays the left edge.
                Vector2 origin = new Vector2(0, font.LineSpacing / 2);
            spriteBatch.DrawString(font, text, position, color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Every entry reserves exactly one line of the screen font.
            return screen.ScreenManager.Font.LineSpacing;
        }

        /// <summary>
        /// Queries how wide the entry is, used for centering on the screen.
        /// </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // The measured width is truncated to whole pixels.
            return (int)screen.ScreenManager.Font.MeasureString(Text).X;
        }
        #endregion
    }
}

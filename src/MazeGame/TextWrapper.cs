using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MazeGame
{
    /// <summary>
    /// Draws text centred on a point, line by line, and text with an icon in one row. The
    /// caller has already called Begin on the sprite batch.
    /// </summary>
    public class TextWrapper
    {
        #region Fields

        SpriteBatch m_SpriteBatch;
        SpriteFont m_Font;

        #endregion

        #region Init

        public TextWrapper(SpriteBatch spriteBatch, SpriteFont font)
        {
            m_SpriteBatch = spriteBatch;
            m_Font = font;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws each line of the text centred on the X of the given point, the first line at
        /// its Y and each further line one line spacing lower.
        /// </summary>
        public void WrapText(string text, Vector2 position, Color color)
        {
            Vector2 linePosition = position;

            foreach (string line in text.Split('\n'))
            {
                string trimmed = line.TrimEnd('\r');
                linePosition.X = position.X - m_Font.MeasureString(trimmed).X / 2;
                m_SpriteBatch.DrawString(m_Font, trimmed, linePosition, color);
                linePosition.Y += m_Font.LineSpacing;
            }
        }

        /// <summary>
        /// Draws the text before, the icon and the text after in one row centred on the given
        /// point.
        /// </summary>
        public void DrawTextWithIcon(string textBefore, string textAfter, Texture2D icon, Vector2 position, Color color)
        {
            float beforeWidth = m_Font.MeasureString(textBefore).X;
            float afterWidth = m_Font.MeasureString(textAfter).X;
            float rowWidth = beforeWidth + icon.Width + afterWidth;

            float left = position.X - rowWidth / 2;
            float textTop = position.Y - m_Font.LineSpacing / 2;

            m_SpriteBatch.DrawString(m_Font, textBefore, new Vector2(left, textTop), color);
            m_SpriteBatch.Draw(icon, new Vector2(left + beforeWidth, position.Y - icon.Height / 2), Color.White);
            m_SpriteBatch.DrawString(m_Font, textAfter, new Vector2(left + beforeWidth + icon.Width, textTop), color);
        }

        #endregion
    }
}

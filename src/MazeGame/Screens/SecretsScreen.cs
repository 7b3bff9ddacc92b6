/*
 * Draws a grid with one icon per level, shown unlocked or locked depending on whether the player
 * found that level's secret, with a label under each icon and a summary line. It leaves through
 * OnCancel when B, Back or Escape is pressed. It derives from MenuScreen with an empty title but
 * overrides HandleInput without calling the base, so only the cancel action is handled here. Draw
 * closes its own sprite batch before calling base.Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using GameStateManagementSample;

namespace MazeGame.Screens
{
    /// <summary>
    /// Shows which levels' secret boxes have been found, and whether all of them have.
    /// </summary>
    class SecretsScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// The level icons are laid out in rows of this many.
        /// </summary>
        private const int IconsPerRow = 6;

        InputAction m_MenuCancel;

        #endregion

        #region Init

        public SecretsScreen()
            : base("")
        {
            m_MenuCancel = new InputAction(new[] { Buttons.B, Buttons.Back }, new[] { Keys.Escape }, true);
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Leaves the screen when Back, B or Escape is pressed.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;

            if (m_MenuCancel.Evaluate(input, ControllingPlayer, out player))
            {
                OnCancel(player);
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            SpriteFont font = ScreenManager.Font;
            TextWrapper wrapper = new TextWrapper(spriteBatch, font);

            spriteBatch.Begin();
            spriteBatch.Draw(TextureManager.Current.SecretScreenBackground, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);

            // Levels are one-based on screen and zero-based in the player's secret keys.
            const int iconWidth = 160;
            const int iconHeight = 90;
            // Centres a row of six 180-pixel slots (a 160-pixel icon plus a 20-pixel gap). The
            // expression evaluates left to right as (6 * 180) / 2 = 540, so a 1280-wide viewport
            // gives left = 100.
            int left = viewport.Width / 2 - IconsPerRow * (iconWidth + 20) / 2;
            for (int i = 0; i < Player.NumberOfLevels; i++)
            {
                // Slot i goes to column i % 6 and row i / 6. Rows are 150 pixels apart (90 for the
                // icon plus 60 for its label), so i = 7 lands in column 1, row 1, at x left + 180
                // and y 300.
                Rectangle iconRectangle = new Rectangle(left + (i % IconsPerRow) * (iconWidth + 20), 150 + (i / IconsPerRow) * (iconHeight + 60), iconWidth, iconHeight);
                Texture2D icon = Player.HasSecretBeenUnlockedOnLevel(i) ? TextureManager.Current.SecretUnlockedIcon : TextureManager.Current.SecretLockedIcon;

                // The locked or unlocked icon is drawn over a gradient panel filling the same
                // rectangle.
                spriteBatch.Draw(TextureManager.Current.Gradient, iconRectangle, Color.White);
                spriteBatch.Draw(icon, iconRectangle, Color.White);
                // The label is placed 5 pixels below the icon, at its horizontal centre.
                wrapper.WrapText(string.Format("Level {0}", i + 1), new Vector2(iconRectangle.Center.X, iconRectangle.Bottom + 5), Color.White);
            }

            // The summary line changes only once every level's secret has been collected.
            string summary = Player.HaveAllSecretsBeenCollected ? "You have collected every secret part!" : "Find the secret box in each level.";
            wrapper.WrapText(summary, new Vector2(viewport.Width / 2, 500), Color.White);
            wrapper.DrawTextWithIcon(string.Empty, "Back", TextureManager.Current.BButton, new Vector2(viewport.Width - 125, viewport.Height - 50), Color.White);
            spriteBatch.End();

            // The base draw runs after this batch has ended, so whatever MenuScreen draws is
            // layered on top of the grid.
            base.Draw(gameTime);
        }

        #endregion
    }
}

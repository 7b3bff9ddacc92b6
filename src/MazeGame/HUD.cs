#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace MazeGame
{
    /// <summary>
    /// Heads Up Display
    /// showing battery energy, score and remaining coins
    /// </summary>
    public class HUD
    {
        private Texture2D m_ScoreBackground;
        private Texture2D m_CircleBattery;
        private Texture2D m_BatteryBackground;
        private SpriteFont m_HudFont;
        private bool m_IsFadingOut;
        private float m_BatteryOpacity;
        private float m_Scale = 1.0f;    // scaling to compensate for different screen resolutions
        private const double m_CriticalEnergyLevel = 20.0;
        private Vector2 m_HudPosition;
        private double m_EnergyPercent;

        public HUD(int screenWidth)
        {
            // The HUD is anchored 300 pixels in from the right edge and 50 down, and every offset
            // in Draw is relative to this. For example, a width of 1280 puts it at X 980.
            m_HudPosition = new Vector2(screenWidth - 300, 50);
            m_IsFadingOut = false;
            m_BatteryOpacity = 1f;
        }


        /// <summary>
        /// Loads content for the HUD
        /// </summary>
        /// <param name="content">Content Manager</param>
        internal void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            m_HudFont = content.Load<SpriteFont>("Fonts/GameFont");
            m_ScoreBackground = TextureManager.Current.HudScoreBackground;
            m_CircleBattery = TextureManager.Current.CirleBattery;
            m_BatteryBackground = TextureManager.Current.BatteryBackground;
        }

        /// <summary>
        /// Draw the Hud
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="levelInformation"></param>
        internal void Draw(SpriteBatch spriteBatch, LevelInformation levelInformation)
        {
            var wrapper = new TextWrapper(spriteBatch, m_HudFont);

            var percent = m_EnergyPercent;

            //Draw the battery in Hud
            double height = m_CircleBattery.Height;
            // The fill height is a share of the texture height. For example, a height of 200 at 45
            // percent shows 90 rows. Anything above 100 percent is clamped to the full height.
            int fillHeight = Convert.ToInt32((height / 100) * percent);
            if (fillHeight > height)
                fillHeight = Convert.ToInt32(height);
            // The rotation of 3.1383 radians is close to a half turn around the top-left origin.
            // The sprite therefore lies above and left of this position, and the cropped fill
            // grows upward from it.
            spriteBatch.Draw(m_BatteryBackground, new Vector2(m_HudPosition.X + 202, m_HudPosition.Y + 214), null, Color.White, 3.1383f, Vector2.Zero, m_Scale, SpriteEffects.None, 1f);

            //Draw the fill battery in Hud
            spriteBatch.Draw(m_CircleBattery, new Vector2(m_HudPosition.X + 202, m_HudPosition.Y + 214), new Rectangle(0, 0, m_CircleBattery.Width, fillHeight), Color.White * m_BatteryOpacity, 3.1383f, Vector2.Zero, m_Scale, SpriteEffects.None, 1f);
            //End fill battery
            //End Draw the battery in Hud

            //Draw the background of Hud
            spriteBatch.Draw(m_ScoreBackground, m_HudPosition, null, Color.White, 0f, Vector2.Zero, m_Scale, SpriteEffects.None, 1f);

            //Draw the battery percentage
            wrapper.WrapText(string.Format("{0}%", percent), new Vector2(m_HudPosition.X + 125, m_HudPosition.Y + 138), Color.Black);

            //Draw the score
            wrapper.WrapText(string.Format("{0}", Player.CurrentLevelScore.ToString()), new Vector2(m_HudPosition.X + 205, m_HudPosition.Y + 88), Color.Black);

            //Draw the bronze coins count
            wrapper.WrapText((levelInformation.NumberOfBronzeCoins - Player.NumberOfBronzeCoinsCollected).ToString(), new Vector2(m_HudPosition.X + 64, m_HudPosition.Y + 65), Color.Black);

            //Draw the silver coins count
            wrapper.WrapText((levelInformation.NumberOfSilverCoins - Player.NumberOfSilverCoinsCollected).ToString(), new Vector2(m_HudPosition.X + 36, m_HudPosition.Y + 145), Color.Black);

            //Draw the gold coins count
            wrapper.WrapText((levelInformation.NumberOfGoldCoins - Player.NumberOfGoldCoinsCollected).ToString(), new Vector2(m_HudPosition.X + 64, m_HudPosition.Y + 210), Color.Black);
        }

        //Update the HUD
        public void Update(Robot robot, int energyPercentage)
        {
            // Stored for Draw, which always shows the value from the most recent Update.
            m_EnergyPercent = energyPercentage;

            //Manage low energy alarm
            if (energyPercentage < m_CriticalEnergyLevel)
            {
                if (robot.IsAlive)
                    MusicManager.LowEnergyAlarm.Play();
                else
                    MusicManager.LowEnergyAlarm.Stop();

                // Opacity pulses between about 0.2 and 1 in steps of 0.05, so each direction takes
                // roughly 16 updates.
                if (m_IsFadingOut)
                {
                    if (m_BatteryOpacity > 0.2)
                        m_BatteryOpacity -= 0.05f;
                    else
                        m_IsFadingOut = false;
                }
                else
                {
                    if (m_BatteryOpacity < 1.0f)
                        m_BatteryOpacity += 0.05f;
                    else
                        m_IsFadingOut = true;
                }
            }
            else
            {
                // At or above the critical level, the alarm is silenced and the battery is drawn
                // fully opaque.
                MusicManager.LowEnergyAlarm.Stop();
                m_BatteryOpacity = 1f;
            }
        }
    }
}

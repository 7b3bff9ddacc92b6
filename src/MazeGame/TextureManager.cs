/*
 * Holds one shared set of user interface and level-select textures, loaded on demand through the
 * game's content manager. The static Current property creates the single instance on first use.
 * Each texture property loads its asset the first time it is read and returns the cached field
 * afterwards, so no texture is loaded until something asks for it. Level preview images work
 * differently: they are loaded in two halves by explicit calls and then read by level number.
 * LoadFirstHalfLevelImages must run before LoadSecondHalfLevelImages, LevelImages or
 * GetLevelImage.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace MazeGame
{
    public class TextureManager
    {
        /// <summary>
        /// Created by the Current getter, not at type load, so no content is touched until the
        /// manager is first used.
        /// </summary>
        private static TextureManager m_Current;

        /// <summary>
        /// Each field is null until its property is first read. After that it holds the loaded
        /// texture.
        /// </summary>
        Texture2D m_BButton;
        Texture2D m_AButton;
        Texture2D m_LeftStickDown;
        Texture2D m_LeftStickLeft;
        Texture2D m_LeftStickUp;
        Texture2D m_LeftStickRight;
        Texture2D m_RightStickRight;
        Texture2D m_RightStickLeft;
        Texture2D m_LevelLocked;
        Texture2D m_Gradient;
        Texture2D m_GradientLarge;
        Texture2D m_Controls;
        Texture2D m_ScoreBackground;
        Texture2D m_CircleBattery;
        Texture2D m_BatteryBackground;
        Texture2D m_SecretLocked;
        Texture2D m_SecretUnlocked;
        Texture2D m_TrophyIcon;
        Texture2D m_SecretIcon;
        Texture2D m_EnergyIcon;
        Texture2D m_GoldCoinIcon;
        Texture2D m_SilverCoinIcon;
        Texture2D m_BronzeCoinIcon;
        Texture2D m_SecretsBackground;
        Texture2D m_UpgradeBackground;
        Texture2D m_LevelSelectBackground;
        Texture2D m_GameCompleteBackground;
        Texture2D m_CreditsBackground;
        Texture2D m_SplashScreen;
        Texture2D m_MainMenuBackgroundScreen;
        /// <summary>
        /// Null until LoadFirstHalfLevelImages runs. Entry i holds the image for level i + 1.
        /// </summary>
        List<Texture2D> m_LevelImages;

        public static TextureManager Current
        {
            get
            {
                // Creation is lazy and unlocked: the first caller builds the instance and later
                // callers reuse it.
                if (m_Current == null)
                {
                    m_Current = new TextureManager();
                }
                return m_Current;
            }
        }
        public Texture2D BButton
        {
            get
            {
                // The same pattern is repeated for every texture property below. A null field
                // triggers one Content.Load call by asset name, and the result is kept.
                // StarterGame.Instance and its Content must exist before the first read. If a load
                // throws, the field stays null and the next read tries again.
                if (m_BButton == null)
                {
                    m_BButton = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/ButtonB");
                }
                return m_BButton;
            }
        }
        public Texture2D AButton
        {
            get
            {
                if (m_AButton == null)
                {
                    m_AButton = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/ButtonA");
                }
                return m_AButton;
            }
        }
        public Texture2D LeftStickDown
        {
            get
            {
                if (m_LeftStickDown == null)
                {
                    m_LeftStickDown = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/LeftStickDown");
                }
                return m_LeftStickDown;
            }
        }
        public Texture2D LeftStickLeft
        {
            get
            {
                if (m_LeftStickLeft == null)
                {
                    m_LeftStickLeft = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/LeftStickLeft");
                }
                return m_LeftStickLeft;
            }
        }
        public Texture2D LeftStickUp
        {
            get
            {
                if (m_LeftStickUp == null)
                {
                    m_LeftStickUp = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/LeftStickUp");
                }
                return m_LeftStickUp;
            }
        }
        public Texture2D LeftStickRight
        {
            get
            {
                if (m_LeftStickRight == null)
                {
                    m_LeftStickRight = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/LeftStickRight");
                }
                return m_LeftStickRight;
            }
        }
        public Texture2D RightStickRight
        {
            get
            {
                if (m_RightStickRight == null)
                {
                    m_RightStickRight = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/RightStickRight");
                }
                return m_RightStickRight;
            }
        }
        public Texture2D RightStickLeft
        {
            get
            {
                if (m_RightStickLeft == null)
                {
                    m_RightStickLeft = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/RightStickLeft");
                }
                return m_RightStickLeft;
            }
        }
        public Texture2D LevelLocked
        {
            get
            {
                if (m_LevelLocked == null)
                {
                    // This asset and the two secret box icons come from the LevelImages folder.
                    // The other single textures come from UITextures.
                    m_LevelLocked = StarterGame.Instance.Content.Load<Texture2D>("Textures/LevelImages/LevelLocked");
                }
                return m_LevelLocked;
            }
        }
        public Texture2D Gradient
        {
            get
            {
                if (m_Gradient == null)
                {
                    m_Gradient = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/gradient");
                }
                return m_Gradient;
            }
        }
        public Texture2D GradientLarge
        {
            get
            {
                if (m_GradientLarge == null)
                {
                    m_GradientLarge = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/gradientLarge");
                }
                return m_GradientLarge;
            }
        }
        public Texture2D Controls
        {
            get
            {
                if (m_Controls == null)
                {
                    m_Controls = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/Controls");
                }
                return m_Controls;
            }
        }
        public Texture2D HudScoreBackground
        {
            get
            {
                if (m_ScoreBackground == null)
                {
                    // The property, field and asset names all differ here. The asset loaded is
                    // HUDBackground.
                    m_ScoreBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/HUDBackground");
                }
                return m_ScoreBackground;
            }
        }
        public Texture2D CirleBattery
        {
            get
            {
                if (m_CircleBattery == null)
                {
                    // The property is spelled CirleBattery, and callers must use that spelling.
                    m_CircleBattery = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/CircleBattery");
                }
                return m_CircleBattery;
            }
        }
        public Texture2D BatteryBackground
        {
            get
            {
                if (m_BatteryBackground == null)
                {
                    m_BatteryBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/BatteryBackground");
                }
                return m_BatteryBackground;
            }
        }
        public Texture2D SecretLockedIcon
        {
            get
            {
                if (m_SecretLocked == null)
                {
                    m_SecretLocked = StarterGame.Instance.Content.Load<Texture2D>("Textures/LevelImages/SecretBoxLocked");
                }
                return m_SecretLocked;
            }
        }
        public Texture2D SecretUnlockedIcon
        {
            get
            {
                if (m_SecretUnlocked == null)
                {
                    m_SecretUnlocked = StarterGame.Instance.Content.Load<Texture2D>("Textures/LevelImages/SecretBoxUnlocked");
                }
                return m_SecretUnlocked;
            }
        }
        public Texture2D TropyIcon
        {
            get
            {
                // Read through the property named TropyIcon.
                if (m_TrophyIcon == null)
                {
                    m_TrophyIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/TrophyIcon");
                }
                return m_TrophyIcon;
            }
        }
        public Texture2D SecretIcon
        {
            get
            {
                if (m_SecretIcon == null)
                {
                    m_SecretIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/SecretBoxIcon");
                }
                return m_SecretIcon;
            }
        }
        public Texture2D EnergyIcon
        {
            get
            {
                if (m_EnergyIcon == null)
                {
                    m_EnergyIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/EnergyIcon");
                }
                return m_EnergyIcon;
            }
        }
        public Texture2D GoldCoinIcon
        {
            get
            {
                if (m_GoldCoinIcon == null)
                {
                    m_GoldCoinIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/GoldCoinIcon");
                }
                return m_GoldCoinIcon;
            }
        }
        public Texture2D SilverCoinIcon
        {
            get
            {
                if (m_SilverCoinIcon == null)
                {
                    m_SilverCoinIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/SilverCoinIcon");
                }
                return m_SilverCoinIcon;
            }
        }
        public Texture2D BronzeCoinIcon
        {
            get
            {
                if (m_BronzeCoinIcon == null)
                {
                    m_BronzeCoinIcon = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/BronzeCoinIcon");
                }
                return m_BronzeCoinIcon;
            }
        }
        public Texture2D SecretScreenBackground
        {
            get
            {
                if (m_SecretsBackground == null)
                {
                    m_SecretsBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/SecretsBackground");
                }
                return m_SecretsBackground;
            }
        }
        public Texture2D UpgradeBackground
        {
            get
            {
                if (m_UpgradeBackground == null)
                {
                    m_UpgradeBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/UpgradeBackground");
                }
                return m_UpgradeBackground;
            }
        }
        public Texture2D LevelSelectScreenBackground
        {
            get
            {
                if (m_LevelSelectBackground == null)
                {
                    m_LevelSelectBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/LevelSelectBackground");
                }
                return m_LevelSelectBackground;
            }
        }
        public Texture2D GameCompleteBackground
        {
            get
            {
                if (m_GameCompleteBackground == null)
                {
                    m_GameCompleteBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/GameCompleteBackground");
                }
                return m_GameCompleteBackground;
            }
        }
        public Texture2D CreditsScreenBackground
        {
            get
            {
                if (m_CreditsBackground == null)
                {
                    m_CreditsBackground = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/CreditsBackground");
                }
                return m_CreditsBackground;
            }
        }
        public Texture2D SplashScreenBackground
        {
            get
            {
                if (m_SplashScreen == null)
                {
                    // The property adds "Background" to its name, but the asset it loads is
                    // SplashScreen.
                    m_SplashScreen = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/SplashScreen");
                }
                return m_SplashScreen;
            }
        }
        public Texture2D MainMenuBackgroundScreen
        {
            get
            {
                if (m_MainMenuBackgroundScreen == null)
                {
                    // Loads the asset named just "Background" from UITextures.
                    m_MainMenuBackgroundScreen = StarterGame.Instance.Content.Load<Texture2D>("Textures/UITextures/Background");
                }
                return m_MainMenuBackgroundScreen;
            }
        }
        public List<Texture2D> LevelImages
        {
            // Returns the live list itself, not a copy. It is null before the first half is loaded
            // and holds only half the images until the second call.
            get
            {
                return m_LevelImages;
            }
        }
        public void LoadFirstHalfLevelImages()
        {
            // A second call does nothing, because the list already exists.
            if (m_LevelImages == null)
            {
                m_LevelImages = new List<Texture2D>();
                // Integer division sets the split. With 10 levels this loads Level1 to Level5.
                // With 9 levels it loads Level1 to Level4.
                for (int i = 1; i <= Player.NumberOfLevels / 2; i++)
                {
                    m_LevelImages.Add(StarterGame.Instance.Content.Load<Texture2D>(string.Format("Textures/LevelImages/Level{0}", i)));
                }
            }
        }
        public void LoadSecondHalfLevelImages()
        {
            // A repeated call finds the count already full and loads nothing. The list must
            // already exist, or reading Count throws.
            if (m_LevelImages.Count != Player.NumberOfLevels)
            {
                // Starts one past the first half. With 10 levels it loads Level6 to Level10, and
                // with 9 levels Level5 to Level9, so together the halves cover every level once,
                // in order.
                for (int i = (Player.NumberOfLevels / 2) + 1; i <= Player.NumberOfLevels; i++) //load level images
                {
                    m_LevelImages.Add(StarterGame.Instance.Content.Load<Texture2D>(string.Format("Textures/LevelImages/Level{0}", i)));
                }
            }
        }
        /// <summary>
        /// Level numbers start at 1, so level 1 reads index 0. A number beyond what has been
        /// loaded, such as 7 when only the first five of ten images are in, makes ElementAt throw
        /// ArgumentOutOfRangeException. Before any load, the list is null and the call throws.
        /// </summary>
        public Texture2D GetLevelImage(int levelNumber)
        {
            return LevelImages.ElementAt(levelNumber - 1);
        }
    }
}

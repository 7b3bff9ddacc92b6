/*
 * One step of a level's scripted sequence: either a message with a button or key prompt, or an
 * automatic step, plus the camera to use while it is active. A prompted command completes once
 * either Update overload sees its button or key held; an automatic one completes on its first
 * Update. Completion is never cleared afterwards. Draw shows only prompted commands, in a large
 * centered box or a smaller one at the upper left. SetCamera asks the screen manager's camera
 * manager for the matching camera.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using GameStateManagement;

namespace MazeGame
{
    public class LevelCommand
    {
        private String m_message;

        private Buttons m_RequiredButton;
        private Keys m_RequiredKey;

        private ScreenManager m_Manager;

        private Texture2D m_CommandBackground;
        private Texture2D m_RequiredKeyIcon;

        /// <summary>
        /// Verb shown before the icon; it is set as a side effect of GetButtonIcon.
        /// </summary>
        private String m_CommandButtonAction;

        private Boolean m_RequiresButton;
        private Boolean m_AutomaticComplete;

        public Vector3 CameraLookAt; //Used for the fixed camera
        public Vector3 CameraPosition; //Used for the fixed camera

        private CameraType m_CameraType;
        private Boolean m_IsComplete;

        private Boolean m_LargeCommand;
        private Boolean m_HideHud;

        #region Init

        public LevelCommand(String message, Buttons requiredButton, Keys requiredKey, ScreenManager manager, CameraType cameraType)
        {
            m_message = message;
            m_RequiredButton = requiredButton;
            m_RequiredKey = requiredKey;

            m_Manager = manager;

            // Also fills m_CommandButtonAction, so the prompt verb and the icon come from the same
            // button.
            m_RequiredKeyIcon = this.GetButtonIcon(requiredButton);

            // m_LargeCommand is still false here, so this picks the standard gradient. Setting
            // IsLargeCommand in an object initializer runs after the constructor and swaps in the
            // large one.
            if (this.IsLargeCommand)
            {
                m_CommandBackground = TextureManager.Current.GradientLarge;
            }
            else
            {
                m_CommandBackground = TextureManager.Current.Gradient;
            }

            m_CameraType = cameraType;
            // The IsLargeCommand setter changes the background only while this flag is true.
            m_RequiresButton = true;
        }

        /// <summary>
        /// Builds an automatic step with no message, icon or background. Draw renders nothing for
        /// it, and either Update marks it complete at once.
        /// </summary>
        public LevelCommand(ScreenManager manager, CameraType cameraType)
        {
            m_CameraType = cameraType;
            m_Manager = manager;
            m_AutomaticComplete = true;
            m_RequiredButton = Buttons.A;
            // These values only come back through GetRequiredButton and GetRequiredKey; Update
            // never checks them for an automatic command.
            m_RequiredKey = Keys.A;
            m_RequiresButton = false;
        }

        #endregion

        #region Members

        public Boolean IsComplete
        {
            get { return m_IsComplete; }
        }

        public Boolean IsAutoComplete
        {
            get { return m_AutomaticComplete; }
        }

        public Boolean IsLargeCommand
        {
            get { return m_LargeCommand; }
            set
            {
                m_LargeCommand = value;

                // Automatic commands have no background to swap, so for them the setter only
                // records the flag.
                if (m_RequiresButton)
                {
                    m_CommandBackground = value ? TextureManager.Current.GradientLarge : TextureManager.Current.Gradient;
                }
            }
        }

        public Boolean HideHud
        {
            get { return this.m_HideHud; }
            set { this.m_HideHud = value; }
        }

        #endregion
        
        #region Methods

        public void Update(GamePadState padState)
        {
            if (m_AutomaticComplete)
            {
                m_IsComplete = true;
            }
            else
            {
                // IsButtonDown reports a held button, so a button already held when the command
                // becomes active completes it on that update.
                if (padState.IsButtonDown(m_RequiredButton)) { m_IsComplete = true; }
            }
        }

        public void Update(KeyboardState state)
        {
            if (m_AutomaticComplete)
            {
                m_IsComplete = true;
            }
            else
            {
                // Same latch for the keyboard: a caller may feed either device or both, and
                // whichever sees the input first completes the command.
                if (state.IsKeyDown(m_RequiredKey)) { m_IsComplete = true; }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!m_AutomaticComplete)
            {
                if (this.IsLargeCommand)
                {
                    this.DrawLarge(spriteBatch);
                }
                else
                {
                    this.DrawStandard(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Drawing of the LevelCommand on the center of the screen
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawLarge(SpriteBatch spriteBatch)
        {
            // The box spans 140..1140 by 50..600. The message starts at (640, 90) and the prompt
            // at (640, 525), both at the box's horizontal middle.
            Vector2 backgroundLocation = new Vector2(140, 50);
            Vector2 backgroundSize = new Vector2(1000, 550);

            spriteBatch.Draw(m_CommandBackground, new Rectangle(Convert.ToInt32(backgroundLocation.X), Convert.ToInt32(backgroundLocation.Y), Convert.ToInt32(backgroundSize.X), Convert.ToInt32(backgroundSize.Y)), Color.White);

            TextWrapper tWrapper = new TextWrapper(m_Manager.SpriteBatch, m_Manager.Font);
            tWrapper.WrapText(this.m_message, new Vector2(backgroundLocation.X + (backgroundSize.X / 2), backgroundLocation.Y + 40), Color.Black);

            Vector2 buttonLocation = new Vector2(backgroundLocation.X + backgroundSize.X / 2, backgroundLocation.Y + backgroundSize.Y - 75);
            // Verb, icon and the trailing text form a prompt such as "Press  " followed by the A
            // icon and "  to continue".
            tWrapper.DrawTextWithIcon(m_CommandButtonAction, "  to continue", this.m_RequiredKeyIcon, buttonLocation, Color.Black);
        }

        /// <summary>
        /// Drawing of the LevelCommand on the left side of the screen
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawStandard(SpriteBatch spriteBatch)
        {
            // The box spans 50..600 by 50..325. The message starts at (325, 75) and the prompt at
            // (325, 250).
            Vector2 backgroundLocation = new Vector2(50, 50);
            Vector2 backgroundSize = new Vector2(550, 275);

            spriteBatch.Draw(m_CommandBackground, new Rectangle(Convert.ToInt32(backgroundLocation.X), Convert.ToInt32(backgroundLocation.Y), Convert.ToInt32(backgroundSize.X), Convert.ToInt32(backgroundSize.Y)), Color.White);

            TextWrapper tWrapper = new TextWrapper(m_Manager.SpriteBatch, m_Manager.Font);
            tWrapper.WrapText(this.m_message, new Vector2(backgroundLocation.X + (backgroundSize.X / 2), backgroundLocation.Y + 25), Color.Black);

            Vector2 buttonLocation = new Vector2(backgroundLocation.X + backgroundSize.X / 2, backgroundLocation.Y + backgroundSize.Y - 75);
            tWrapper.DrawTextWithIcon(m_CommandButtonAction, "  to continue", this.m_RequiredKeyIcon, buttonLocation, Color.Black);
        }

        #endregion

        #region Button Methods

        public Buttons GetRequiredButton()
        {
            return this.m_RequiredButton;
        }

        public Keys GetRequiredKey()
        {
            return this.m_RequiredKey;
        }

        public Boolean RequiresButton()
        {
            return this.m_RequiresButton;
        }

        #endregion

        #region Camera Methods

        public void SetCamera()
        {
            // Any camera type not matched by these four branches leaves the current camera in
            // place.
            if (m_CameraType == CameraType.BehindPlayer)
            {
                m_Manager.CameraManager.SwitchToBehindPlayerCamera();
            }
            else if (m_CameraType == CameraType.AbovePlayer)
            {
                m_Manager.CameraManager.SwitchToOverheadCamera();
            }
            else if (m_CameraType == CameraType.Fixed)
            {
                // CameraLookAt and CameraPosition must be set before this call, as Level7 does
                // through object initializers.
                m_Manager.CameraManager.SwitchToFixedCamera(this.CameraLookAt, this.CameraPosition);
            }
            else if (m_CameraType == CameraType.Rotating)
            {
                m_Manager.CameraManager.SwitchToRotatingCamera();
            }
        }

        #endregion

        #region Button File Methods

        /// <summary>
        /// Sets the action text for the given button and returns its icon.
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public Texture2D GetButtonIcon(Buttons button)
        {
            // Stick directions use "Push" and buttons use "Press". Any button without a case,
            // including right stick up and down, falls back to the A icon with "Press".
            switch (button)
            {
                case Buttons.A:
                    {
                        m_CommandButtonAction = "Press  ";
                        return TextureManager.Current.AButton;
                    }
                case Buttons.B:
                    {
                        m_CommandButtonAction = "Press  ";
                        return TextureManager.Current.BButton;
                    }
                case Buttons.LeftThumbstickDown:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.LeftStickDown;
                    }
                case Buttons.LeftThumbstickLeft:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.LeftStickLeft;
                    }
                case Buttons.LeftThumbstickRight:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.LeftStickRight;
                    }
                case Buttons.LeftThumbstickUp:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.LeftStickUp;
                    }
                case Buttons.RightThumbstickLeft:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.RightStickLeft;
                    }
                case Buttons.RightThumbstickRight:
                    {
                        m_CommandButtonAction = "Push  ";
                        return TextureManager.Current.RightStickRight;
                    }
                default:
                    {
                        m_CommandButtonAction = "Press  ";
                        return TextureManager.Current.AButton;
                    }
            }
        }

        #endregion

    }
}

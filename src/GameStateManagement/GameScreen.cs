using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// Describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// The ScreenManager updates, offers input to and draws every screen it holds.
    /// </summary>
    public abstract class GameScreen
    {
        #region Fields

        bool m_IsPopup = false;
        TimeSpan m_TransitionOnTime = TimeSpan.Zero;
        TimeSpan m_TransitionOffTime = TimeSpan.Zero;
        float m_TransitionPosition = 1;
        ScreenState m_ScreenState = ScreenState.TransitionOn;
        bool m_IsExiting = false;
        bool m_OtherScreenHasFocus;
        ScreenManager m_ScreenManager;
        PlayerIndex? m_ControllingPlayer;
        GestureType m_EnabledGestures = GestureType.None;

        #endregion

        #region Properties

        /// <summary>
        /// A popup does not cover the screens beneath it, so they stay drawn.
        /// </summary>
        public bool IsPopup
        {
            get { return m_IsPopup; }
            protected set { m_IsPopup = value; }
        }

        /// <summary>
        /// How long the screen takes to transition on when it is activated.
        /// </summary>
        public TimeSpan TransitionOnTime
        {
            get { return m_TransitionOnTime; }
            protected set { m_TransitionOnTime = value; }
        }

        /// <summary>
        /// How long the screen takes to transition off when it is deactivated.
        /// </summary>
        public TimeSpan TransitionOffTime
        {
            get { return m_TransitionOffTime; }
            protected set { m_TransitionOffTime = value; }
        }

        /// <summary>
        /// The current position of the screen transition, from zero (fully on, no transition)
        /// to one (fully off).
        /// </summary>
        public float TransitionPosition
        {
            get { return m_TransitionPosition; }
        }

        /// <summary>
        /// The current alpha of the screen transition, from one (fully on) to zero (fully off).
        /// </summary>
        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        /// <summary>
        /// The current transition state.
        /// </summary>
        public ScreenState ScreenState
        {
            get { return m_ScreenState; }
        }

        /// <summary>
        /// True while the screen transitions off to be removed for good, rather than only to
        /// make room for a screen on top of it.
        /// </summary>
        public bool IsExiting
        {
            get { return m_IsExiting; }
            protected internal set { m_IsExiting = value; }
        }

        /// <summary>
        /// True for the top screen that has focus and is transitioning on or active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !m_OtherScreenHasFocus &&
                       (m_ScreenState == ScreenState.TransitionOn ||
                        m_ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// The manager that this screen belongs to.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return m_ScreenManager; }
            internal set { m_ScreenManager = value; }
        }

        /// <summary>
        /// The player allowed to control this screen, or null to accept input from any player.
        /// </summary>
        public PlayerIndex? ControllingPlayer
        {
            get { return m_ControllingPlayer; }
            protected internal set { m_ControllingPlayer = value; }
        }

        /// <summary>
        /// The touch gestures this screen is interested in.
        /// </summary>
        public GestureType EnabledGestures
        {
            get { return m_EnabledGestures; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Activates the screen; called when it is added to an initialized screen manager.
        /// </summary>
        public virtual void Activate(bool instancePreserved)
        {
        }

        /// <summary>
        /// Deactivates the screen.
        /// </summary>
        public virtual void Deactivate()
        {
        }

        /// <summary>
        /// Unloads the screen's content; called when the screen is removed.
        /// </summary>
        public virtual void Unload()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Runs the transition logic; called by the manager whether or not the screen is active.
        /// </summary>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                      bool coveredByOtherScreen)
        {
            m_OtherScreenHasFocus = otherScreenHasFocus;

            if (m_IsExiting)
            {
                // The screen is going away for good: once the transition ends, it is removed.
                m_ScreenState = ScreenState.TransitionOff;

                if (!UpdateTransition(gameTime, m_TransitionOffTime, 1))
                {
                    ScreenManager.RemoveScreen(this);
                }
            }
            else if (coveredByOtherScreen)
            {
                // Covered screens transition off to hidden.
                if (UpdateTransition(gameTime, m_TransitionOffTime, 1))
                {
                    m_ScreenState = ScreenState.TransitionOff;
                }
                else
                {
                    m_ScreenState = ScreenState.Hidden;
                }
            }
            else
            {
                if (UpdateTransition(gameTime, m_TransitionOnTime, -1))
                {
                    m_ScreenState = ScreenState.TransitionOn;
                }
                else
                {
                    m_ScreenState = ScreenState.Active;
                }
            }
        }

        /// <summary>
        /// Moves the transition position; returns false once it has reached its end.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;

            if (time == TimeSpan.Zero)
            {
                transitionDelta = 1;
            }
            else
            {
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds /
                                          time.TotalMilliseconds);
            }

            m_TransitionPosition += transitionDelta * direction;

            if (((direction < 0) && (m_TransitionPosition <= 0)) ||
                ((direction > 0) && (m_TransitionPosition >= 1)))
            {
                m_TransitionPosition = MathHelper.Clamp(m_TransitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles input; called only for the active screen.
        /// </summary>
        public virtual void HandleInput(GameTime gameTime, InputState input)
        {
        }

        /// <summary>
        /// Draws the screen.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Tells the screen to go away. It transitions off and is then removed, or is removed
        /// at once when it has no transition-off time.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                m_IsExiting = true;
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Rendering;
using MazeGame;
using MazeGame.SceneObjects;
using BEPUPlugin;


namespace GameStateManagement
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// Ordered bottom to top. The last entry is the topmost screen: it is updated first,
        /// offered input first and drawn last.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Reused every Update to avoid allocating. RemoveScreen also removes from it, so a screen
        /// removed during an update is not updated later in that frame.
        /// </summary>
        List<GameScreen> tempScreensList = new List<GameScreen>();

        InputState input = new InputState();

        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D blankTexture;

        bool isInitialized;

        bool traceEnabled;

        /// <summary>
        /// Filename where the screen manager should store temporary application state.
        /// </summary>
        const string StateFilename = "ScreenManagerState.xml";

        #endregion

        #region Properties

        public SunBurnCoreSystem sunBurnCoreSystem;

        public FrameBuffers frameBuffers;

        public SplashScreenGameComponent splashScreenGameComponent;

        public CameraManager CameraManager;

        /// <summary>
        /// Gets the scene's shared render state.
        /// </summary>
        public SceneState sceneState;
        /// <summary>
        /// Gets the scene's global environmental parameters.
        /// </summary>
        public SceneEnvironment environment;
        /// <summary>
        /// Gets the scene's rendering and content settings.
        /// </summary>
        public SystemPreferences preferences;
        /// <summary>
        /// Gets the scene's managers container.
        /// </summary>
        public SceneInterface sceneInterface;
        /// <summary>
        /// Gets the scene's resource loading and caching pool.
        /// </summary>
        public ContentRepository contentRepository;

        /// <summary>
        /// Gets the scene's sprite batching service.
        /// </summary>
        public SpriteManager spriteManager;

        /// <summary>
        /// A default SpriteBatch shared by all the screens. This saves
        /// each screen having to bother creating their own local instance.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }
        /// <summary>
        /// A default font shared by all the screens. This saves
        /// each screen having to bother loading their own local copy.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
        }

        /// <summary>
        /// If true, the manager prints out a list of all the screens
        /// each time it is updated. This can be useful for making sure
        /// everything is being added and removed at the right times.
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }


        /// <summary>
        /// Gets the default texture used by the screens for drawing any
        /// special transition effects.
        /// </summary>
        public Texture2D BlankTexture
        {
            get { return blankTexture; }
        }


        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
            // create a new scene interface
            TouchPanel.EnabledGestures = GestureType.None;
            sunBurnCoreSystem = new SunBurnCoreSystem(game.Services, game.Content);
            sceneState = new SceneState();
            sceneInterface = new SceneInterface();
            // Deferred rendering and discrete collision are set up before the BEPU physics manager
            // is added to the same scene interface.
            sceneInterface.CreateDefaultManagers(RenderingSystemType.Deferred, CollisionSystemType.Discrete, true);
            sceneInterface.AddManager(new BEPUPhysicsManager(sceneInterface, true));

            // create its frame buffers
            frameBuffers = new FrameBuffers(1152, 640, DetailPreference.Medium, DetailPreference.Medium);
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);
        }

        public void SetupSunburn()
        {
        }

        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // base.Initialize runs LoadContent, which activates screens added before this point.
            // The flag is set afterwards, so those screens are not activated a second time by
            // AddScreen.
            isInitialized = true;

        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("Fonts/MenuFont");
            blankTexture = content.Load<Texture2D>("Textures/UITextures/blank");

            // Music content is loaded before any existing screen is activated.
            MusicManager.LoadContent(content);

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.Activate(false);
            }
        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.Unload();
            }
        }


        #endregion

        #region Update and Draw

        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

            // Read the keyboard and gamepad.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            tempScreensList.Clear();

            foreach (GameScreen screen in screens)
                tempScreensList.Add(screen);

            // While the game window is inactive, this starts as true, so no screen receives input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (tempScreensList.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = tempScreensList[tempScreensList.Count - 1];

                tempScreensList.RemoveAt(tempScreensList.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Only screens transitioning on or active can take input or cover the screens
                // below. Screens transitioning off or hidden are still updated.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(gameTime, input);

                        // Only the topmost such screen handles input in a frame.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
				TraceScreens();
        }

        /// <summary>
        /// Prints a list of all the screens, for debugging.
        /// </summary>
        
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            // Names are listed bottom to top, in stack order.
            Debug.WriteLine(string.Join(", ", screenNames.ToArray()));
        }


        /// <summary>
        /// Tells each screen to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Drawn bottom to top so upper screens paint over lower ones. Hidden screens are
            // skipped entirely.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }


        #endregion

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            // The manager and player are assigned before Activate so the screen can use them while
            // activating.
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                // Before initialization, activation is deferred to LoadContent.
                screen.Activate(false);
            }

            // A screen added during Update is not updated until the next frame, because that
            // frame's copy of the list has already been taken.
            screens.Add(screen);

            // update the TouchPanel to respond to gestures this screen is interested in
            TouchPanel.EnabledGestures = screen.EnabledGestures;
        }


        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // Deactivate and Unload are only called once screens can have been activated.
            if (isInitialized)
            {
                screen.Deactivate();
                screen.Unload();
            }

            screens.Remove(screen);
            tempScreensList.Remove(screen);

            // if there is a screen still in the manager, update TouchPanel
            // to respond to gestures that screen is interested in.
            if (screens.Count > 0)
            {
                // Gestures follow the new topmost screen. When no screens remain, the last gesture
                // setting is kept.
                TouchPanel.EnabledGestures = screens[screens.Count - 1].EnabledGestures;
            }
        }


        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // A copy, so callers cannot change the stack except through AddScreen and
            // RemoveScreen.
            return screens.ToArray();
        }



        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            // Begins its own batch, so this must not be called while the shared SpriteBatch is
            // already between Begin and End. An alpha of 0 leaves the screen unchanged, and 1
            // paints it fully black.
            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                             GraphicsDevice.Viewport.Bounds,
                             Color.Black * alpha);

            spriteBatch.End();
        }


        #endregion

        public void Deactivate()
        {
        }

        public bool Activate(bool instancePreserved)
        {
            return false;
        }


    }
}

/*
 * Runs one maze level from loading to completion. Activate starts a worker thread running
 * LoadLevel, which builds the content manager, HUD, scene, camera manager and particle systems,
 * and sets loadingComplete as its last step. Until then, Update and HandleInput do nothing and
 * Draw shows an animated loading view over the level's image. Once loaded, Update drives the HUD,
 * failure detection, the camera (the manager's cameras or free roam), the level and the scene, and
 * Draw renders the scene followed by the HUD and fades. The level-complete, level-failed and pause
 * screens report back through event handlers that reset the level, return to the main menu or load
 * a new GameplayScreen for the next level.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using GameStateManagement;
using GameStateManagementSample;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Lights;
using BEPUphysics;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.CollisionTests;
using DPSF;
using DPSF.ParticleSystems;
using System.Linq;
#endregion

namespace MazeGame
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        //movement
        private const float moveScale = 100f;

        //cameras
        private bool IsCameraFreeRoam = false;

        //content
        private ContentManager m_Content;

        //rendering
        private Matrix m_View;
        /// <summary>
        /// Set at the end of LoadLevel and again on every active Update; Draw passes it with m_View
        /// to the scene state each frame.
        /// </summary>
        private Matrix m_Projection;
        /// <summary>
        /// Position in this list is the level number minus one, so Level1 sits at index 0.
        /// </summary>
        private List<LevelBase> m_Levels;
        /// <summary>
        /// Darkening applied while another screen covers this one, kept in 0..1; it moves by 1/32
        /// per Update, so a full fade in or out takes 32 updates.
        /// </summary>
        float pauseAlpha;
        
        //input
        InputAction pauseAction;

        //hud
        private HUD m_GameHud;

        //levels
        private LevelBase m_CurrentLevel;
        /// <summary>
        /// One-based level number, used as the list index after subtracting one, in the scene asset
        /// name and to pick the loading image.
        /// </summary>
        private int m_CurrentLevelNumber;

        //particle systems
        private ParticleSystemManager m_ParticleSystemManager;
        /// <summary>
        /// Created in LoadLevel and registered with m_ParticleSystemManager there.
        /// </summary>
        private MyParticleSystem m_BoosterParticleSystem;

        #endregion


        #region Initialization

        /// <summary>
        /// Gates Update, Draw, HandleInput and ProcessControllerInput; the loading thread sets it
        /// only after every field those methods read has been assigned.
        /// </summary>
        bool loadingComplete = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen(int selectedLevel)
        {
            //initialize the list of levels
            m_Levels = new List<LevelBase>();

            //add levels that were already coded into the level list
            m_Levels.Add(new Level1());
            m_Levels.Add(new Level2());
            m_Levels.Add(new Level3());
            m_Levels.Add(new Level4());
            m_Levels.Add(new Level5());
            m_Levels.Add(new Level6());
            m_Levels.Add(new Level7());
            m_Levels.Add(new Level8());
            m_Levels.Add(new Level9());
            m_Levels.Add(new Level10());
            m_Levels.Add(new Level11());
            // Appending a new level here makes it reachable as the next number, for example a
            // thirteenth entry would be level 13.
            m_Levels.Add(new Level12());

            //current level to load
            m_CurrentLevelNumber = selectedLevel;

            //all screens transition for 0 seconds and off for .5 seconds
            TransitionOnTime = TimeSpan.Zero;
            // Draw's fade uses TransitionAlpha, so this half second of transition off shows as a
            // fade to black.
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            //the pause game button is the start or back button on the controller or the esc button on the keyboard
            pauseAction = new InputAction(new Buttons[] { Buttons.Start, Buttons.Back },new Keys[] { Keys.Escape },true );
        }


        /// <summary>
        /// Returns at once after starting the thread, so the screen manager keeps calling Update
        /// and Draw, which show the loading view until loadingComplete is set.
        /// </summary>
        public override void Activate(bool instancePreserved)
        {
            if (!instancePreserved)
            {
                // Cleared before the thread starts so Draw shows the loading view instead of
                // reading fields that are still being rebuilt.
                loadingComplete = false;
                Thread loadingThread = new Thread(LoadLevel);
                loadingThread.Start();
            }
        }
        /// <summary>
        /// Runs on the worker thread started by Activate, and the order of its steps matters. The
        /// HUD width comes from the viewport. The level is loaded before the camera manager because
        /// the camera is built from the level's centre and robot. The view and projection are
        /// filled in before the flag because Draw can run before the first Update.
        /// </summary>
        public void LoadLevel()
        {
            //content manager
            if (m_Content == null)
                m_Content = new ContentManager(ScreenManager.Game.Services, "Content");
            
            m_GameHud = new HUD(ScreenManager.Game.GraphicsDevice.Viewport.Width);
            m_GameHud.LoadContent(m_Content);
            
            //load the scene
            ScreenManager.contentRepository = m_Content.Load<ContentRepository>("Content");
            // selectedLevel is one-based. For example, 3 picks index 2 (Level3) and the asset
            // "Scenes/Scene3". A value below 1 or above the list count makes the indexer throw on
            // this worker thread.
            m_CurrentLevel = m_Levels[m_CurrentLevelNumber - 1];
            m_CurrentLevel.LoadScene(this.m_Content, string.Format("Scenes/Scene{0}", m_CurrentLevelNumber), ScreenManager);
            // The handler shows either the upgrade screen or the level-complete box.
            m_CurrentLevel.LevelComplete += new LevelBase.LevelCompleteEvent(m_CurrentLevel_LevelComplete);

            //load the scene environment
            ScreenManager.environment = m_Content.Load<SceneEnvironment>("Environment/Environment");

            //apply preferences to the scene's components
            ScreenManager.sceneInterface.ApplyPreferences(new SystemPreferences()
            {
                PostProcessingDetail = DetailPreference.Medium,
                EffectDetail = DetailPreference.High,
                LightingDetail = DetailPreference.High,
                ShadowDetail = DetailPreference.Low,
                TextureSampling = SamplingPreference.Anisotropic,
                ShadowQuality = 0.5f,
            });
            
            //create a camera
            CameraManager cameraManager = new CameraManager(m_CurrentLevel.LevelCenter, CameraType.BehindPlayer);
            // Makes the behind-player camera follow the robot's world transform.
            cameraManager.SetPlayerCameraFocus(m_CurrentLevel.Robot.RobotWorldMatrix);
            
            ScreenManager.CameraManager = cameraManager;
            // Runs after the assignment above, so ScreenManager.CameraManager already refers to
            // the new manager when the level updates its command camera.
            m_CurrentLevel.UpdateLevelCommandCamera();

            //particle systems
            m_ParticleSystemManager = new ParticleSystemManager();
            m_BoosterParticleSystem = new MyParticleSystem(ScreenManager.Game);
            m_BoosterParticleSystem.AutoInitialize(ScreenManager.Game.GraphicsDevice, m_Content, null);

            //add particle systems to particle manager
            m_ParticleSystemManager.AddParticleSystem(m_BoosterParticleSystem);
            
            // XNA's ResetElapsedTime stops the time spent loading from counting as one large
            // elapsed step on the next frame.
            ScreenManager.Game.ResetElapsedTime();

            // Draw can run before the first Update once the flag is set, so it needs a view ready.
            m_View = cameraManager.GetViewMatrix();
            m_Projection = cameraManager.GetProjectionMatrix(ScreenManager);
            // Set last so that the game thread only sees a fully built level.
            loadingComplete = true;
        }
        /// <summary>
        /// Pauses the camera and plays the completion sound. It then shows either the upgrade offer
        /// (in trial mode) or the level-complete box. For example, with a trial limit of 3,
        /// finishing level 2 gives 2 + 1 &gt;= 3, so the upgrade screen appears instead of the next
        /// level.
        /// </summary>
        private void m_CurrentLevel_LevelComplete(object sender, EventArgs e)
        {
            //stop the camera movement
            ScreenManager.CameraManager.Pause();

            //play sound
            MusicManager.PlayLevelComplete();

            //in trial mode, offer the upgrade once the trial level limit is reached
            if (Guide.IsTrialMode && m_CurrentLevelNumber + 1 >= Player.TrialLevelLimit )
            {
                ScreenManager.AddScreen(new UpgradeScreen(false), ControllingPlayer);
                // Returning here means no level-complete box is shown, so there is no Accepted
                // handler to advance the level.
                return;
            }

            LevelCompleteScreen messageBox = new LevelCompleteScreen(m_CurrentLevel.GetLevelInformation());

            // Accept moves on to the next level; cancel replays the current one.
            messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(loadNextLevelMessageBox_Accepted);
            messageBox.Cancelled += new EventHandler<PlayerIndexEventArgs>(loadNextLevelMessageBox_Cancelled);

            ScreenManager.AddScreen(messageBox, ControllingPlayer);
        }
        /// <summary>
        /// Releases the scene's objects and the core rendering system and clears the shared
        /// environment before the base screen deactivates.
        /// </summary>
        public override void Deactivate()
        {
            ScreenManager.sceneInterface.Unload();
            ScreenManager.sunBurnCoreSystem.Unload();
            ScreenManager.environment = null;
            base.Deactivate();
        }
        /// <summary>
        /// Unloads the level first and then everything that m_Content loaded.
        /// </summary>
        public override void Unload()
        {
            m_CurrentLevel.Unload();
            m_Content.Unload();
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Nothing updates until the loading thread finishes, because the level, HUD and camera
            // manager may not exist yet.
            if (loadingComplete)
            {
                // Passes false for coveredByOtherScreen so the base transition keeps this screen
                // visible under popups; the darkening comes from pauseAlpha instead.
                base.Update(gameTime, otherScreenHasFocus, false);

                //fade back into view
                if (coveredByOtherScreen)
                    pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
                else
                    pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);

                // IsActive is false while a popup such as the pause menu has focus, so HUD
                // updates, failure checks and free-roam input stop then.
                if (IsActive)
                {
                    // Update Camera
                    if (!ScreenManager.sceneInterface.Editor.EditorAttached)
                    {
                        // The HUD receives the robot and its energy as a percentage.
                        m_GameHud.Update(m_CurrentLevel.Robot, m_CurrentLevel.Robot.GetEnergyPercentage());

                        // Update Current Camera
                        if (!m_CurrentLevel.Robot.IsAlive && !m_CurrentLevel.IsLevelComplete)
                        {
                            // Reached when the robot is dead and the level is not complete. After
                            // the failed box takes focus, IsActive turns false, so this branch
                            // does not keep adding boxes while the box is shown.
                            MusicManager.LowEnergyAlarm.Stop();
                            ScreenManager.CameraManager.SwitchToBehindPlayerCamera();
                            LevelFailedScreen messageBox = new LevelFailedScreen(m_CurrentLevel.GetLevelInformation());
                            messageBox.Accepted += new EventHandler<PlayerIndexEventArgs>(levelFailedMessageBox_Accepted);
                            messageBox.Cancelled += new EventHandler<PlayerIndexEventArgs>(levelFailedMessageBox_Cancelled);
                            ScreenManager.AddScreen(messageBox, ControllingPlayer);
                        }

                        // Normal play uses the camera manager's view with the HUD shown; free
                        // roam, toggled with F, takes its view from ProcessCameraInput.
                        if (!IsCameraFreeRoam)
                        {
                            ScreenManager.sceneInterface.ShowStatistics = false;
                            ShowHud = true;
                            ScreenManager.CameraManager.Play();
                            ScreenManager.CameraManager.UpdateCamera(ScreenManager.sceneInterface, m_CurrentLevel.Robot.RobotWorldMatrix, m_CurrentLevel.Robot.RobotRotationMatrix);
                            m_View = ScreenManager.CameraManager.GetViewMatrix();
                        }
                        else
                        {
                            // ProcessCameraInput also hides the HUD.
                            m_View = ProcessCameraInput(gameTime);
                        }
                    }

                    // Runs even while the editor is attached, so the manager's camera keeps
                    // tracking the robot, and the projection is refreshed every active frame.
                    ScreenManager.CameraManager.UpdateCamera(ScreenManager.sceneInterface, m_CurrentLevel.Robot.RobotWorldMatrix, m_CurrentLevel.Robot.RobotRotationMatrix);
                    m_Projection = ScreenManager.CameraManager.GetProjectionMatrix(ScreenManager);
                }
                else
                {
                    // While inactive, the view comes from the camera manager even when free roam
                    // is on.
                    ScreenManager.CameraManager.UpdateCamera(ScreenManager.sceneInterface, m_CurrentLevel.Robot.RobotWorldMatrix, m_CurrentLevel.Robot.RobotRotationMatrix);
                    m_View = ScreenManager.CameraManager.GetViewMatrix();
                }

                if (!IsExiting)
                {
                    // Level logic is skipped once the screen is exiting.
                    m_CurrentLevel.Update();
                }

                // The scene is updated every loaded frame, including while paused.
                ScreenManager.sceneInterface.Update(gameTime);
            }
        }
        /// <summary>
        /// Returns to the main menu with its background, switching the music first.
        /// </summary>
        void levelFailedMessageBox_Cancelled(object sender, PlayerIndexEventArgs e)
        {
            MusicManager.SwitchToMenuMusic();
            LoadingScreen.Load(ScreenManager, true, null, new BackgroundScreen(), new MainMenuScreen());
        }
         void levelFailedMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
        {
            // Retries the same level.
            m_CurrentLevel.Reset();
        }

         /// <summary>
         /// Replays the same level from its start: the commands, the level state and the camera are
         /// all reset.
         /// </summary>
         void loadNextLevelMessageBox_Cancelled(object sender, PlayerIndexEventArgs e)
         {
             m_CurrentLevel.ResetLevelCommands();
             m_CurrentLevel.Reset();
             m_CurrentLevel.ResetCamera();
         }

         /// <summary>
         /// Event handler for when the user accepts loading the next level on the
         /// level complete screen. This uses the loading screen to transition to the
         /// next level, or shows the game complete screen after the last level.
         /// </summary>
         void loadNextLevelMessageBox_Accepted(object sender, PlayerIndexEventArgs e)
         {
             // Both counters move forward together. For example, finishing level 12 with
             // NumberOfLevels at 12 gives 13 > 12, so the game-complete screen is shown and both
             // counters go back to 12. Otherwise, the loading screen replaces this screen with a
             // new GameplayScreen for the next number.
             Player.CurrentLevel++;
             m_CurrentLevelNumber++;
             if (m_CurrentLevelNumber > Player.NumberOfLevels)
             {
                 ScreenManager.AddScreen(new GameCompleteScreen(), e.PlayerIndex);
                 Player.CurrentLevel--;
                 m_CurrentLevelNumber--;
             }
             else
             {
                 LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen(m_CurrentLevelNumber));
             }
         }

         void messageBox_Cancelled(object sender, PlayerIndexEventArgs e)
         {
             m_CurrentLevel.Reset();
         }
  
         /// <summary>
         /// Lets the game respond to player input. Unlike the Update method,
         /// this will only be called when the gameplay screen is active.
         /// </summary>
         public override void HandleInput(GameTime gameTime, InputState input)
         {
             // ControllingPlayer.Value below assumes that a controlling player was set when the
             // screen was added.
             if (input == null)
                 throw new ArgumentNullException("input");

             // Look up inputs for the active player profile.
             int playerIndex = (int)ControllingPlayer.Value;

             GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

             // The game pauses either if the user presses the pause button, or if
             // they unplug the active gamepad. This requires us to keep track of
             // whether a gamepad was ever plugged in, because we don't want to pause
             // on PC if they are playing with a keyboard and have no gamepad at all!
             bool gamePadDisconnected = !gamePadState.IsConnected &&
                                        input.GamePadWasConnected[playerIndex];

             PlayerIndex player;
             // Input is ignored while loading, so the pause menu cannot open over a half-built
             // level.
             if (loadingComplete)
             {
                 // Also pauses when a gamepad that was connected before is now unplugged.
                 if (pauseAction.Evaluate(input, ControllingPlayer, out player) || gamePadDisconnected)
                 {
                     PauseMenuScreen pauseMenu = new PauseMenuScreen(m_CurrentLevel.GetLevelInformation());
                     // The pause menu's reset option resets the current level.
                     pauseMenu.LevelReset += new PauseMenuScreen.LevelResetEvent(pauseMenu_LevelReset);
                     ScreenManager.AddScreen(pauseMenu, ControllingPlayer);
                     // Freezes the camera while the menu is up.
                     ScreenManager.CameraManager.Pause();
                 }
                 ProcessControllerInput(input);
             }
         }

         void pauseMenu_LevelReset(object sender, EventArgs e)
         {
             m_CurrentLevel.Reset();
         }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The frame calls are paired: the scene state and scene interface begin, render, and
            // end in reverse order. The level's custom objects are drawn between Render and
            // EndFrameRendering so they join the same frame before post-processing resolves it.
            if (loadingComplete)
            {
                // align coordinate system to face towards target
                ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                         Color.CornflowerBlue, 0, 0);
                // set the current scene view and projection information
                ScreenManager.sceneState.BeginFrameRendering(m_View,
                    m_Projection, gameTime, ScreenManager.environment,
                    ScreenManager.frameBuffers, true);
                // pass calculated scene states into the lighting system
                ScreenManager.sceneInterface.BeginFrameRendering(
                    ScreenManager.sceneState);
                // calculate and display visible scene
                ScreenManager.sceneInterface.RenderManager.Render();

                //draw custom objects here that need rendered via the rendering system
                m_CurrentLevel.DrawCustomObjects(ScreenManager);

                // resolve scene image and apply effects via the post
                // processing module
                ScreenManager.sceneInterface.EndFrameRendering();
                // release local resources used in calculating the scene view
                // for this frame
                ScreenManager.sceneState.EndFrameRendering();

                // The HUD is hidden while the editor is attached, in free roam (ShowHud is false)
                // and while a popup has focus.
                if (!ScreenManager.sceneInterface.Editor.EditorAttached && ShowHud && IsActive)
                {
                    //begin sprite batch drawing
                    SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                    spriteBatch.Begin();

                    // A level command can hide the HUD, but its own prompt below is still drawn.
                    if (!m_CurrentLevel.CurrentLevelCommandHidesHud)
                    {
                        //draw the hud
                        m_GameHud.Draw(spriteBatch, m_CurrentLevel.GetLevelInformation());
                    }

                    //draw the key or button controls if required for level
                    m_CurrentLevel.DrawLevelCommand(spriteBatch);

                    spriteBatch.End();
                }

                // if transitioning and/or pausing add fade to black to screen display
                if (TransitionPosition > 0 || pauseAlpha > 0)
                {
                    // Blends the transition fade with half of the pause darkening. For example,
                    // when fully transitioned on (TransitionAlpha is 1) with pauseAlpha at 1, this
                    // gives Lerp(0, 1, 0.5) = 0.5, half black.
                    float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);
                    ScreenManager.FadeBackBufferToBlack(alpha);
                }

                // Restores the back buffer as the render target after the scene rendering.
                ScreenManager.GraphicsDevice.SetRenderTarget(null);
            }
            else
            {
                // Loading view, drawn while the worker thread is still running.
                SpriteFont loadingFont = ScreenManager.Font;
                // Only measured and not drawn: sizing the layout from the longest text keeps its
                // position fixed as the dots appear.
                string loadingMessage = "Loading...";

                StringBuilder sb = new StringBuilder();
                sb.Append("Loading");

                // Counts Draw calls. Counts 11 to 20 show one dot, 21 to 30 two and 31 to 40
                // three; count 41 still shows three dots and then resets, so the cycle repeats
                // every 41 frames.
                loadingTimer++;
                if (loadingTimer > 10)
                {
                    sb.Append(".");
                }
                if (loadingTimer > 20)
                {
                    sb.Append(".");
                }
                if (loadingTimer > 30)
                {
                    sb.Append(".");
                }
                if (loadingTimer > 40)
                {
                    loadingTimer = 0;
                }


                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = loadingFont.MeasureString(loadingMessage);
                // Centres the text horizontally with its bottom edge 50 pixels above the
                // viewport's bottom. For example, in a 1280x720 viewport with text 100x30, the
                // text starts at (590, 640).
                Vector2 textPosition = new Vector2((viewportSize.X / 2) - (textSize.X / 2), viewportSize.Y - textSize.Y - 50);

                int borderBoxWidth = 100;
                int borderBoxHeight = 60;
                float boxWidth = textSize.X + borderBoxWidth;
                float boxHeight = textSize.Y + borderBoxHeight;

                // Pads the text by 50 pixels on each side and 30 pixels above and below. With the
                // example above, this gives a rectangle at (540, 625) of size 200x90.
                Rectangle borderBackdrop = new Rectangle(Convert.ToInt32(textPosition.X - borderBoxWidth / 2), Convert.ToInt32(textPosition.Y - borderBoxHeight / 2), Convert.ToInt32(boxWidth), Convert.ToInt32(boxHeight));


                ScreenManager.SpriteBatch.Begin();

                // Drawn first so the backdrop box and the text sit on top of the level image.
                ScreenManager.SpriteBatch.Draw(TextureManager.Current.GetLevelImage(m_CurrentLevelNumber), Vector2.Zero, Color.White);

                ScreenManager.SpriteBatch.Draw(TextureManager.Current.Gradient, borderBackdrop, Color.White);

                ScreenManager.SpriteBatch.DrawString(loadingFont, sb.ToString(), textPosition, Color.Black);

                ScreenManager.SpriteBatch.End();
            }
        }

        /// <summary>
        /// Free-roam camera. It reads the devices directly, with the gamepad fixed to player one
        /// rather than the controlling player, and updates viewPosition and viewRotation. When the
        /// screen is inactive, it returns the view for the unchanged position.
        /// </summary>
        public Matrix ProcessCameraInput(GameTime gameTime)
        {
            if (IsActive)
            {
                // Update Camera
                ScreenManager.sceneInterface.ShowStatistics = false;
                ShowHud = false;

                GamePadState currentGamePadState = GamePad.GetState(0);
                KeyboardState currentKeyboardState = Keyboard.GetState();
                MouseState currentMouseState = Mouse.GetState();

                // Speeds scale with frame time. At 1/60 s, rotation is 0.05 and movement is about
                // 1.67 units per frame.
                float deltaTime = (float)(gameTime.ElapsedGameTime.TotalSeconds);
                float rotationSpeed = 3F * deltaTime;
                float moveSpeed = deltaTime * moveScale;

                // A fully pressed right trigger halves both speeds; without a gamepad, holding the
                // right mouse button cuts only movement to a quarter.
                if (currentGamePadState.IsConnected)
                {
                    // Slow movement down when we press the right trigger
                    rotationSpeed *= (1.0f - currentGamePadState.Triggers.Right * .5f);
                    moveSpeed *= (1.0f - currentGamePadState.Triggers.Right * .5f);
                }
                else if (currentMouseState.RightButton == ButtonState.Pressed)
                {
                    // Slow movement down when we right click the mouse
                    moveSpeed *= .25f;
                }

                if (currentGamePadState.IsConnected)
                {
                    // The right stick changes yaw and pitch directly.
                    viewRotation.X -= currentGamePadState.ThumbSticks.Right.X * rotationSpeed;
                    viewRotation.Y -= currentGamePadState.ThumbSticks.Right.Y * rotationSpeed;
                }
                else
                {
                    GraphicsDevice device = ScreenManager.GraphicsDevice;

                    int centerX = device.Viewport.Width / 2;
                    int centerY = device.Viewport.Height / 2;

                    // The first sample is skipped because the cursor has not yet been centred, so
                    // its offset would produce a jump.
                    if (!firstMouseSample)
                    {
                        // Rotate by how far the mouse moved from the screen center since the last sample
                        viewRotation.X += MathHelper.ToRadians((centerX - currentMouseState.X) * rotationSpeed * 1.5f);
                        // The offset from the centre is scaled and treated as degrees. For
                        // example, a 10-pixel move left at rotationSpeed 0.05 adds ToRadians(0.75)
                        // to yaw.
                        viewRotation.Y -= MathHelper.ToRadians((centerY - currentMouseState.Y) * rotationSpeed * 1.5f);
                    }
                    else
                        firstMouseSample = false;

                    // Reset Mouse every frame
                    Mouse.SetPosition(centerX, centerY);
                }

                // Check for view position boundries on the y axis so we can't look upside down
                if (viewRotation.Y > MathHelper.PiOver2 - .01f)
                    viewRotation.Y = MathHelper.PiOver2 - .01f;
                else if (viewRotation.Y < -MathHelper.PiOver2 + 0.01f)
                    viewRotation.Y = -MathHelper.PiOver2 + 0.01f;

                // Built from the yaw and pitch after the pitch has been clamped just short of
                // straight up or down, so the look-at against Vector3.Up below stays defined.
                Quaternion viewQuat = Quaternion.CreateFromYawPitchRoll(viewRotation.X, viewRotation.Y, viewRotation.Z);

                if (currentGamePadState.IsConnected)
                {
                    // The left stick moves the camera relative to where it looks, with X negated
                    // to match this camera's handedness; pitch tilts forward movement up or down.
                    viewPosition += Vector3.Transform(new Vector3(moveSpeed, 0, moveSpeed) * new Vector3(-currentGamePadState.ThumbSticks.Left.X, 0, currentGamePadState.ThumbSticks.Left.Y),  viewQuat);
                }
                else
                {
                    // W or Up moves along +Z, which is the look direction in GetViewMatrix; A or
                    // Left moves along +X. Opposite keys cancel each other out.
                    Vector3 direction = Vector3.Zero;
                    if (currentKeyboardState.IsKeyDown(Keys.W) || currentKeyboardState.IsKeyDown(Keys.Up))
                        direction.Z += 1;
                    if (currentKeyboardState.IsKeyDown(Keys.S) || currentKeyboardState.IsKeyDown(Keys.Down))
                        direction.Z -= 1;
                    if (currentKeyboardState.IsKeyDown(Keys.A) || currentKeyboardState.IsKeyDown(Keys.Left))
                        direction.X += 1;
                    if (currentKeyboardState.IsKeyDown(Keys.D) || currentKeyboardState.IsKeyDown(Keys.Right))
                        direction.X -= 1;
                    viewPosition += Vector3.Transform(new Vector3(moveSpeed, 0, moveSpeed) * direction, viewQuat);
                }

            }

            return GetViewMatrix();
        }

        /// <summary>
        /// get the controller input from the xbox 360 controller or the keyboard
        /// </summary>
        /// <param name="input">the current input state</param>
        private void ProcessControllerInput(InputState input)
        {
            // Level commands act as a tutorial. A command that needs no button receives the pad
            // and keyboard state every frame; one that does only receives it on a new press of its
            // required button or key.
            if (loadingComplete)
            {
                if (IsActive)
                {
                    //get the controller player input
                    int playerIndex = (int)ControllingPlayer.Value;

                    //get the state of the keyboard and game pad
                    KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
                    GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

                    //set up the player's connection to the controller
                    PlayerIndex player = PlayerIndex.One;


                    //check to see if level commands are active
                    if (m_CurrentLevel.AnyLevelCommandsActive())
                    {
                        if (!m_CurrentLevel.CurrentLevelCommandRequiresButton)
                        {
                            m_CurrentLevel.UpdateLevelCommands(gamePadState);
                            m_CurrentLevel.UpdateLevelCommands(keyboardState);
                        }

                        //update defined level commands
                        if (input.IsNewButtonPress(m_CurrentLevel.GetRequiredLevelCommandButton(), ControllingPlayer, out player))
                        {
                            m_CurrentLevel.UpdateLevelCommands(gamePadState);
                        }
                        if (input.IsNewKeyPress(m_CurrentLevel.GetRequiredLevelCommandKey(), ControllingPlayer, out player))
                        {
                            m_CurrentLevel.UpdateLevelCommands(keyboardState);
                        }
                    }
                    
                    //allow the cameras to move
                    ScreenManager.CameraManager.HandleCameraInput(input, playerIndex);

                    // While a button command is active, the robot can only move or turn if the
                    // current or previous required button is that stick's direction.
                    if (gamePadState.IsConnected)
                    {
                        //do stuff using the commands
                        if (m_CurrentLevel.AnyLevelCommandsActive() && m_CurrentLevel.CurrentLevelCommandRequiresButton)
                        {
                            if (m_CurrentLevel.GetRequiredLevelCommandButton() == Buttons.LeftThumbstickUp || m_CurrentLevel.GetRequiredLevelCommandButton() == Buttons.LeftThumbstickDown || m_CurrentLevel.GetPreviousRequiredLevelCommandButton() == Buttons.LeftThumbstickUp || m_CurrentLevel.GetPreviousRequiredLevelCommandButton() == Buttons.LeftThumbstickDown)
                            {
                                m_CurrentLevel.Robot.Move(new Vector2(gamePadState.ThumbSticks.Left.X, gamePadState.ThumbSticks.Left.Y));
                            }

                            if (m_CurrentLevel.GetRequiredLevelCommandButton() == Buttons.RightThumbstickRight || m_CurrentLevel.GetRequiredLevelCommandButton() == Buttons.RightThumbstickLeft || m_CurrentLevel.GetPreviousRequiredLevelCommandButton() == Buttons.RightThumbstickRight || m_CurrentLevel.GetPreviousRequiredLevelCommandButton() == Buttons.RightThumbstickLeft)
                            {
                                m_CurrentLevel.Robot.Turn(gamePadState.ThumbSticks.Right.X);
                            }
                        }
                        else
                        {
                            // Free control: the sticks drive the robot, A restarts only after
                            // death, and Y switches cameras only while alive.
                            m_CurrentLevel.Robot.Move(new Vector2(gamePadState.ThumbSticks.Left.X, gamePadState.ThumbSticks.Left.Y));
                            m_CurrentLevel.Robot.Turn(gamePadState.ThumbSticks.Right.X);

                            //restart the level
                            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player))
                            {
                                if (!m_CurrentLevel.Robot.IsAlive)
                                {
                                    m_CurrentLevel.Reset();
                                }
                            }

                            //switch cameras
                            if (input.IsNewButtonPress(Buttons.Y, ControllingPlayer, out player))
                            {
                                if (m_CurrentLevel.Robot.IsAlive)
                                {
                                    ScreenManager.CameraManager.ToggleCurrentCamera();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Movement is reset to zero each frame and only holding K replaces it, so
                        // the robot stops when K is released.
                        m_CurrentLevel.Robot.Move(Vector2.Zero);

                        if (keyboardState.IsKeyDown(Keys.J))
                            m_CurrentLevel.Robot.Turn(-1);

                        if (keyboardState.IsKeyDown(Keys.L))
                            m_CurrentLevel.Robot.Turn(1);

                        if (keyboardState.IsKeyDown(Keys.K))
                        {
                            m_CurrentLevel.Robot.Move(Vector2.UnitY);
                        }

                        // M calls Player.CollectGoldCoin while held, with no level check.
                        if (keyboardState.IsKeyDown(Keys.M))
                        {
                            Player.CollectGoldCoin();
                        }

                        //boost
                        if (input.IsNewKeyPress(Keys.P, ControllingPlayer, out player))
                        {
                            m_CurrentLevel.Robot.Boost();
                        }

                        // F switches between the camera manager's view and the free-roam camera in
                        // Update.
                        if (input.IsNewKeyPress(Keys.F, ControllingPlayer, out player))
                            IsCameraFreeRoam = !IsCameraFreeRoam;

                        //switch cameras
                        if (input.IsNewKeyPress(Keys.C, ControllingPlayer, out player))
                        {
                            if (m_CurrentLevel.Robot.IsAlive)
                            {
                                ScreenManager.CameraManager.ToggleCurrentCamera();
                            }
                        }

                        //restart the level
                        if (input.IsNewKeyPress(Keys.R, ControllingPlayer, out player))
                        {
                            // Like A on the gamepad, R only restarts after the robot has died.
                            if (!m_CurrentLevel.Robot.IsAlive)
                            {
                                m_CurrentLevel.Reset();
                            }
                        }
                    }
                }
            }
        }



        #endregion

        //Camera
        public bool ShowHud { get; set; }
        /// <summary>
        /// Recomputed by GetViewMatrix from viewPosition and viewRotation.
        /// </summary>
        Vector3 viewTarget = Vector3.Zero;
        Vector3 viewPosition = new Vector3(86.500f, 11.200f, 57.000f);
        /// <summary>
        /// Free-roam angles in radians: X is yaw, Y is pitch and Z is roll.
        /// </summary>
        Vector3 viewRotation = new Vector3(-2.200f, 0.160f, 0.000f);
        /// <summary>
        /// Set to false after the first mouse sample in ProcessCameraInput.
        /// </summary>
        bool firstMouseSample = true;
        /// <summary>
        /// Frame counter for the loading dots in Draw.
        /// </summary>
        int loadingTimer = 0;

        /// <summary>
        /// Points the camera along Vector3.Backward (+Z) rotated by the free-roam angles, so at
        /// zero yaw and pitch it looks down +Z, the same axis the W key moves along.
        /// </summary>
        Matrix GetViewMatrix()
        {
            Matrix rotation = Matrix.CreateFromYawPitchRoll(viewRotation.X, viewRotation.Y, viewRotation.Z);
            viewTarget = viewPosition + Vector3.Transform(Vector3.Backward, rotation);
            return Matrix.CreateLookAt(viewPosition, viewTarget, Vector3.Up);
        }
    }
}

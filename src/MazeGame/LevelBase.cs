#region Using Statments

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using MazeGame.SceneObjects;

#endregion

namespace MazeGame
{
    /// <summary>
    /// The base class for the levels.  Contains
    /// logic for adding objects into the level,
    /// as well as helper methods for loading and
    /// saving.
    /// </summary>
    public abstract class LevelBase
    {
        #region Events

        //Event fired when the level has been complete.
        public delegate void LevelCompleteEvent(object sender, EventArgs e);
        public event LevelCompleteEvent LevelComplete;

        #endregion

        #region Fields/Properties

        //All fields and properties in the level are here,
        //as well as some helper methods for getting
        //things out of the level, such as the robot,
        //or the list of object filters.

        //Has the player completed the level?
        bool m_IsLevelComplete;
        public bool IsLevelComplete
        {
            get { return m_IsLevelComplete; }
            set { m_IsLevelComplete = value; }
        }

        public bool IsShowingCommands
        {
            // The tutorial counts as showing while any command is unfinished. Commands are handled
            // strictly in list order, so only the first unfinished one is ever updated, drawn or
            // used to set the camera.
            get { return LevelCommands.Any(c => !c.IsComplete); }
        }

        public List<LevelCommand> LevelCommands;

        //The center, where the player respawns.
        Matrix m_LevelCenter;
        public Matrix LevelCenter
        {
            set
            {
                m_LevelCenter = value;
            }

            get
            {
                return m_LevelCenter;
            }
        }

        //The scene containing the level.
        Scene m_LevelScene;
        public Scene Scene
        {
            get
            {
                return m_LevelScene;
            }
        }

        public Robot Robot
        {
            get
            {
                return m_Robot;
            }
        }

        #endregion

        #region Scene Objects

        //All of the scene objects are categorized as seperate
        //scene types and stored in lists of those scene objects.
        //This is to make loading easier later on.  Teleporters
        //are in their own category as well.

        Robot m_Robot;

        List<GoldCoin> m_GoldCoins;
        List<SilverCoin> m_SilverCoins;
        List<BronzeCoin> m_BronzeCoins;

        List<EnergyPickup> m_EnergyPickups;

        List<Booster> m_Boosters;

        List<Teleporter> m_Teleporters;

        List<Gate> m_Gates;

        SkyDome m_SkyDome;

        //The EndZone object.  This is where players can
        //win the level.
        EndZone m_EndZone;

        //The SecretObject object.  This is the secret item that
        //players can pick-up in some levels.
        SecretObject m_SecretObject;

        //The end light, which is used to show where
        //the player must stand on to win the level.
        PulsingSpotLight m_EndLight;

        List<ResettableObject> m_ResettableObjects;

        #endregion

        ObjectivePointer m_ObjectivePointer;

        //The manager object.  In this case it's used
        //to load the scene.
        ScreenManager m_ScreenManager;

        #region Public Access Methods

        //Here are all of the methods used to interact with
        //the level, such as loading and updating it.

        /// <summary>
        /// Loads the chosen scene into the level.
        /// </summary>
        /// <param name="content">
        /// The content manager, which is used to load
        /// the scene into the level.
        /// </param>
        /// <param name="sceneName">
        /// The scene to load.
        /// </param>
        /// <param name="screenManager">
        /// The current screen manager.
        /// </param>
        public virtual void LoadScene(ContentManager content, String sceneName,
            ScreenManager screenManager)
        {
            //Load the scene from the disk.
            m_LevelScene =
                content.Load<Scene>(sceneName);
            m_ScreenManager = screenManager;

            //Submit the scene so that it can be rendered.
            screenManager.sceneInterface.Submit(m_LevelScene);

            //Initialize all of the object lists, so
            //that they can be loaded.
            m_EnergyPickups = new List<EnergyPickup>();
            m_GoldCoins = new List<GoldCoin>();
            m_SilverCoins = new List<SilverCoin>();
            m_BronzeCoins = new List<BronzeCoin>();
            m_Boosters = new List<Booster>();
            m_Teleporters = new List<Teleporter>();
            m_Gates = new List<Gate>();
            m_ResettableObjects = new List<ResettableObject>();

            LevelCommands = new List<LevelCommand>();
            LoadLevelCommands(screenManager);

            //Retrieve the object and light manager.
            List<SceneEntity> objList = new List<SceneEntity>();
            List<BaseLight> lightList = new List<BaseLight>();
            screenManager.sceneInterface.ObjectManager.Find(
                objList, ObjectFilter.ALL);
            screenManager.sceneInterface.LightManager.Find(
                lightList, ObjectFilter.ALL);

            //Get the end light, which is used to tell the player
            //what the current win condition is.  Typically the
            //end base is used, but some level's win conditions
            //are changed by other objects.
            foreach (BaseLight l in lightList)
            {
                // If more than one light is named "EndLight", the last one found wins. If none is
                // found, m_EndLight stays null and Update skips it.
                if (l.Name == "EndLight")
                {
                    m_EndLight = new PulsingSpotLight(l);
                }
            }

            //Go though each object in the scene and assign them a basic
            //type, so they can easily be accessed later on.  
            //Load the objects into their object list.
            foreach (SceneObject s in
            objList.OfType<SceneObject>())
            {
                // Exact-name matches expect one object each. Duplicates of the robot, sky dome,
                // end base or level center overwrite each other, and the last one found is kept.
                if (s.Name == "Robot")
                {
                    m_Robot = new Robot(s);
                }
                else if (s.Name == "GoldCoin")
                {
                    m_GoldCoins.Add(new GoldCoin(s, screenManager));
                }
                else if (s.Name == "SilverCoin")
                {
                    m_SilverCoins.Add(new SilverCoin(s, screenManager));
                }
                else if (s.Name == "BronzeCoin")
                {
                    m_BronzeCoins.Add(new BronzeCoin(s, screenManager));
                }

                else if (s.Name == "EnergyPickup")
                {
                    m_EnergyPickups.Add(new EnergyPickup(s, screenManager));
                }

                else if (s.Name == "Booster")
                {
                    m_Boosters.Add(new Booster(s, screenManager));
                }
                else if (s.Name.Contains("TeleportInside"))
                {
                    // Teleporter names are split on '_' and nameParts[1] picks the destination, so
                    // "TeleportInside_3" pairs with "TeleportDestination_3". A name without an
                    // underscore throws IndexOutOfRangeException here.
                    String[] nameParts = s.Name.Split('_');

                    SceneObject teleport_dest;
                    screenManager.sceneInterface.ObjectManager.Find(
                        string.Format("TeleportDestination_{0}",
                        nameParts[1]), false, out teleport_dest);


                    m_Teleporters.Add(new Teleporter(s, teleport_dest));


                }
                else if (s.Name.Contains("Gate"))
                {
                    // Gate names follow "Gate_<board>_<score>[_R]". For example, "Gate_A_50_R"
                    // uses Scoreboard_A, opens at a level score of 50 and rotates open. Fewer than
                    // three parts throws here, and a score that isn't an integer makes
                    // Convert.ToInt32 throw FormatException.
                    String[] nameParts = s.Name.Split('_');

                    string boardname = nameParts[1];

                    int scoretoopen = Convert.ToInt32(nameParts[2]);

                    GateOpenType opentype = GateOpenType.Translate;
                    // A fourth part other than "R", or no fourth part at all, leaves the gate
                    // translating open.
                    if (nameParts.Length > 3)
                    {
                        if (nameParts[3] == "R")
                        {
                            opentype = GateOpenType.Rotate;
                        }
                    }

                    SceneObject scoreboard;
                    screenManager.sceneInterface.ObjectManager.Find(
                        string.Format("Scoreboard_{0}",
                        boardname), false, out scoreboard);

                    Gate gate = new Gate(s, scoreboard,
                        screenManager, scoretoopen, opentype);
                    m_Gates.Add(gate);


                }
                else if (s.Name.Contains("SkyDome"))
                {
                    m_SkyDome = new SkyDome(s);
                }
                else if (s.Name == "EndBase")
                {
                    m_EndZone = new EndZone(s, this);
                }
                else if (s.Name == "LevelCenter")
                {
                    // The level center's world matrix is taken as the respawn transform.
                    LevelCenter = s.World;
                }
                else if (s.Name.Contains("SecretBox"))
                {
                    m_SecretObject = new SecretObject(s, screenManager);
                }
                else if (s.Name == "ObjectivePointer")
                {
                    m_ObjectivePointer = new ObjectivePointer(s);
                }
                else if (s.Name == "Resettable")
                {
                    m_ResettableObjects.Add(new ResettableObject(s));
                }
            }

            //Reset the level.  This is to refresh all
            //the objects in the level (mostly the
            //coins), so they reflect their position in the level.
            Reset();
        }

        /// <summary>
        /// Winds up the complete the level event, if there are any
        /// event listeners.
        /// </summary>
        public void CompleteLevel()
        {
            // With no listener attached, nothing happens: the level is not marked complete and no
            // stats are saved.
            if (LevelComplete != null)
            {
                // This guard makes completion fire once per run. Reset clears the flag so that the
                // level can be completed again.
                if (IsLevelComplete != true)
                {
                    IsLevelComplete = true;
                    LevelComplete(this, EventArgs.Empty);

                    // Stats are saved after the listeners have run, so any changes a handler makes
                    // to Player before saving are included in what is stored.
                    SaveStats();
                }

            }
        }

        /// <summary>
        /// Updates all objects in the level.
        /// </summary>
        public void Update()
        {
            //Update the robot.
            if (m_Robot.Energy <= 0)
            {
                m_Robot.Kill();
            }

            // The robot and the sky dome have no null check, so every scene must contain an object
            // named "Robot" and one whose name contains "SkyDome". Otherwise Update and Reset
            // throw.
            m_Robot.Update();

            //Update the sky dome.
            m_SkyDome.Update();

            //Update all pickups
            m_EnergyPickups.ForEach(c => c.Update());

            // update the secret object
            if (m_SecretObject != null)
            {
                m_SecretObject.Update();
            }

            //Update all the gold coins.
            m_GoldCoins.ForEach(c => c.Update());

            //Update all the silver coins
            m_SilverCoins.ForEach(c => c.Update());

            //Update all the bronze coins
            m_BronzeCoins.ForEach(c => c.Update());

            //Update all the boosters
            m_Boosters.ForEach(b => b.Update());

            //Update all the teleporters
            m_Teleporters.ForEach(c => c.Update());

            //Update the endlight
            if (m_EndLight != null)
            {
                m_EndLight.Update();
            }

            // The open gates are filtered out, so each gate adds its prompts only once, on the
            // frame its score is first reached. g.Open() must stay after the prompts, or the same
            // gate would not be skipped on the next frame.
            foreach (Gate g in m_Gates.Where(g => g.IsOpen == false))
            {
                if (Player.CurrentLevelScore >= (g.ScoreToOpen))
                {

                    LevelCommands.Add(new LevelCommand(
                        "\n\nCongratulations, the gate is now open!",
                        Buttons.A,
                        Keys.Enter,
                        m_ScreenManager,
                        CameraType.Fixed) { CameraLookAt = g.CameraLookat, CameraPosition = g.CameraLocation});

                    // The extra "move into the light" hint is shown only on the level whose code
                    // is "1".
                    if (GetLevelCode() == "1")
                    {

                        LevelCommands.Add(new LevelCommand(
                        "\n\nTo complete the level move into the light!",
                        Buttons.A,
                        Keys.Enter,
                        m_ScreenManager,
                        CameraType.Fixed) { CameraLookAt = g.CameraLookat, CameraPosition = g.CameraLocation });

                    }

                    // This closing command is built with the camera type that is current before
                    // the prompts take over, so finishing the sequence hands back the player's own
                    // camera.
                    LevelCommands.Add(new LevelCommand(m_ScreenManager,m_ScreenManager.CameraManager.CurrentCamera.GetCameraType()));
                    // The gate prompts are added while an update is running, so the camera is
                    // moved to the first unfinished prompt straight away rather than waiting for
                    // the next input.
                    UpdateLevelCommandCamera();

                    g.Open();
                }
            }

            // Every gate, open or closed, gets the current score each frame.
            m_Gates.ForEach(g => g.Update(Player.CurrentLevelScore));
        }

        public void ResetLevelCommands()
        {


            // A fresh list is built here, which drops any gate prompts added during play and
            // reloads only the level's own tutorial commands.
            LevelCommands = new List<LevelCommand>();
            LoadLevelCommands(m_ScreenManager);


        }

        /// <summary>
        /// Resets all objects in the level.
        /// </summary>
        public void Reset()
        {
            // Player level variables are cleared first, which zeroes the current score that the
            // gates compare against.
            Player.ResetLevelVariables();

            //Reset all the gold coins.
            m_GoldCoins.ForEach(c => c.Reset());

            //Reset the robot.
            m_Robot.Reset();

            // reset the secret object
            if (m_SecretObject != null)
            {
                m_SecretObject.Reset();
            }

            //Reset all the silver coins
            m_SilverCoins.ForEach(c => c.Reset());

            //Reset the bronze coins
            m_BronzeCoins.ForEach(c => c.Reset());

            //Reset all the energy pickups
            m_EnergyPickups.ForEach(e => e.Reset());

            // Boosters and teleporters are never reset here. Only gates, coins, pickups, the
            // secret object, the robot and the objects named "Resettable" return to their start
            // state.
            m_Gates.ForEach(g => g.Reset());

            m_ResettableObjects.ForEach(o => o.Reset());

            IsLevelComplete = false;
        }

        /// <summary>
        /// Stops any currently running audio.
        /// </summary>
        public void Unload()
        {
            //Stop any current audio.
            if (m_Gates != null)
            {
                m_Gates.ForEach(c => c.StopSoundEffect());
            }
        }

        public virtual string GetLevelCode()
        {
            // The base level has no code. Subclasses override this, and the code is used as the
            // key for saved scores and unlocks.
            return String.Empty;
        }

        // gets the current level information and packages it to return
        public LevelInformation GetLevelInformation()
        {
            LevelInformation levelinfo = new LevelInformation();
            levelinfo.LevelCode = GetLevelCode();
            levelinfo.PreviousHighScore = GetPreviousHighScoreForLevel();
            levelinfo.NumberOfGoldCoins = GetNumberOfGoldCoins();
            levelinfo.NumberOfSilverCoins = GetNumberOfSilverCoins();
            levelinfo.NumberOfBronzeCoins = GetNumberOfBronzeCoins();
            levelinfo.NumberOfEnergyPickups = GetNumberOfEnergyPickups();
            levelinfo.HasFoundSecret = HasUnlockedLevelSecret();
            return levelinfo;
        }
        // gets the high score for the current level
        private int GetPreviousHighScoreForLevel()
        {
            return Player.GetLevelHighScore(GetLevelCode());
        }
        // checks to see if the secret for the level has already been completed
        private int HasUnlockedLevelSecret()
        {
            // The result is reported as 1 or 0 rather than a bool for LevelInformation.
            return Player.GetCurrentLevelSecretStatus() ? 1 : 0;
        }
        // check to see how many gold coins are avaialble in the level
        private int GetNumberOfGoldCoins()
        {
            if (m_GoldCoins != null)
            {
                return m_GoldCoins.Count();
            }
            return 0;
        }
        // checks to see how many silver coins are available in the level
        private int GetNumberOfSilverCoins()
        {
            if (m_SilverCoins != null)
            {
                return m_SilverCoins.Count();
            }
            return 0;
        }
        // check to see how many bronze coins are avaiable in the level
        private int GetNumberOfBronzeCoins()
        {
            if (m_BronzeCoins != null)
            {
                return m_BronzeCoins.Count();
            }
            return 0;
        }
        // checks to see how many energy pick ups are available in the level
        private int GetNumberOfEnergyPickups()
        {
            if (m_EnergyPickups != null)
            {
                return m_EnergyPickups.Count();
            }
            return 0;
        }
        // saves all the stats
        public void SaveStats()
        {
            // The play count, score, next-level unlock and secret state are recorded before
            // SaveHighScores persists them.
            Player.UpdateLevelPlayedAmount(GetLevelCode());
            Player.SubmitLevelScore(GetLevelCode());
            Player.UnlockNextLevel(GetLevelCode());
            Player.CommitSecretObjectState();
            Player.SaveHighScores();
        }

        public virtual void LoadLevelCommands(ScreenManager manager)
        {
        }

        public void UpdateLevelCommands(GamePadState padState)
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                LevelCommands.Where(c => !c.IsComplete).First().Update(padState);
                UpdateLevelCommandCamera();
            }
        }

        public bool AnyLevelCommandsActive()
        {
            return LevelCommands.Any(c => !c.IsComplete);
        }

        public void UpdateLevelCommands(KeyboardState keyboardState)
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                LevelCommands.Where(c => !c.IsComplete).First().Update(keyboardState);
                UpdateLevelCommandCamera();
            }
        }

        public bool CurrentLevelCommandRequiresButton
        {
            get
            {
                if (LevelCommands.Any(c => !c.IsComplete))
                {
                    return LevelCommands.Where(c => !c.IsComplete).First().RequiresButton();
                }
                else
                {
                    return false;
                }
            }
        }

        public bool CurrentLevelCommandHidesHud
        {
            get
            {
                if (LevelCommands.Any(c => !c.IsComplete))
                {
                    return LevelCommands.Where(c => !c.IsComplete).First().HideHud;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This returns the button of the most recently completed command, or Start when none has
        /// been completed yet.
        /// </summary>
        public Buttons GetPreviousRequiredLevelCommandButton()
        {
            if (LevelCommands.Any(c => c.IsComplete))
            {
                return LevelCommands.Where(c => c.IsComplete).Last().GetRequiredButton();
            }
            else
            {
                return Buttons.Start;
            }
        }

        public Buttons GetRequiredLevelCommandButton()
        {
            // Auto-completing commands are ignored when deciding whether a button is needed.
            // However, the button returned is still taken from the first unfinished command, even
            // if that command auto-completes.
            if (LevelCommands.Any(c => !c.IsComplete && !c.IsAutoComplete))
            {
                return LevelCommands.Where(c => !c.IsComplete).First().GetRequiredButton();
            }
            else
            {
                return Buttons.Start;
            }
        }

        public Keys GetRequiredLevelCommandKey()
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                return LevelCommands.Where(c => !c.IsComplete).First().GetRequiredKey();
            }
            else
            {
                return Keys.None;
            }
        }

        public void DrawLevelCommand(SpriteBatch spriteBatch)
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                LevelCommands.Where(c => !c.IsComplete).First().Draw(spriteBatch);
            }
        }

        public void UpdateLevelCommandCamera()
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                LevelCommands.Where(c => !c.IsComplete).First().SetCamera();
            }
        }

        public void DrawCustomObjects(ScreenManager manager)
        {
            m_Gates.ForEach(g => g.DrawText(manager));

            m_EnergyPickups.ForEach(c => c.DrawText());

            //Draw the text of all the gold coins.
            m_GoldCoins.ForEach(c => c.DrawText());

            //Draw the text of all the silver coins
            m_SilverCoins.ForEach(c => c.DrawText());

            //Draw the text of all the bronze coins
            m_BronzeCoins.ForEach(c => c.DrawText());

            //Draw the text of the secret object
            if (m_SecretObject != null)
            {
                m_SecretObject.DrawText();
            }
            
           
        }

        internal void ResetCamera()
        {
            if (LevelCommands.Any(c => !c.IsComplete))
            {
                LevelCommands.Where(c => !c.IsComplete).First().SetCamera();
                // The prompt's camera is saved as the current one so that it is restored instead
                // of the gameplay camera.
                m_ScreenManager.CameraManager.SaveCurrentCamera();
            }
        }

        #endregion

    }
}

/*
 * Sets up level 7's intro as three commands in order. Two messages are shown from fixed viewpoints
 * with the HUD hidden, each waiting for A or Enter. A final auto-completing command then hands
 * play to the behind-player camera.
 */
using System.ComponentModel.Design;
using SynapseGaming.LightingSystem.Core;
using GameStateManagement;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MazeGame.GameComponents;


namespace MazeGame
{
    class Level7 : LevelBase
    {
        #region Init

        public override void LoadLevelCommands(ScreenManager manager)
        {
            this.LevelCommands.Add(new LevelCommand("\nThe secret object is in plain sight\nbut it's not so simple to collect.", Buttons.A, Keys.Enter, manager, CameraType.Fixed) { HideHud = true, CameraLookAt = new Vector3(217.1f, 75.12f, 19.76f), CameraPosition = new Vector3(216.36f, 75.64f, 19.32f) });
            this.LevelCommands.Add(new LevelCommand("\nMaybe a boost or two could help.", Buttons.A, Keys.Enter, manager, CameraType.Fixed) { HideHud = true, CameraLookAt = new Vector3(222.88f, 42.83f, -110.81f), CameraPosition = new Vector3(222.27f, 42.98f, -111.59f) });
            // Takes no message or input; it completes on its first update and only switches the
            // camera.
            this.LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }

        #endregion

        #region Members

        public override string GetLevelCode()
        {
            // Player's level methods parse this code as a number, so SubmitLevelScore stores this
            // level's score under Level6HighScore.
            return "7";
        }

        #endregion

    }
}

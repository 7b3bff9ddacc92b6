/*
 * Sets up the eighth level's scripted sequence and reports its level code. The sequence is an
 * intro message with the HUD hidden and a rotating camera, then a command that moves the camera
 * behind the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using MazeGame.SceneObjects;
using SynapseGaming.LightingSystem.Lights;
using BEPUphysics;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Collidables;
using BEPUphysics.CollisionTests;
using SynapseGaming.LightingSystem.Editor;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;

namespace MazeGame
{
    class Level8 : LevelBase
    {
        /// <summary>
        /// Commands are appended to LevelCommands in order, so the intro message with the A button
        /// and Enter key comes before the behind-the-player camera command.
        /// </summary>
        public override void LoadLevelCommands(ScreenManager manager)
        {
            LevelCommands.Add(new LevelCommand("Welcome to the Jungle!\nThese areas will start to have more obstacles\n and will not be so easy to navigate.", Buttons.A, Keys.Enter, manager, CameraType.Rotating)
                {
                    HideHud = true
                });

            LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));  
        }

        /// <summary>
        /// The string "8" is this level's code.
        /// </summary>
        public override string GetLevelCode()
        {
            return "8";
        }


    }
}

/*
 * Sets up the ninth level's scripted sequence. Two hint messages are shown from a fixed camera
 * with the HUD hidden, then control passes to a behind-the-player camera. The level code is
 * reported as "9".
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
    class Level9 : LevelBase
    {
        public override void LoadLevelCommands(ScreenManager manager)
        {
            // CameraPosition sits about 3.99 units further along negative Z than CameraLookAt
            // (-137.48 against -133.49), so the fixed camera looks toward positive Z at the gates.
            LevelCommands.Add(new LevelCommand("\nYet again you find yourself faced with 2 gates.", Buttons.A, Keys.Enter, manager, CameraType.Fixed)
                {
                    HideHud = true,
                    CameraLookAt = new Vector3(286.84f, 45.73f, -133.49f),
                    CameraPosition = new Vector3(286.97f, 45.82f, -137.48f)
                });

            // Uses the same fixed position and look-at point as the first message, so the view
            // stays put while the second hint replaces the first.
            LevelCommands.Add(new LevelCommand("\nSometimes you have to take a\nstep back in order to move forward...", Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {
                HideHud = true,
                CameraLookAt = new Vector3(286.84f, 45.73f, -133.49f),
                CameraPosition = new Vector3(286.97f, 45.82f, -137.48f)
            });

            // This last command has no message, and it switches the camera to follow behind the
            // player.
            LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));    
        }

        public override string GetLevelCode()
        {
            return "9";
        }


    }
}

/*
 * Defines level ten: a fixed-camera hint about finding coins that hides the HUD and waits for A or
 * Enter, followed by a behind-player camera command.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;

namespace MazeGame
{
    class Level10 : LevelBase
    {
        public override void LoadLevelCommands(ScreenManager manager)
        {
            LevelCommands.Add(new LevelCommand("\nRemember to search high and low for coins", Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {                
                HideHud = true,
                CameraLookAt = new Vector3(194.419998f, 56.029999f, 121.730003f),
                CameraPosition = new Vector3(195.240005f, 56.310001f, 122.230003f),
            });
            // Added after the hint, this command carries no text or key, only the behind-player
            // camera type.
            LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }
        public override string GetLevelCode()
        {
            return "10";
        }
    }
}

/*
 * Level four's scripted start: two fixed-camera instruction steps, each dismissed with A or Enter
 * and shown with the HUD hidden, then a step that moves the camera behind the player.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace MazeGame
{
    class Level4 : LevelBase
    {

        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
            // Each fixed camera's position sits within about one unit of its look-at point, so it
            // frames a close view of one spot in the level.
            LevelCommands.Add(new LevelCommand("Instructions\nAreas of the level may seem out of reach\n\nwith no way to access them...",
                Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {
                CameraLookAt = new Vector3(40.85669f, 51.85123f, 115.0143f),
                CameraPosition = new Vector3(40.09456f, 52.37956f, 114.6401f),
                HideHud = true
            });

            LevelCommands.Add(new LevelCommand("Instructions\nMaybe this could help...",
    Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {
                CameraLookAt = new Vector3(179.6451f, 39.22039f, -74.65218f),
                CameraPosition = new Vector3(180.1321f, 39.31089f, -73.78346f),
                HideHud = true
            });

            // Unlike the two before it, this command carries no message or key; it only sets the
            // behind-player camera.
            LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));

        }

        public override string GetLevelCode()
        {
            return "4";
        }
    }
}

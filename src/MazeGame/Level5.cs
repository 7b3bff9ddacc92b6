using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MazeGame
{
    /// <summary>
    /// A class to represent level 5
    /// </summary>
    class Level5: LevelBase
    {
        /// <summary>
        /// Load the levels commands. Eg. Objecttives, instructions.
        /// </summary>
        /// <param name="manager">Game screen manager used to get the scene.</param>
        public override void LoadLevelCommands(ScreenManager manager)
        {
            // Each fixed-camera instruction waits for A on the pad or Enter on the keyboard and
            // hides the HUD. The camera sits about one unit from the point it looks at.
            LevelCommands.Add(new LevelCommand("Instructions\nSome levels have more than one" + '\n' + "gate to get through.",
                Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {
                CameraLookAt = new Vector3(153.65f, 39.88f, 9.51f),
                CameraPosition = new Vector3(152.71f, 39.91f, 9.19f),
                HideHud = true
            });

            LevelCommands.Add(new LevelCommand("Instructions\nYou will have to open" + '\n' + "each gate in turn to complete" 
                + '\n' + "the level.",
                Buttons.A, Keys.Enter, manager, CameraType.Fixed)
            {
                CameraLookAt = new Vector3(156.42f, 71.48f, -44.9f),
                CameraPosition = new Vector3(155.61f, 71.76f, -45.41f),
                HideHud = true
            });

            // Added after the instructions; it has no text or button and switches to the
            // behind-player camera.
            LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }

        /// <summary>
        /// The string for the level code. Used to name files from this level.
        /// </summary>
        /// <returns></returns>
        public override string GetLevelCode()
        {
            // Changing this changes the file names derived from this level.
            return "5";
        }
    }
}

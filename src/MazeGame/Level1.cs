using Microsoft.Xna.Framework.Input;

namespace MazeGame
{
    /// <summary>
    /// The introduction: its hints teach moving and turning before play begins.
    /// </summary>
    public class Level1 : LevelBase
    {
        #region Init

        /// <summary>
        /// The stick hints complete on their stick direction or on the key the game binds to
        /// it (K forward, J and L turn), and the robot may move or turn while they show. The
        /// last entry hands the camera back to the player.
        /// </summary>
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
            this.LevelCommands.Add(new LevelCommand("Welcome!\nHelp the robot collect coins\nto open the gates and reach the end of the maze.",
                Buttons.A, Keys.Enter, manager, CameraType.Rotating) { HideHud = true });
            this.LevelCommands.Add(new LevelCommand("Push the left stick up to move forward.\nOn the keyboard hold K.",
                Buttons.LeftThumbstickUp, Keys.K, manager, CameraType.BehindPlayer));
            this.LevelCommands.Add(new LevelCommand("Push the right stick right to turn right.\nOn the keyboard hold L.",
                Buttons.RightThumbstickRight, Keys.L, manager, CameraType.BehindPlayer));
            this.LevelCommands.Add(new LevelCommand("Push the right stick left to turn left.\nOn the keyboard hold J.",
                Buttons.RightThumbstickLeft, Keys.J, manager, CameraType.BehindPlayer));
            this.LevelCommands.Add(new LevelCommand("Moving uses energy.\nCollect coins to raise your score;\nthe gate opens once your score is high enough.",
                Buttons.A, Keys.Enter, manager, CameraType.BehindPlayer));
            this.LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }

        #endregion

        #region Members

        public override string GetLevelCode()
        {
            return "1";
        }

        #endregion
    }
}

/*
 * Sets up level twelve, code "12": one message is shown from a fixed camera with the HUD hidden
 * and is confirmed with A or Enter, followed by a command that switches to the camera behind the
 * player.
 */
using BEPUphysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MazeGame
{
    class Level12 : LevelBase
    {        
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
            this.LevelCommands.Add(new LevelCommand("\nCongratulations you made it to the last area\nUse all the skills you have acquired to\ntackle this final challenge", 
                Buttons.A, Keys.Enter, manager, CameraType.Fixed) { HideHud = true,
                CameraLookAt = new Vector3(223.52f, 22.97f, 226.25f),CameraPosition=new Vector3(224.19f,23.13f,226.98f)});
            this.LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }
       
        public override string GetLevelCode()
        {
            return "12";
        }
    }
}

/*
 * Sets up level two, code "2", with three messages that are each confirmed with A or Enter,
 * followed by a command that puts the camera behind the player.
 */
using BEPUphysics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MazeGame
{
    public class Level2 : LevelBase
    {
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
            this.LevelCommands.Add(new LevelCommand("The last level was an easy introduction.\nEach level from now on will\nrequire more coins to complete.", 
                Buttons.A, Keys.Enter, manager, CameraType.Fixed) { CameraLookAt = new Vector3(222.72f, 7.16f, 147.85f),
                CameraPosition=new Vector3(221.9f,7.18f,148.43f),HideHud=true});
            // The second message switches to the rotating camera and still hides the HUD.
            this.LevelCommands.Add(new LevelCommand("This means there will be more coins for you to collect.\nTo help you to plan a route use Y to switch cameras\nto get a better view of the world.", 
                Buttons.A, Keys.Enter, manager, CameraType.Rotating) { HideHud = true });
            // The HUD is shown again here because this message describes the coin counts and the
            // score that it displays.
            this.LevelCommands.Add(new LevelCommand("The number of coins in the level can be viewed in the HUD.\nThe numbers to the left represent how many\nof each coin are still available to collect\nThe number to the right is your current score.",
                Buttons.A, Keys.Enter, manager, CameraType.Rotating) { HideHud = false });
            this.LevelCommands.Add(new LevelCommand(manager, CameraType.BehindPlayer));
        }        

        public override string GetLevelCode()
        {
            return "2";
        }
    }
}

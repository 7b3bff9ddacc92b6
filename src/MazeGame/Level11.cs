/*
 * Level eleven reports the level code "11" and adds no level commands.
 */
namespace MazeGame
{
    class Level11 : LevelBase
    {
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
           
        }
        public override string GetLevelCode()
        {
            return "11";
        }
    }
}

/*
 * Level six adds no hint commands and reports its level code as "6".
 */
namespace MazeGame
{
    class Level6 : LevelBase
    {
        public override void LoadLevelCommands(GameStateManagement.ScreenManager manager)
        {
        }

        public override string GetLevelCode()
        {
            return "6";
        }
    }
}

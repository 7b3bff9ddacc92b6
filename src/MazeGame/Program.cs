namespace MazeGame
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            using (StarterGame game = new StarterGame())
            {
                game.Run();
            }
        }
    }
}

namespace MazeGame
{
    /// <summary>
    /// Whether the robot is alive, falling over after running out of energy, or dead.
    /// </summary>
    public enum PlayerState
    {
        Alive,
        Dying,
        Dead,
    }
}

namespace MazeGame
{
    /// <summary>
    /// How a gate opens: sliding away, or turning on its hinge.
    /// </summary>
    public enum GateOpenType
    {
        Translate,
        Rotate,
    }
}

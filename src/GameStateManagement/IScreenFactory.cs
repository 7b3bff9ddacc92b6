using System;

namespace GameStateManagement
{
    /// <summary>
    /// Creates screens from their type.
    /// </summary>
    public interface IScreenFactory
    {
        /// <summary>
        /// Creates a new screen of the given type.
        /// </summary>
        GameScreen CreateScreen(Type screenType);
    }
}

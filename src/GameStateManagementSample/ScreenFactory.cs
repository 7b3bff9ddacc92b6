namespace GameStateManagementSample
{
    using System;
    using GameStateManagement;

    /// <summary>
    /// This class defines the ScreenFactory, which MainMenuScreen will
    /// use for loading new game screens.
    /// </summary>
    public class ScreenFactory : IScreenFactory
    {
        /// <summary>
        /// Given the type of a screen, this method creates a new instance of
        /// that screen using its parameterless constructor.
        /// </summary>
        public GameScreen CreateScreen(Type screenType)
        {
            // Returns null if the type is not a GameScreen. Activator throws if the type has no
            // public parameterless constructor, which GameplayScreen lacks.
            return Activator.CreateInstance(screenType) as GameScreen;
        }
    }
}

// Stand-in for XNA's GamerServices (Microsoft.Xna.Framework.GamerServices, Xbox Live), which
// MonoGame does not have. There is no store here: the game is always in trial mode unless
// someone sets IsTrialMode, and the marketplace cannot be opened. Only the types and members the
// game's code calls are here.

using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide: trial state and the marketplace.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// True (trial, not bought) unless set otherwise; nothing here ever sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>
        /// There is no marketplace to buy the game from, so this always throws
        /// InvalidOperationException.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("The marketplace is not available on this platform.");
        }
    }

    /// <summary>
    /// The gamer services component. Does nothing.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Creates the component for a game.
        /// </summary>
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}

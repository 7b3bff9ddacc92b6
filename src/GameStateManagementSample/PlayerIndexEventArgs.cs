using System;
using Microsoft.Xna.Framework;

namespace GameStateManagementSample
{
    /// <summary>
    /// Custom event argument which includes the index of the player who
    /// triggered the event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only, so handlers cannot change which
        /// player is reported.
        /// </summary>
        PlayerIndex playerIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Gets the index of the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}

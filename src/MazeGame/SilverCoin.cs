using SynapseGaming.LightingSystem.Rendering;
using GameStateManagement;

namespace MazeGame
{
    public class SilverCoin : CollectableLevelObjectBase
    {



        /// <summary>
        /// Spins at speed 2, slower than the gold coin's 3, so the two are told apart by motion
        /// too.
        /// </summary>
        public SilverCoin(SceneObject coinObject, ScreenManager manager)
            : base(coinObject, manager)
        {
            RotationSpeed = 2;
        }

        public override void ObjectCollected()
        {
            MusicManager.PlayCoinCollected();
            Player.CollectSilverCoin();
        }

        /// <summary>
        /// Popup text when collected; the points themselves are added by Player.CollectSilverCoin.
        /// </summary>
        public override string GetMessage()
        {
            return "+50";
        }



    }
}

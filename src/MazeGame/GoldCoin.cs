/*
 * A collectable coin that spins at rotation speed 3; picking it up plays the shared coin sound,
 * credits the player with a gold coin and shows "+100".
 */
using SynapseGaming.LightingSystem.Rendering;
using GameStateManagement;

namespace MazeGame
{
    public class GoldCoin : CollectableLevelObjectBase
    {


        public GoldCoin(SceneObject coinObject, ScreenManager manager)
            : base(coinObject, manager)
        {
            RotationSpeed = 3;
        }


        public override void ObjectCollected()
        {
            MusicManager.PlayCoinCollected();
            Player.CollectGoldCoin();
        }

        public override string GetMessage()
        {
            return "+100";
        }



    }
}

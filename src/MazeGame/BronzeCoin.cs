/*
 * A bronze coin pickup that spins at rotation speed 1. When collected, it plays the coin sound and
 * records the coin in the Player totals. Its pop-up message is "+25".
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using GameStateManagement;

namespace MazeGame
{
    public class BronzeCoin : CollectableLevelObjectBase
    {
        public BronzeCoin(SceneObject sceneObject, ScreenManager manager)
            : base(sceneObject, manager)
        {
            RotationSpeed = 1;            
        }

        public override void ObjectCollected()
        {
            MusicManager.PlayCoinCollected();
            Player.CollectBronzeCoin();
        }

        public override string GetMessage()
        {
            return "+25";
        }
    }
}

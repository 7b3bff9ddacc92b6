/*
 * An energy pickup that spins at rotation speed 1. When collected, it calls AwardEnergy on
 * CollidingRobot, plays the energy sound and adds to the Player energy count. Its pop-up message
 * is "Z".
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using GameStateManagement;

namespace MazeGame
{
    public class EnergyPickup : CollectableLevelObjectBase
    {
        public EnergyPickup(SceneObject sceneObject, ScreenManager manager)
            : base(sceneObject, manager)
        {
            RotationSpeed = 1;
        }

        public override void ObjectCollected()
        {
            CollidingRobot.AwardEnergy();
            MusicManager.PlayEnergyCollected();
            Player.CollectEnergy();
        }

        public override string GetMessage()
        {
            return "Z";
        }
    }
}

/*
 * A collectable that stays still, plays the secret-collected sound, records the pickup on Player
 * and reports "Unlocked" as its message.
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.Entities;

namespace MazeGame.SceneObjects
{
    /// <summary>
    /// A collectable secret object that does not rotate.
    /// </summary>
    public class SecretObject : CollectableLevelObjectBase
    {
        public SecretObject(SceneObject sceneObject, ScreenManager manager)
            : base(sceneObject, manager)
        {
            // Setting RotationSpeed to zero is what keeps this collectable from spinning.
            RotationSpeed = 0;
        }

        public override void ObjectCollected()
        {
            // The sound plays before the pickup is recorded on Player.
            MusicManager.PlaySecretCollected();
            Player.CollectSecretObject();
        }

        public override string GetMessage()
        {
            return "Unlocked";
        }
    }
}

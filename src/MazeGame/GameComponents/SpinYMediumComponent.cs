/*
 * Spins the owning scene entity about its own Y axis at 0.5 radians per second of game time, a
 * full turn in about 12.6 seconds, whatever the frame rate.
 */
using System;
using SynapseGaming.LightingSystem.Components;
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace MazeGame.GameComponents
{
    [Serializable]
    public class SpinYMediumComponent : BaseComponentAutoSerialization<ISceneEntity>
    {
        public override void OnUpdate(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // calculate the turn amount
            float turnAmount = elapsed * .5f;

            Matrix world = Matrix.CreateRotationY(turnAmount);

            // apply movements as a local move
            ParentObject.World = world * ParentObject.World;
        }
    }
}

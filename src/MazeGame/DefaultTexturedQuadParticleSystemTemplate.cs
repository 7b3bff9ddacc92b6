/*
 * Sets up each new particle for a textured-quad particle system. A particle lives 2 seconds,
 * starts at the emitter's position, and gets a random velocity, size and color. The two update
 * hooks below have empty bodies, so particles keep these settings.
 */
using Microsoft.Xna.Framework;
using DPSF;

namespace MazeGame
{
    class DefaultTexturedQuadParticleSystemTemplate : DefaultTexturedQuadParticleSystem
    {
        public DefaultTexturedQuadParticleSystemTemplate(Game cGame)
            : base(cGame)
        {
        }
        public void InitializeParticleProperties(DefaultTexturedQuadParticle cParticle)
        {
            cParticle.Lifetime = 2f;
            cParticle.Position = base.Emitter.PositionData.Position;

            // These are the lower and upper corners for the random velocity, so the speed before
            // rotation points upward within a box spread sideways.
            Vector3 BottomVector = new Vector3(-50, 50, -50);
            Vector3 TopVector = new Vector3(50, 100, 50);
            cParticle.Velocity = DPSFHelper.RandomVectorBetweenTwoVectors(BottomVector, TopVector);
            // Rotating by the emitter's orientation makes the spread follow the emitter's facing
            // instead of the world axes.
            cParticle.Velocity = Vector3.Transform(cParticle.Velocity, base.Emitter.OrientationData.Orientation);

            // Width and Height
            cParticle.Width = cParticle.StartWidth = cParticle.EndWidth = cParticle.Height = cParticle.StartHeight = cParticle.EndHeight = RandomNumber.Next(10, 50);

            // Color
            cParticle.Color = cParticle.StartColor = cParticle.EndColor = DPSFHelper.RandomColor();

            return;
        }

        protected void UpdateParticleFunctionExample(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            return;
        }

        protected void UpdateParticleSystemFunctionExample(float fElapsedTimeInSeconds)
        {
            return;
        }
    }
}

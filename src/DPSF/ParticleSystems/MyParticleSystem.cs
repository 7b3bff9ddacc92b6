using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DPSF.ParticleSystems
{
    class MyParticleSystem : DefaultTexturedQuadParticleSystem
    {
        public MyParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }

        //// Sets the starting properties of a new particle.
        public void InitializeParticleProperties(DefaultTexturedQuadParticle cParticle)
        {
            //// How long the particle lives
            cParticle.Lifetime = 2.0f;
            // Each particle spawns at the emitter's current position and lives 2 seconds.
            cParticle.Position = this.Emitter.PositionData.Position;

            // X and Z lie in -50..50 and Y in 50..100, so every particle starts moving upward in
            // emitter space.
            Vector3 v3Min = new Vector3(-50, 50, -50);
            Vector3 v3Max = new Vector3(50, 100, 50);
            cParticle.Velocity = DPSFHelper.RandomVectorBetweenTwoVectors(v3Min, v3Max);
            // Rotating by the emitter's orientation makes that upward spray follow the emitter's
            // direction.
            cParticle.Velocity = Vector3.Transform(cParticle.Velocity, this.Emitter.OrientationData.Orientation);
            //// The particle's size
            cParticle.Size = cParticle.StartSize = cParticle.EndSize = RandomNumber.Next(10, 50);
            //// The particle's color
            cParticle.Color = cParticle.StartColor = cParticle.EndColor = DPSFHelper.RandomColor();
        }

        //// Example per-particle update function; does nothing
        public void UpdateParticleFunctionExample(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
        }

        //// Example particle system update function; does nothing
        public void UpdateParticleSystemFunctionExample(float fElapsedTimeInSeconds)
        {
        }

    }
}

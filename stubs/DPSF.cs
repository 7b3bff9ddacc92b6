// Stand-in for DPSF (Dynamic Particle System Framework), the particle engine the game was written
// for. Plain: a particle system holds an emitter and a random number source and draws nothing;
// particles are property bags. Only the types and members the game's code calls are here.

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF
{
    #region Particles

    /// <summary>
    /// A textured quad particle: where it is, how it moves and how it looks over its life.
    /// </summary>
    public class DefaultTexturedQuadParticle
    {
        /// <summary>
        /// Seconds the particle lives.
        /// </summary>
        public float Lifetime { get; set; }

        /// <summary>
        /// World position.
        /// </summary>
        public Vector3 Position { get; set; }

        /// <summary>
        /// Units per second.
        /// </summary>
        public Vector3 Velocity { get; set; }

        /// <summary>
        /// Current size.
        /// </summary>
        public float Size { get; set; }

        /// <summary>
        /// Size at birth.
        /// </summary>
        public float StartSize { get; set; }

        /// <summary>
        /// Size at death.
        /// </summary>
        public float EndSize { get; set; }

        /// <summary>
        /// Current width.
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// Width at birth.
        /// </summary>
        public float StartWidth { get; set; }

        /// <summary>
        /// Width at death.
        /// </summary>
        public float EndWidth { get; set; }

        /// <summary>
        /// Current height.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Height at birth.
        /// </summary>
        public float StartHeight { get; set; }

        /// <summary>
        /// Height at death.
        /// </summary>
        public float EndHeight { get; set; }

        /// <summary>
        /// Current colour.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Colour at birth.
        /// </summary>
        public Color StartColor { get; set; }

        /// <summary>
        /// Colour at death.
        /// </summary>
        public Color EndColor { get; set; }
    }

    #endregion

    #region Emitter

    /// <summary>
    /// Where particles are emitted from and which way the emitter faces.
    /// </summary>
    public class ParticleEmitter
    {
        /// <summary>
        /// The emitter's position.
        /// </summary>
        public Position3D PositionData { get; private set; } = new Position3D();

        /// <summary>
        /// The emitter's orientation.
        /// </summary>
        public Orientation3D OrientationData { get; private set; } = new Orientation3D();
    }

    /// <summary>
    /// A position.
    /// </summary>
    public class Position3D
    {
        /// <summary>
        /// The position; the origin by default.
        /// </summary>
        public Vector3 Position { get; set; }
    }

    /// <summary>
    /// An orientation.
    /// </summary>
    public class Orientation3D
    {
        /// <summary>
        /// The orientation; no rotation by default.
        /// </summary>
        public Quaternion Orientation { get; set; } = Quaternion.Identity;
    }

    #endregion

    #region Particle systems

    /// <summary>
    /// A particle system of textured quads. Nothing is simulated or drawn.
    /// </summary>
    public class DefaultTexturedQuadParticleSystem
    {
        #region Init

        /// <summary>
        /// Creates the particle system for a game.
        /// </summary>
        public DefaultTexturedQuadParticleSystem(Game game)
        {
            Emitter = new ParticleEmitter();
            RandomNumber = new Random();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The system's emitter.
        /// </summary>
        public ParticleEmitter Emitter { get; private set; }

        /// <summary>
        /// Random numbers for setting up particles.
        /// </summary>
        public Random RandomNumber { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing: there is nothing to load or draw.
        /// </summary>
        public void AutoInitialize(GraphicsDevice graphicsDevice, ContentManager contentManager, SpriteBatch spriteBatch)
        {
        }

        #endregion
    }

    /// <summary>
    /// Takes the particle systems of a scene.
    /// </summary>
    public class ParticleSystemManager
    {
        /// <summary>
        /// Adds a particle system. Nothing is drawn, so nothing is kept.
        /// </summary>
        public void AddParticleSystem(DefaultTexturedQuadParticleSystem particleSystem)
        {
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Random helpers for particle set-up.
    /// </summary>
    public static class DPSFHelper
    {
        private static readonly Random m_Random = new Random();

        /// <summary>
        /// A vector with each component picked at random between the two vectors' components.
        /// </summary>
        public static Vector3 RandomVectorBetweenTwoVectors(Vector3 min, Vector3 max)
        {
            return new Vector3(
                MathHelper.Lerp(min.X, max.X, (float)m_Random.NextDouble()),
                MathHelper.Lerp(min.Y, max.Y, (float)m_Random.NextDouble()),
                MathHelper.Lerp(min.Z, max.Z, (float)m_Random.NextDouble()));
        }

        /// <summary>
        /// An opaque colour with random red, green and blue.
        /// </summary>
        public static Color RandomColor()
        {
            return new Color(m_Random.Next(256), m_Random.Next(256), m_Random.Next(256));
        }
    }

    #endregion
}

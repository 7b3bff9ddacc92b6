/*
 * Spins a scene object in place and moves any robot that touches it onto a destination object. The
 * constructor finds the object's physics entity and subscribes to its contact events. Update turns
 * the object a little each call. The contact handler checks both sides of the pair for a Robot.
 */
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionTests;
using BEPUphysics.Entities;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using BEPUPlugin;

namespace MazeGame
{
    /// <summary>
    /// A rotating piece of scenery that moves a robot touching it to a destination.
    /// </summary>
    class Teleporter
    {
        private Entity m_PhysicsEntity;
        private SceneObject m_SceneObject;
        private SceneObject m_DesinationObject;

        /// <summary>
        /// Creates a teleporter for a scene object and its destination.
        /// </summary>
        public Teleporter(SceneObject teleporterObject, SceneObject teleportDestination)
        {
            m_SceneObject = teleporterObject;
            m_DesinationObject = teleportDestination;

            // CollisionMove must be a BEPUCollisionMove holding an Entity, or this line throws.
            m_PhysicsEntity = (m_SceneObject.CollisionMove as BEPUCollisionMove).PhysicsComponent.PhysicsEntity as Entity;

            // From here on, each new contact on this entity calls Events_ContactCreated.
            m_PhysicsEntity.CollisionInformation.Events.ContactCreated += Events_ContactCreated;
        }

        /// <summary>
        /// Main update loop
        /// </summary>
        public void Update()
        {
            // The object turns one degree per Update call, so a full turn takes 360 calls, which
            // is 6 seconds at 60 updates per second.
            Matrix rotation = Matrix.CreateRotationY(MathHelper.ToRadians(1));

            // Putting the rotation before the world matrix turns the object about its own Y axis,
            // so it spins in place rather than orbiting the origin.
            m_SceneObject.World = rotation * m_SceneObject.World;
        }

        private void Events_ContactCreated(EntityCollidable sender, Collidable other, CollidablePairHandler pair, ContactData contact)
        {
            // Either side of the pair can be the robot, so EntityA and EntityB are each checked
            // for a Tag that is a Robot.
            if (null != pair.EntityA && null != pair.EntityA.Tag)
            {
                Robot bot = pair.EntityA.Tag as Robot;

                if (null != bot)
                {
                    MusicManager.PlayTeleported();
                    // The robot takes the destination's whole world matrix, which sets both its
                    // position and its orientation.
                    bot.RobotWorldMatrix = m_DesinationObject.World;
                }
            }

            if (null != pair.EntityB && null != pair.EntityB.Tag)
            {
                Robot bot = pair.EntityB.Tag as Robot;

                if (null != bot)
                {
                    MusicManager.PlayTeleported();
                    bot.RobotWorldMatrix = m_DesinationObject.World;
                }
            }
        }
    }
}

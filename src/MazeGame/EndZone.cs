using SynapseGaming.LightingSystem.Rendering;
using BEPUphysics.Entities;
using BEPUPlugin;
using BEPUphysics.Collidables.Events;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.CollisionTests;

namespace MazeGame
{
    /// <summary>
    /// A class to represent the level end zone.
    /// Has no rendered component as this is not visible in the game.
    /// </summary>
    public class EndZone
    {
        private SceneObject m_SceneObject;
        private Entity m_PickupPhysicsEntity;
        private LevelBase m_CurrentLevel;

        /// <summary>
        /// The constructor for the end zone.
        /// </summary>
        /// <param name="endZone"></param>
        /// <param name="currentLevel"></param>
        public EndZone(SceneObject endZone, LevelBase currentLevel)
        {
            m_SceneObject = endZone;
            m_CurrentLevel = currentLevel;

            // The end zone's scene object must use a BEPUCollisionMove, or this cast throws.
            m_PickupPhysicsEntity = ((BEPUCollisionMove)m_SceneObject.CollisionMove).PhysicsComponent.PhysicsEntity as Entity;
            // Add events to the pick up class to find out when the puck up is triggered.
            m_PickupPhysicsEntity.CollisionInformation.Events.ContactCreated += 
                new ContactCreatedEventHandler<EntityCollidable>(Events_ContactCreated);
        }

        /// <summary>
        /// Collect event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="other"></param>
        /// <param name="pair"></param>
        /// <param name="contact"></param>
        void Events_ContactCreated(EntityCollidable sender, Collidable other, CollidablePairHandler pair, ContactData contact)
        {
            // Check if the objects collided
            if (pair.EntityA?.Tag != null)
            {
                // The robot may be either entity in the pair, so both sides are checked.
                Robot player = pair.EntityA.Tag as Robot;
                if (player != null)
                {
                    // ContactCreated fires for each new contact, so CompleteLevel may be called
                    // more than once while the robot stays in the zone.
                    m_CurrentLevel.CompleteLevel();
                }
            }
            if (pair.EntityB?.Tag != null)
            {
                Robot player = pair.EntityB.Tag as Robot;
                if (player != null)
                {
                    m_CurrentLevel.CompleteLevel();
                }
            }
        }
    }
}

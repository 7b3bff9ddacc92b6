using System;
using SynapseGaming.LightingSystem.Rendering;
using BEPUphysics.Entities;
using BEPUPlugin;
using Microsoft.Xna.Framework;
using BEPUphysics.Collidables.Events;
using BEPUphysics;
using BEPUphysics.Collidables;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUphysics.CollisionTests;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;
using SynapseGaming.LightingSystem.Effects;

namespace MazeGame
{
    /// <summary>
    /// A class to represent a game pickup item.
    /// </summary>
    public class Booster
    {
        private Entity m_PickupPhysicsEntity;
        private SceneObject m_PickupSceneObject;
        //A private var to keep the optimal amount to increase the object higlight for each cycle of update.
        private float m_FadeAmount = 0.01f;
        //Boost power used to detirime the amount of boost to apply during a colision with a booster object.
        private float m_BoostPower = 5.0f;
        /// <summary>
        /// Starts at full emissive on every channel, matching the initial fade-out direction.
        /// </summary>
        Vector3 m_HighlightAmount;
        float m_MaximumEmmisiveAmount= 1f;
        float m_MinumumEmmisiveAmount = 0f;
        /// <summary>
        /// Each Update moves the highlight by 0.01 × 2 = 0.02, about 50 calls from 1 to 0 and the
        /// same back.
        /// </summary>
        float m_FadeSpeed = 2f;
        bool m_FadingOut;
        //This is the highlight sound effect.
        SoundEffectInstance m_Sound;

        /// <summary>
        /// The constructor for a booster.
        /// </summary>
        /// <param name="boosterObject"></param>
        /// <param name="manager"></param>
        public Booster(SceneObject boosterObject, ScreenManager manager)
        {
            m_PickupSceneObject = boosterObject;
            // The booster's scene object must use a BEPUCollisionMove, or this cast throws.
            m_PickupPhysicsEntity = ((BEPUCollisionMove)m_PickupSceneObject.CollisionMove).PhysicsComponent.PhysicsEntity as Entity;
            // Add events to the pick up class to find out when the puck up is triggered.
            m_PickupPhysicsEntity.CollisionInformation.Events.ContactCreated += 
                new ContactCreatedEventHandler<EntityCollidable>(Events_ContactCreated);

            m_HighlightAmount = new Vector3(m_MaximumEmmisiveAmount, m_MaximumEmmisiveAmount, m_MaximumEmmisiveAmount);
            // Each booster owns one sound instance, so it cannot overlap itself.
            m_Sound = manager.Game.Content.Load<SoundEffect>("Sounds/SoundEffects/Boost").CreateInstance();
            m_FadingOut = true;
        }

        /// <summary>
        /// Update the highlight of the booster. Causes the booster to fade.
        /// </summary>
        public void Update()
        {
            try
            {
                // Fade in and fade out an object while it exists.
                if (m_FadingOut)
                {
                    m_HighlightAmount -= new Vector3(m_FadeAmount * m_FadeSpeed);
                    // All three channels move together, so the checks flip at the same step. The
                    // value overshoots slightly past 0 or 1 before reversing.
                    if (m_HighlightAmount.X < m_MinumumEmmisiveAmount && m_HighlightAmount.Y < m_MinumumEmmisiveAmount &&
                        m_HighlightAmount.Z < m_MinumumEmmisiveAmount)
                    {
                        m_FadingOut = false;
                    }
                }
                else
                {
                    m_HighlightAmount += new Vector3(m_FadeAmount * m_FadeSpeed);
                    if (m_HighlightAmount.X > m_MaximumEmmisiveAmount && m_HighlightAmount.Y > m_MaximumEmmisiveAmount &&
                        m_HighlightAmount.Z > m_MaximumEmmisiveAmount)
                    {
                        m_FadingOut = true;
                    }
                }

                // Only the first mesh is highlighted; a missing mesh or effect ends up in the
                // empty catch.
                BaseMaterialEffect materialEffect = m_PickupSceneObject.RenderableMeshes[0].Effect as BaseMaterialEffect;
                if (materialEffect != null)
                {
                    materialEffect.EmissiveColor = m_HighlightAmount;
                }
            }
            catch
            {
                //Possible exeption if the object does not have a effect.
            }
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
            if (pair.EntityA?.Tag != null)
            {
                Robot player = pair.EntityA.Tag as Robot;
                if (player != null)
                {
                    // The push follows the booster's facing, not the robot's, with a fixed size of
                    // 5. It is applied at the booster's position, so an off-centre contact can
                    // also spin the robot.
                    Vector3 position = m_PickupPhysicsEntity.WorldTransform.Translation;
                    Vector3 direction = m_PickupPhysicsEntity.WorldTransform.Forward;
                    direction.Normalize();
                    direction *= this.m_BoostPower;
                    pair.EntityA.ApplyImpulse(ref position, ref direction);
                    // A contact while the sound is still playing does not restart it.
                    if (m_Sound.State != SoundState.Playing)
                    {
                        m_Sound.Play();
                    }
                }
            }
            if (pair.EntityB?.Tag != null)
            {
                Robot player = pair.EntityB.Tag as Robot;
                if (player != null)
                {
                    Vector3 position = m_PickupPhysicsEntity.WorldTransform.Translation;
                    Vector3 direction = m_PickupPhysicsEntity.WorldTransform.Forward;
                    direction.Normalize();
                    direction *= this.m_BoostPower;
                    pair.EntityB.ApplyImpulse(ref position, ref direction);
                    if (m_Sound.State != SoundState.Playing)
                    {
                        m_Sound.Play();
                    }
                }
            }
        }
    }
}

/*
 * Turns a scene object into a pickup that a robot collects by touching it. The constructor finds
 * the object's physics entity and subscribes to its contact events. A contact with an entity
 * tagged with a Robot marks the pickup collected, remembers that robot and calls the
 * ObjectCollected hook. After that, each Update call shrinks the object until it is hidden, and
 * each DrawText call floats a fading message above the robot. Reset restores the starting state.
 */
using System;
using BEPUphysics.Collidables.Events;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionTests;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using GameStateManagement;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using BEPUPlugin;
using BEPUphysics.Entities;
using BEPUphysics.Collidables;

namespace MazeGame
{
    public class CollectableLevelObjectBase
    {
        BEPUphysics.Entities.Entity m_PickupPhysicsEntity;
        SynapseGaming.LightingSystem.Rendering.SceneObject m_PickupSceneObject;
        Matrix m_StartingMatrix;
        float m_Scale;
        /// <summary>
        /// Counted in DrawText calls, not seconds: the message lasts 200 draws.
        /// </summary>
        decimal m_TextTotalDisplayTime = 200;
        decimal m_TextDisplayTime;
        bool m_ShouldDisplayText;
        bool m_HasBeenCollected;
        BasicEffect m_BasicEffect;
        /// <summary>
        /// Degrees added per Update call about the object's own Y axis.
        /// </summary>
        public int RotationSpeed = 2;
        Robot m_Robot;
        GameStateManagement.ScreenManager m_ScreenManager;
        public Robot CollidingRobot
        {
            get { return m_Robot; }
            private set { m_Robot = value; }
        }
        public bool HasBeenCollected
        {
            get { return m_HasBeenCollected; }
            private set { m_HasBeenCollected = value; }
        }

        public CollectableLevelObjectBase(SceneObject sceneObject, ScreenManager screenManager)
        {
            this.m_PickupSceneObject = sceneObject;
            this.m_StartingMatrix = sceneObject.World.Clone();
            // The scene object's CollisionMove must be a BEPUCollisionMove whose physics entity is
            // an Entity. Otherwise a cast yields null and this line or the next one throws.
            m_PickupPhysicsEntity = ((m_PickupSceneObject.CollisionMove as BEPUCollisionMove).PhysicsComponent.PhysicsEntity as BEPUphysics.Entities.Entity);
            m_PickupPhysicsEntity.CollisionInformation.Events.ContactCreated += Events_ContactCreated;
            m_HasBeenCollected = false;
            m_PickupSceneObject.Visibility = ObjectVisibility.RenderedAndCastShadows;
            m_Scale = 1f;
            m_TextDisplayTime = m_TextTotalDisplayTime;
            m_ScreenManager = screenManager;
            m_ShouldDisplayText = false;
            m_BasicEffect = new BasicEffect(screenManager.GraphicsDevice)
            {
                TextureEnabled = true,
                VertexColorEnabled = true,
            };
        }

        void Events_ContactCreated(EntityCollidable sender, Collidable other, CollidablePairHandler pair, ContactData contact)
        {
            // Once collected, further contacts are ignored until Reset clears the flag.
            if (!HasBeenCollected)
            {
                // Either side of the pair may hold the robot, so both are checked. Tags that are
                // not Robot instances are ignored.
                if (pair.EntityA != null && pair.EntityA.Tag != null)
                {
                    Robot robot = pair.EntityA.Tag as Robot;
                    if (robot != null)
                    {
                        CollidingRobot = robot;
                        HasBeenCollected = true;
                        m_ShouldDisplayText = true;
                        ObjectCollected();
                    }
                }

                if (pair.EntityB != null && pair.EntityB.Tag != null)
                {
                    Robot robot = pair.EntityB.Tag as Robot;
                    if (robot != null)
                    {
                        CollidingRobot = robot;
                        HasBeenCollected = true;
                        m_ShouldDisplayText = true;
                        ObjectCollected();
                    }
                }
            }
        }

        public void Update()
        {
            Matrix world = m_PickupSceneObject.World;

            if (HasBeenCollected)
            {
                // The scale is multiplied onto the already shrunk world matrix, so the shrink
                // compounds: 1, then 0.9, then 0.8 of that, and so on. The product is well under
                // one percent after about eight calls, and then the object is hidden.
                if (m_Scale > .1)
                {
                    Matrix scaling = Matrix.CreateScale(m_Scale);
                    world = scaling * world;
                    m_PickupSceneObject.World = world;
                    m_Scale -= .1f;
                }
                else
                {
                    // UpdateType None takes the object out of the scene's updates. The rotation
                    // below is still applied to its world matrix.
                    m_PickupSceneObject.Visibility = ObjectVisibility.None;
                    m_PickupSceneObject.UpdateType = UpdateType.None;
                }
            }

            //Roate the barrel
            Matrix rotate = Matrix.CreateRotationY(MathHelper.ToRadians(RotationSpeed));
            // Placing the rotation on the left turns the object about its own local Y axis, not
            // about the world origin.
            world = rotate * world;
            m_PickupSceneObject.World = world;
        }

        /// <summary>
        /// CollidingRobot is left set. The message still stays hidden, because m_ShouldDisplayText
        /// is cleared.
        /// </summary>
        public void Reset()
        {
            HasBeenCollected = false;
            m_ShouldDisplayText = false;
            m_TextDisplayTime = m_TextTotalDisplayTime;
            m_PickupSceneObject.World = m_StartingMatrix;
            m_PickupSceneObject.Visibility = ObjectVisibility.RenderedAndCastShadows;
            m_PickupSceneObject.UpdateType = UpdateType.Dynamic;
            m_Scale = 1f;
        }

        /// <summary>
        /// Subclasses react here. It runs inside the physics contact event.
        /// </summary>
        public virtual void ObjectCollected()
        {

        }
        public void DrawText()
        {
            if (CollidingRobot != null)
            {
                if (m_ShouldDisplayText)
                {
                    if (m_TextDisplayTime > 0)
                    {
                        // Decimal division keeps the fraction, which falls from 1 on the first
                        // draw to 0.005 on the last.
                        decimal percentage = m_TextDisplayTime / m_TextTotalDisplayTime;

                        // Example: with 100 of 200 draws left, the percentage is 0.5 and the
                        // offset is 4 − 1.5 = 2.5. With the 3 added below, the text sits 5.5 units
                        // up, so it rises from 4 to almost 7 units above the robot.
                        Vector3 heightOffset = Vector3.Up * 4f - new Vector3(0, (float)percentage * 3, 0); //apply upwards vector to this

                        Matrix textWorldMatrix = Matrix.CreateWorld(CollidingRobot.RobotWorldMatrix.Translation +
                        (Vector3.Up * 3f) + heightOffset, CollidingRobot.RobotWorldMatrix.Forward, Vector3.Up);

                        // The negative Y scale flips SpriteBatch's downward screen Y into world
                        // up. CullNone keeps the flipped quads visible.
                        m_BasicEffect.World = Matrix.CreateScale(1f, -1f, 1f) * textWorldMatrix;
                        m_BasicEffect.View = m_ScreenManager.CameraManager.GetViewMatrix();
                        m_BasicEffect.Projection = m_ScreenManager.CameraManager.GetProjectionMatrix(m_ScreenManager);

                        string text = GetMessage();
                        Vector2 textOrigin = m_ScreenManager.Font.MeasureString(text) / 2f;

                        // Opacity fades from 1.1 down to about 0.105, so the text never becomes
                        // fully transparent.
                        float opacity = (float)percentage + .1f;

                        // DepthRead lets walls hide the text without the text writing depth.
                        m_ScreenManager.SpriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, m_BasicEffect);
                        m_ScreenManager.SpriteBatch.DrawString(m_ScreenManager.Font, text, Vector2.Zero, Color.White * opacity, 0, textOrigin, .05f, SpriteEffects.None, 0);
                        m_ScreenManager.SpriteBatch.End();

                        m_TextDisplayTime--;
                    }
                    else
                    {
                        m_ShouldDisplayText = false;
                    }
                }
            }
        }
        public virtual string GetMessage()
        {
            return "?";
        }
    }
}

// Stand-in for BEPUPlugin, SunBurn's bridge to the BEPUphysics engine. A BEPUCollisionMove gives a
// scene object a physics Entity whose WorldTransform is the object's World. BEPUPhysicsManager
// moves entities by their velocity, raises ContactCreated when two objects' world boxes begin to
// overlap, and casts rays against the world boxes. Only the types and members the game's code
// calls are here.

using System.Collections.Generic;
using BEPUphysics.CollisionTests;
using BEPUphysics.Entities;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Collision;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace BEPUPlugin
{
    /// <summary>
    /// Collision move that puts a scene object under physics: the object's World is its entity's
    /// WorldTransform.
    /// </summary>
    public class BEPUCollisionMove : ICollisionMove
    {
        #region Init

        /// <summary>
        /// Creates the move around a new entity.
        /// </summary>
        public BEPUCollisionMove()
        {
            PhysicsComponent = new BEPUPhysicsComponent(new Entity());
        }

        #endregion

        #region Properties

        /// <summary>
        /// The physics side of the object.
        /// </summary>
        public BEPUPhysicsComponent PhysicsComponent { get; private set; }

        /// <summary>
        /// The object's world transform, held by the entity.
        /// </summary>
        Matrix ICollisionMove.World
        {
            get { return PhysicsComponent.PhysicsEntity.WorldTransform; }
            set { PhysicsComponent.PhysicsEntity.WorldTransform = value; }
        }

        #endregion
    }

    /// <summary>
    /// Holds the physics entity of a collision move.
    /// </summary>
    public class BEPUPhysicsComponent
    {
        internal BEPUPhysicsComponent(Entity physicsEntity)
        {
            PhysicsEntity = physicsEntity;
        }

        /// <summary>
        /// The entity.
        /// </summary>
        public Entity PhysicsEntity { get; private set; }
    }

    /// <summary>
    /// The physics manager of a scene interface. Its bodies are the submitted scene objects that
    /// have a BEPUCollisionMove; a body's shape is its object's world bounding box.
    /// </summary>
    public class BEPUPhysicsManager : IManager
    {
        #region Fields

        private readonly SceneInterface m_SceneInterface;

        /// <summary>
        /// Pairs whose boxes overlapped at the last update, keyed by the two entity ids.
        /// </summary>
        private readonly HashSet<long> m_OverlappingPairs = new HashSet<long>();

        private readonly List<SceneEntity> m_EntityScratch = new List<SceneEntity>();

        #endregion

        #region Init

        /// <summary>
        /// Creates the manager for a scene interface; add it with AddManager. The flag is not
        /// used.
        /// </summary>
        public BEPUPhysicsManager(SceneInterface sceneInterface, bool enabled)
        {
            m_SceneInterface = sceneInterface;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a hit for each body whose world box the segment from → to crosses, nearest first.
        /// </summary>
        public void RayCast(List<RayCollisionPoint> list, Vector3 from, Vector3 to)
        {
            Vector3 segment = to - from;
            float length = segment.Length();
            List<KeyValuePair<float, RayCollisionPoint>> hits = new List<KeyValuePair<float, RayCollisionPoint>>();

            foreach (SceneObject sceneObject in GetBodies())
            {
                BoundingBox box = sceneObject.WorldBoundingBox;
                Ray ray = new Ray(from, segment / length);
                float? distance = box.Intersects(ray);
                if (distance.HasValue && distance.Value <= length)
                {
                    Vector3 point = from + ray.Direction * distance.Value;
                    hits.Add(new KeyValuePair<float, RayCollisionPoint>(distance.Value, new RayCollisionPoint(sceneObject, point)));
                }
            }

            hits.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<float, RayCollisionPoint> hit in hits)
            {
                list.Add(hit.Value);
            }
        }

        /// <summary>
        /// Moves each body by its velocity over the elapsed time, then raises ContactCreated on
        /// both entities of every pair whose world boxes overlap now but did not at the last
        /// update.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            List<SceneObject> bodies = GetBodies();
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            foreach (SceneObject body in bodies)
            {
                Entity entity = GetEntity(body);
                if (entity.LinearVelocity != Vector3.Zero)
                {
                    entity.Position += entity.LinearVelocity * elapsed;
                }
            }

            // Boxes are taken once, after moving; a handler that moves an object affects the
            // next update.
            BoundingBox[] boxes = new BoundingBox[bodies.Count];
            for (int i = 0; i < bodies.Count; i++)
            {
                boxes[i] = bodies[i].WorldBoundingBox;
            }

            HashSet<long> stillOverlapping = new HashSet<long>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Entity entityA = GetEntity(bodies[i]);
                    Entity entityB = GetEntity(bodies[j]);
                    if (entityA == entityB || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }

                    long key = GetPairKey(entityA, entityB);
                    stillOverlapping.Add(key);
                    if (m_OverlappingPairs.Contains(key))
                    {
                        continue;
                    }

                    CollidablePairHandler pair = new CollidablePairHandler(entityA, entityB);
                    ContactData contact = new ContactData();
                    entityA.CollisionInformation.Events.OnContactCreated(entityB.CollisionInformation, pair, contact);
                    entityB.CollisionInformation.Events.OnContactCreated(entityA.CollisionInformation, pair, contact);
                }
            }

            m_OverlappingPairs.Clear();
            m_OverlappingPairs.UnionWith(stillOverlapping);
        }

        /// <summary>
        /// Forgets which pairs overlap, so the next scene starts fresh.
        /// </summary>
        public void Unload()
        {
            m_OverlappingPairs.Clear();
        }

        private List<SceneObject> GetBodies()
        {
            m_EntityScratch.Clear();
            m_SceneInterface.ObjectManager.Find(m_EntityScratch, ObjectFilter.ALL);

            List<SceneObject> bodies = new List<SceneObject>();
            foreach (SceneEntity entity in m_EntityScratch)
            {
                SceneObject sceneObject = entity as SceneObject;
                if (sceneObject != null && sceneObject.CollisionMove is BEPUCollisionMove)
                {
                    bodies.Add(sceneObject);
                }
            }

            m_EntityScratch.Clear();
            return bodies;
        }

        private static Entity GetEntity(SceneObject body)
        {
            return ((BEPUCollisionMove)body.CollisionMove).PhysicsComponent.PhysicsEntity;
        }

        private static long GetPairKey(Entity a, Entity b)
        {
            int low = a.Id < b.Id ? a.Id : b.Id;
            int high = a.Id < b.Id ? b.Id : a.Id;
            return ((long)low << 32) | (uint)high;
        }

        #endregion
    }
}

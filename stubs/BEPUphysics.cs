// Stand-in for BEPUphysics, the physics engine the game was written for. Plain: an Entity is a
// transform and a velocity (mass 1) with a contact event; there is no solver, no gravity and no
// collision response. Contacts are detected and raised by BEPUPlugin.BEPUPhysicsManager. Only the
// types and members the game's code calls are here.

using System.Threading;
using BEPUphysics.Collidables.Events;
using BEPUphysics.Collidables.MobileCollidables;
using BEPUphysics.CollisionTests;
using BEPUphysics.NarrowPhaseSystems.Pairs;
using Microsoft.Xna.Framework;

namespace BEPUphysics.Entities
{
    /// <summary>
    /// A physics body of mass 1: a world transform and a linear velocity.
    /// </summary>
    public class Entity
    {
        #region Fields

        private static int m_NextId;

        private Matrix m_WorldTransform = Matrix.Identity;
        private readonly int m_Id;

        #endregion

        #region Init

        /// <summary>
        /// Creates an entity of mass 1 at the origin.
        /// </summary>
        public Entity()
        {
            m_Id = Interlocked.Increment(ref m_NextId);
            CollisionInformation = new EntityCollidable();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Any object the game attaches to the entity.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The entity's velocity in units per second.
        /// </summary>
        public Vector3 LinearVelocity { get; set; }

        /// <summary>
        /// The entity's full world transform.
        /// </summary>
        public Matrix WorldTransform
        {
            get { return m_WorldTransform; }
            set { m_WorldTransform = value; }
        }

        /// <summary>
        /// The translation of the world transform.
        /// </summary>
        public Vector3 Position
        {
            get { return m_WorldTransform.Translation; }
            set { m_WorldTransform.Translation = value; }
        }

        /// <summary>
        /// The rotation of the world transform (any scale removed).
        /// </summary>
        public Quaternion Orientation
        {
            get
            {
                Vector3 scale;
                Quaternion rotation;
                Vector3 translation;
                if (!m_WorldTransform.Decompose(out scale, out rotation, out translation))
                {
                    return Quaternion.Identity;
                }

                return rotation;
            }
        }

        /// <summary>
        /// The rotation of the world transform as a matrix.
        /// </summary>
        public Matrix OrientationMatrix
        {
            get { return Matrix.CreateFromQuaternion(Orientation); }
        }

        /// <summary>
        /// The entity's collision data and events.
        /// </summary>
        public EntityCollidable CollisionInformation { get; private set; }

        /// <summary>
        /// A number unique to this entity, used to order pairs.
        /// </summary>
        internal int Id
        {
            get { return m_Id; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Changes the linear velocity by impulse / mass (1). The position is ignored: there is
        /// no angular motion.
        /// </summary>
        public void ApplyImpulse(ref Vector3 position, ref Vector3 impulse)
        {
            LinearVelocity += impulse;
        }

        #endregion
    }
}

namespace BEPUphysics.Collidables
{
    /// <summary>
    /// Something that can take part in a collision.
    /// </summary>
    public abstract class Collidable
    {
    }
}

namespace BEPUphysics.Collidables.MobileCollidables
{
    /// <summary>
    /// The collidable of an entity, carrying its contact events.
    /// </summary>
    public class EntityCollidable : Collidable
    {
        #region Init

        internal EntityCollidable()
        {
            Events = new ContactEventManager<EntityCollidable>(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The collidable's contact events.
        /// </summary>
        public ContactEventManager<EntityCollidable> Events { get; private set; }

        #endregion
    }
}

namespace BEPUphysics.Collidables.Events
{
    /// <summary>
    /// Handles a new contact between the sender and another collidable.
    /// </summary>
    public delegate void ContactCreatedEventHandler<T>(T sender, Collidable other, CollidablePairHandler pair, ContactData contact);

    /// <summary>
    /// The contact events of one collidable.
    /// </summary>
    public class ContactEventManager<T> where T : Collidable
    {
        #region Fields

        private readonly T m_Owner;

        #endregion

        #region Init

        internal ContactEventManager(T owner)
        {
            m_Owner = owner;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the owner starts touching another collidable.
        /// </summary>
        public event ContactCreatedEventHandler<T> ContactCreated;

        #endregion

        #region Methods

        internal void OnContactCreated(Collidable other, CollidablePairHandler pair, ContactData contact)
        {
            ContactCreatedEventHandler<T> handler = ContactCreated;
            if (handler != null)
            {
                handler(m_Owner, other, pair, contact);
            }
        }

        #endregion
    }
}

namespace BEPUphysics.NarrowPhaseSystems.Pairs
{
    /// <summary>
    /// Two entities that touch.
    /// </summary>
    public class CollidablePairHandler
    {
        /// <summary>
        /// Creates the pair of two entities.
        /// </summary>
        public CollidablePairHandler(Entities.Entity entityA, Entities.Entity entityB)
        {
            EntityA = entityA;
            EntityB = entityB;
        }

        /// <summary>
        /// The first entity of the pair.
        /// </summary>
        public Entities.Entity EntityA { get; private set; }

        /// <summary>
        /// The second entity of the pair.
        /// </summary>
        public Entities.Entity EntityB { get; private set; }
    }
}

namespace BEPUphysics.CollisionTests
{
    /// <summary>
    /// Details of one contact. The game reads none, so it carries none.
    /// </summary>
    public struct ContactData
    {
    }
}

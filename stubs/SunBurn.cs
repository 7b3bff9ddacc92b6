// Stand-in for SunBurn (SynapseGaming.LightingSystem), the renderer and scene engine the game was
// written for. Rendering does nothing; what is kept is the scene bookkeeping the game relies on:
// a SceneInterface that holds the submitted objects and lights, finds them again, owns the added
// managers and updates them. Only the types and members the game's code calls are here.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Collision;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Core
{
    #region Enums

    /// <summary>
    /// Quality level of a rendering feature.
    /// </summary>
    public enum DetailPreference
    {
        Low,
        Medium,
        High
    }

    /// <summary>
    /// Texture filtering quality.
    /// </summary>
    public enum SamplingPreference
    {
        Anisotropic
    }

    /// <summary>
    /// The renderer CreateDefaultManagers sets up.
    /// </summary>
    public enum RenderingSystemType
    {
        Deferred
    }

    /// <summary>
    /// The collision system CreateDefaultManagers sets up.
    /// </summary>
    public enum CollisionSystemType
    {
        Discrete
    }

    /// <summary>
    /// Which entities a Find call returns.
    /// </summary>
    public enum ObjectFilter
    {
        /// <summary>
        /// Every submitted entity.
        /// </summary>
        ALL
    }

    /// <summary>
    /// How an object is drawn. Nothing is drawn here; the value is only stored.
    /// </summary>
    public enum ObjectVisibility
    {
        None,
        Rendered,
        RenderedAndCastShadows
    }

    /// <summary>
    /// Whether an object is updated by the scene. The value is only stored.
    /// </summary>
    public enum UpdateType
    {
        None,
        Dynamic
    }

    #endregion

    #region Scene entities

    /// <summary>
    /// Anything placed in a scene that has a world transform.
    /// </summary>
    public interface ISceneEntity
    {
        /// <summary>
        /// The entity's world transform.
        /// </summary>
        Matrix World { get; set; }
    }

    /// <summary>
    /// Base class of the named entities a scene holds.
    /// </summary>
    public abstract class SceneEntity : ISceneEntity
    {
        #region Properties

        /// <summary>
        /// The name the scene gave the entity.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entity's world transform.
        /// </summary>
        public abstract Matrix World { get; set; }

        #endregion
    }

    /// <summary>
    /// A level's content: the objects and lights that SceneInterface.Submit registers.
    /// </summary>
    public class Scene
    {
        #region Properties

        /// <summary>
        /// The scene's objects.
        /// </summary>
        public List<SceneObject> Objects { get; } = new List<SceneObject>();

        /// <summary>
        /// The scene's lights.
        /// </summary>
        public List<BaseLight> Lights { get; } = new List<BaseLight>();

        #endregion
    }

    #endregion

    #region Scene interface and managers

    /// <summary>
    /// A manager added to a SceneInterface; it is updated and unloaded with it.
    /// </summary>
    public interface IManager
    {
        /// <summary>
        /// Called from SceneInterface.Update.
        /// </summary>
        void Update(GameTime gameTime);

        /// <summary>
        /// Called from SceneInterface.Unload; drops what the manager holds for the scene.
        /// </summary>
        void Unload();
    }

    /// <summary>
    /// Holds the scene objects submitted to a SceneInterface.
    /// </summary>
    public class ObjectManager
    {
        #region Fields

        private readonly List<SceneObject> m_Objects = new List<SceneObject>();

        #endregion

        #region Methods

        /// <summary>
        /// Adds every submitted object to the list, in submission order. ALL is the only filter.
        /// </summary>
        public void Find(List<SceneEntity> list, ObjectFilter filter)
        {
            list.AddRange(m_Objects);
        }

        /// <summary>
        /// Finds the first submitted object with exactly this name (ignoring case when asked);
        /// gives null and returns false when there is none.
        /// </summary>
        public bool Find(string name, bool ignoreCase, out SceneObject sceneObject)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (SceneObject candidate in m_Objects)
            {
                if (string.Equals(candidate.Name, name, comparison))
                {
                    sceneObject = candidate;
                    return true;
                }
            }

            sceneObject = null;
            return false;
        }

        internal void Add(SceneObject sceneObject)
        {
            m_Objects.Add(sceneObject);
        }

        internal void Clear()
        {
            m_Objects.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Holds the lights submitted to a SceneInterface.
    /// </summary>
    public class LightManager
    {
        #region Fields

        private readonly List<BaseLight> m_Lights = new List<BaseLight>();

        #endregion

        #region Methods

        /// <summary>
        /// Adds every submitted light to the list, in submission order. ALL is the only filter.
        /// </summary>
        public void Find(List<BaseLight> list, ObjectFilter filter)
        {
            list.AddRange(m_Lights);
        }

        internal void Add(BaseLight light)
        {
            m_Lights.Add(light);
        }

        internal void Clear()
        {
            m_Lights.Clear();
        }

        #endregion
    }

    /// <summary>
    /// Takes ownership of rendering resources. Nothing is rendered, so nothing is kept.
    /// </summary>
    public class ResourceManager
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        public void AssignOwnership(object resource)
        {
        }
    }

    /// <summary>
    /// The scene's container of managers: objects, lights, rendering and any added manager.
    /// </summary>
    public class SceneInterface
    {
        #region Fields

        private readonly List<IManager> m_Managers = new List<IManager>();

        #endregion

        #region Properties

        /// <summary>
        /// The submitted objects.
        /// </summary>
        public ObjectManager ObjectManager { get; private set; }

        /// <summary>
        /// The submitted lights.
        /// </summary>
        public LightManager LightManager { get; private set; }

        /// <summary>
        /// The renderer (draws nothing).
        /// </summary>
        public RenderManager RenderManager { get; private set; }

        /// <summary>
        /// The resource owner (keeps nothing).
        /// </summary>
        public ResourceManager ResourceManager { get; private set; }

        /// <summary>
        /// The scene editor, which is never attached.
        /// </summary>
        public EditorManager Editor { get; private set; }

        /// <summary>
        /// Whether rendering statistics are shown; only stored.
        /// </summary>
        public bool ShowStatistics { get; set; }

        #endregion

        #region Init

        /// <summary>
        /// Creates a scene interface; its object, light, render and resource managers and its
        /// editor exist from the start.
        /// </summary>
        public SceneInterface()
        {
            ObjectManager = new ObjectManager();
            LightManager = new LightManager();
            RenderManager = new RenderManager();
            ResourceManager = new ResourceManager();
            Editor = new EditorManager();
        }

        /// <summary>
        /// The default managers already exist (see the constructor); the choices are ignored.
        /// </summary>
        public void CreateDefaultManagers(RenderingSystemType renderingSystem, CollisionSystemType collisionSystem, bool createEditor)
        {
        }

        /// <summary>
        /// Adds a manager; it is updated by Update, unloaded by Unload and found by GetManager.
        /// </summary>
        public void AddManager(IManager manager)
        {
            m_Managers.Add(manager);
        }

        /// <summary>
        /// Returns the first added manager of type T, or null when there is none. The flag is not
        /// used.
        /// </summary>
        public T GetManager<T>(bool required) where T : class
        {
            foreach (IManager manager in m_Managers)
            {
                T found = manager as T;
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void ApplyPreferences(SystemPreferences preferences)
        {
        }

        #endregion

        #region Scene

        /// <summary>
        /// Registers the scene's objects and lights so the object and light managers find them.
        /// </summary>
        public void Submit(Scene scene)
        {
            foreach (SceneObject sceneObject in scene.Objects)
            {
                ObjectManager.Add(sceneObject);
            }

            foreach (BaseLight light in scene.Lights)
            {
                LightManager.Add(light);
            }
        }

        /// <summary>
        /// Updates the added managers, in the order they were added.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (IManager manager in m_Managers.ToArray())
            {
                manager.Update(gameTime);
            }
        }

        /// <summary>
        /// Removes every submitted object and light and unloads the added managers, which stay
        /// added.
        /// </summary>
        public void Unload()
        {
            ObjectManager.Clear();
            LightManager.Clear();
            foreach (IManager manager in m_Managers)
            {
                manager.Unload();
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void BeginFrameRendering(SceneState sceneState)
        {
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void EndFrameRendering()
        {
        }

        #endregion
    }

    #endregion

    #region Core system and settings

    /// <summary>
    /// SunBurn's core system. Holds nothing.
    /// </summary>
    public class SunBurnCoreSystem
    {
        /// <summary>
        /// Creates the core system; the arguments are not used.
        /// </summary>
        public SunBurnCoreSystem(IServiceProvider services, ContentManager content)
        {
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Unload()
        {
        }
    }

    /// <summary>
    /// Global environment of a scene.
    /// </summary>
    public class SceneEnvironment
    {
        /// <summary>
        /// How far the camera sees (the far plane). Defaults to 10000, beyond the highest camera
        /// the game places (4000 units above the robot).
        /// </summary>
        public float VisibleDistance { get; set; } = 10000f;
    }

    /// <summary>
    /// Rendering quality settings; only stored.
    /// </summary>
    public class SystemPreferences
    {
        /// <summary>
        /// Post-processing quality.
        /// </summary>
        public DetailPreference PostProcessingDetail { get; set; }

        /// <summary>
        /// Effect quality.
        /// </summary>
        public DetailPreference EffectDetail { get; set; }

        /// <summary>
        /// Lighting quality.
        /// </summary>
        public DetailPreference LightingDetail { get; set; }

        /// <summary>
        /// Shadow quality level.
        /// </summary>
        public DetailPreference ShadowDetail { get; set; }

        /// <summary>
        /// Texture filtering.
        /// </summary>
        public SamplingPreference TextureSampling { get; set; }

        /// <summary>
        /// Shadow resolution factor.
        /// </summary>
        public float ShadowQuality { get; set; }
    }

    /// <summary>
    /// Per-frame render state. Nothing is rendered.
    /// </summary>
    public class SceneState
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen)
        {
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void EndFrameRendering()
        {
        }
    }

    /// <summary>
    /// Loading and caching pool for scene content. Holds nothing.
    /// </summary>
    public class ContentRepository
    {
    }

    /// <summary>
    /// SunBurn's splash screen component. Shows nothing.
    /// </summary>
    public class SplashScreenGameComponent
    {
    }

    #endregion
}

namespace SynapseGaming.LightingSystem.Rendering
{
    #region Scene objects

    /// <summary>
    /// A placed object of a scene: a name, a world transform, an object-space bounding box and,
    /// optionally, a collision move that owns the transform.
    /// </summary>
    public class SceneObject : SceneEntity
    {
        #region Fields

        private Matrix m_World;
        private BoundingBox m_ObjectBoundingBox;
        private ICollisionMove m_CollisionMove;

        #endregion

        #region Init

        /// <summary>
        /// Creates an object with a name, a world transform and a bounding box in object space.
        /// </summary>
        public SceneObject(string name, Matrix world, BoundingBox objectBoundingBox)
        {
            Name = name;
            m_World = world;
            m_ObjectBoundingBox = objectBoundingBox;
            Visibility = ObjectVisibility.Rendered;
            UpdateType = UpdateType.Dynamic;
            RenderableMeshes = new List<RenderableMesh>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The world transform. With a collision move attached it is the move's transform, so
        /// setting either moves both.
        /// </summary>
        public override Matrix World
        {
            get
            {
                if (m_CollisionMove != null)
                {
                    return m_CollisionMove.World;
                }

                return m_World;
            }
            set
            {
                m_World = value;
                if (m_CollisionMove != null)
                {
                    m_CollisionMove.World = value;
                }
            }
        }

        /// <summary>
        /// The collision move. Attaching one hands it the object's current World.
        /// </summary>
        public ICollisionMove CollisionMove
        {
            get { return m_CollisionMove; }
            set
            {
                m_CollisionMove = value;
                if (m_CollisionMove != null)
                {
                    m_CollisionMove.World = m_World;
                }
            }
        }

        /// <summary>
        /// How the object is drawn (only stored).
        /// </summary>
        public ObjectVisibility Visibility { get; set; }

        /// <summary>
        /// Whether the scene updates the object (only stored).
        /// </summary>
        public UpdateType UpdateType { get; set; }

        /// <summary>
        /// The object's meshes; empty unless filled by whoever builds the object.
        /// </summary>
        public List<RenderableMesh> RenderableMeshes { get; private set; }

        /// <summary>
        /// The object-space bounding box moved by World (the box around its eight transformed
        /// corners).
        /// </summary>
        public BoundingBox WorldBoundingBox
        {
            get
            {
                Vector3[] corners = m_ObjectBoundingBox.GetCorners();
                Matrix world = World;
                for (int i = 0; i < corners.Length; i++)
                {
                    corners[i] = Vector3.Transform(corners[i], world);
                }

                return BoundingBox.CreateFromPoints(corners);
            }
        }

        #endregion
    }

    /// <summary>
    /// One mesh of a scene object.
    /// </summary>
    public class RenderableMesh
    {
        /// <summary>
        /// The effect the mesh is drawn with.
        /// </summary>
        public Effect Effect { get; set; }
    }

    #endregion

    #region Rendering

    /// <summary>
    /// The scene renderer. Draws nothing.
    /// </summary>
    public class RenderManager
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Render()
        {
        }
    }

    /// <summary>
    /// Render targets used by the renderer. None are created.
    /// </summary>
    public class FrameBuffers
    {
        /// <summary>
        /// Creates the frame buffers description; nothing is allocated.
        /// </summary>
        public FrameBuffers(int width, int height, DetailPreference precision, DetailPreference antialiasing)
        {
        }
    }

    /// <summary>
    /// SunBurn's sprite batching service. Holds nothing.
    /// </summary>
    public class SpriteManager
    {
    }

    #endregion
}

namespace SynapseGaming.LightingSystem.Lights
{
    /// <summary>
    /// Base class of scene lights.
    /// </summary>
    public abstract class BaseLight
    {
        /// <summary>
        /// The name the scene gave the light.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// A cone-shaped light.
    /// </summary>
    public class SpotLight : BaseLight
    {
        /// <summary>
        /// The size of the lit volume.
        /// </summary>
        public float Volume { get; set; }
    }

    /// <summary>
    /// A light shining in one direction everywhere.
    /// </summary>
    public class DirectionalLight : BaseLight
    {
    }
}

namespace SynapseGaming.LightingSystem.Collision
{
    /// <summary>
    /// Collision behaviour attached to a scene object; it owns the object's world transform.
    /// </summary>
    public interface ICollisionMove
    {
        /// <summary>
        /// The transform the owning scene object's World reads and writes.
        /// </summary>
        Matrix World { get; set; }
    }

    /// <summary>
    /// One hit of a ray cast.
    /// </summary>
    public struct RayCollisionPoint
    {
        /// <summary>
        /// Creates a hit on an object at a point.
        /// </summary>
        public RayCollisionPoint(SceneObject contactObject, Vector3 contactPoint)
        {
            ContactObject = contactObject;
            ContactPoint = contactPoint;
        }

        /// <summary>
        /// The object that was hit; null in a default value.
        /// </summary>
        public SceneObject ContactObject { get; private set; }

        /// <summary>
        /// Where the ray entered the object's world box (the ray's start if it began inside).
        /// </summary>
        public Vector3 ContactPoint { get; private set; }
    }
}

namespace SynapseGaming.LightingSystem.Editor
{
    /// <summary>
    /// The in-game scene editor, which is never attached here.
    /// </summary>
    public class EditorManager
    {
        /// <summary>
        /// Always false.
        /// </summary>
        public bool EditorAttached
        {
            get { return false; }
        }
    }
}

namespace SynapseGaming.LightingSystem.Effects
{
    /// <summary>
    /// Base of SunBurn's material effects.
    /// </summary>
    public class BaseMaterialEffect : Effect
    {
        /// <summary>
        /// Creates a material effect as a copy of another effect.
        /// </summary>
        public BaseMaterialEffect(Effect cloneSource)
            : base(cloneSource)
        {
        }

        /// <summary>
        /// The self-lit colour added to the surface; only stored.
        /// </summary>
        public Vector3 EmissiveColor { get; set; }
    }
}

namespace SynapseGaming.LightingSystem.Components
{
    /// <summary>
    /// Base of components attached to a scene entity.
    /// </summary>
    [Serializable]
    public abstract class BaseComponentAutoSerialization<T> where T : class, ISceneEntity
    {
        #region Properties

        /// <summary>
        /// The entity the component is attached to.
        /// </summary>
        public T ParentObject { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Called once when the component starts. Does nothing here.
        /// </summary>
        public virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Called each update while the component is attached. Does nothing here.
        /// </summary>
        public virtual void OnUpdate(GameTime gameTime)
        {
        }

        #endregion
    }
}

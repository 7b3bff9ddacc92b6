using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;

namespace MazeGame
{
    /// <summary>
    /// The sky around the level, which turns slowly about its Y axis.
    /// </summary>
    public class SkyDome
    {
        #region Fields

        /// <summary>
        /// Radians turned per update.
        /// </summary>
        private const float TurnSpeed = 0.0002f;

        SceneObject m_SkyDomeSceneObject;

        #endregion

        #region Init

        public SkyDome(SceneObject sceneObject)
        {
            m_SkyDomeSceneObject = sceneObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns the dome a little about its own Y axis.
        /// </summary>
        public void Update()
        {
            m_SkyDomeSceneObject.World = Matrix.CreateRotationY(TurnSpeed) * m_SkyDomeSceneObject.World;
        }

        #endregion
    }
}

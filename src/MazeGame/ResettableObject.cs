/*
 * Stores a scene object's world matrix when constructed so that Reset can put the object back
 * there. Only the transform is restored.
 */
using SynapseGaming.LightingSystem.Rendering;
using Microsoft.Xna.Framework;

namespace MazeGame
{
    public class ResettableObject
    {
        SynapseGaming.LightingSystem.Rendering.SceneObject m_PickupSceneObject;
        Matrix m_StartingMatrix;

        public ResettableObject(SceneObject sceneObject)
        {
            this.m_PickupSceneObject = sceneObject;
            this.m_StartingMatrix = sceneObject.World.Clone();
        }

        public void Reset()
        {
            m_PickupSceneObject.World = m_StartingMatrix;
        }
    }
}

/*
 * Places a small scene object under a parent entity and turns it toward an objective, like a
 * ground-level arrow. It starts hidden; SetObjectiveLocation stores the target and shows it.
 * SetParentEntity must be called before Update, because Update reads the parent's position.
 * Direction is measured from the object's own physics entity, not from the parent.
 */
using SynapseGaming.LightingSystem.Rendering;
using BEPUphysics.Entities;
using BEPUPlugin;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework;

namespace MazeGame
{
    public class ObjectivePointer
    {
        BEPUphysics.Entities.Entity m_PhysicsEntity;
        SynapseGaming.LightingSystem.Rendering.SceneObject m_SceneObject;
        BEPUphysics.Entities.Entity m_ParentPhysicsEntity;

        float completeThreshold = 0.5f;

        Matrix m_ObjecticeLocation;

        public ObjectivePointer(SceneObject sceneObject)
        {
            m_SceneObject = sceneObject;
            // The physics entity comes from the scene object's BEPU collision move, so the scene
            // object must have one.
            m_PhysicsEntity = (m_SceneObject.CollisionMove as BEPUCollisionMove).PhysicsComponent.PhysicsEntity as BEPUphysics.Entities.Entity;
            m_SceneObject.Visibility = ObjectVisibility.None;
        }

        public void Update()
        {
            // Figure out vector between the entity and the objective
            Vector3 VectorToForward = Vector3.Normalize(m_ObjecticeLocation.Translation - m_PhysicsEntity.Position);

            // Hides when both horizontal parts of the unit direction are under 0.5, meaning the
            // objective is mostly above or below. For example, (0.3, 0.9, 0.3) hides. Update never
            // shows it again, and placement below still runs while hidden.
            if (VectorToForward.X < completeThreshold && VectorToForward.X > -completeThreshold &&
                VectorToForward.Z < completeThreshold && VectorToForward.Z > -completeThreshold)
            {
                Hide();
            }
            
            // Dropping Y keeps the pointer level, turning only around the vertical axis.
            Vector3 FlatDirection = new Vector3(VectorToForward.X, 0, VectorToForward.Z);
            Matrix targetMatrix = Matrix.CreateWorld(
                m_ParentPhysicsEntity.Position + new Vector3(0, -2, 0), 
                FlatDirection, 
                Vector3.Up);

            m_SceneObject.World = Matrix.CreateScale(0.05f) * targetMatrix;
        }

        public void SetParentEntity(BEPUphysics.Entities.Entity parentEntity)
        {
            m_ParentPhysicsEntity = parentEntity;
        }

        public void SetObjectiveLocation(Matrix objectiveLocation)
        {
            m_ObjecticeLocation = objectiveLocation;
            Show();
        }

        public void Show()
        {
            m_SceneObject.Visibility = ObjectVisibility.Rendered;
        }

        public void Hide()
        {
            m_SceneObject.Visibility = ObjectVisibility.None;
        }

    }
}

/*
 * A camera whose position and look-at target are set once in the constructor. Update and
 * HandleInput do nothing, so the view only changes if a new instance is made. IsCameraActive just
 * reports the public IsActive flag, which the owner sets.
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;
using GameStateManagement;

namespace MazeGame
{
    public class FixedCamera : ICamera
    {
        public bool IsActive = false;
        Vector3 m_Lookat;
        Vector3 m_CameraLocation;

        public FixedCamera(Vector3 lookat, Vector3 cameraLocation)
        {
            m_CameraLocation = cameraLocation;
            m_Lookat = lookat;
        }

        public bool IsCameraActive()
        {
            return IsActive;
        }

        public void Update(SceneInterface sceneInterface, Matrix PlayerMatrix, Quaternion playerOrientation)
        {
            // Doesn't need an update.
        }

        public Matrix GetViewMatrix()
        {
            // World up is the up vector, so a camera looking straight up or down from its location
            // would give a degenerate view matrix.
            return Matrix.CreateLookAt(m_CameraLocation, m_Lookat, Vector3.Up);
        }

        public void HandleInput(InputState Input, int PlayerIndex)
        {
            // Doesn't handle input.
        }

        public Vector3 CamearLookAt
        {
            get { return m_Lookat; }
        }

        public Vector3 CameraPosition
        {
            get { return m_CameraLocation; }
        }

        public Vector3 GetCameraPosition()
        {
            return CameraPosition;
        }

        public CameraType GetCameraType()
        {
            return CameraType.Fixed;
        }
    }
}

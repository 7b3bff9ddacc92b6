/*
 * Orbit camera that circles an object's position. It starts 2000 units along the object's Forward
 * (by subtracting Backward) and 1000 units up. Each GetViewMatrix call turns it about the vertical
 * axis, while Update and HandleInput do nothing.
 */
using Microsoft.Xna.Framework;
using GameStateManagement;
using SynapseGaming.LightingSystem.Core;
using BEPUPlugin;
using Microsoft.Xna.Framework.Input;

namespace MazeGame
{

    public class RotatingCamera : ICamera
    {

        Vector3 LookAtPosition;
        Vector3 CameraLocation;

        #region Init

        public RotatingCamera(Matrix objectToRotateAround)
        {
            LookAtPosition = objectToRotateAround.Translation;
            CameraLocation = objectToRotateAround.Translation - objectToRotateAround.Backward * 2000 + objectToRotateAround.Up * 1000;
        }

        #endregion

        #region Methods

        public void Update(SceneInterface sceneInterface, Matrix PlayerMatrix, Quaternion playerOrientation)
        {
      
        }

        public Matrix GetViewMatrix()
        {
            // Rotates the offset from the centre by 0.001 radians per call, keeping height and
            // radius. A full turn takes about 6283 calls, so the speed follows how often the view
            // is requested.
            this.CameraLocation = Vector3.Transform(CameraLocation - LookAtPosition, Matrix.CreateRotationY(0.001f)) + LookAtPosition;
            return Matrix.CreateLookAt(CameraLocation, LookAtPosition, Vector3.Up);
        }

        public void HandleInput(InputState Input, int PlayerIndex)
        {
        }

        public Vector3 GetCameraPosition()
        {
            return CameraLocation;
        }

        public CameraType GetCameraType()
        {
            return CameraType.Rotating;
        }

        #endregion

    }
}

using System.Collections.Generic;
using System.Linq;
using GameStateManagement;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace MazeGame
{
    /// <summary>
    /// Class responsible for managing in game cameras
    /// </summary>
    public class CameraManager
    {
        ICamera m_CurrentCamera;
        ICamera m_PrevoiusCamera;
        RotatingCamera m_RotatingCamera;
        OverheadCamera m_OverheadCamera;
        BehindPlayerCamera m_BehindPlayerCamera;
        FixedCamera m_FixedCamera;
        /// <summary>
        /// Set by Pause and cleared by Play so repeated pauses don't overwrite the saved camera
        /// with the rotating one.
        /// </summary>
        bool IsPaused;

        /// <summary>
        /// The order sets what ToggleCurrentCamera cycles through: behind, overhead, rotating. The
        /// fixed camera is never part of it.
        /// </summary>
        List<ICamera> m_Cameras; //we want the user to be able to toggle between these cameras
        int m_CamerasIndex;

        /// <summary>
        /// Pause the game
        /// </summary>
        public void Pause()
        {
            if (!IsPaused) //check we're not already paused
            {
                m_PrevoiusCamera = m_CurrentCamera;
                m_CurrentCamera = m_RotatingCamera;
                IsPaused = true;
            }
        }
        /// <summary>
        /// Unpause the game
        /// </summary>
        public void Play()
        {
            if (IsPaused)
            {
                // Play restores whatever was saved, including a camera stored by SaveCurrentCamera
                // since pausing.
                m_CurrentCamera = m_PrevoiusCamera;
                IsPaused = false;
            }
        }

        public void SaveCurrentCamera()
        {
            m_PrevoiusCamera = m_CurrentCamera;
        }

        /// <summary>
        /// Create a new CameraManager object
        /// </summary>
        /// <param name="PlayerMatrix"></param>
        /// <param name="StartingCamera"></param>
        public CameraManager(Matrix PlayerMatrix, CameraType StartingCamera)
        {
            m_BehindPlayerCamera = new BehindPlayerCamera(PlayerMatrix);
            m_OverheadCamera = new OverheadCamera(PlayerMatrix);
            m_RotatingCamera = new RotatingCamera(PlayerMatrix);
            m_Cameras = new List<ICamera>();
            m_Cameras.Add(m_BehindPlayerCamera);
            m_Cameras.Add(m_OverheadCamera);
            m_Cameras.Add(m_RotatingCamera);
            m_CamerasIndex = 0;

            // A fixed camera needs a look-at point and position, so a fixed start begins behind
            // the player until SwitchToFixedCamera is called.
            if (StartingCamera == CameraType.BehindPlayer || StartingCamera == CameraType.Fixed)
            {
                m_CurrentCamera = m_BehindPlayerCamera;
            }
            else if (StartingCamera == CameraType.AbovePlayer)
            {
                m_CurrentCamera = m_OverheadCamera;
            }
            else if (StartingCamera == CameraType.Rotating)
            {
                m_CurrentCamera = m_RotatingCamera;
            }
        }
        /// <summary>
        /// Get the current camera
        /// </summary>
        public ICamera CurrentCamera
        {
            get { return m_CurrentCamera; }
        }

        /// <summary>
        /// update the camera with everything that it needs to position the camera
        /// </summary>
        /// <param name="sceneInterface"></param>
        /// <param name="PlayerMatrix"></param>
        /// <param name="PlayerOrientation"></param>
        public void UpdateCamera(SceneInterface sceneInterface, Matrix PlayerMatrix, Quaternion PlayerOrientation)
        {
            m_CurrentCamera.Update(sceneInterface, PlayerMatrix, PlayerOrientation);
        }

        /// <summary>
        /// Get the current camers view matrix
        /// </summary>
        /// <returns></returns>
        public Matrix GetViewMatrix()
        {
            return m_CurrentCamera.GetViewMatrix();
        }

        /// <summary>
        /// Get the projectin matrix for the current camera
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public Matrix GetProjectionMatrix(ScreenManager manager)
        {
            // Field of view is 70 degrees and the near plane is 0.1. The far plane follows the
            // environment's visible distance, so distant geometry beyond it is clipped.
            return Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(70.0f), manager.GraphicsDevice.Viewport.AspectRatio, 0.1f, manager.environment.VisibleDistance);
        }

        /// <summary>
        /// Get the position of the current camera
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCameraPosition()
        {
            return m_CurrentCamera.GetCameraPosition();
        }

        /// <summary>
        /// Gets in game player inpute
        /// </summary>
        /// <param name="Input"></param>
        /// <param name="PlayerIndex"></param>
        public void HandleCameraInput(InputState Input, int PlayerIndex)
        {
            m_CurrentCamera.HandleInput(Input, PlayerIndex);
        }

        /// <summary>
        /// set the camera to have an overhead view
        /// </summary>
        public void SwitchToOverheadCamera()
        {
            m_CurrentCamera = m_OverheadCamera;
        }
        /// <summary>
        /// set the camera to have a third person view
        /// </summary>
        public void SwitchToBehindPlayerCamera()
        {
            m_CurrentCamera = m_BehindPlayerCamera;
        }
        /// <summary>
        /// set the camera to be permenantly in one place
        /// </summary>
        /// <param name="cameraLookat"></param>
        /// <param name="cameraPosition"></param>
        public void SwitchToFixedCamera(Vector3 cameraLookat, Vector3 cameraPosition)
        {
            // A new fixed camera is made only when the position or look-at point changes, so
            // repeated calls with the same view reuse it.
            if (m_FixedCamera == null || m_FixedCamera.CameraPosition != cameraPosition || m_FixedCamera.CamearLookAt != cameraLookat)
            {
                m_FixedCamera = new FixedCamera(cameraLookat, cameraPosition);
            }
            m_CurrentCamera = m_FixedCamera;
        }
        /// <summary>
        /// set the camera to rotate around an object
        /// </summary>
        public void SwitchToRotatingCamera()
        {
            m_CurrentCamera = m_RotatingCamera;
        }

        /// <summary>
        /// cycle through the cameras
        /// </summary>
        public void ToggleCurrentCamera()
        {
            // The index advances independently of direct switches, so toggling after SwitchTo...
            // continues from the last toggled position.
            m_CamerasIndex++;
            if (m_CamerasIndex > m_Cameras.Count - 1)
            {
                m_CamerasIndex = 0;
            }
            m_CurrentCamera = m_Cameras.ElementAt(m_CamerasIndex);
        }

        /// <summary>
        /// Set the object that the camera should rotate around
        /// </summary>
        /// <param name="objectToRotateAround"></param>
        public void SetRotatingCameraFocus(Matrix objectToRotateAround)
        {
            // The toggle list takes the new instance; the current camera keeps the old one until
            // the next switch.
            int index = m_Cameras.IndexOf(m_RotatingCamera);
            m_RotatingCamera = new RotatingCamera(objectToRotateAround);
            m_Cameras[index] = m_RotatingCamera;
        }

        public void SetPlayerCameraFocus(Matrix playerMatrix)
        {
            // The toggle list and any current reference still point to the previous instance,
            // which follows the player matrix given to each update all the same.
            m_BehindPlayerCamera = new BehindPlayerCamera(playerMatrix);
        }
    }
}

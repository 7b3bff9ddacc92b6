/*
 * Chase camera that sits behind and above the player, lets the triggers change its height, and
 * pulls in when something lies between the player and the camera. The constructor and Update place
 * the camera the same way, so GetViewMatrix works before the first Update. HandleInput changes the
 * zoom that the next Update reads.
 */
using System;
using Microsoft.Xna.Framework;
using GameStateManagement;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using BEPUPlugin;
using System.Linq;
using System.Collections.Generic;
using SynapseGaming.LightingSystem.Collision;

namespace MazeGame
{

    class BehindPlayerCamera : ICamera
    {

        #region Members

        Vector3 LookAtPosition;
        Vector3 CameraLocation;
        /// <summary>
        /// Scales only the height term and is clamped to 1..5, so the camera stays 250 units behind
        /// and 100 to 500 units above the player.
        /// </summary>
        float CameraZoomAmount = 1f;

        #endregion

        #region Init

        public BehindPlayerCamera(Matrix PlayerMatrix)
        {
            CameraLocation = PlayerMatrix.Translation - PlayerMatrix.Forward * 250 + PlayerMatrix.Up * 100 * CameraZoomAmount;
            LookAtPosition = PlayerMatrix.Translation + PlayerMatrix.Up * 10;
        }

        #endregion

        #region Methods

        public Matrix GetViewMatrix()
        {
            return Matrix.CreateLookAt(CameraLocation, LookAtPosition, Vector3.Up);
        }

        public void HandleInput(InputState Input, int PlayerIndex)
        {
            GamePadState gamepadState = Input.CurrentGamePadStates[PlayerIndex];

            // Triggers read 0..1, so each call moves the zoom by at most 0.1. The left trigger
            // raises the camera, the right lowers it, and both fully pressed cancel out.
            CameraZoomAmount += gamepadState.Triggers.Left / 10;
            CameraZoomAmount -= gamepadState.Triggers.Right / 10;

            if (CameraZoomAmount < 1)
            {
                CameraZoomAmount = 1;
            }

            if (CameraZoomAmount > 5)
            {
                CameraZoomAmount = 5;
            }
        }

        public void Update(SceneInterface sceneInterface, Matrix PlayerMatrix, Quaternion playerOrientation)
        {
            CameraLocation = PlayerMatrix.Translation - PlayerMatrix.Forward * 250 + PlayerMatrix.Up * 100 * CameraZoomAmount;
            LookAtPosition = PlayerMatrix.Translation + PlayerMatrix.Up * 10;

            #region First Check

            List<RayCollisionPoint> listOfCross = new List<RayCollisionPoint>();
            var manager = sceneInterface.GetManager<BEPUPhysicsManager>(false);

            // The ray runs from the look-at point out to the camera, so its hits are the objects
            // between the player and the camera.
            manager.RayCast(listOfCross, LookAtPosition, CameraLocation);
            if (listOfCross.Any(h => h.ContactObject.Name != "Robot"))
            {
                var blockHit = listOfCross.Where(h => h.ContactObject.Name.Contains("Block")).FirstOrDefault();

                if (blockHit.ContactObject != null)
                {
                    Vector3 towardLookAt = LookAtPosition - blockHit.ContactPoint;
                    // Puts the camera a tenth of the way from the hit toward the player: a hit 100
                    // units from the look-at point leaves the camera 90 units away.
                    CameraLocation = blockHit.ContactPoint + towardLookAt / 10;

                    var distance = Vector3.Distance(CameraLocation, LookAtPosition);

                    if (distance < 5)
                    {
                        // Lifts the camera more the closer it is: at distance 2 it rises by 2.5.
                        CameraLocation.Y += 5 / distance;
                    }
                }
            }
            #endregion
        }

        public Vector3 GetCameraPosition()
        {
            return CameraLocation;
        }

        public CameraType GetCameraType()
        {
            return CameraType.BehindPlayer;
        }

        #endregion

    }
}

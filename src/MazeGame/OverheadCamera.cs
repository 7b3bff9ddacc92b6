/*
 * Camera that hovers high above the player, looking down at a point 10 units above the player's
 * position. HandleInput changes a zoom factor from the Z and X keys and the gamepad triggers,
 * clamping it to the range 1 to 5. Update rebuilds the camera position from that factor and the
 * player's matrix, so a zoom change shows in GetViewMatrix only after the next Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using GameStateManagement;

namespace MazeGame
{
    class OverheadCamera : ICamera
    {
        private Vector3 LookAtPosition;
        private Vector3 CameraLocation;
        private float CameraZoomAmount = 1f;

        /*
         * Constructor for Overhead Camera
         */
        public OverheadCamera(Matrix PlayerMatrix)
        {

       
            CameraLocation = PlayerMatrix.Translation - (PlayerMatrix.Forward * 100) + (PlayerMatrix.Up * CameraZoomAmount * 500);
            LookAtPosition = PlayerMatrix.Translation + (PlayerMatrix.Up * 10);
            
        }

        /*
         * Builds View Matrix for current camera location
         */
        public Matrix GetViewMatrix()
        {
            return Matrix.CreateLookAt(CameraLocation, LookAtPosition, Vector3.Up);
        }


        public void HandleInput(InputState Input, int PlayerIndex)
        {
            KeyboardState keyboardState = Input.CurrentKeyboardStates[PlayerIndex];
            GamePadState gamePadState = Input.CurrentGamePadStates[PlayerIndex];

            if (keyboardState.IsKeyDown(Keys.Z))
            {
                CameraZoomAmount += 0.1f;
            }

            if (keyboardState.IsKeyDown(Keys.X))
            {
                CameraZoomAmount -= 0.1f;
            }

            // A fully pressed trigger changes the zoom by 0.1 per call, the same as a held key;
            // pressing both triggers together cancels out.
            CameraZoomAmount += (gamePadState.Triggers.Left) / 10;
            CameraZoomAmount -= (gamePadState.Triggers.Right) / 10;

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

            // Height is the zoom times 800 along the player's up axis: zoom 1 gives 800 units and
            // the clamped maximum of 5 gives 4000. The constructor uses 500 up and 100 back
            // instead, so the first Update moves the camera.
            CameraLocation = PlayerMatrix.Translation - (PlayerMatrix.Forward * 10) + (PlayerMatrix.Up * CameraZoomAmount * 800);
            LookAtPosition = PlayerMatrix.Translation + (PlayerMatrix.Up * 10);



        }
        
        public Vector3 GetCameraPosition()
        {
            return CameraLocation;
        }

        public CameraType GetCameraType()
        {
            return CameraType.AbovePlayer;
        }
    }
}

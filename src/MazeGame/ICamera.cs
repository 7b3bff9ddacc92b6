using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;
using GameStateManagement;

namespace MazeGame
{
    /// <summary>
    /// The kinds of camera the game uses.
    /// </summary>
    public enum CameraType
    {
        BehindPlayer,
        AbovePlayer,
        Fixed,
        Rotating,
    }

    /// <summary>
    /// A camera that the CameraManager can make current.
    /// </summary>
    public interface ICamera
    {
        /// <summary>
        /// Follows the player's world matrix and orientation.
        /// </summary>
        void Update(SceneInterface sceneInterface, Matrix PlayerMatrix, Quaternion playerOrientation);

        Matrix GetViewMatrix();

        void HandleInput(InputState Input, int PlayerIndex);

        Vector3 GetCameraPosition();

        CameraType GetCameraType();
    }
}

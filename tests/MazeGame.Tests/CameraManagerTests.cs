using Microsoft.Xna.Framework;
using Xunit;

namespace MazeGame.Tests
{
    public class CameraManagerTests
    {
        static CameraManager CreateManager()
        {
            return new CameraManager(Matrix.Identity, CameraType.BehindPlayer);
        }

        static CameraType Current(CameraManager manager)
        {
            return manager.CurrentCamera.GetCameraType();
        }

        /// <summary>
        /// Toggling cycles behind → overhead → rotating → behind, and a fixed camera in use is left
        /// for the next camera of the cycle, never toggled back to.
        /// </summary>
        [Fact]
        public void ToggleCurrentCamera_CyclesPlayerCamerasSkippingFixed()
        {
            CameraManager manager = CreateManager();
            ICamera behind = manager.CurrentCamera;
            manager.SwitchToFixedCamera(Vector3.Zero, new Vector3(0, 10, 10));

            manager.ToggleCurrentCamera();
            Assert.Equal(CameraType.AbovePlayer, Current(manager));
            manager.ToggleCurrentCamera();
            Assert.Equal(CameraType.Rotating, Current(manager));
            manager.ToggleCurrentCamera();
            Assert.Same(behind, manager.CurrentCamera);
        }

        /// <summary>
        /// An overhead start begins overhead; a fixed start, having no view yet, begins behind the
        /// player.
        /// </summary>
        [Theory]
        [InlineData(CameraType.AbovePlayer, CameraType.AbovePlayer)]
        [InlineData(CameraType.Fixed, CameraType.BehindPlayer)]
        public void Constructor_StartsWithACurrentCameraForEveryType(CameraType startingCamera, CameraType expected)
        {
            CameraManager manager = new CameraManager(Matrix.Identity, startingCamera);

            Assert.Equal(expected, Current(manager));
        }

        /// <summary>
        /// After a new focus, toggling to the rotating camera circles the new object.
        /// </summary>
        [Fact]
        public void SetRotatingCameraFocus_ToggleReachesCameraAroundNewFocus()
        {
            CameraManager manager = CreateManager();
            Matrix focus = Matrix.CreateTranslation(500, 0, 0);
            manager.SetRotatingCameraFocus(focus);

            manager.ToggleCurrentCamera();
            manager.ToggleCurrentCamera();

            Assert.Equal(new RotatingCamera(focus).GetCameraPosition(), manager.GetCameraPosition());
        }

        /// <summary>
        /// A transition to a point lower on some axes moves a step per update, reaches the end
        /// after the transition time and then finishes.
        /// </summary>
        [Fact]
        public void CameraTransition_ReachesEndBelowStartThenFinishes()
        {
            Vector3 end = new Vector3(10, -5, 0);
            CameraTransition transition = new CameraTransition(5, Vector3.Zero, end);

            Assert.Equal(new Vector3(2, -1, 0), transition.UpdatePosition());
            for (int i = 0; i < 4; i++)
            {
                transition.UpdatePosition();
            }
            Assert.True(transition.IsActive);
            Assert.True(Vector3.Distance(end, transition.UpdatePosition()) < 0.001f);
            Assert.False(transition.IsActive);
        }

        [Fact]
        public void PauseThenPlay_ShowsRotatingThenRestoresPreviousCamera()
        {
            CameraManager manager = CreateManager();
            manager.SwitchToOverheadCamera();
            ICamera overhead = manager.CurrentCamera;

            manager.Pause();
            Assert.Equal(CameraType.Rotating, Current(manager));

            manager.Play();
            Assert.Same(overhead, manager.CurrentCamera);
        }

        /// <summary>
        /// A second Pause must not save the rotating camera over the one Play restores.
        /// </summary>
        [Fact]
        public void Pause_Twice_KeepsCameraSavedByFirstPause()
        {
            CameraManager manager = CreateManager();
            manager.SwitchToOverheadCamera();
            ICamera overhead = manager.CurrentCamera;

            manager.Pause();
            manager.Pause();
            manager.Play();

            Assert.Same(overhead, manager.CurrentCamera);
        }

        /// <summary>
        /// Play without a pause has nothing to restore and keeps the current camera.
        /// </summary>
        [Fact]
        public void Play_WithoutPause_KeepsCurrentCamera()
        {
            CameraManager manager = CreateManager();
            manager.SwitchToOverheadCamera();
            ICamera overhead = manager.CurrentCamera;

            manager.Play();

            Assert.Same(overhead, manager.CurrentCamera);
        }

        /// <summary>
        /// The same view reuses the fixed camera; a change of look-at point or of position makes a
        /// new one with that view.
        /// </summary>
        [Theory]
        [InlineData(0f, 0f, true)]
        [InlineData(5f, 0f, false)]
        [InlineData(0f, 5f, false)]
        public void SwitchToFixedCamera_ReusesCameraOnlyForSameView(float lookAtShift, float positionShift, bool reused)
        {
            CameraManager manager = CreateManager();
            Vector3 lookAt = new Vector3(1, 2, 3);
            Vector3 position = new Vector3(10, 20, 30);
            manager.SwitchToFixedCamera(lookAt, position);
            ICamera first = manager.CurrentCamera;
            manager.SwitchToBehindPlayerCamera();

            Vector3 newLookAt = lookAt + new Vector3(lookAtShift);
            Vector3 newPosition = position + new Vector3(positionShift);
            manager.SwitchToFixedCamera(newLookAt, newPosition);

            FixedCamera current = Assert.IsType<FixedCamera>(manager.CurrentCamera);
            Assert.Equal(reused, ReferenceEquals(first, current));
            Assert.Equal(newLookAt, current.CamearLookAt);
            Assert.Equal(newPosition, current.CameraPosition);
        }
    }
}

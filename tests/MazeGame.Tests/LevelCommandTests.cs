/*
 * Tests LevelCommand's prompts, its automatic commands and SetCamera, and then Level 1's command
 * sequence, each against a live game from GameHarness. Prompts and levels are driven by passing
 * KeyboardState or GamePadState values straight to Update and UpdateLevelCommands, not through the
 * harness's keyboard, so no frames need to be stepped. Camera results are read back from the
 * CameraManager that CreateHarness installs on the screen manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// Prompts need the game's textures and SetCamera the screen manager, so each test runs a
    /// game; the camera manager starts on the rotating camera.
    /// </summary>
    public class LevelCommandTests
    {
        static GameHarness CreateHarness()
        {
            GameHarness harness = new GameHarness();
            // Replaces the screen manager's camera manager so every test starts on the rotating
            // camera; SetCamera and the level's commands switch this instance, and the asserts
            // read its CurrentCamera.
            harness.Manager.CameraManager = new CameraManager(Matrix.Identity, CameraType.Rotating);
            return harness;
        }

        /// <summary>
        /// Only the given button is down; sticks, triggers and the pad are left at their defaults.
        /// </summary>
        static GamePadState PadWith(Buttons button)
        {
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(button), new GamePadDPad());
        }

        /// <summary>
        /// Another key leaves the prompt open; its key down completes it, and it stays complete.
        /// </summary>
        [Fact]
        public void Prompt_CompletesOnlyOnRequiredKey()
        {
            using (GameHarness harness = CreateHarness())
            {
                // The prompt wants K on the keyboard or A on the pad; the camera type is not used
                // because this test never calls SetCamera.
                LevelCommand command = new LevelCommand("hold K", Buttons.A, Keys.K, harness.Manager, CameraType.BehindPlayer);

                // Enter and J are down together, but neither is K, so several other keys at once
                // still leave the prompt open.
                command.Update(new KeyboardState(Keys.Enter, Keys.J));
                Assert.False(command.IsComplete);

                command.Update(new KeyboardState(Keys.K));
                // The empty state after K shows that releasing the key does not undo completion.
                command.Update(new KeyboardState());
                Assert.True(command.IsComplete);
            }
        }

        [Fact]
        public void Prompt_CompletesOnlyOnRequiredButton()
        {
            using (GameHarness harness = CreateHarness())
            {
                // Only pad states are sent, so the Enter key set here never comes into play and
                // only the button path is tested.
                LevelCommand command = new LevelCommand("press B", Buttons.B, Keys.Enter, harness.Manager, CameraType.BehindPlayer);

                // A is down but B is required, so the prompt stays open.
                command.Update(PadWith(Buttons.A));
                Assert.False(command.IsComplete);

                command.Update(PadWith(Buttons.B));
                Assert.True(command.IsComplete);
            }
        }

        /// <summary>
        /// An automatic command completes on its first update whatever the input, from either the
        /// keyboard or the pad.
        /// </summary>
        [Fact]
        public void AutomaticCommand_CompletesOnAnyUpdate()
        {
            using (GameHarness harness = CreateHarness())
            {
                // The two-argument constructor gives a command with no required key or button.
                LevelCommand byKeyboard = new LevelCommand(harness.Manager, CameraType.BehindPlayer);
                LevelCommand byPad = new LevelCommand(harness.Manager, CameraType.BehindPlayer);

                // Both states have nothing down, yet each command completes.
                byKeyboard.Update(new KeyboardState());
                byPad.Update(new GamePadState());

                Assert.True(byKeyboard.IsComplete);
                Assert.True(byPad.IsComplete);
            }
        }

        [Theory]
        [InlineData(CameraType.BehindPlayer)]
        [InlineData(CameraType.AbovePlayer)]
        [InlineData(CameraType.Fixed)]
        [InlineData(CameraType.Rotating)]
        public void SetCamera_SwitchesToCameraOfItsType(CameraType type)
        {
            using (GameHarness harness = CreateHarness())
            {
                // The manager already starts on the rotating camera, so it is moved off it first;
                // otherwise the Rotating case would pass without SetCamera switching anything.
                if (type == CameraType.Rotating)
                {
                    harness.Manager.CameraManager.SwitchToBehindPlayerCamera();
                }
                // Look-at and position are set for every type but are only checked for the fixed
                // camera, the one that takes them.
                LevelCommand command = new LevelCommand(harness.Manager, type)
                {
                    CameraLookAt = new Vector3(1, 2, 3),
                    CameraPosition = new Vector3(40, 50, 60)
                };

                command.SetCamera();

                ICamera camera = harness.Manager.CameraManager.CurrentCamera;
                Assert.Equal(type, camera.GetCameraType());
                if (type == CameraType.Fixed)
                {
                    Assert.Equal(command.CameraLookAt, ((FixedCamera)camera).CamearLookAt);
                    Assert.Equal(command.CameraPosition, ((FixedCamera)camera).CameraPosition);
                }
            }
        }

        /// <summary>
        /// The level updates only its first unfinished command (Level 1 opens with Enter on the
        /// rotating camera, then K behind the player) and then hands the camera to the next one.
        /// </summary>
        [Fact]
        public void LevelUpdateLevelCommands_UpdatesFirstOpenCommandThenSetsNextCamera()
        {
            using (GameHarness harness = CreateHarness())
            {
                // The level gets an empty list that LoadLevelCommands then fills.
                Level1 level = new Level1 { LevelCommands = new List<LevelCommand>() };
                level.LoadLevelCommands(harness.Manager);

                // K belongs to the second command; because only the first open command is updated,
                // K completes neither and the camera stays rotating.
                level.UpdateLevelCommands(new KeyboardState(Keys.K));
                Assert.False(level.LevelCommands[0].IsComplete);
                Assert.False(level.LevelCommands[1].IsComplete);
                Assert.Equal(CameraType.Rotating, harness.Manager.CameraManager.CurrentCamera.GetCameraType());

                // Enter completes the first command, and within the same call the level hands the
                // camera to the next command, so the behind-player camera is current and K becomes
                // the required key.
                level.UpdateLevelCommands(new KeyboardState(Keys.Enter));
                Assert.True(level.LevelCommands[0].IsComplete);
                Assert.Equal(Keys.K, level.GetRequiredLevelCommandKey());
                Assert.Equal(CameraType.BehindPlayer, harness.Manager.CameraManager.CurrentCamera.GetCameraType());
            }
        }
    }
}

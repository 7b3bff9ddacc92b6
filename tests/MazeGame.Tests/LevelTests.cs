/*
 * Plays Level 1 over TestScene's layout through the full main menu and loading path, then checks
 * scoring, hints, the gate, the teleporter, the end zone, death and reset. The robot is moved by
 * setting its world matrix and stepping frames, and the results are read from the level, the
 * robot, private fields through GameHarness.Private and Player's statics. The helpers in the first
 * region are shared with LevelScreenTests; PlayGame installs the scene before the menu opens, so
 * callers need nothing else first.
 */
using System.IO;
using System.Linq;
using GameStateManagement;
using GameStateManagementSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// A level played through GameplayScreen over the scene that TestScene builds.
    /// </summary>
    public class LevelTests
    {
        #region Helpers

        /// <summary>
        /// Chooses Play Game on the main menu and waits for level 1 to load.
        /// </summary>
        internal static GameplayScreen PlayGame(GameHarness harness)
        {
            TestScene.Install();
            harness.ShowMainMenu();
            // Enter on the main menu's first entry starts the game through the loading screen.
            harness.Press(Keys.Enter);
            return WaitForLevel(harness);
        }

        internal static GameplayScreen WaitForLevel(GameHarness harness)
        {
            // Gameplay being on top is not enough, because the level loads on another thread;
            // loadingComplete marks the end of the load, and one more step lets the level run its
            // first update.
            harness.StepUntil(() => harness.Top is GameplayScreen && GameHarness.Private<bool>(harness.Top, "loadingComplete"));
            harness.Step();
            return (GameplayScreen)harness.Top;
        }

        internal static LevelBase Level(GameplayScreen screen)
        {
            // Private walks up the base types, so the field is found even if it is declared on a
            // base class of GameplayScreen.
            return GameHarness.Private<LevelBase>(screen, "m_CurrentLevel");
        }

        /// <summary>
        /// Puts the robot on a spot and lets the game run two frames: contacts are raised after
        /// the level's own update in a frame, so the level sees their effect in the next.
        /// </summary>
        internal static void MoveRobot(GameHarness harness, LevelBase level, Vector3 position)
        {
            // The translation matrix also resets the robot's orientation to the identity.
            level.Robot.RobotWorldMatrix = Matrix.CreateTranslation(position);
            harness.Step(2);
        }

        #endregion

        [Fact]
        public void PlayGameGoesThroughLoadingScreenToLevelOne()
        {
            using (GameHarness harness = new GameHarness())
            {
                TestScene.Install();
                harness.ShowMainMenu();
                harness.Press(Keys.Enter);
                // The loading screen is checked right after Enter, before any frame lets the level
                // finish loading.
                Assert.Contains(harness.Screens, s => s is LoadingScreen);

                LevelBase level = Level(WaitForLevel(harness));

                Assert.IsType<Level1>(level);
                Assert.Equal(1, Player.CurrentLevel);
                Assert.True(level.Robot.IsAlive);
                Assert.True(level.AnyLevelCommandsActive());
            }
        }

        [Fact]
        public void LevelOneHintsCompleteOnTheirKeysThenHandTheCameraBack()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));
                Assert.Equal(CameraType.Rotating, harness.Manager.CameraManager.CurrentCamera.GetCameraType());

                // A turn key does not complete the "move forward" hint.
                harness.Press(Keys.Enter, Keys.L);
                // Enter completed the first hint and L did not complete the one that needs K, so K
                // is still required and the camera is now behind the player.
                Assert.Equal(Keys.K, level.GetRequiredLevelCommandKey());
                Assert.Equal(CameraType.BehindPlayer, harness.Manager.CameraManager.CurrentCamera.GetCameraType());

                // After K, L and J one command is still open; the Enter that follows closes the
                // last one and the camera stays behind the player.
                harness.Press(Keys.K, Keys.L, Keys.J);
                Assert.True(level.AnyLevelCommandsActive());
                harness.Press(Keys.Enter);

                Assert.False(level.AnyLevelCommandsActive());
                Assert.Equal(CameraType.BehindPlayer, harness.Manager.CameraManager.CurrentCamera.GetCameraType());
            }
        }

        [Fact]
        public void TouchingCoinsEnergyAndSecretScoresAndCountsOnce()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));

                MoveRobot(harness, level, TestScene.GoldCoin);
                // Two more frames with the robot still on the coin do not count it again; gold is
                // worth 100.
                harness.Step(2);
                Assert.Equal(100, Player.CurrentLevelScore);
                Assert.Equal(1, Player.NumberOfGoldCoinsCollected);

                MoveRobot(harness, level, TestScene.SilverCoin);
                MoveRobot(harness, level, TestScene.BronzeCoin);
                // 175 is 100 for gold plus 50 for silver and 25 for bronze.
                Assert.Equal(175, Player.CurrentLevelScore);
                Assert.Equal(1, Player.NumberOfSilverCoinsCollected);
                Assert.Equal(1, Player.NumberOfBronzeCoinsCollected);

                // One depletion and then the pickup shows that energy is restored to the full
                // 1000.
                level.Robot.DepleteEnergy();
                MoveRobot(harness, level, TestScene.EnergyPickup);
                Assert.Equal(1000, level.Robot.Energy);
                Assert.Equal(1, Player.NumberOfEnergyCollected);

                Assert.False(Player.GetCurrentLevelSecretStatus());
                MoveRobot(harness, level, TestScene.SecretBox);
                Assert.True(Player.GetCurrentLevelSecretStatus());
                // The level reports the found secret as the number 1.
                Assert.Equal(1, level.GetLevelInformation().HasFoundSecret);
            }
        }

        [Fact]
        public void GateOpensAtItsScoreAndAddsItsHints()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));
                // The scene has exactly one gate; the command count is taken before it opens.
                Gate gate = GameHarness.Private<System.Collections.Generic.List<Gate>>(level, "m_Gates").Single();
                int commands = level.LevelCommands.Count;

                MoveRobot(harness, level, TestScene.GoldCoin);
                // Gold alone scores 100, which does not open the gate; with silver the score
                // reaches 150 and it opens.
                Assert.False(gate.IsOpen);

                MoveRobot(harness, level, TestScene.SilverCoin);
                Assert.True(gate.IsOpen);
                // Level 1 adds "move into the light" between the gate message and the camera hand-back.
                Assert.Equal(commands + 3, level.LevelCommands.Count);

                // Five more frames add no further commands while the gate rises above its place in
                // the scene.
                harness.Step(5);
                Assert.Equal(commands + 3, level.LevelCommands.Count);
                Assert.True(gate.WorldMatrix.Translation.Y > TestScene.Gate.Y);
            }
        }

        [Fact]
        public void TeleporterMovesRobotToItsDestination()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));

                MoveRobot(harness, level, TestScene.Teleporter);

                // The robot lands exactly on the destination, not merely near it.
                Assert.Equal(TestScene.TeleportDestination, level.Robot.RobotWorldMatrix.Translation);
            }
        }

        [Fact]
        public void EndZoneCompletesLevelOnceAndSavesScoreAndUnlocksNextLevel()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));
                MoveRobot(harness, level, TestScene.GoldCoin);
                MoveRobot(harness, level, TestScene.SecretBox);

                MoveRobot(harness, level, TestScene.EndBase);
                // A second contact half a unit inside the zone must not complete the level again,
                // so only one complete screen exists.
                MoveRobot(harness, level, TestScene.EndBase + new Vector3(0.5f, 0, 0));

                Assert.True(level.IsLevelComplete);
                Assert.Single(harness.Screens.OfType<LevelCompleteScreen>());
                // The save file is read straight from the harness's own save directory; its first
                // line carries the 100 scored in this run.
                string[] lines = File.ReadAllLines(Path.Combine(harness.SaveDirectory, "DorradorSaveContainer", "DorradorSaveData"));
                Assert.Equal("100-False-1-True", lines[0]);
                Assert.Equal("0-False-0-False", lines[1]);
                Assert.Equal("0-True-0-False", lines[2]);
            }
        }

        [Fact]
        public void EnergyAtZeroKillsRobotWhichFallsOverAndFailsLevel()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));
                // The starting matrix is kept so the fall can be seen as a change in the robot's
                // up vector.
                Matrix start = level.Robot.RobotWorldMatrix;

                for (int i = 0; i < 10; i++)
                {
                    level.Robot.DepleteEnergy();
                }
                harness.Step(2);

                Assert.False(level.Robot.IsAlive);
                Assert.IsType<LevelFailedScreen>(harness.Top);
                // The failed screen opens at once; 45 more frames let the robot fall over and
                // reach the dead state without a second failed screen opening.
                harness.Step(45);
                Assert.Equal(PlayerState.Dead, GameHarness.Private<PlayerState>(level.Robot, "m_PlayerState"));
                Assert.NotEqual(start.Up, level.Robot.RobotWorldMatrix.Up);
                Assert.Single(harness.Screens.OfType<LevelFailedScreen>());
            }
        }

        [Fact]
        public void ResetPutsRobotPickupsGateAndScoreBack()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = Level(PlayGame(harness));
                Matrix start = level.Robot.RobotWorldMatrix;
                MoveRobot(harness, level, TestScene.GoldCoin);
                MoveRobot(harness, level, TestScene.SilverCoin);
                level.Robot.DepleteEnergy();

                // Reset is called directly and one frame is stepped; the score, position, energy,
                // gate and gold coin must all be back to their starting values.
                level.Reset();
                harness.Step();

                Assert.Equal(0, Player.CurrentLevelScore);
                Assert.Equal(start, level.Robot.RobotWorldMatrix);
                Assert.Equal(1000, level.Robot.Energy);
                Assert.False(GameHarness.Private<System.Collections.Generic.List<Gate>>(level, "m_Gates").Single().IsOpen);
                Assert.False(GameHarness.Private<System.Collections.Generic.List<GoldCoin>>(level, "m_GoldCoins").Single().HasBeenCollected);

                // Collecting the same coin again scores 100, so the reset made it collectable once
                // more.
                MoveRobot(harness, level, TestScene.GoldCoin);
                Assert.Equal(100, Player.CurrentLevelScore);
            }
        }
    }
}

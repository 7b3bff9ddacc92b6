/*
 * Plays levels through GameHarness and TestScene until one of these screens opens, then presses
 * keys on it and checks which screen ends up on top along with Player's static counters. Each test
 * builds a fresh harness, which clears Player's statics, turns trial mode on and saves into its
 * own temporary directory, so every test starts on level 1. The level helpers come from
 * LevelTests; fifteen-frame steps after a screen closes give it time to leave before the top
 * screen is checked.
 */
using System.Linq;
using GameStateManagement;
using GameStateManagementSample;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// The screens a level opens: level complete, level failed, pause, the trial's end and the
    /// end of the game.
    /// </summary>
    public class LevelScreenTests
    {
        /// <summary>
        /// Reaching the end base is what completes a level here; the level is returned so a call
        /// can wrap LevelTests.Level inline.
        /// </summary>
        static LevelBase CompleteLevel(GameHarness harness, LevelBase level)
        {
            LevelTests.MoveRobot(harness, level, TestScene.EndBase);
            return level;
        }

        static void RunOutOfEnergy(GameHarness harness, LevelBase level)
        {
            // Ten DepleteEnergy calls are how these tests empty the robot's energy; the two frames
            // that follow let the level see the death and open the failed screen.
            for (int i = 0; i < 10; i++)
            {
                level.Robot.DepleteEnergy();
            }
            harness.Step(2);
        }

        [Fact]
        public void LevelCompleteOkLoadsNextLevelAndCancelReplays()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = CompleteLevel(harness, LevelTests.Level(LevelTests.PlayGame(harness)));
                Assert.IsType<LevelCompleteScreen>(harness.Top);

                // Escape cancels the complete screen, which replays the level: it is no longer
                // complete, its opening commands are active again and the camera is back on the
                // rotating one.
                harness.Press(Keys.Escape);
                harness.Step(15);
                Assert.IsType<GameplayScreen>(harness.Top);
                Assert.False(level.IsLevelComplete);
                Assert.True(level.AnyLevelCommandsActive());
                Assert.Equal(CameraType.Rotating, harness.Manager.CameraManager.CurrentCamera.GetCameraType());

                CompleteLevel(harness, level);
                // Enter accepts, loading Level2 and moving Player.CurrentLevel from 1 to 2.
                harness.Press(Keys.Enter);
                Assert.IsType<Level2>(LevelTests.Level(LevelTests.WaitForLevel(harness)));
                Assert.Equal(2, Player.CurrentLevel);
            }
        }

        [Fact]
        public void LevelFailedOkRetriesAndCancelGoesToMainMenu()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = LevelTests.Level(LevelTests.PlayGame(harness));
                RunOutOfEnergy(harness, level);
                Assert.IsType<LevelFailedScreen>(harness.Top);

                // Enter retries the level, bringing the robot back to life with its energy at the
                // full 1000.
                harness.Press(Keys.Enter);
                harness.Step(15);
                Assert.IsType<GameplayScreen>(harness.Top);
                Assert.True(level.Robot.IsAlive);
                Assert.Equal(1000, level.Robot.Energy);

                RunOutOfEnergy(harness, level);
                // Escape gives up instead: the main menu ends on top, the background screen sits
                // at the bottom and no gameplay screen is left.
                harness.Press(Keys.Escape);
                harness.StepUntil(() => harness.Top is MainMenuScreen);
                Assert.IsType<BackgroundScreen>(harness.Screens[0]);
                Assert.DoesNotContain(harness.Screens, s => s is GameplayScreen);
            }
        }

        [Fact]
        public void PauseMenuResumesShowsControlsResetsAndQuitsWithConfirmation()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = LevelTests.Level(LevelTests.PlayGame(harness));

                harness.Press(Keys.Escape);
                Assert.IsType<PauseMenuScreen>(harness.Top);
                // Enter on the first pause entry resumes play.
                harness.Press(Keys.Enter);
                Assert.IsType<GameplayScreen>(harness.Top);

                // Right moves the pause selection on one entry; choosing it shows the controls on
                // the same pause screen, setting its flag rather than pushing a new screen.
                harness.Press(Keys.Escape, Keys.Right, Keys.Enter);
                PauseMenuScreen pause = Assert.IsType<PauseMenuScreen>(harness.Top);
                Assert.True(GameHarness.Private<bool>(pause, "m_ShowControls"));
                // Escape while the controls are shown only hides them and leaves this same pause
                // screen on top.
                harness.Press(Keys.Escape);
                Assert.False(GameHarness.Private<bool>(pause, "m_ShowControls"));
                Assert.Same(pause, harness.Top);

                // The gold coin is collected with the pause menu open, so the reset below has a
                // score of 100 to clear.
                LevelTests.MoveRobot(harness, level, TestScene.GoldCoin);
                Assert.Equal(100, Player.CurrentLevelScore);
                // The next entry asks for confirmation in a message box; accepting it resets the
                // level score to 0 and returns to gameplay.
                harness.Press(Keys.Right, Keys.Enter);
                Assert.IsType<MessageBoxScreen>(harness.Top);
                harness.Press(Keys.Enter);
                harness.Step(15);
                Assert.Equal(0, Player.CurrentLevelScore);
                Assert.IsType<GameplayScreen>(harness.Top);

                // Left then Enter picks the quit entry, which also asks first; Escape on the box
                // cancels back to the pause menu.
                harness.Press(Keys.Escape, Keys.Left, Keys.Enter);
                Assert.IsType<MessageBoxScreen>(harness.Top);
                harness.Press(Keys.Escape);
                harness.Step(15);
                Assert.IsType<PauseMenuScreen>(harness.Top);
                // The selection is still on quit, so the first Enter opens the box again and the
                // second confirms it.
                harness.Press(Keys.Enter, Keys.Enter);
                harness.StepUntil(() => harness.Top is MainMenuScreen);
            }
        }

        [Fact]
        public void CompletingLastTrialLevelOffersUpgradeAndBackEndsTheLevel()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = LevelTests.Level(LevelTests.PlayGame(harness));
                CompleteLevel(harness, level);
                harness.Press(Keys.Enter);
                level = LevelTests.Level(LevelTests.WaitForLevel(harness));

                // In trial mode completing level 2 opens the upgrade offer in place of the level
                // complete screen.
                CompleteLevel(harness, level);

                Assert.IsType<UpgradeScreen>(harness.Top);
                Assert.DoesNotContain(harness.Screens, s => s is LevelCompleteScreen);
                // Backing out of the offer leaves the level altogether and returns to the main
                // menu.
                harness.Press(Keys.Escape);
                harness.StepUntil(() => harness.Top is MainMenuScreen);
                Assert.DoesNotContain(harness.Screens, s => s is GameplayScreen);
            }
        }

        [Fact]
        public void FinishingLastLevelShowsGameCompleteThenMainMenu()
        {
            using (GameHarness harness = new GameHarness())
            {
                TestScene.Install();
                // Trial mode is turned off after the harness set it on, so the last level can be
                // played.
                Guide.IsTrialMode = false;
                harness.ShowMainMenu();
                // The main menu is shown first and then the last level is loaded directly, with
                // CurrentLevel set to match.
                Player.CurrentLevel = Player.NumberOfLevels;
                LoadingScreen.Load(harness.Manager, true, PlayerIndex.One, new GameplayScreen(Player.NumberOfLevels));
                LevelBase level = LevelTests.Level(LevelTests.WaitForLevel(harness));

                CompleteLevel(harness, level);
                harness.Press(Keys.Enter);

                Assert.IsType<GameCompleteScreen>(harness.Top);
                // Finishing the last level does not move CurrentLevel beyond NumberOfLevels.
                Assert.Equal(Player.NumberOfLevels, Player.CurrentLevel);
                harness.Press(Keys.Enter);
                harness.StepUntil(() => harness.Top is MainMenuScreen);
            }
        }

        [Fact]
        public void SavedStatsAreReadBackByLoadHighScores()
        {
            using (GameHarness harness = new GameHarness())
            {
                LevelBase level = LevelTests.Level(LevelTests.PlayGame(harness));
                LevelTests.MoveRobot(harness, level, TestScene.SilverCoin);
                LevelTests.MoveRobot(harness, level, TestScene.SecretBox);
                CompleteLevel(harness, level);

                EasyStorage.IAsyncSaveDevice device = Player.SaveDevice;
                // Player's statics are cleared but the save device is kept, so the values below
                // can only come from what was saved.
                GameHarness.ResetStatics(typeof(Player));
                Player.SaveDevice = device;
                Player.LoadHighScores();

                // Level 1 is stored under index 0; the silver coin alone is worth 50 here, as 175
                // minus gold 100 and bronze 25 in LevelTests shows, and the secret box adds
                // nothing.
                Assert.Equal(50, Player.GetLevelHighScore("Level0HighScore"));
                Assert.Equal(1, Player.GetTimesLeveldPlayed("Level0PlayedAmount"));
                Assert.True(Player.HasSecretBeenUnlockedOnLevel(0));
                Assert.False(Player.HasSecretBeenUnlockedOnLevel(1));
                Assert.False(Player.HasPlayerUnlockedAllLevels);
            }
        }
    }
}

/*
 * Drives the real menus through GameHarness with key presses and checks which screen ends up on
 * top. Trial mode is on unless a test turns it off before the main menu is shown. Each test owns a
 * fresh harness in a using block and reads entries and message texts through private fields. The
 * tests rely on a menu keeping its selection when a screen above it closes, so successive Right
 * presses walk along the entries.
 */
using System.Collections.Generic;
using System.Linq;
using GameStateManagement;
using GameStateManagementSample;
using MazeGame.Screens;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// The main menu, level select and the screens they open, driven by keys.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Trimmed so that padding around an entry's text does not affect the ordered comparison
        /// with the expected names.
        /// </summary>
        static string[] EntryTexts(MenuScreen menu)
        {
            return GameHarness.Private<List<MenuEntry>>(menu, "menuEntries").Select(e => e.Text.Trim()).ToArray();
        }

        [Fact]
        public void TrialMainMenuEntriesOpenTheirScreensAndBackReturns()
        {
            using (GameHarness harness = new GameHarness())
            {
                MainMenuScreen menu = harness.ShowMainMenu();
                Assert.Equal(new[] { "Play Game", "Level Select", "Upgrade", "Credits", "Exit" }, EntryTexts(menu));

                // Starting on Play Game, each Right moves one entry on from where the menu was
                // left: Level Select, then Upgrade, then Credits, and finally Exit, which asks for
                // confirmation instead of quitting.
                harness.Press(Keys.Right, Keys.Enter);
                Assert.IsType<LevelSelectScreen>(harness.Top);
                harness.Press(Keys.Escape);
                Assert.Same(menu, harness.Top);

                harness.Press(Keys.Right, Keys.Enter);
                Assert.IsType<UpgradeScreen>(harness.Top);
                harness.Press(Keys.Escape);
                Assert.Same(menu, harness.Top);

                harness.Press(Keys.Right, Keys.Enter);
                Assert.IsType<CreditsScreen>(harness.Top);
                harness.Press(Keys.Escape);
                Assert.Same(menu, harness.Top);

                harness.Press(Keys.Right, Keys.Enter);
                Assert.IsType<MessageBoxScreen>(harness.Top);
            }
        }

        [Fact]
        public void ExitAsksFirstAndOnlyOkEndsTheGame()
        {
            using (GameHarness harness = new GameHarness())
            {
                bool exited = false;
                harness.Game.Exiting += (s, e) => exited = true;
                MainMenuScreen menu = harness.ShowMainMenu();

                // Escape on the main menu raises the same confirmation box as Exit, and a second
                // Escape cancels it.
                harness.Press(Keys.Escape);
                Assert.IsType<MessageBoxScreen>(harness.Top);
                harness.Press(Keys.Escape);
                // The cancelled box stays on top for some updates, so the test steps 15 before
                // expecting the menu back.
                harness.Step(15);
                Assert.Same(menu, harness.Top);
                Assert.False(exited);

                // Reopens the box and accepts it; one more update lets the game raise Exiting.
                harness.Press(Keys.Escape, Keys.Enter);
                harness.Step();
                Assert.True(exited);
            }
        }

        [Fact]
        public void FullVersionMenuOffersSecretsWhichShowsEachLevelsSecret()
        {
            using (GameHarness harness = new GameHarness())
            {
                // Set before the menu is shown; with it off, index 2 holds Secrets where the trial
                // list has Upgrade.
                Guide.IsTrialMode = false;
                MainMenuScreen menu = harness.ShowMainMenu();
                Assert.Equal("Secrets", EntryTexts(menu)[2]);

                harness.Press(Keys.Right, Keys.Right, Keys.Enter);
                Assert.IsType<SecretsScreen>(harness.Top);
                // Two updates let the secrets screen run before the all-secrets flag is read.
                harness.Step(2);
                Assert.False(Player.HaveAllSecretsBeenCollected);

                harness.Press(Keys.Escape);
                Assert.Same(menu, harness.Top);
            }
        }

        [Fact]
        public void UpgradeOfferShowsMarketplaceFailureAndStaysTrial()
        {
            using (GameHarness harness = new GameHarness())
            {
                MainMenuScreen menu = harness.ShowMainMenu();
                harness.Press(Keys.Right, Keys.Right, Keys.Enter);
                UpgradeScreen upgrade = Assert.IsType<UpgradeScreen>(harness.Top);

                // Enter on the upgrade screen tries the purchase; the attempt ends in a failure
                // box, and trial mode stays on.
                harness.Press(Keys.Enter);
                MessageBoxScreen failure = Assert.IsType<MessageBoxScreen>(harness.Top);
                Assert.Contains("Marketplace", GameHarness.Private<string>(failure, "m_Message"));
                Assert.True(Guide.IsTrialMode);

                harness.Press(Keys.Enter);
                // After the box is dismissed, 15 updates let it leave so that the upgrade screen
                // is back on top.
                harness.Step(15);
                Assert.Same(upgrade, harness.Top);
                harness.Press(Keys.Escape);
                Assert.Same(menu, harness.Top);
            }
        }

        [Fact]
        public void LockedTrialLevelOffersUpgradeThenMarketplaceFailure()
        {
            using (GameHarness harness = new GameHarness())
            {
                harness.ShowMainMenu();
                // Opens Level Select, then two Rights from its first entry pick a level that is
                // locked in the trial.
                harness.Press(Keys.Right, Keys.Enter);
                harness.Press(Keys.Right, Keys.Right, Keys.Enter);

                MessageBoxScreen offer = Assert.IsType<MessageBoxScreen>(harness.Top);
                Assert.Contains("not available in the trial", GameHarness.Private<string>(offer, "m_Message"));
                // Accepting the offer leads to the same Marketplace failure, and no LoadingScreen
                // anywhere on the stack shows that the level never started loading.
                harness.Press(Keys.Enter);
                MessageBoxScreen failure = Assert.IsType<MessageBoxScreen>(harness.Top);
                Assert.Contains("Marketplace", GameHarness.Private<string>(failure, "m_Message"));
                Assert.DoesNotContain(harness.Screens, s => s is LoadingScreen);
            }
        }

        [Fact]
        public void LastLevelRefusesUntilAllOthersAreDoneThenLoadsThroughLoadingScreen()
        {
            using (GameHarness harness = new GameHarness())
            {
                // Writes the test content so that the chosen level can actually load.
                TestScene.Install();
                Guide.IsTrialMode = false;
                harness.ShowMainMenu();
                harness.Press(Keys.Right, Keys.Enter);
                // NumberOfLevels - 1 Rights move from the first entry to the last level.
                for (int i = 1; i < Player.NumberOfLevels; i++)
                {
                    harness.Press(Keys.Right);
                }
                harness.Press(Keys.Enter);
                MessageBoxScreen refusal = Assert.IsType<MessageBoxScreen>(harness.Top);
                Assert.Contains("complete all the other levels", GameHarness.Private<string>(refusal, "m_Message"));
                // Enter dismisses the refusal and Escape closes Level Select, leaving the main
                // menu still on its Level Select entry.
                harness.Press(Keys.Enter, Keys.Escape);

                // Unlocks with codes 0 through NumberOfLevels - 1 so that every other level counts
                // as done.
                for (int code = 0; code < Player.NumberOfLevels; code++)
                {
                    Player.UnlockNextLevel(code.ToString());
                }
                harness.Press(Keys.Enter);
                for (int i = 1; i < Player.NumberOfLevels; i++)
                {
                    harness.Press(Keys.Right);
                }
                harness.Press(Keys.Enter);

                // The last level loads through a LoadingScreen; once loaded it is a Level12, and
                // CurrentLevel equals the 1-based NumberOfLevels.
                Assert.Contains(harness.Screens, s => s is LoadingScreen);
                Assert.IsType<Level12>(LevelTests.Level(LevelTests.WaitForLevel(harness)));
                Assert.Equal(Player.NumberOfLevels, Player.CurrentLevel);
            }
        }
    }
}

/*
 * Starts the game in a harness and follows the title flow: a background screen at the bottom with
 * the press-start screen over it, then the main menu once a save device has been selected.
 */
using System.IO;
using System.Linq;
using GameStateManagementSample;
using MazeGame.Screens;
using Xunit;

namespace MazeGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleShowsSplashThenPressStartBringsMainMenuOverSelectedSaveDevice()
        {
            using (GameHarness harness = new GameHarness())
            {
                Assert.IsType<BackgroundScreen>(harness.Screens[0]);
                Assert.IsType<PressStartScreen>(harness.Top);

                // Enter is ignored while the splash shows.
                harness.Press(Microsoft.Xna.Framework.Input.Keys.Enter);
                Assert.IsType<PressStartScreen>(harness.Top);

                harness.ShowMainMenu();

                // The chosen save device is ready, and the harness's save directory exists on
                // disk.
                Assert.True(Player.SaveDevice.IsReady);
                Assert.True(Directory.Exists(harness.SaveDirectory));
                Assert.False(PressStartScreen.IsCurrentlyShowing);
            }
        }
    }
}

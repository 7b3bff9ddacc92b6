using System.Reflection;
using GameStateManagementSample;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    /// <summary>
    /// Drives the real main menu (Play, Level Select, Upgrade, Credits, Exit) with key presses.
    /// </summary>
    public class MenuScreenTests
    {
        const int LastEntry = 4;

        static readonly FieldInfo SelectedEntry = typeof(MenuScreen).GetField("selectedEntry", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Left/right wrap in the horizontal layout, which ignores up/down; the vertical layout
        /// also moves and wraps on up/down.
        /// </summary>
        [Theory]
        [InlineData(false, 0, Keys.Left, LastEntry)]
        [InlineData(false, LastEntry, Keys.Right, 0)]
        [InlineData(false, 0, Keys.Up, 0)]
        [InlineData(true, 0, Keys.Up, LastEntry)]
        [InlineData(true, LastEntry, Keys.Down, 0)]
        public void Selection_MovesAndWrapsByLayout(bool vertical, int start, Keys key, int expected)
        {
            using (GameHarness harness = new GameHarness())
            {
                MainMenuScreen menu = harness.ShowMainMenu();
                menu.IsVerticleMenu = vertical;
                SelectedEntry.SetValue(menu, start);

                harness.Press(key);

                Assert.Equal(expected, (int)SelectedEntry.GetValue(menu));
            }
        }

    }
}

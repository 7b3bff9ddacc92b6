using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace MazeGame.Tests
{
    public class InputTests
    {
        static readonly InputAction KeyAction = new InputAction(null, new[] { Keys.Enter }, true);
        static readonly InputAction ButtonAction = new InputAction(new[] { Buttons.A }, null, true);

        static GamePadState PadWith(Buttons button)
        {
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(button), new GamePadDPad());
        }

        /// <summary>
        /// Sets Enter and A down for one player this frame, and optionally the frame before.
        /// </summary>
        static void SetDown(InputState state, PlayerIndex player, bool downLastFrame)
        {
            int i = (int)player;
            state.CurrentKeyboardStates[i] = new KeyboardState(Keys.Enter);
            state.CurrentGamePadStates[i] = PadWith(Buttons.A);
            if (downLastFrame)
            {
                state.LastKeyboardStates[i] = new KeyboardState(Keys.Enter);
                state.LastGamePadStates[i] = PadWith(Buttons.A);
            }
        }

        /// <summary>
        /// A new-press action fires only on the frame the key or button goes down; a held action
        /// fires while it stays down. Keys and buttons alike.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(true, true, false)]
        [InlineData(false, true, true)]
        public void Evaluate_NewPressOnlyIgnoresHeldInput(bool newPressOnly, bool downLastFrame, bool expected)
        {
            InputState state = new InputState();
            SetDown(state, PlayerIndex.One, downLastFrame);
            PlayerIndex player;

            InputAction byKey = new InputAction(null, new[] { Keys.Enter }, newPressOnly);
            InputAction byButton = new InputAction(new[] { Buttons.A }, null, newPressOnly);

            Assert.Equal(expected, byKey.Evaluate(state, PlayerIndex.One, out player));
            Assert.Equal(expected, byButton.Evaluate(state, PlayerIndex.One, out player));
        }

        /// <summary>
        /// With no controlling player any player's input counts and the pressing player is
        /// reported, for new and held presses of keys and buttons.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Evaluate_WithoutControllingPlayer_ReportsWhoPressed(bool newPressOnly)
        {
            InputState state = new InputState();
            SetDown(state, PlayerIndex.Three, false);
            PlayerIndex byKey;
            PlayerIndex byButton;

            Assert.True(new InputAction(null, new[] { Keys.Enter }, newPressOnly).Evaluate(state, null, out byKey));
            Assert.True(new InputAction(new[] { Buttons.A }, null, newPressOnly).Evaluate(state, null, out byButton));

            Assert.Equal(PlayerIndex.Three, byKey);
            Assert.Equal(PlayerIndex.Three, byButton);
        }

        /// <summary>
        /// With a controlling player set, another player's presses are ignored.
        /// </summary>
        [Fact]
        public void Evaluate_WithControllingPlayer_IgnoresOtherPlayers()
        {
            InputState state = new InputState();
            SetDown(state, PlayerIndex.Three, false);
            PlayerIndex player;

            Assert.False(KeyAction.Evaluate(state, PlayerIndex.One, out player));
            Assert.False(ButtonAction.Evaluate(state, PlayerIndex.One, out player));
            Assert.True(KeyAction.Evaluate(state, PlayerIndex.Three, out player));
            Assert.Equal(PlayerIndex.Three, player);
        }
    }
}

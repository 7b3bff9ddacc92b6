/*
 * Groups gamepad buttons and keyboard keys into one action that is triggered when any of them is
 * pressed. The constructor fixes the inputs and whether only fresh presses count. Evaluate then
 * asks an InputState about each input in turn and reports which player triggered it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    public class InputAction
    {
        #region Fields

        readonly Buttons[] buttons;
        readonly Keys[] keys;
        readonly bool newPressOnly;

        delegate bool ButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex player);
        delegate bool KeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex player);

        #endregion

        #region Initialization

        public InputAction(Buttons[] buttons, Keys[] keys, bool newPressOnly)
        {
            // The arrays are copied so later changes to the caller's arrays do not alter the
            // action, and a null array becomes empty and is simply skipped.
            this.buttons = buttons != null ? (Buttons[])buttons.Clone() :
                                             new Buttons[0];

            this.keys = keys != null ? (Keys[])keys.Clone() :
                                       new Keys[0];

            this.newPressOnly = newPressOnly;
        }

        #endregion

        #region Methods

        public bool Evaluate(InputState state, PlayerIndex? controllingPlayer,
                             out PlayerIndex player)
        {
            ButtonPress buttonPress;
            KeyPress keyPress;

            if (newPressOnly)
            {
                buttonPress = state.IsNewButtonPress;
                keyPress = state.IsNewKeyPress;
            }
            else
            {
                buttonPress = state.IsButtonPressed;
                keyPress = state.IsKeyPressed;
            }

            // Buttons are checked before keys, and the first match returns and sets player.
            foreach (Buttons button in buttons)
                if (buttonPress(button, controllingPlayer, out player))
                    return true;

            foreach (Keys key in keys)
                if (keyPress(key, controllingPlayer, out player))
                    return true;
            
            
            // The out parameter must be assigned on every path, so PlayerIndex.One is reported
            // when nothing was pressed.
            player = PlayerIndex.One;
            return false;
        }

        #endregion
    }
}

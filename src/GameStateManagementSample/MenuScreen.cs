#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using GameStateManagement;
#endregion

namespace GameStateManagementSample
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// When true, up/down also move the selection and entries are laid out as a strip at Y =
        /// 200 that scrolls to keep the selection centred. When false, they sit in a fixed row at Y
        /// = 625. Left/right move the selection in both layouts.
        /// </summary>
        public bool IsVerticleMenu = false;
        private Texture2D m_MenuEntryBackground;

        #region Fields

        private string menuTitle;
        
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        List<MenuEntry> menuEntries = new List<MenuEntry>();

        InputAction menuUp;
        InputAction menuDown;
        InputAction menuLeft;
        InputAction menuRight;
        InputAction menuSelect;
        InputAction menuCancel;

        /// <summary>
        /// Index into menuEntries. It wraps at both ends, so it stays within 0..Count-1 while the
        /// list is non-empty.
        /// </summary>
        int selectedEntry = 0;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.Zero;
            TransitionOffTime = TimeSpan.Zero;
            IsVerticleMenu = false;

            // The final true makes each action fire only on a new press, so holding a direction
            // moves the selection one step, not one step per frame.
            menuUp = new InputAction(
                new Buttons[] { Buttons.DPadUp, Buttons.LeftThumbstickUp },
                new Keys[] { Keys.Up },
                true);

            menuDown = new InputAction(
                new Buttons[] { Buttons.DPadDown, Buttons.LeftThumbstickDown },
                new Keys[] { Keys.Down },
                true);

            menuLeft = new InputAction(
                new Buttons[] { Buttons.DPadLeft, Buttons.LeftThumbstickLeft },
                new Keys[] { Keys.Left },
                true);

            menuRight = new InputAction(
                new Buttons[] { Buttons.DPadRight, Buttons.LeftThumbstickRight },
                new Keys[] { Keys.Right },
                true);

            // Start and Space also select, alongside A and Enter.
            menuSelect = new InputAction(
                new Buttons[] { Buttons.A, Buttons.Start },
                new Keys[] { Keys.Enter, Keys.Space },
                true);

            menuCancel = new InputAction(
                new Buttons[] { Buttons.B, Buttons.Back },
                new Keys[] { Keys.Escape },
                true);
        }


        #endregion

        #region Handle Input

        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            // Verticle menu
            if(IsVerticleMenu)
            {
                PlayerIndex playerIndex;

                // Up/down only apply in the vertical layout. Left/right below are checked
                // unconditionally, so in that layout both pairs move the selection.
                if (menuUp.Evaluate(input, ControllingPlayer, out playerIndex))
                {
                    selectedEntry--;

                    if (selectedEntry < 0)
                        selectedEntry = menuEntries.Count - 1;
                }

                if (menuDown.Evaluate(input, ControllingPlayer, out playerIndex))
                {
                    selectedEntry++;

                    if (selectedEntry >= menuEntries.Count)
                        selectedEntry = 0;
                }
            }

            // Horizontal menu
            PlayerIndex pindex;
            // Left/right wrap the same way as up/down.
            if (menuLeft.Evaluate(input, ControllingPlayer, out pindex))
            {
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }

            if (menuRight.Evaluate(input, ControllingPlayer, out pindex))
            {
                selectedEntry++;

                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
            
     
// Accept or cancel the menu. We pass in our ControllingPlayer, which may
            // either be null (to accept input from any player) or a specific index.
            // If we pass a null controlling player, the InputState helper returns to
            // us which player actually provided the input. We pass that through to
            // OnSelectEntry and OnCancel, so they can tell which player triggered them.
            // Select is checked first, so if select and cancel arrive in the same frame, only the
            // select is handled.
            if (menuSelect.Evaluate(input, ControllingPlayer, out pindex))
            {
                // This indexes menuEntries[selectedEntry], so there must be at least one entry by
                // the time select is pressed.
                OnSelectEntry(selectedEntry, pindex);
            }
            else if (menuCancel.Evaluate(input, ControllingPlayer, out pindex))
            {
                OnCancel(pindex);
            }
        }


        /// <summary>
        /// Virtual method responds to menu entry being selected.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            // Raises the entry's Selected event. Subclasses override this to intercept a selection
            // before it reaches the entry.
            menuEntries[entryIndex].OnSelectEntry(playerIndex);
        }


        /// <summary>
        /// Virtual method responds to menu being cancelled, by exiting the screen.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }


        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }


        /// <summary>
        /// Recalculates the positions of all menu entries.
        /// </summary>
        protected virtual void UpdateMenuEntryLocations()
        {
            // With no entries, positions are left as they are.
            if (MenuEntries.Count > 0)
            {
                if (IsVerticleMenu)
                {
                    // start at Y = 200; each X value is generated per entry
                    Vector2 position = new Vector2(0f, 200f);

                    // position the selected entry first
                    MenuEntry entry = menuEntries[selectedEntry];

                    // the selected entry is centered horizontally
                    position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 - entry.GetWidth(this) / 2;

                    // The selected entry is anchored at the screen centre. For example, with a
                    // 1280-wide viewport and a 100-wide entry it sits at X = 590, its predecessor
                    // at 390 and its successor at 790.
                    entry.Position = position;

                    // move left for the preceding menu entries
                    for (int i = selectedEntry - 1; i >= 0; i--)
                    {
                        MenuEntry precedingEntry = menuEntries[i];

                        // Each entry is placed relative to its already-placed right neighbour, so
                        // this loop must run downward from the selection.
                        position.X = menuEntries[i + 1].Position.X - 200;

                        precedingEntry.Position = position;
                    }

                    // move right for the following menu entries
                    for (int i = selectedEntry + 1; i <= MenuEntries.Count - 1; i++)
                    {
                        MenuEntry followingEntry = menuEntries[i];

                        // Each entry is placed relative to its already-placed left neighbour, so
                        // this loop must run upward.
                        position.X = menuEntries[i - 1].Position.X + 200;

                        followingEntry.Position = position;
                    }
                }
                else
                {
                    UpdateMenusStationary();
                }
            }
        }

        private void UpdateMenusStationary()
        {
            int HorizontalMenuElements = MenuEntries.Count;
            const int EntryButtonWidth = 150;
            const int EntryButtonMargin = 100;
            const int screenPaddingRight = 100;
            const int StationaryVerticalLocation = 625;
            const int screenPaddingLeft = 110;

            // Centres a row of 250-pixel slots (150 button plus 100 margin), shifted by the uneven
            // side padding. For example, at width 1280 with 5 entries: 110 + (1280 - 100 - 1250) /
            // 2 = 75, giving X = 75, 325, 575, 825, 1075. Integer division truncates toward zero.
            int NewHorizPosition = screenPaddingLeft + (ScreenManager.GraphicsDevice.Viewport.Width - screenPaddingRight - (EntryButtonWidth * HorizontalMenuElements + EntryButtonMargin * HorizontalMenuElements)) / 2;
            int NewVerticlePosition = StationaryVerticalLocation;

            // If there's only one element, set the attribute so it gets displayed
            // smack dab in the middle of the screen

            if (MenuEntries.Count == 1)
            {
                // One entry is centred instead, nudged 20 pixels right. At width 1280 that is 640
                // - 75 + 20 = 585.
                MenuEntry entry = MenuEntries[0];
                entry.Position = new Vector2(
                    ScreenManager.GraphicsDevice.Viewport.Width / 2 - EntryButtonWidth / 2 + 20,
                    NewVerticlePosition);
            }
            else
            {
                for (int i = 0; i <= (MenuEntries.Count - 1); i++)
                {
                    MenuEntry entry = MenuEntries[i];
                    entry.Position = new Vector2(
                        NewHorizPosition,
                        NewVerticlePosition);
                    NewHorizPosition += (EntryButtonWidth + EntryButtonMargin);
                }
            }
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only the selected entry gets the highlight, and only while this screen has
                // focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // make sure the menu entries are in the correct locations
            UpdateMenuEntryLocations();
           
            // Handle normal drawing now
            m_MenuEntryBackground = MazeGame.TextureManager.Current.Gradient;

            // Layout is recomputed on every draw, so positions follow selection changes without
            // extra bookkeeping.
            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            spriteBatch.Begin();

            int menuWidth = 0;
            int menuHeight = 0;

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                int thisWidth = MenuEntries[i].GetWidth(this) + 100;
                if (thisWidth > menuWidth)
                {
                    menuWidth = thisWidth;
                }
                int thisHeight = MenuEntries[i].GetHeight(this) + 50;

                menuHeight += thisHeight;
            }

            // Draw a background behind the selected entry
            if (MenuEntries.Count > 0)
            {
                // A 200x100 background is centred horizontally on the entry's text and vertically
                // on its Y. For example, an entry at X = 585 that is 100 wide gives a rectangle
                // starting at X = 535.
                MenuEntry selectedMenuEntry = MenuEntries[selectedEntry];
                int width = 200;
                int height = 100;
                // Drawn before the entries, so the entry text lands on top in SpriteBatch's
                // default call order.
                spriteBatch.Draw(m_MenuEntryBackground,
                    new Rectangle(
                        Convert.ToInt32(selectedMenuEntry.Position.X - (width - selectedMenuEntry.GetWidth(this)) / 2),
                        Convert.ToInt32(selectedMenuEntry.Position.Y - height / 2),
                        width,
                        height), // Dimensions of rectangle
                    Color.White);
            }

            // Draw each menu entry in turn.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // create the title drop-down descriptions
            Vector2 titlePosition = new Vector2(graphics.Viewport.Width / 2, 80f);
            // The origin is at the string's centre, so the title is centred on titlePosition and
            // its 1.25 scale grows around that centre.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            // Multiplying by TransitionAlpha fades the title together with the screen.
            Color titleColor = Color.Silver * TransitionAlpha;
            float titleScale = 1.25f;

            // Lifts the title by up to 100 pixels. The squared position eases the motion; for
            // example, TransitionPosition 0.5 lifts it 25 pixels.
            titlePosition.Y -= transitionOffset * 100;
            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);

            spriteBatch.End();
        }


        #endregion
    }
}

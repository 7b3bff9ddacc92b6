/*
 * Displays the game's credits over a stretched background, with a horizontally centred gradient
 * strip behind the text and a Back prompt near the lower-right corner. The constructor builds a
 * cancel action and loads the credit lines and both textures. HandleInput checks that action on
 * each frame, and Draw joins the stored lines into one text block every time it runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MazeGame;

namespace GameStateManagement
{
    /// <summary>
    /// Shows the credits of the game.
    /// </summary>
    class CreditsScreen : GameStateManagementSample.MenuScreen
    {
         InputAction menuCancel;
         List<string> creditCollection;
         
        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen()
            : base("")
        {
            // B, Back and Escape all cancel, and passing true means only a fresh press counts, so
            // holding a button triggers the cancel once.
            menuCancel = new InputAction(new [] { Buttons.B, Buttons.Back}, new [] { Keys.Escape }, true);
            LoadCredits();
        }

        /// <summary>
        /// Leaves the screen when the cancel action is pressed.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {
            PlayerIndex player;
            if (menuCancel.Evaluate(input, ControllingPlayer, out player))
            {
                OnCancel(player);
            }
        }
        void LoadCredits()
        {            
            // Entries end with newline characters, so appending them in order lays them out as
            // separate lines, and entries holding only a newline give blank lines.
            this.creditCollection = new List<string>() {"Programming & Visuals : Alex Morgan\n",
                                    "Music : Sam Carter\n",
                                    "Sound Effects : www.freesounds.org\n",
                                    "\n",
                                    "Testers / Contributors\n",
                                    " Jordan Lee   Ben Morgan     \n",
                                    "Riley Stone   Clara Morgan\n",
                                    "\n",
                                    "Got a Windows Phone?\n",
                                    "Search the marketplace for AlexMorgan3d\nfor some great phone apps!\n",
                                    "\n",
                                    "For more information visit www.AlexMorgan3d.example"};
            this.m_Gradient = TextureManager.Current.GradientLarge;
            this.m_Background = TextureManager.Current.CreditsScreenBackground;
        }
        
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle rect = new Rectangle(0, 0, viewport.Width, viewport.Height);
            spriteBatch.Draw(this.m_Background, rect, Color.White);

            TextWrapper wrapper = new TextWrapper(spriteBatch, this.ScreenManager.Font);

            StringBuilder builder = new StringBuilder();
            // The lines are joined again on every frame rather than cached.
            this.creditCollection.ForEach(s => builder.Append(s));
            // The gradient is centred horizontally at y = 80; on a 1280-wide viewport with a
            // 600-wide gradient it starts at x = 340.
            spriteBatch.Draw(this.m_Gradient, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - this.m_Gradient.Width / 2, 80), Color.White);
            wrapper.WrapText(builder.ToString(), new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, 120), Color.Black);
            Vector2 position = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width - 125, ScreenManager.GraphicsDevice.Viewport.Height - 50);

            wrapper.DrawTextWithIcon(string.Empty, "Back", TextureManager.Current.BButton, position, Color.Black);
            spriteBatch.End();
                      
            // Base drawing runs after this batch has ended, so whatever the base screen draws
            // comes after the credits.
            base.Draw(gameTime);


        }

        /// <summary>
        /// Both textures are set in LoadCredits from the shared TextureManager, and Draw needs them
        /// set before it runs.
        /// </summary>
        Texture2D m_Gradient;
        Texture2D m_Background;
    }
}

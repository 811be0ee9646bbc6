/*
 * Drives a four-entry pause menu from player one's controller. Each Update reads the input first
 * and then lets the wrapped text menu update. Draw renders that menu inside its own SpriteBatch
 * Begin/End pair. Menu actions go to the owning screen manager, which resumes play, shows help for
 * the stored screen collection, or opens the restart or exit prompt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MenuManagement;
using InputManagement;

namespace ScreenManagement
{
    public class PauseMenu
    {
        PlainTextMenu menu;
        public SpriteFont MenuFont;
        public SpriteBatch SpriteBatch;
        public Color UnselectedColor, SelectedColor;
        InputManager input;
        ScreenManager parentScreenManager;
        ContentManager contentManager;
        ScreenCollection caller;

        public PauseMenu(string[] items, SpriteFont menuFont, Color unselectedColor, Color selectedColor, SpriteBatch spriteBatch, GraphicsDevice device         , InputManager inputManager, ScreenManager parent, ContentManager content, ScreenCollection current)
        {
            SpriteBatch = spriteBatch;
            MenuFont = menuFont;
            UnselectedColor = unselectedColor;
            SelectedColor = selectedColor;
            menu = new PlainTextMenu(items, MenuFont, UnselectedColor, SelectedColor,device);
            input = inputManager;
            parentScreenManager = parent;
            contentManager = content;
            caller = current;
        }
        /// <summary>
        /// Input is handled before the menu's own Update runs, both in the same call.
        /// </summary>
        public void Update()
        {
            ProcessInput();
            menu.Update();
        }
        /// <summary>
        /// Opens and closes the batch itself, so it must not be called while the same SpriteBatch
        /// is already between Begin and End; XNA throws in that case.
        /// </summary>
        public void Draw()
        {
            SpriteBatch.Begin();
            menu.Draw(SpriteBatch);
            SpriteBatch.End();
        }

        private void ProcessInput()
        {
            // The branches are exclusive and checked in order, so at most one action happens per
            // Update: down wins over up, then Start, A and B. The single | evaluates both
            // controller checks of each pair.
            if (input.playerOneController.LeftThumbstickDown() == true | input.playerOneController.DPadDown() == true)
                menu.SelectNext(true);
            else if (input.playerOneController.LeftThumbstickUp() == true | input.playerOneController.DPadUp() == true)
                menu.SelectPrevious(true);
            else if (input.playerOneController.Start() == true)
            {
                parentScreenManager.ResumeGame();
            }
            else if (input.playerOneController.A() == true)
            {
                // Selection 0 shows help for the caller's screens, 1 resumes, 2 asks about
                // restarting and 3 asks about exiting; any other index does nothing.
                if (menu.CurrentSelected == 0)
                    parentScreenManager.ShowHelp(caller);
                else if (menu.CurrentSelected == 1)
                    parentScreenManager.ResumeGame();
                else if (menu.CurrentSelected == 2)
                    parentScreenManager.ShowRestartMessage();
                else if (menu.CurrentSelected == 3)
                    parentScreenManager.ShowExitConfirmation(true);
            }
            else if (input.playerOneController.B() == true)
            {
                parentScreenManager.ResumeGame();
            }
        }
    }
}

/*
 * Shows a fixed list of credit lines in several colors as a scrollable text menu, and goes back to
 * the main menu on request. The constructor builds the menu once and then copies each line's own
 * color onto the matching menu item. Update polls player one's controller each frame. Draw wraps
 * the menu's own drawing in one sprite batch pass. Closing is handed to the owning screen manager
 * rather than handled here.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TextInteraction;
using InputManagement;
using MenuManagement;

namespace ScreenManagement
{
    public class Credits
    {
        private PlainTextMenu credits;
        private InputManager input;
        private ScreenManager parentScreenManager;

        public Credits(GraphicsDevice device, InputManager inputManager, ScreenManager parent, SpriteFont spriteFont)
        {
            // Headings use one color and the indented detail lines another; the empty third entry
            // acts as a spacer row between sections.
            StringPositionColor[] creditsStrings = {    new StringPositionColor("Design & Programming:", new Vector2(0,0), Color.Tomato, spriteFont), 
                                                        new StringPositionColor("   Alex Brandt",new Vector2(0,0), Color.LawnGreen, spriteFont),
                                                        new StringPositionColor("",new Vector2(0,0), Color.LawnGreen, spriteFont),
                                                        new StringPositionColor("Music:",new Vector2(0,0), Color.Tomato, spriteFont),
                                                        new StringPositionColor("   Under license from Kevin Macloed",new Vector2(0,0), Color.LawnGreen, spriteFont), 
                                                        new StringPositionColor("      (www.incompetech.com)", new Vector2(0,0), Color.LawnGreen, spriteFont),
                                                        new StringPositionColor("Sound Effects:",new Vector2(0,0), Color.Tomato, spriteFont),
                                                        new StringPositionColor("   Under license from SoundRangers",new Vector2(0,0), Color.LawnGreen, spriteFont), 
                                                        new StringPositionColor("      (www.soundrangers.com)", new Vector2(0,0), Color.LawnGreen, spriteFont) };

            // The menu is built with a single color, so the loop below puts back the per-line
            // colors. It walks the menu's first item row and indexes creditsStrings at the same
            // position, so that row must not hold more entries than the nine strings given.
            credits = new PlainTextMenu(creditsStrings, Color.Tomato, device);
            for (int i = 0; i < credits.MenuItems[0].Length; i++)
            {
                credits.MenuItems[0][i].Text.Color = creditsStrings[i].Color;
            }
            parentScreenManager = parent;
            input = inputManager;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            credits.Draw(spriteBatch);
            spriteBatch.End();
        }

        public void Update()
        {
            // The else-if chain runs at most one action per frame, and B wins over scrolling.
            if (input.playerOneController.B())
            {
                parentScreenManager.BackToMenu();
            }
            else if (input.playerOneController.DPadDown() | input.playerOneController.LeftThumbstickDown())
            {
                // Both directions pass false, while the main menu passes true to the same methods.
                credits.SelectNext(false);
            }
            else if (input.playerOneController.DPadUp() | input.playerOneController.LeftThumbstickUp())
            {
                credits.SelectPrevious(false);
            }
        }
    }
}

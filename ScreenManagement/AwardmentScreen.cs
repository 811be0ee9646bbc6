/*
 * Shows player one's awardments as a paged text menu, recolours the achieved ones and handles
 * scrolling input. The constructor reads the awardments from storage only once, and ScreenManager
 * builds a new instance each time the screen opens. Draw runs the menu in its own sprite batch
 * pass, and Update either scrolls the menu or returns to the main menu through the parent manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MenuManagement;
using TextInteraction;
using StorageManagement;

namespace ScreenManagement
{
    public class AwardmentScreen
    {
        private PlainTextMenu awardments;
        private InputManagement.InputManager input;
        private ScreenManager parentScreenManager;

        public AwardmentScreen(StorageManager storage, GraphicsDevice device, InputManagement.InputManager inputManager, ScreenManager parent)
        {
            StringPositionColor[] stringPositions = new StringPositionColor[storage.playerOneAwardments.Awardments.Length];

            //Set all text to white
            for (int i = 0; i < stringPositions.Length; i++)
            {
                stringPositions[i] = new StringPositionColor(storage.playerOneAwardments.Awardments[i].outOfGameDisplayText);
            }

            // The recolouring below has to run after this line, because it works on the menu's own
            // paged MenuItems and not on the array passed in.
            awardments = new PlainTextMenu(stringPositions, Color.Tomato, device);

            //Set accomplished strings to lawn green
            int page, slot;
            for(int i = 0; i < stringPositions.Length; i ++)
            {
                if (storage.playerOneAwardments.Awardments[i].IsAchieved)
                {
                    // The menu keeps its items page by page, so the flat index is split into a
                    // page and a slot; with 5 items per page, index 12 lands on page 2, slot 2.
                    page = i / awardments.ItemsPerPage;
                    slot = i % awardments.ItemsPerPage;
                    awardments.MenuItems[page][slot].Text.Color = Color.LawnGreen;
                }
            }

            parentScreenManager = parent;
            input = inputManager;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            awardments.Draw(spriteBatch);
            spriteBatch.End();
        }

        public void Update()
        {
            // Only one action happens per frame. B wins over scrolling, and down wins over up.
            if (input.playerOneController.B())
            {
                parentScreenManager.BackToMenu();
            }
            else if(input.playerOneController.DPadDown() || input.playerOneController.LeftThumbstickDown())
            {
                awardments.SelectNext(false);
            }
            else if (input.playerOneController.DPadUp() || input.playerOneController.LeftThumbstickUp())
            {
                awardments.SelectPrevious(false);
            }
        }
    }
}

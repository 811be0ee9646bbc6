/*
 * Asks player one to confirm leaving, drawn as the same centered black panel and message as the
 * other pop-up screens. What A does depends on the inGame flag fixed at construction. From inside
 * a game, A goes back to the main menu; otherwise it asks the screen manager to begin exiting. B
 * closes only this pop-up by removing it from the manager's active screen collection.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using TextInteraction;
using InputManagement;

namespace ScreenManagement
{
    public class ExitConfirmation
    {
        TextureEmbeddedString message;
        SpriteFont messageFont;
        InputManager input;
        Rectangle messageRectangle = new Rectangle(320, 180, 640, 360);
        Texture2D plainBlack;
        ScreenManager parentScreenManager;
        /// <summary>
        /// Set once in the constructor; decides whether A ends the current game or the whole
        /// program.
        /// </summary>
        bool inGame;
        Game parentGame;

        public ExitConfirmation(ContentManager content, InputManager input, GraphicsDevice device, ScreenManager parent, bool inGame, Game parentGame)
        {
            messageFont = content.Load<SpriteFont>("SplashFontSmall");
            message = new TextureEmbeddedString("Are You Sure?\n [A] to Exit \n or [B] to Cancel", messageFont, new Vector2(0, 0));
            message.Center(1280, 720);

            plainBlack = new Texture2D(device, 1, 1);
            Color[] bkgrd = { new Color(0f, 0f, 0f, 1f) };
            plainBlack.SetData<Color>(bkgrd);
            parentScreenManager = parent;
            this.input = input;
            this.inGame = inGame;
            this.parentGame = parentGame;
        }

        public void Draw(SpriteBatch spritebatch)
        {
            spritebatch.Begin();
            spritebatch.Draw(plainBlack, messageRectangle, Color.White);
            message.Draw(spritebatch);
            spritebatch.End();
        }

        public void Update()
        {
            // A is checked before B, so it wins if both register in the same frame.
            if (input.playerOneController.A())
            {
                if (inGame)
                    parentScreenManager.BackToMenu();
                else
                {
                    parentScreenManager.BeginExit();
                }
            }
            else if (input.playerOneController.B())
            {
                // B closes the dialog by dropping its own entry from the manager's activeScreens,
                // not by calling a navigation method.
                parentScreenManager.activeScreens.Remove(ScreenCollection.ExitConfirmation);

            }
        }

    }
}

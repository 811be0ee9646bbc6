/*
 * Shows the end-of-game notice when no moves remain: a black panel in the middle of a 1280x720
 * screen with the message centered over it. Player one restarts with A or goes back to the menu
 * with B; both choices are handed to the owning screen manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using TextInteraction;
using InputManagement;

namespace ScreenManagement
{
    public class DefeatMessage
    {
        TextureEmbeddedString message;
        SpriteFont messageFont;
        InputManager input;
        /// <summary>
        /// The 640x360 panel at (320,180) sits exactly in the middle of 1280x720: 320+640+320 =
        /// 1280 and 180+360+180 = 720.
        /// </summary>
        Rectangle messageRectangle = new Rectangle(320, 180, 640, 360);
        Texture2D plainBlack;
        ScreenManager parentScreenManager;

        public DefeatMessage(ContentManager content, InputManager input, GraphicsDevice device, ScreenManager parent)
        {
            messageFont = content.Load<SpriteFont>("SplashFontSmall");
            message = new TextureEmbeddedString("No More Moves\n\n Press [A] to play again \n or [B] to return to main menu", messageFont, new Vector2(0, 0));
            message.Center(1280, 720);

            // Draw stretches this one-pixel opaque black texture over messageRectangle to make the
            // panel background.
            plainBlack = new Texture2D(device, 1, 1);
            Color[] bkgrd = { new Color(0f, 0f, 0f, 1f) };
            plainBlack.SetData<Color>(bkgrd);
            parentScreenManager = parent;
            this.input = input;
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
            // A is checked first, so if both buttons register in the same frame the game restarts
            // instead of going back to the menu.
            if (input.playerOneController.A())
            {
                parentScreenManager.ResetGame();
            }
            else if (input.playerOneController.B())
            {
                parentScreenManager.BackToMenu();
            }
        }
    }
}

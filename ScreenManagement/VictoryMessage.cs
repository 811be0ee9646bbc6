/*
 * Shows the win notice on a black panel centered in the 1280x720 screen. The final score is passed
 * in at construction and built into the message text. Player one restarts with A or goes back to
 * the main menu with B, both through the owning screen manager.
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
    public class VictoryMessage
    {
        TextureEmbeddedString message;
        SpriteFont messageFont;
        InputManager input;
        Rectangle messageRectangle = new Rectangle(320, 180, 640, 360);
        Texture2D plainBlack;
        ScreenManager parentScreenManager;

        public VictoryMessage(ContentManager content, InputManager input, GraphicsDevice device, ScreenManager parent, int score)
        {
            messageFont = content.Load<SpriteFont>("SplashFontSmall");
            // The score is fixed when the message is built, so showing a different score needs a
            // new VictoryMessage.
            message = new TextureEmbeddedString("With A Score of : " + score + "\nYou Won!\n\n Press [A] to play again \n or [B] to return to main menu", messageFont, new Vector2(0, 0));
            message.Center(1280, 720);

            // Draw stretches this one opaque black pixel over messageRectangle (640x360 at
            // 320,180) to form the panel behind the centered text.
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
            // A is tested before B, so it wins if both register in the same frame.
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

/*
 * Shows a restart confirmation box over the game and reacts to player one's controller: A asks the
 * parent ScreenManager to reset the game, and B removes the Restart entry from its active screens
 * to dismiss the box.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using TextInteraction;
using InputManagement;


namespace ScreenManagement
{
    public class RestartMessage
    {
        TextureEmbeddedString message;
        SpriteFont messageFont;
        InputManager input;
        Texture2D plainBlack;

        ScreenManager parentScreenManager;


        Rectangle messageRectangle = new Rectangle(320, 180, 640, 360);
        public RestartMessage(ContentManager content, InputManager input, GraphicsDevice device, ScreenManager parent)
        {
            messageFont = content.Load<SpriteFont>("SplashFontSmall");
            message = new TextureEmbeddedString("Are you sure you wish to restart\n Your score will not be saved\n\n Press [A] to restart \n or [B] to cancel", messageFont, new Vector2(0, 0));
            message.Center(1280, 720);
            // A 1x1 black texture is stretched to messageRectangle when drawn, and the White tint
            // leaves it black.
            plainBlack = new Texture2D(device, 1, 1);
            plainBlack.SetData(new Color[] { new Color(0f, 0f, 0f, 1f) });
            parentScreenManager = parent;
            this.input = input;
        }
        public void Draw(SpriteBatch spritebatch)
        {
            // Draw opens and closes its own batch, so the caller must not have one open.
            spritebatch.Begin();
            spritebatch.Draw(plainBlack, messageRectangle, Color.White);
            message.Draw(spritebatch);
            spritebatch.End();
        }
        public void Update()
        {
            // A is checked first, so if both buttons read as pressed, the restart wins and B is
            // ignored.
            if (input.playerOneController.A())
            {
                parentScreenManager.ResetGame();
                return;
            }
            else if (input.playerOneController.B())
            { 
                parentScreenManager.activeScreens.Remove(ScreenCollection.Restart);
            }
            
        }
    }
}

/*
 * Tells player one that a feature needs the full game, over the same centered black panel as the
 * other pop-ups. X opens the purchase page if the controller's signed-in gamer is on Live and may
 * buy content; otherwise it opens the sign-in screen. B closes the pop-up by removing it from the
 * manager's active screens.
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
    public class TrialError
    {
        TextureEmbeddedString message;
        SpriteFont messageFont;
        InputManager input;
        Rectangle messageRectangle = new Rectangle(320, 180, 640, 360);
        Texture2D plainBlack;
        ScreenManager parentScreenManager;

        public TrialError(ContentManager content, InputManager input, GraphicsDevice device, ScreenManager parent)
        {
            messageFont = content.Load<SpriteFont>("SplashFontSmall");
            message = new TextureEmbeddedString("Not available in trial mode\n\n Press [X] to buy game \n or [B] to return", messageFont, new Vector2(0, 0));
            message.Center(1280, 720);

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
            if (input.playerOneController.X())
            {
                // SignedInGamers is indexed by the controller's player, and both Live sign-in and
                // the purchase privilege are needed before the marketplace is shown.
                if (Gamer.SignedInGamers[input.playerOneController.PlayerIndex].IsSignedInToLive && Gamer.SignedInGamers[input.playerOneController.PlayerIndex].Privileges.AllowPurchaseContent)
                {
                    // The guide is opened only when it is not already visible, because XNA raises
                    // an exception for a guide call made while the guide is up.
                    if (!Guide.IsVisible)
                        Guide.ShowMarketplace(input.playerOneController.PlayerIndex);
                }
                else
                {
                    if (!Guide.IsVisible)
                        Guide.ShowSignIn(1, false);
                }
            }
            else if (input.playerOneController.B())
            {
                // B only removes this pop-up's entry from activeScreens.
                parentScreenManager.activeScreens.Remove(ScreenCollection.TrialError);
            }
        }
    }
}

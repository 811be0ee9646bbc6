/*
 * Draws the title background: a logo image scaled into a 1024x576 rectangle, with two
 * half-transparent title words centered across the screen width. The first word starts at that
 * rectangle's top edge, and the second ends at its bottom edge. The constructor loads all content
 * once through Initialize, and Draw only renders.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TextInteraction;

namespace ScreenManagement
{
    public class MainScreen
    {
        /// <summary>
        /// 128+1024+128 = 1280 and 72+576+72 = 720, so the rectangle has equal margins on the
        /// 1280x720 screen.
        /// </summary>
        Rectangle childScreenRectangle = new Rectangle(128, 72, 1024, 576);
        ContentManager content;
        SpriteBatch spriteBatch;
        StringPositionColor[] titleStrings;
        SpriteFont titleFont;
        Texture2D logoTexture;

        public MainScreen(ContentManager contentManager, SpriteBatch spriteBatch)
        {
            content = contentManager;
            this.spriteBatch = spriteBatch;
            Initialize();
        }

        void Initialize()
        {
            logoTexture = content.Load<Texture2D>("LogoMainBackGround");
            titleFont = content.Load<SpriteFont>("TitleFont");
            titleStrings = new StringPositionColor[2];
            titleStrings[0] = new StringPositionColor("CARDGAME", new Vector2(0,72), Color.White, titleFont);
            titleStrings[0].CenterH(1280);
            // An alpha of 127 out of 255 draws the word at about half opacity.
            titleStrings[0].Color.A = 127;
            titleStrings[1] = new StringPositionColor("COLLECTION", new Vector2(0,648), Color.White, titleFont);
            titleStrings[1].CenterH(1280);
            // The second word starts at y 648, the rectangle's bottom edge (72+576), then moves up
            // by its own measured height so its lower edge sits on that line.
            titleStrings[1].Move(new Vector2(0, -titleStrings[1].Measure().Y));
            titleStrings[1].Color.A = 127;
        }

        public void Draw()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(logoTexture, childScreenRectangle, Color.White);
            titleStrings[0].Draw(spriteBatch);
            titleStrings[1].Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}

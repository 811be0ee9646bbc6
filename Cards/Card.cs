using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cards
{
    /// <summary>
    /// A single playing card: its value, suit, colour, face and back textures, and where it sits on
    /// screen.
    /// </summary>
    public class Card
    {
        public Texture2D ForegroundTexture;

        public Texture2D BackgroundTexture;

        public int Value;

        public Suit Suit;

        public Rectangle Position;

        public string Colour;

        /// <summary>
        /// Value is 1 for an ace, 11 to 13 for jack to king. The textures are stored as given; the
        /// card loads nothing itself.
        /// </summary>
        public Card(int value, Suit suit, Texture2D foreground, Texture2D background)
        {
            this.Value = value;
            this.Suit = suit;
            this.ForegroundTexture = foreground;
            this.BackgroundTexture = background;

            // Colour comes only from the suit, so clubs and spades are "Black" and the other two
            // suits are "Red".
            if (suit == Suit.Clubs || suit == Suit.Spades)
                this.Colour = "Black";
            else
                this.Colour = "Red";
        }

        /// <summary>
        /// Draws the card.
        /// </summary>
        /// <param name="rectangle">The area to draw the card in.</param>
        /// <param name="spriteBatch">The sprite batch to draw with.</param>
        public void Draw(Rectangle rectangle, SpriteBatch spriteBatch)
        {
            // Only the face texture is drawn, and the Position field is not used here. The caller
            // chooses the area and must have begun the sprite batch.
            spriteBatch.Draw(ForegroundTexture, rectangle, Color.White);
        }

        /// <summary>
        /// Determines if this card is higher or lower than the one being compared with.
        /// </summary>
        /// <param name="comparedWith">The comparedWith.</param>
        /// <param name="aceIsHigh">if set to <c>true</c> [ace is high].</param>
        /// <returns>
        /// <c>true</c> if this card is lower than the one being compared with.
        /// </returns>
        public bool IsLower(Card comparedWith, bool aceIsHigh)
        {
            // With aces high, an ace on either side decides the result before the values are
            // compared. Otherwise an ace counts as 1 and is lower than every other card.
            if (aceIsHigh)
            {
                // When comparedWith is an ace, this card counts as lower unless it is an ace too.
                if (comparedWith.Value == 1 && this.Value != 1)
                    return true;
                else if (this.Value == 1)
                    return false;
                else if(this.Value < comparedWith.Value)
                    return true;
                else
                    return false;
            }
            else if(this.Value < comparedWith.Value)
                return true;
            else
                return false;
        }
    }
}

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cards
{
    /// <summary>
    /// Holds one texture per card plus the card back, all in static fields. Every Deck shares them,
    /// and building another pack reloads and overwrites them for all decks.
    /// </summary>
    public class CardTexturePack
    {
        /// <summary>
        /// The texture of an ace of diamonds card
        /// </summary>
        public static Texture2D AceOfDiamonds;

        /// <summary>
        /// The texture of an ace of clubs card
        /// </summary>
        public static Texture2D AceOfClubs;

        /// <summary>
        /// The texture of an ace of hearts card
        /// </summary>
        public static Texture2D AceOfHearts;

        /// <summary>
        /// The texture of an ace of spades card
        /// </summary>
        public static Texture2D AceOfSpades;

        /// <summary>
        /// The texture of a King of diamonds card
        /// </summary>
        public static Texture2D KingOfDiamonds;

        /// <summary>
        /// The texture of a King of clubs card
        /// </summary>
        public static Texture2D KingOfClubs;

        /// <summary>
        /// The texture of a King of hearts card
        /// </summary>
        public static Texture2D KingOfHearts;

        /// <summary>
        /// The texture of a King of spades card
        /// </summary>
        public static Texture2D KingOfSpades;

        /// <summary>
        /// The texture of a Queen of diamonds card
        /// </summary>
        public static Texture2D QueenOfDiamonds;

        /// <summary>
        /// The texture of a Queen of clubs card
        /// </summary>
        public static Texture2D QueenOfClubs;

        /// <summary>
        /// The texture of a Queen of hearts card
        /// </summary>
        public static Texture2D QueenOfHearts;

        /// <summary>
        /// The texture of a Queen of spades card
        /// </summary>
        public static Texture2D QueenOfSpades;

        /// <summary>
        /// The texture of a Jack of diamonds card
        /// </summary>
        public static Texture2D JackOfDiamonds;

        /// <summary>
        /// The texture of a Jack of clubs card
        /// </summary>
        public static Texture2D JackOfClubs;

        /// <summary>
        /// The texture of a Jack of hearts card
        /// </summary>
        public static Texture2D JackOfHearts;

        /// <summary>
        /// The texture of a Jack of spades card
        /// </summary>
        public static Texture2D JackOfSpades;

        /// <summary>
        /// The texture of a Ten of diamonds card
        /// </summary>
        public static Texture2D TenOfDiamonds;

        /// <summary>
        /// The texture of a Ten of clubs card
        /// </summary>
        public static Texture2D TenOfClubs;

        /// <summary>
        /// The texture of a Ten of hearts card
        /// </summary>
        public static Texture2D TenOfHearts;

        /// <summary>
        /// The texture of a Ten of spades card
        /// </summary>
        public static Texture2D TenOfSpades;

        /// <summary>
        /// The texture of a Nine of diamonds card
        /// </summary>
        public static Texture2D NineOfDiamonds;

        /// <summary>
        /// The texture of a Nine of clubs card
        /// </summary>
        public static Texture2D NineOfClubs;

        /// <summary>
        /// The texture of a Nine of hearts card
        /// </summary>
        public static Texture2D NineOfHearts;

        /// <summary>
        /// The texture of a Nine of spades card
        /// </summary>
        public static Texture2D NineOfSpades;

        /// <summary>
        /// The texture of a Eight of diamonds card
        /// </summary>
        public static Texture2D EightOfDiamonds;

        /// <summary>
        /// The texture of a Eight of clubs card
        /// </summary>
        public static Texture2D EightOfClubs;

        /// <summary>
        /// The texture of a Eight of hearts card
        /// </summary>
        public static Texture2D EightOfHearts;

        /// <summary>
        /// The texture of a Eight of spades card
        /// </summary>
        public static Texture2D EightOfSpades;

        /// <summary>
        /// The texture of a Seven of diamonds card
        /// </summary>
        public static Texture2D SevenOfDiamonds;

        /// <summary>
        /// The texture of a Seven of clubs card
        /// </summary>
        public static Texture2D SevenOfClubs;

        /// <summary>
        /// The texture of a Seven of hearts card
        /// </summary>
        public static Texture2D SevenOfHearts;

        /// <summary>
        /// The texture of a Seven of spades card
        /// </summary>
        public static Texture2D SevenOfSpades;

        /// <summary>
        /// The texture of a Six of diamonds card
        /// </summary>
        public static Texture2D SixOfDiamonds;

        /// <summary>
        /// The texture of a Six of clubs card
        /// </summary>
        public static Texture2D SixOfClubs;

        /// <summary>
        /// The texture of a Six of hearts card
        /// </summary>
        public static Texture2D SixOfHearts;

        /// <summary>
        /// The texture of a Six of spades card
        /// </summary>
        public static Texture2D SixOfSpades;

        /// <summary>
        /// The texture of a Five of diamonds card
        /// </summary>
        public static Texture2D FiveOfDiamonds;

        /// <summary>
        /// The texture of a Five of clubs card
        /// </summary>
        public static Texture2D FiveOfClubs;

        /// <summary>
        /// The texture of a Five of hearts card
        /// </summary>
        public static Texture2D FiveOfHearts;

        /// <summary>
        /// The texture of a Five of spades card
        /// </summary>
        public static Texture2D FiveOfSpades;

        /// <summary>
        /// The texture of a Four of diamonds card
        /// </summary>
        public static Texture2D FourOfDiamonds;

        /// <summary>
        /// The texture of a Four of clubs card
        /// </summary>
        public static Texture2D FourOfClubs;

        /// <summary>
        /// The texture of a Four of hearts card
        /// </summary>
        public static Texture2D FourOfHearts;

        /// <summary>
        /// The texture of a Four of spades card
        /// </summary>
        public static Texture2D FourOfSpades;

        /// <summary>
        /// The texture of a Three of diamonds card
        /// </summary>
        public static Texture2D ThreeOfDiamonds;

        /// <summary>
        /// The texture of a Three of clubs card
        /// </summary>
        public static Texture2D ThreeOfClubs;

        /// <summary>
        /// The texture of a Three of hearts card
        /// </summary>
        public static Texture2D ThreeOfHearts;

        /// <summary>
        /// The texture of a Three of spades card
        /// </summary>
        public static Texture2D ThreeOfSpades;

        /// <summary>
        /// The texture of a Two of diamonds card
        /// </summary>
        public static Texture2D TwoOfDiamonds;

        /// <summary>
        /// The texture of a Two of clubs card
        /// </summary>
        public static Texture2D TwoOfClubs;

        /// <summary>
        /// The texture of a Two of hearts card
        /// </summary>
        public static Texture2D TwoOfHearts;

        /// <summary>
        /// The texture of a Two of spades card
        /// </summary>
        public static Texture2D TwoOfSpades;

        /// <summary>
        /// The card back
        /// </summary>
        public static Texture2D CardBackTexture;

        /// <summary>
        /// Loads textures through the given content manager. The assets must exist under these
        /// exact names, or Load throws and the pack and its deck are never built.
        /// </summary>
        public CardTexturePack(ContentManager Content)
        {
            // The asset names are the numbers 1 to 52, in the same order that loadBaseDeck adds
            // cards. The base deck entry at index i therefore uses asset i + 1. If either list is
            // reordered, the other must be reordered to match, or faces and values will disagree.
            AceOfDiamonds = Content.Load<Texture2D>("1");
            AceOfClubs = Content.Load<Texture2D>("2");
            AceOfHearts = Content.Load<Texture2D>("3");
            AceOfSpades = Content.Load<Texture2D>("4");
            KingOfDiamonds = Content.Load<Texture2D>("5");
            KingOfClubs = Content.Load<Texture2D>("6");
            KingOfHearts = Content.Load<Texture2D>("7");
            KingOfSpades = Content.Load<Texture2D>("8");
            QueenOfDiamonds = Content.Load<Texture2D>("9");
            QueenOfClubs = Content.Load<Texture2D>("10");
            QueenOfHearts = Content.Load<Texture2D>("11");
            QueenOfSpades = Content.Load<Texture2D>("12");
            JackOfDiamonds = Content.Load<Texture2D>("13");
            JackOfClubs = Content.Load<Texture2D>("14");
            JackOfHearts = Content.Load<Texture2D>("15");
            JackOfSpades = Content.Load<Texture2D>("16");
            TenOfDiamonds = Content.Load<Texture2D>("17");
            TenOfClubs = Content.Load<Texture2D>("18");
            TenOfHearts = Content.Load<Texture2D>("19");
            TenOfSpades = Content.Load<Texture2D>("20");
            NineOfDiamonds = Content.Load<Texture2D>("21");
            NineOfClubs = Content.Load<Texture2D>("22");
            NineOfHearts = Content.Load<Texture2D>("23");
            NineOfSpades = Content.Load<Texture2D>("24");
            EightOfDiamonds = Content.Load<Texture2D>("25");
            EightOfClubs = Content.Load<Texture2D>("26");
            EightOfHearts = Content.Load<Texture2D>("27");
            EightOfSpades = Content.Load<Texture2D>("28");
            SevenOfDiamonds = Content.Load<Texture2D>("29");
            SevenOfClubs = Content.Load<Texture2D>("30");
            SevenOfHearts = Content.Load<Texture2D>("31");
            SevenOfSpades = Content.Load<Texture2D>("32");
            SixOfDiamonds = Content.Load<Texture2D>("33");
            SixOfClubs = Content.Load<Texture2D>("34");
            SixOfHearts = Content.Load<Texture2D>("35");
            SixOfSpades = Content.Load<Texture2D>("36");
            FiveOfDiamonds = Content.Load<Texture2D>("37");
            FiveOfClubs = Content.Load<Texture2D>("38");
            FiveOfHearts = Content.Load<Texture2D>("39");
            FiveOfSpades = Content.Load<Texture2D>("40");
            FourOfDiamonds = Content.Load<Texture2D>("41");
            FourOfClubs = Content.Load<Texture2D>("42");
            FourOfHearts = Content.Load<Texture2D>("43");
            FourOfSpades = Content.Load<Texture2D>("44");
            ThreeOfDiamonds = Content.Load<Texture2D>("45");
            ThreeOfClubs = Content.Load<Texture2D>("46");
            ThreeOfHearts = Content.Load<Texture2D>("47");
            ThreeOfSpades = Content.Load<Texture2D>("48");
            TwoOfDiamonds = Content.Load<Texture2D>("49");
            TwoOfClubs = Content.Load<Texture2D>("50");
            TwoOfHearts = Content.Load<Texture2D>("51");
            TwoOfSpades = Content.Load<Texture2D>("52");
            // The back texture is shared by every card, and it is passed to each card when the
            // base deck is built. Cards built before this point would hold whatever value the
            // static field had then, which is null on first use.
            CardBackTexture = Content.Load<Texture2D>("CardBack");     
        }
    }
}

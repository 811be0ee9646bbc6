/*
 * Builds a 52-card deck and produces shuffled lists of it. The constructor loads every card
 * texture into the static fields of CardTexturePack, builds the ordered base deck from those
 * fields, then fills Cards with one shuffled copy. Shuffle works on positions 0 to 51 of the base
 * deck, so each list it returns holds references to the same Card objects rather than new ones.
 * Reverse and the two FindIndexOf overloads act on Cards only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cards
{
    public class Deck
    {
        /// <summary>
        /// The card texture pack.
        /// </summary>
        public CardTexturePack CardTextures;

        /// <summary>
        /// The working order of cards, set once by the constructor; later Shuffle calls only change
        /// it if the caller assigns their result here.
        /// </summary>
        public List<Card> Cards;

        /// <summary>
        /// Holds the 52 cards in a fixed order, and Shuffle maps its picked positions into this
        /// list; the empty list is replaced in the constructor.
        /// </summary>
        private List<Card> baseDeck = new List<Card>();

        public Deck(ContentManager contentManager)
        {
            // Must run before loadBaseDeck, because that method reads the static texture fields
            // this constructor fills; until then they are null and every card would get a null
            // texture.
            CardTextures = new CardTexturePack(contentManager);
            baseDeck = loadBaseDeck();
            // One deck, so Cards holds each of the 52 base cards exactly once.
            this.Cards = Shuffle(1);
        }

        /// <summary>
        /// Positions follow rank then suit: index 0 to 3 are the aces (value 1) in diamonds, clubs,
        /// hearts, spades, index 4 to 7 the kings (value 13), down to index 48 to 51 the twos, so
        /// index 5 is the king of clubs.
        /// </summary>
        List<Card> loadBaseDeck()
        {
            List<Card> deck = new List<Card>();

            deck.Add(new Card(1, Suit.Diamonds, CardTexturePack.AceOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(1, Suit.Clubs, CardTexturePack.AceOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(1, Suit.Hearts, CardTexturePack.AceOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(1, Suit.Spades, CardTexturePack.AceOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(13, Suit.Diamonds, CardTexturePack.KingOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(13, Suit.Clubs, CardTexturePack.KingOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(13, Suit.Hearts, CardTexturePack.KingOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(13, Suit.Spades, CardTexturePack.KingOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(12, Suit.Diamonds, CardTexturePack.QueenOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(12, Suit.Clubs, CardTexturePack.QueenOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(12, Suit.Hearts, CardTexturePack.QueenOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(12, Suit.Spades, CardTexturePack.QueenOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(11, Suit.Diamonds, CardTexturePack.JackOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(11, Suit.Clubs, CardTexturePack.JackOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(11, Suit.Hearts, CardTexturePack.JackOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(11, Suit.Spades, CardTexturePack.JackOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(10, Suit.Diamonds, CardTexturePack.TenOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(10, Suit.Clubs, CardTexturePack.TenOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(10, Suit.Hearts, CardTexturePack.TenOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(10, Suit.Spades, CardTexturePack.TenOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(9, Suit.Diamonds, CardTexturePack.NineOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(9, Suit.Clubs, CardTexturePack.NineOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(9, Suit.Hearts, CardTexturePack.NineOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(9, Suit.Spades, CardTexturePack.NineOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(8, Suit.Diamonds, CardTexturePack.EightOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(8, Suit.Clubs, CardTexturePack.EightOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(8, Suit.Hearts, CardTexturePack.EightOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(8, Suit.Spades, CardTexturePack.EightOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(7, Suit.Diamonds, CardTexturePack.SevenOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(7, Suit.Clubs, CardTexturePack.SevenOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(7, Suit.Hearts, CardTexturePack.SevenOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(7, Suit.Spades, CardTexturePack.SevenOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(6, Suit.Diamonds, CardTexturePack.SixOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(6, Suit.Clubs, CardTexturePack.SixOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(6, Suit.Hearts, CardTexturePack.SixOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(6, Suit.Spades, CardTexturePack.SixOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(5, Suit.Diamonds, CardTexturePack.FiveOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(5, Suit.Clubs, CardTexturePack.FiveOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(5, Suit.Hearts, CardTexturePack.FiveOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(5, Suit.Spades, CardTexturePack.FiveOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(4, Suit.Diamonds, CardTexturePack.FourOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(4, Suit.Clubs, CardTexturePack.FourOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(4, Suit.Hearts, CardTexturePack.FourOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(4, Suit.Spades, CardTexturePack.FourOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(3, Suit.Diamonds, CardTexturePack.ThreeOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(3, Suit.Clubs, CardTexturePack.ThreeOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(3, Suit.Hearts, CardTexturePack.ThreeOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(3, Suit.Spades, CardTexturePack.ThreeOfSpades, CardTexturePack.CardBackTexture));

            deck.Add(new Card(2, Suit.Diamonds, CardTexturePack.TwoOfDiamonds, CardTexturePack.CardBackTexture));
            deck.Add(new Card(2, Suit.Clubs, CardTexturePack.TwoOfClubs, CardTexturePack.CardBackTexture));
            deck.Add(new Card(2, Suit.Hearts, CardTexturePack.TwoOfHearts, CardTexturePack.CardBackTexture));
            deck.Add(new Card(2, Suit.Spades, CardTexturePack.TwoOfSpades, CardTexturePack.CardBackTexture));

            return deck;
        }

        /// <summary>
        /// Shuffles the cards.
        /// </summary>
        public List<Card> Shuffle(int numberOfDecks)
        {
            // Sized to the total card count; the pick loop uses its length as the number of draws,
            // then it is replaced by the picked positions.
            int[] indices = new int[numberOfDecks * 52];
            List<int> unpicked = new List<int>();
            List<int> shuffledList = new List<int>();

            // Each deck adds positions 0 to 51 once, so with 2 decks the pool holds 104 entries
            // and each position appears twice; with 0 decks the pool and result are empty.
            for (int deck = 0; deck < numberOfDecks; deck++)
                for (int i = 0; i < 52; i++)
                    unpicked.Add(i);

            // Only random3 draws; it is seeded from random2, which is seeded from random1.
            Random random1 = new Random();
            Random random2 = new Random(random1.Next());
            Random random3 = new Random(random2.Next());

            // One draw per slot empties the pool exactly, since the pool and the array both hold
            // numberOfDecks times 52 entries.
            for (int i = 0; i < indices.Length; i++)
            {
                // Picks uniformly among the entries still left and removes the one picked, so no
                // entry is used twice; for example, with 3 entries left, Next(3) yields 0, 1 or 2.
                int pick = random3.Next(unpicked.Count);
                shuffledList.Add(unpicked[pick]);
                unpicked.RemoveAt(pick);
            }

            indices = shuffledList.ToArray();
            List<Card> cards = new List<Card>();

            // Adds the base deck's Card instances themselves, so with several decks the same
            // object appears more than once and a change to one, such as its Position, shows in
            // every copy.
            for (int i = 0; i < indices.Length; i++)
                cards.Add(baseDeck[indices[i]]);

            return cards;
        }

        /// <summary>
        /// Calls the in-place List reverse, so Cards itself is reordered and nothing is returned.
        /// </summary>
        public void Reverse()
        {
            Cards.Reverse();
        }

        /// <summary>
        /// Finds the index of a card in a deck.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="suit">The suit.</param>
        /// <returns>The index of the card, or -1 if it is not found.</returns>
        public int FindIndexOf(int value, Suit suit)
        {
            // Scans from index 0 and returns the first match, so with several decks the earliest
            // copy wins; an empty list skips the scan.
            if (Cards.Count > 0)
                for (int i = 0; i < Cards.Count; i++)
                    if (Cards[i].Value == value && Cards[i].Suit == suit)
                        return i;
            return -1;
        }

        /// <summary>
        /// Finds the index of a card in a deck.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The index of the card, or -1 if it is not found.</returns>
        public int FindIndexOf(int value)
        {
            // Matches on value alone, so the suit of the card found depends on the current order;
            // an ace is looked up as 1 and a king as 13.
            if (Cards.Count > 0)
                for (int i = 0; i < Cards.Count; i++)
                    if (Cards[i].Value == value)
                        return i;
            return -1;
        }

    }
}

/*
 * Checks the rules the four games rest on. Card.IsLower and Deck are tested directly, then each
 * game through player one's pad on piles written into its fields. Layout turns a whole table into
 * one string, so every pile can be compared at once. Score, deductions and undealt counts are read
 * back from the games' private fields. Each game is opened from the main menu first, so its screen
 * and fields exist before they are overwritten.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Cards;
using ScreenManagement;
using StorageManagement;
using Xunit;
using static CardGameCollection.Tests.GameTests;

namespace CardGameCollection.Tests
{
    /// <summary>
    /// The rules the four games rest on, played through player one's pad on laid-out cards.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Piles are joined by "|" and cards by ",", each card written as its value then its suit
        /// name, from index 0. An empty pile leaves nothing between bars, so five of spades
        /// followed by three empty piles gives "5Spades|||".
        /// </summary>
        static string Layout(List<Card>[] piles)
        {
            return string.Join("|", piles.Select(pile => string.Join(",", pile.Select(card => card.Value + "" + card.Suit))));
        }

        [Fact]
        public void IsLowerComparesValuesWithAcesLowOrHigh()
        {
            // Without the flag, aces are low. With it, a king is below an ace and an ace is not
            // below a king. An equal value is not lower either way.
            Assert.True(C(1, Suit.Spades).IsLower(C(2, Suit.Hearts), false));
            Assert.False(C(2, Suit.Spades).IsLower(C(1, Suit.Hearts), false));
            Assert.False(C(7, Suit.Spades).IsLower(C(7, Suit.Hearts), false));
            Assert.True(C(13, Suit.Spades).IsLower(C(1, Suit.Spades), true));
            Assert.False(C(1, Suit.Spades).IsLower(C(13, Suit.Spades), true));
            Assert.True(C(12, Suit.Spades).IsLower(C(13, Suit.Spades), true));
        }

        [Fact]
        public void DeckShufflesEveryCardOncePerDeckAndFindsCards()
        {
            using (Session console = new Session())
            {
                Deck deck = new Deck(console.Game.Content);
                // A new deck holds the 52 value and suit pairs, each once.
                Assert.Equal(52, deck.Cards.Select(card => (card.Value, card.Suit)).Distinct().Count());
                // Shuffle(2) returns two decks together, so each of the 52 cards appears twice
                // among the 104.
                List<Card> twoDecks = deck.Shuffle(2);
                Assert.Equal(104, twoDecks.Count);
                Assert.All(twoDecks.GroupBy(card => (card.Value, card.Suit)), copies => Assert.Equal(2, copies.Count()));

                // With a suit, FindIndexOf finds that exact card. With only a value, it finds the
                // first card of that value. It gives -1 once the card is gone.
                int queen = deck.FindIndexOf(12, Suit.Hearts);
                Assert.Equal((12, Suit.Hearts), (deck.Cards[queen].Value, deck.Cards[queen].Suit));
                Assert.Equal(deck.Cards.FindIndex(card => card.Value == 5), deck.FindIndexOf(5));
                deck.Cards.RemoveAt(queen);
                Assert.Equal(-1, deck.FindIndexOf(12, Suit.Hearts));
            }
        }

        [Fact]
        public void DemonBuildsFoundationsBySuitAndTableauByColour()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(1);
                DemonGame game = console.Screens.DemonGame;
                // Foundations start at five here. The first four piles are foundations and the
                // other five are the tableau.
                Session.Set(game, "foundationValue", 5);
                List<Card>[] piles = { Pile(C(5, Suit.Spades)), Pile(), Pile(), Pile(), Pile(C(9, Suit.Spades)), Pile(), Pile(), Pile(), Pile() };
                Session.Set(game, "pileLists", piles);
                List<Card> dealt = Pile(C(7, Suit.Hearts));
                Session.Set(game, "dealtPile", dealt);

                // Wrong suit on a foundation, and a card other than the starting value on an empty
                // one: nothing moves and nothing is scored.
                console.Press(Buttons.A, Buttons.DPadUp);
                console.Press(Buttons.X, Buttons.DPadUp);
                Assert.Equal("5Spades||||9Spades||||", Layout(piles));
                // 20 is the score the game started with, left unchanged by the refused moves.
                Assert.Equal(20, Session.Get<int>(game, "score"));

                // The six of spades goes on the five of spades, and the five of hearts opens an
                // empty foundation. Each scores 20, taking 20 to 60.
                dealt.Add(C(6, Suit.Spades));
                console.Press(Buttons.A, Buttons.DPadUp);
                dealt.Add(C(5, Suit.Hearts));
                console.Press(Buttons.X, Buttons.DPadUp);
                Assert.Equal(60, Session.Get<int>(game, "score"));

                // The tableau builds down in alternating colours; an empty pile takes any card.
                dealt.Add(C(8, Suit.Hearts));
                // The eight of hearts goes on the nine of spades. The second A is refused, a red
                // seven on a red eight, so X then puts the seven on an empty pile.
                console.Press(Buttons.A, Buttons.DPadDown);
                console.Press(Buttons.A, Buttons.DPadDown);
                console.Press(Buttons.X, Buttons.DPadDown);
                Assert.Equal("5Spades,6Spades|5Hearts|||9Spades,8Hearts|7Hearts|||", Layout(piles));

                // A picked pile moves whole when its bottom card fits, and a foundation takes its top.
                piles[6].AddRange(new[] { C(7, Suit.Clubs), C(6, Suit.Hearts) });
                // Y picks the seventh pile, and A with Down moves all of it onto the eight of
                // hearts, since the seven of clubs at its bottom fits. X with Up then sends the
                // six of hearts to the hearts foundation.
                console.Press(Buttons.Y);
                console.Press(Buttons.A, Buttons.DPadDown);
                console.Press(Buttons.A);
                console.Press(Buttons.X, Buttons.DPadUp);
                Assert.Equal("5Spades,6Spades|5Hearts,6Hearts|||9Spades,8Hearts,7Clubs|7Hearts|||", Layout(piles));

                // The emptied pile cannot be picked, so the next press moves the dealt card
                // instead.
                dealt.Add(C(12, Suit.Hearts));
                console.Press(Buttons.Y);
                console.Press(Buttons.B, Buttons.DPadDown);
                Assert.Equal("5Spades,6Spades|5Hearts,6Hearts|||9Spades,8Hearts,7Clubs|7Hearts||12Hearts|", Layout(piles));
            }
        }

        [Fact]
        public void DemonDealsThreeAndTurningTheWasteOverCostsTen()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(1);
                DemonGame game = console.Screens.DemonGame;
                Deck stock = Session.Get<Deck>(game, "demonDeck");
                // The last card in the stock is the one dealt first.
                stock.Cards = Pile(C(2, Suit.Clubs), C(3, Suit.Clubs), C(4, Suit.Clubs), C(5, Suit.Clubs));
                Session.Set(game, "dealtPile", Pile());

                console.Press(Buttons.RightShoulder);
                // A deal takes up to three cards from the stock's end, so 5, 4 and 3 are dealt.
                // The second press deals the 2 alone and empties the stock.
                Assert.Equal(new[] { 5, 4, 3 }, Session.Get<List<Card>>(game, "dealtPile").Select(card => card.Value));
                console.Press(Buttons.RightShoulder);
                Assert.Empty(Session.Get<Deck>(game, "demonDeck").Cards);
                // A press on an empty stock turns the waste back into the stock in its first
                // order.
                console.Press(Buttons.RightShoulder);

                Assert.Empty(Session.Get<List<Card>>(game, "dealtPile"));
                Assert.Equal(new[] { 2, 3, 4, 5 }, Session.Get<Deck>(game, "demonDeck").Cards.Select(card => card.Value));
                // Turning the waste over costs 10 of the starting 20.
                Assert.Equal(10, Session.Get<int>(game, "score"));
            }
        }

        [Fact]
        public void SuperDemonThrowsOutLowerCardsAndChargesMistakesAndMissedMoves()
        {
            Guide.IsTrialMode = false;
            using (Session console = new Session().ToMenu())
            {
                console.Choose(0);
                SuperDemonGame game = console.Screens.SuperDemonGame;
                List<Card>[] piles = { Pile(C(13, Suit.Spades), C(3, Suit.Hearts)), Pile(C(5, Suit.Hearts), C(1, Suit.Diamonds)), Pile(), Pile(C(9, Suit.Clubs)) };
                Session.Set(game, "pileLists", piles);

                // The first pair of presses changes the table and costs nothing. The three of
                // hearts is gone, and the ace of diamonds has moved to the empty pile.
                console.Press(Buttons.X);
                console.Press(Buttons.A);
                Assert.Equal("13Spades|5Hearts|1Diamonds|9Clubs", Layout(piles));
                Assert.Equal(0, Session.Get<int>(game, "deductions"));

                // The second pair is refused. It leaves the table as it was and adds 2 deductions.
                console.Press(Buttons.B);
                console.Press(Buttons.A);
                Assert.Equal("13Spades|5Hearts|1Diamonds|9Clubs", Layout(piles));
                Assert.Equal(2, Session.Get<int>(game, "deductions"));

                // Dealing costs 20 for each pile that still had a move, but not for a lone ace.
                piles[0].Add(C(2, Suit.Hearts));
                piles[3].Clear();
                console.Press(Buttons.RightShoulder);
                // Only the two of hearts, below the five of hearts, was a move, so the deductions
                // go from 2 to 22.
                Assert.Equal(22, Session.Get<int>(game, "deductions"));
                Assert.Equal(11, Session.Get<int>(game, "undealtPiles"));
                // The deal gives each pile one card, and the undealt count drops from 12 to 11.
                Assert.Equal(new[] { 3, 2, 2, 1 }, piles.Select(pile => pile.Count));

                // After the last deal, a lone ace that could only change places with an empty pile
                // is no move, and the game is lost.
                Session.Set(game, "undealtPiles", 0);
                Session.Set(game, "pileLists", new[] { Pile(C(1, Suit.Spades)), Pile(), Pile(C(4, Suit.Diamonds)), Pile(C(5, Suit.Clubs)) });
                console.Frame();
                Assert.Equal(ScreenCollection.Defeat, console.Top);
            }
        }

        [Fact]
        public void CalculationDealsFromTheDeckItPlaysWithoutItsFoundationCards()
        {
            Guide.IsTrialMode = false;
            using (Session console = new Session().ToMenu())
            {
                console.Choose(2);
                CalculationGame game = console.Screens.CalculationGame;
                List<Card>[] piles = Session.Get<List<Card>[]>(game, "pileLists");
                List<Card> stock = Session.Get<Deck>(game, "calculationDeck").Cards;

                // The first four piles start as the foundations: ace, two, three and four.
                Assert.Equal(new[] { 1, 2, 3, 4 }, piles.Take(4).Select(pile => pile.Single().Value));
                // Those four come from a single deck, so the stock holds the other 48 and the two
                // together make 52 different cards.
                Assert.Equal(48, stock.Count);
                Assert.Equal(52, stock.Concat(piles.Take(4).Select(pile => pile[0])).Select(card => (card.Value, card.Suit)).Distinct().Count());
            }
        }

        [Fact]
        public void CalculationFoundationsStepByTheirOwnCountUpToTheKing()
        {
            Guide.IsTrialMode = false;
            using (Session console = new Session().ToMenu())
            {
                console.Choose(2);
                CalculationGame game = console.Screens.CalculationGame;
                List<Card>[] piles = { Pile(C(1, Suit.Clubs)), Pile(C(11, Suit.Clubs)), Pile(C(10, Suit.Clubs)), Pile(C(9, Suit.Clubs)),
                    Pile(C(13, Suit.Hearts)), Pile(C(13, Suit.Spades), C(1, Suit.Hearts)), Pile(C(13, Suit.Diamonds)), Pile(C(5, Suit.Hearts)) };
                Session.Set(game, "pileLists", piles);
                // Nine cards played already, at 20 each: Good Start comes with the twelfth.
                Session.Set(game, "score", 180);
                Awardment goodStart = console.Storage.playerOneAwardments.Awardments[10];

                // A button alone picks a waste pile; the next one plays its front card to a foundation.
                console.Press(Buttons.A);
                console.Press(Buttons.X);
                console.Press(Buttons.X);
                console.Press(Buttons.Y);
                Assert.False(goodStart.IsAchieved);
                console.Press(Buttons.Y);
                console.Press(Buttons.B);
                Assert.True(goodStart.IsAchieved);
                Assert.Equal("1Clubs|11Clubs,13Hearts|10Clubs,13Spades|9Clubs,13Diamonds||1Hearts||5Hearts", Layout(piles));
                Assert.Equal(240, Session.Get<int>(game, "score"));

                // A five on the ace foundation, which needs a two, is refused without any score or
                // change.
                console.Press(Buttons.B);
                console.Press(Buttons.A);
                Assert.Equal("1Clubs|11Clubs,13Hearts|10Clubs,13Spades|9Clubs,13Diamonds||1Hearts||5Hearts", Layout(piles));
                Assert.Equal(240, Session.Get<int>(game, "score"));

                // Down held deals the stock's top card to the front of a waste pile.
                List<Card> stock = Session.Get<Deck>(game, "calculationDeck").Cards;
                Card top = stock.Last();
                console.Press(Buttons.B, Buttons.DPadDown);
                Assert.Same(top, piles[7][0]);
                // The count started at 48, the stock's size after the deal, so it drops by one.
                Assert.Equal(47, Session.Get<int>(game, "undealtPiles"));
            }
        }

        [Fact]
        public void OneFoundationTakesNeighboursAndScoresRuns()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(3);
                OneFoundationGame game = console.Screens.OneFoundationGame;
                // Seven is on the foundation. The king of hearts added to the stock is the next
                // card it turns.
                Session.Set(game, "foundationCard", C(7, Suit.Spades));
                List<Card>[] piles = { Pile(C(13, Suit.Clubs), C(8, Suit.Hearts)), Pile(C(1, Suit.Diamonds)), Pile(C(9, Suit.Clubs)), Pile(), Pile(), Pile(), Pile(C(2, Suit.Clubs)) };
                Session.Set(game, "pileLists", piles);
                Session.Get<Deck>(game, "oneFoundationDeck").Cards.Add(C(13, Suit.Hearts));

                // The eight and then the nine go up, scoring 10 and 20. The ace and the two of
                // clubs are not next to nine and stay put.
                console.Press(Buttons.A, Buttons.DPadLeft);
                console.Press(Buttons.Y, Buttons.DPadLeft);
                console.Press(Buttons.X, Buttons.DPadLeft);
                console.Press(Buttons.B, Buttons.DPadRight);
                Assert.Equal("13Clubs|1Diamonds|||||2Clubs", Layout(piles));
                Assert.Equal(10 + 20, Session.Get<int>(game, "score"));

                // The deck's next card ends the run; a king and an ace follow each other.
                console.Press(Buttons.RightShoulder);
                console.Press(Buttons.X, Buttons.DPadLeft);
                console.Press(Buttons.A, Buttons.DPadLeft);
                // After the stock's card, the run starts again at 10: the ace on the king scores
                // 10 and the king of clubs on the ace scores 20.
                Assert.Equal(10 + 20 + 10 + 20, Session.Get<int>(game, "score"));
                Assert.Equal(13, Session.Get<Card>(game, "foundationCard").Value);
            }
        }
    }
}

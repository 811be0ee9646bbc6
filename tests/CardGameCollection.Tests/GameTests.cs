/*
 * Plays each of the four games from the main menu through a Session, pressing pad buttons and then
 * checking the top screen, the scoreboards and player one's awardments. A random deal cannot be
 * relied on to win or lose, so before playing, a test writes the piles, foundation and stock into
 * the game through Session.Set by field name. A few presses then reach Victory or Defeat. C and
 * Pile build the laid-out cards, and AssertWon checks the result of a win. A press on Victory
 * replaces the game screen with a new instance, so a test must read the game back from
 * console.Screens before laying out cards for its next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Cards;
using ScreenManagement;
using ScoreBoardManagement;
using TextInteraction;
using Xunit;

namespace CardGameCollection.Tests
{
    /// <summary>
    /// Each game played from the main menu to its end. Where a random deal cannot be won by play,
    /// the cards are laid out through the game's own fields first.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Builds a card whose two textures are both the card back, so laid-out cards need no face
        /// textures. Value 1 is the ace and 13 the king, as the games compare them.
        /// </summary>
        public static Card C(int value, Suit suit)
        {
            return new Card(value, suit, CardTexturePack.CardBackTexture, CardTexturePack.CardBackTexture);
        }

        /// <summary>
        /// Copies the given cards into a new list in the order given. With no arguments it gives an
        /// empty pile.
        /// </summary>
        public static List<Card> Pile(params Card[] cards)
        {
            return new List<Card>(cards);
        }

        /// <summary>
        /// board is the scoreboard index the game records into. awardments are indexes into player
        /// one's awardment list, and each must be achieved. Every other board must still be empty,
        /// so this holds only on a fresh Session with no scores added.
        /// </summary>
        static void AssertWon(Session console, int board, params int[] awardments)
        {
            Assert.Equal(ScreenCollection.Victory, console.Top);
            // Exactly one entry on the winning board and none elsewhere shows that the win was
            // recorded once, on the right board.
            for (int i = 0; i < console.ScoreBoards.Scoreboards.Length; i++)
                Assert.Equal(i == board ? 1 : 0, console.ScoreBoards.Scoreboards[i].Count);
            // Player one's score is recorded under the name of the user running the tests.
            Assert.Equal(Environment.UserName, console.ScoreBoards.Scoreboards[board][0].GamerTag);
            // The board holds the final score that the victory message shows.
            string message = Session.Get<TextureEmbeddedString>(console.Screens.VictoryMessage, "message").Text;
            // Only the first line of the message is compared, trimmed of the spaces that centre
            // it. The score is read from the board, so a game that stored one total and showed
            // another would fail here.
            Assert.Equal("With A Score of : " + console.ScoreBoards.Scoreboards[board][0].Score, message.Split('\n')[0].Trim());
            foreach (int awardment in awardments)
                Assert.True(console.Storage.playerOneAwardments.Awardments[awardment].IsAchieved);
        }

        /// <summary>
        /// In trial mode the item opens the trial pop-up; once bought, it opens the game.
        /// </summary>
        static void OpenPastTheTrial(Session console, int item)
        {
            // Guide.IsTrialMode is static and is seen by every Session, so this helper always
            // leaves it switched off.
            Guide.IsTrialMode = true;
            console.Choose(item);
            Assert.Equal(ScreenCollection.TrialError, console.Top);
            // B closes the pop-up without leaving the main menu. Trial mode is then switched off,
            // so A on the same item opens the game.
            console.Press(Buttons.B);
            Guide.IsTrialMode = false;
            console.Press(Buttons.A);
        }

        [Fact]
        public void DemonIsWonAndAPlaysAgain()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(1);
                Assert.Equal(ScreenCollection.Demon, console.Top);
                DemonGame demon = console.Screens.DemonGame;
                // Foundations start at the king in this round, so the dealt king may open the
                // empty fourth foundation and the ace follows a king.
                Session.Set(demon, "foundationValue", 13);
                Session.Set(demon, "pileLists", new[] { Pile(C(13, Suit.Spades)), Pile(C(13, Suit.Hearts)), Pile(C(13, Suit.Diamonds)), Pile(),
                    Pile(C(1, Suit.Spades)), Pile(), Pile(), Pile(), Pile() });
                // With the stock emptied, the dealt king and the tableau ace are the only cards
                // left to play, so the game ends as soon as both are up.
                Session.Get<Deck>(demon, "demonDeck").Cards.Clear();
                Session.Set(demon, "dealtPile", Pile(C(13, Suit.Clubs)));

                // Up held with B plays the dealt king to the empty fourth foundation; the ace left on
                // the tableau then goes up by itself, over the king of spades.
                console.Press(Buttons.B, Buttons.DPadUp);

                // Board 0 is Demon's. A win laid out this way earns awardments 0, 4, 5 and 6.
                AssertWon(console, 0, 0, 4, 5, 6);
                Assert.Equal(60, console.ScoreBoards.Scoreboards[0][0].Score);
                // A on Victory plays again: Demon is back on top, as a new game object rather than
                // the won one.
                console.Press(Buttons.A);
                Assert.Equal(ScreenCollection.Demon, console.Top);
                Assert.NotSame(demon, console.Screens.DemonGame);
            }
        }

        [Fact]
        public void OneFoundationIsWonThenLostAndBGoesBackToTheMenu()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(3);
                OneFoundationGame game = console.Screens.OneFoundationGame;
                // With five on the foundation, the tableau's six to ten can each go up one above
                // the card before it.
                Session.Set(game, "foundationCard", C(5, Suit.Spades));
                Session.Set(game, "pileLists", new[] { Pile(C(6, Suit.Hearts)), Pile(C(7, Suit.Clubs)), Pile(C(8, Suit.Hearts)),
                    Pile(C(9, Suit.Clubs)), Pile(C(10, Suit.Hearts)), Pile(), Pile() });

                // A, X, Y and B with Left reach the first four piles, and X with Right reaches the
                // fifth.
                console.Press(Buttons.A, Buttons.DPadLeft);
                console.Press(Buttons.X, Buttons.DPadLeft);
                console.Press(Buttons.Y, Buttons.DPadLeft);
                console.Press(Buttons.B, Buttons.DPadLeft);
                console.Press(Buttons.X, Buttons.DPadRight);

                AssertWon(console, 2, 3, 13);
                // A run scores ten more for each card than for the card before it, so five cards
                // in a row give 10, 20, 30, 40 and 50.
                Assert.Equal(10 + 20 + 30 + 40 + 50, console.ScoreBoards.Scoreboards[2][0].Score);

                // A plays again. The new game's foundation, stock and piles are then set so that
                // no card can move.
                console.Press(Buttons.A);
                game = console.Screens.OneFoundationGame;
                Session.Set(game, "foundationCard", C(5, Suit.Spades));
                Session.Get<Deck>(game, "oneFoundationDeck").Cards.Clear();
                // With the stock empty, a lone king cannot go on a five, whose neighbours are four
                // and six, so nothing is left to play.
                Session.Set(game, "pileLists", new[] { Pile(C(13, Suit.Hearts)), Pile(), Pile(), Pile(), Pile(), Pile(), Pile() });
                // One frame is enough for the game to find it has no move and push Defeat.
                console.Frame();
                Assert.Equal(ScreenCollection.Defeat, console.Top);
                // B on Defeat leaves the game for the main menu instead of dealing again.
                console.Press(Buttons.B);
                Assert.Equal(new[] { ScreenCollection.Background, ScreenCollection.MainMenu }, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void SuperDemonIsTrialGatedThenWonAndLost()
        {
            using (Session console = new Session().ToMenu())
            {
                // Item 0 is Super Demon, which opens the trial pop-up in trial mode.
                OpenPastTheTrial(console, 0);
                Assert.Equal(ScreenCollection.SuperDemon, console.Top);
                SuperDemonGame game = console.Screens.SuperDemonGame;
                Session.Set(game, "pileLists", new[] { Pile(C(1, Suit.Spades)), Pile(C(1, Suit.Hearts)), Pile(C(1, Suit.Diamonds)),
                    Pile(C(1, Suit.Clubs), C(2, Suit.Spades)) });

                // The two of spades is lower than the ace of spades, so B throws it out and every
                // pile shows an ace.
                console.Press(Buttons.B);

                // Board 1 is Super Demon's. The win earns awardments 1, 8 and 9.
                AssertWon(console, 1, 1, 8, 9);

                console.Press(Buttons.A);
                game = console.Screens.SuperDemonGame;
                // With nothing left to deal, four top cards of four different suits give nothing
                // to throw out, and no pile is empty to move into, so the next frame is a defeat.
                Session.Set(game, "undealtPiles", 0);
                Session.Set(game, "pileLists", new[] { Pile(C(2, Suit.Spades)), Pile(C(3, Suit.Hearts)), Pile(C(4, Suit.Diamonds)), Pile(C(5, Suit.Clubs)) });
                console.Frame();
                Assert.Equal(ScreenCollection.Defeat, console.Top);
            }
        }

        [Fact]
        public void CalculationIsTrialGatedThenWonOnBoardThreeAndLost()
        {
            using (Session console = new Session().ToMenu())
            {
                OpenPastTheTrial(console, 2);
                Assert.Equal(ScreenCollection.Calculation, console.Top);
                CalculationGame game = console.Screens.CalculationGame;
                // The hearts from ace to queen stand on the first foundation. The king in the
                // stock completes it.
                List<Card> ones = Pile(Enumerable.Range(1, 12).Select(value => C(value, Suit.Hearts)).ToArray());
                List<Card> full = Pile(Enumerable.Range(1, 13).Select(value => C(value, Suit.Clubs)).ToArray());
                // The same thirteen-card list stands on the other three foundations, so they count
                // as complete. The four waste piles are empty.
                Session.Set(game, "pileLists", new[] { ones, full, full, full, Pile(), Pile(), Pile(), Pile() });
                Session.Get<Deck>(game, "calculationDeck").Cards = Pile(C(13, Suit.Spades));
                // One card is left undealt: the king set into the stock.
                Session.Set(game, "undealtPiles", 1);
                // The score is preset so the total after one more card is known.
                Session.Set(game, "score", 700);

                // Up held with A plays the king onto the first foundation, which completes all
                // four.
                console.Press(Buttons.A, Buttons.DPadUp);

                // Board 3 is Calculation's. The win earns awardments 2, 10, 11 and 12.
                AssertWon(console, 3, 2, 10, 11, 12);
                // 720 is the preset 700 plus 20 for the one card played.
                Assert.Equal(720, console.ScoreBoards.Scoreboards[3][0].Score);

                console.Press(Buttons.A);
                game = console.Screens.CalculationGame;
                Session.Get<Deck>(game, "calculationDeck").Cards.Clear();
                Session.Set(game, "undealtPiles", 0);
                // After a fresh deal the foundations need two, four, six and eight next. A king on
                // the first waste pile, with the stock empty and nothing left to deal, therefore
                // cannot be played.
                Session.Get<List<Card>[]>(game, "pileLists")[4].Add(C(13, Suit.Spades));
                console.Frame();
                Assert.Equal(ScreenCollection.Defeat, console.Top);
            }
        }
    }
}

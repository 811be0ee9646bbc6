/*
 * Runs one game of a patience where four foundations, seeded with an ace, two, three and four, are
 * built upward in steps of one, two, three and four, wrapping past thirteen, while the undealt
 * cards go one at a time onto a foundation or into one of four discard columns. Update first calls
 * ProcessInput, which turns controller buttons into changes to pileLists, the deck and the score.
 * It then checks for a win or a stalled board, lifts the floating "+20" labels and queues awards.
 * Draw reads that state, picks one of three prompt overlays from the held and selection flags, and
 * shows queued awards one at a time. ValidMove holds the build rule for both real plays and the
 * silent look-ahead in CalculationGameNoMoreMoves.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using InputManagement;
using Cards;
using TextInteraction;
using System.Diagnostics;
using StorageManagement;
using ScoreBoardManagement;
#endregion
namespace ScreenManagement
{
    /// <summary>
    /// Simple card game that requires put card totals in ascending order. The object is to discard all cards.
    /// </summary>
    public class CalculationGame
    {
        /// <summary>
        /// Shared with the caller. Draw calls Begin and End on it itself, so it must not already be
        /// inside a Begin/End pair when Draw runs.
        /// </summary>
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Queue of awards waiting to be shown, kept in step with awardMessageCallTime. Entry 0 of
        /// both is the award on screen and the whole second its display window started.
        /// </summary>
        private List<StorageManagement.Awardment> lastAward;
        private List<int> awardMessageCallTime;
        private SoundEffect awardment;
        /// <summary>
        /// win plays on the first Update that finds the game won, and fail on the first that finds
        /// it stalled. Both are limited to once by scoreAdded.
        /// </summary>
        private SoundEffect win;
        private SoundEffect fail;
        private SoundEffect validMove;
        private SoundEffect inValidMove;
        /// <summary>
        /// Holds player one's award list. Update sets IsAchieved on entries 10, 11, 12 and 2
        /// directly in it.
        /// </summary>
        private StorageManager storageManager;
        /// <summary>
        /// Receives this game's final score once, guarded by scoreAdded.
        /// </summary>
        private ScoreBoardManager scoreBoardManager;


        /// <summary>
        /// Builds the board for a fresh game. It loads every sound, font and texture by asset name,
        /// seeds the four foundations, and precomputes every rectangle that Draw and ProcessInput
        /// use. The score and the clock also start from zero here.
        /// </summary>
        public CalculationGame(ContentManager contentManager, SpriteBatch spriteBatch, InputManager inputManager, ScreenManager parent, StorageManager storage, ScoreBoardManager scoreBoard)
        {
            awardment = contentManager.Load<SoundEffect>("Award");
            win = contentManager.Load<SoundEffect>("Win");
            fail = contentManager.Load<SoundEffect>("Fail");
            validMove = contentManager.Load<SoundEffect>("RightMove");
            inValidMove = contentManager.Load<SoundEffect>("WrongMove");
            this.scoreBoardManager = scoreBoard;
            lastAward = new List<StorageManagement.Awardment>();
            awardMessageCallTime = new List<int>();
            storageManager = storage;
            scoreFont = contentManager.Load<SpriteFont>("ScoreFont");
            parentScreenManager = parent;
            input = inputManager;
            this.spriteBatch = spriteBatch;
            helpFont = contentManager.Load<SpriteFont>("SplashFontSmall");
            // Drawn two lines high, starting at y 150 and centred across a 1280-pixel width. Draw
            // flickers it whenever the clock is stopped and the game is not over.
            helpString = new TextureEmbeddedString("Press [BACK] at any time to view\n help and controls", helpFont, 
                new Vector2(0f, 150f), Color.Black);
            helpString.CenterH(1280f);
            outlineGreen = contentManager.Load<Texture2D>("ThreeFourOutlineGreen");
            outlineRed = contentManager.Load<Texture2D>("ThreeFourOutlineRed");
            outlineYellow = contentManager.Load<Texture2D>("ThreeFourOutlineYellow");
            outlineBlue = contentManager.Load<Texture2D>("ThreeFourOutlineBlue");
            selectionPurple = contentManager.Load<Texture2D>("SelectionPurple");
            selectionGreen = contentManager.Load<Texture2D>("SelectionGreen");
            selectionRed = contentManager.Load<Texture2D>("SelectionRed");
            selectionBlue = contentManager.Load<Texture2D>("SelectionBlue");
            selectionYellow = contentManager.Load<Texture2D>("SelectionYellow");
            // Every rectangle below is derived from these two sizes, so changing them moves the
            // whole layout.
            cardHeight = 200;
            cardWidth = 150;

            // The first ace, two, three and four found in the deck start the foundations and leave
            // the deck, which the game then plays from.
            calculationDeck = new Deck(contentManager);

            // Initialize card lists and distribute starting 4 cards
            int indexOfAce = calculationDeck.FindIndexOf(1);
            int indexOfTwo = calculationDeck.FindIndexOf(2);
            int indexOfThree = calculationDeck.FindIndexOf(3);
            int indexOfFour = calculationDeck.FindIndexOf(4);
            // Indices 0 to 3 are the foundations, where the last card is the top. Indices 4 to 7
            // are the discard columns, where new cards go in at index 0 and only index 0 can be
            // played.
            pileLists = new List<Card>[8];
            for (int i = 0; i < pileLists.Length; i++)
                pileLists[i] = new List<Card>();
            // All four cards are read by index before any is removed. Removing one first would
            // shift the later indices in calculationDeck.Cards and pick the wrong cards.
            pileLists[0].Add(calculationDeck.Cards[indexOfAce]);
            pileLists[1].Add(calculationDeck.Cards[indexOfTwo]);
            pileLists[2].Add(calculationDeck.Cards[indexOfThree]);
            pileLists[3].Add(calculationDeck.Cards[indexOfFour]);
            calculationDeck.Cards.Remove(pileLists[0][0]);
            calculationDeck.Cards.Remove(pileLists[1][0]);
            calculationDeck.Cards.Remove(pileLists[2][0]);
            calculationDeck.Cards.Remove(pileLists[3][0]);

            // Calculate and store playing field rectangles
            int horizontalCenter = 1280/2;
            // This gives 120, so the foundation row spans y 120 to 320 and ends 40 pixels above
            // the discard columns that start at y 360.
            int yStart = 360 - cardHeight - 40;
            pileRectangles = new Rectangle[4];
            // Foundation x positions work out to 320, 510, 700 and 890. That is four 150-wide
            // cards with 40-pixel gaps, with the row's centre 40 pixels right of the screen
            // centre.
            pileRectangles[0] = new Rectangle(horizontalCenter - cardWidth*2 - 60 + 40, yStart, cardWidth, cardHeight);
            pileRectangles[1] = new Rectangle(horizontalCenter - cardWidth - 20 + 40, yStart, cardWidth, cardHeight);
            pileRectangles[2] = new Rectangle(horizontalCenter + 20 + 40, yStart, cardWidth, cardHeight);
            pileRectangles[3] = new Rectangle(horizontalCenter + cardWidth + 60 + 40, yStart, cardWidth, cardHeight);

            // Set initial location for undealt pile rectangles
            int xPlacement = 130;
            int yBuildPlacement = 100;

            // Initialize undealt pile rectangles as a slightly offset stack 
            undealtPileRectangles = new Rectangle[48];
            for (int i = 0; i < undealtPileRectangles.Length; i++)
            {
                undealtPileRectangles[i] = new Rectangle(xPlacement, yBuildPlacement, cardWidth, cardHeight);

                yBuildPlacement += 5;                
            }

            // Number of cards left in the undealt pile
            undealtPiles = 48;

            // Initialize discard pile rectangles; additional discard pile list for directional pad down 
            discardRectangles = new Rectangle[4][];
            for (int i = 0; i < discardRectangles.Length; i++)
            {
                discardRectangles[i] = new Rectangle[49];
            }
            yBuildPlacement = 360;
            for (int i = 0; i < 48; i++)
            {
                // Column x positions are 360, 510, 660 and 810. Slot i sits at y 360 + 40i, so a
                // column fans downward with a 40-pixel strip of each older card showing.
                discardRectangles[0][i] = new Rectangle(horizontalCenter - cardWidth*2 - 60 + 80, yBuildPlacement, cardWidth, cardHeight);
                discardRectangles[1][i] = new Rectangle(horizontalCenter - cardWidth - 20 + 40, yBuildPlacement, cardWidth, cardHeight);
                discardRectangles[2][i] = new Rectangle(horizontalCenter + 20, yBuildPlacement, cardWidth, cardHeight);
                discardRectangles[3][i] = new Rectangle(horizontalCenter + cardWidth + 60 - 40, yBuildPlacement, cardWidth, cardHeight);

                yBuildPlacement += 40;
            }

           

            // Calculate and store controller button rectangles
            buttonRectangles = new Rectangle[13];
            int buttonY = 300;
            buttonRectangles[0] = new Rectangle(horizontalCenter - cardWidth * 2 - 60 + cardWidth / 2 - 20 + 40, buttonY, 40, 40);
            buttonRectangles[1] = new Rectangle(horizontalCenter - cardWidth - 20 + cardWidth / 2 - 20 + 40, buttonY, 40, 40);
            buttonRectangles[2] = new Rectangle(horizontalCenter + 20 + cardWidth / 2 - 20 + 40, buttonY, 40, 40);
            buttonRectangles[3] = new Rectangle(horizontalCenter + cardWidth + 60 + cardWidth / 2 - 20 + 40, buttonY, 40, 40);

            buttonY = 340;
            buttonRectangles[4] = new Rectangle(horizontalCenter - cardWidth * 2 - 60 + 80 + cardWidth / 2 - 20, 
                buttonY, 40, 40);
            buttonRectangles[5] = new Rectangle(horizontalCenter - cardWidth - 20 + 40 + cardWidth / 2 - 20, 
                buttonY, 40, 40);
            buttonRectangles[6] = new Rectangle(horizontalCenter + 20 + cardWidth / 2 - 20, buttonY, 40, 40);
            buttonRectangles[7] = new Rectangle(horizontalCenter + cardWidth + 60 - 40 + cardWidth / 2 - 20, buttonY, 40, 40);

            // 360 + 100 - 20 = 440 centres these icons vertically on slot 0 of each discard
            // column.
            buttonY = 360 + cardHeight / 2 - 20;
            buttonRectangles[8] = new Rectangle(horizontalCenter - cardWidth * 2 - 60 + 80 + cardWidth / 2 - 20, buttonY, 40, 40);
            buttonRectangles[9] = new Rectangle(horizontalCenter - cardWidth - 20 + 40 + cardWidth / 2 - 20, buttonY, 40, 40);
            buttonRectangles[10] = new Rectangle(horizontalCenter + 20 + cardWidth / 2 - 20, buttonY, 40, 40);
            buttonRectangles[11] = new Rectangle(horizontalCenter + cardWidth + 60 - 40 + cardWidth / 2 - 20, buttonY, 40, 40);

            // Starts from the last undealt rectangle at (130, 335) and shrinks it to a centred 40
            // by 40 square at (185, 415). Each deal or direct play later lifts it 5 pixels to
            // follow the new top card.
            buttonRectangles[12] = undealtPileRectangles[undealtPileRectangles.Length - 1];
            buttonRectangles[12].Width = 40;
            buttonRectangles[12].Height = 40;
            buttonRectangles[12].X += cardWidth / 2 - 20;
            buttonRectangles[12].Y += cardHeight / 2 - 20;

            // Keeps that starting Y, 415 with the sizes above, from before any card has moved the
            // icon.
            thumbstickRectangleBaseY = buttonRectangles[12].Y;

            // At most one of these is ever true, because ProcessInput sets one only when none is
            // set.
            list0Selected = false;
            list1Selected = false;
            list2Selected = false;
            list3Selected = false;

            floatingScores = new List<StringPositionColor>();

            score = 0;
            // Not started here. The first A, X, Y or B press starts it, so the shown time begins
            // with the player's first action.
            gameTimer = new Stopwatch();

            // gameOver keeps the clock from restarting. scoreAdded makes the score board entry and
            // the end sound happen once.
            gameOver = false;
            scoreAdded = false;

            gameFont = contentManager.Load<SpriteFont>("GameFont");

        }

        /// <summary>
        /// Draws the foundations, the undealt stack, the discard columns, one prompt overlay, the
        /// score, the clock, the floating labels and the current award, all inside one Begin/End
        /// pair. It also advances the award queue, so award display timing depends on Draw being
        /// called every frame.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            for (int i = 0; i < 4; i++)
            {
                // Foundations are never empty because the constructor seeds each with one card, so
                // Count - 1 is at least 0 and only the top card is drawn.
                pileLists[i][pileLists[i].Count - 1].Draw(pileRectangles[i], spriteBatch);
            }
            // Card backs fill every stack slot below the top. With 48 cards left this draws slots
            // 0 to 46, and with none left the loop does not run.
            for (int i = 0; i < undealtPiles - 1; i++)
            {
                spriteBatch.Draw(CardTexturePack.CardBackTexture, undealtPileRectangles[i], Color.White);
            }
            // The top undealt card is drawn face up in the last occupied slot, so the player can
            // see what will be dealt.
            if (undealtPiles > 0)
                calculationDeck.Cards[undealtPiles - 1].Draw(undealtPileRectangles[undealtPiles - 1], spriteBatch);
            // Columns are drawn from their oldest card at the highest index back to index 0. The
            // playable card at index 0 is therefore drawn last and fully visible at the top, with
            // older cards showing as strips below it.
            for (int i = pileLists.Length - 1; i > 3; i--)
            {
                for (int j = pileLists[i].Count - 1; j > -1; j--)
                {
                    // While down is held every card shifts one slot lower, leaving slot 0 empty
                    // for the outline that marks where a dealt card would land.
                    if (dPadDownHeld)
                        pileLists[i][j].Draw(discardRectangles[i - 4][j + 1], spriteBatch);
                    else
                        pileLists[i][j].Draw(discardRectangles[i - 4][j], spriteBatch);

                }
            }
            
            
            // Up held shows the foundations the top card can be played onto, down held shows the
            // columns it can be dealt into, and otherwise the overlay depends on the selection.
            // Colours pair buttons with piles: A green for 0, X blue for 1, Y yellow for 2 and B
            // red for 3.
            if (dPadUpHeld)
            {
                spriteBatch.Draw(outlineGreen, pileRectangles[0], Color.White);
                spriteBatch.Draw(outlineBlue, pileRectangles[1], Color.White);
                spriteBatch.Draw(outlineYellow, pileRectangles[2], Color.White);
                spriteBatch.Draw(outlineRed, pileRectangles[3], Color.White);

                spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[0], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[1], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[2], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[3], Color.White);

                // When no cards are left to deal, the thumbstick icon is drawn at half opacity.
                if (undealtPiles > 0)
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[12], Color.White);
                else
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[12], 
                        semiTransparentWhite);

                // The purple highlight marks the top undealt card as the card the next button will
                // move.
                if (undealtPiles > 0)
                    spriteBatch.Draw(selectionPurple, undealtPileRectangles[undealtPiles - 1], semiTransparentWhite);
            }
            else if (dPadDownHeld)
            {
                spriteBatch.Draw(outlineGreen, discardRectangles[0][0], Color.White);
                spriteBatch.Draw(outlineBlue, discardRectangles[1][0], Color.White);
                spriteBatch.Draw(outlineYellow, discardRectangles[2][0], Color.White);
                spriteBatch.Draw(outlineRed, discardRectangles[3][0], Color.White);

                spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[4], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[5], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[6], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[7], Color.White);

                if (undealtPiles > 0)
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[12], 
                        Color.White);
                else
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[12], 
                        semiTransparentWhite);

                if (undealtPiles > 0)
                    spriteBatch.Draw(selectionPurple, undealtPileRectangles[undealtPiles - 1], semiTransparentWhite);
            }
            else
            {
                // A selected column means the next button sends its front card to a foundation.
                // The foundation targets and their buttons are shown along with a highlight on the
                // chosen column.
                if (list0Selected || list1Selected || list2Selected || list3Selected)
                {
                    spriteBatch.Draw(outlineGreen, pileRectangles[0], Color.White);
                    spriteBatch.Draw(outlineBlue, pileRectangles[1], Color.White);
                    spriteBatch.Draw(outlineYellow, pileRectangles[2], Color.White);
                    spriteBatch.Draw(outlineRed, pileRectangles[3], Color.White);

                    spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[0], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[2], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[3], Color.White);

                    // Only one flag can be set, so the final else stands for list3Selected.
                    if (list0Selected)
                        spriteBatch.Draw(selectionGreen, discardRectangles[0][0], semiTransparentWhite);
                    else if (list1Selected)
                        spriteBatch.Draw(selectionBlue, discardRectangles[1][0], semiTransparentWhite);
                    else if (list2Selected)
                        spriteBatch.Draw(selectionYellow, discardRectangles[2][0], semiTransparentWhite);
                    else
                        spriteBatch.Draw(selectionRed, discardRectangles[3][0], semiTransparentWhite);
                }
                else
                {
                    // With nothing selected, each non-empty column is highlighted with the button
                    // that selects it. Empty columns get no prompt, since their button selects
                    // nothing.
                    if (pileLists[4].Count > 0)
                    {
                        spriteBatch.Draw(selectionGreen, discardRectangles[0][0], semiTransparentWhite);

                        spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[8], Color.White);
                    }
                    if (pileLists[5].Count > 0)
                    {
                        spriteBatch.Draw(selectionBlue, discardRectangles[1][0], semiTransparentWhite);

                        spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[9], Color.White);
                    }
                    if (pileLists[6].Count > 0)
                    {
                        spriteBatch.Draw(selectionYellow, discardRectangles[2][0], semiTransparentWhite);

                        spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[10], Color.White);
                    }
                    if (pileLists[7].Count > 0)
                    {
                        spriteBatch.Draw(selectionRed, discardRectangles[3][0], semiTransparentWhite);

                        spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[11], Color.White);
                    }
                }

                if (undealtPiles > 0)
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[12], Color.White);
                else
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[12], 
                        semiTransparentWhite);
            }

            // Score and clock sit at the left edges of the first and fourth foundations, x 320 and
            // 890, on the foundation row's lower edge at y 320.
            spriteBatch.DrawString(gameFont, "Score: " + score.ToString(), new Vector2(320f, 320f), Color.LawnGreen);
            string timer = "Time: ";
            // Minutes and Seconds are TimeSpan components, each padded to two digits, so 65
            // seconds reads 01:05. Hours are not shown, so after an hour the minutes start again
            // from 00.
            if (gameTimer.Elapsed.Minutes < 10)
                timer += "0" + gameTimer.Elapsed.Minutes;
            else
                timer += gameTimer.Elapsed.Minutes;
            timer += ":";
            if (gameTimer.Elapsed.Seconds < 10)
                timer += "0" + gameTimer.Elapsed.Seconds;
            else
                timer += gameTimer.Elapsed.Seconds;
            spriteBatch.DrawString(gameFont, timer, new Vector2(890f, 320f), Color.LawnGreen);

            if (floatingScores.Count > 0)
            {
                foreach (StringPositionColor floatingScore in floatingScores)
                    floatingScore.Draw(spriteBatch);
            }

            // Before the first move the clock has not started, so the help prompt flickers until a
            // face button is pressed. It flickers again whenever Pause has stopped the clock
            // mid-game.
            if (!gameOver && !gameTimer.IsRunning)
                helpString.Flicker(spriteBatch);

            if (awardMessageCallTime.Count > 0)
            {
                // Start times are whole seconds from the (int) casts, so the window ends five
                // seconds after the truncated start. That gives between about 4 and 5 seconds of
                // real display.
                if (gameTime.TotalGameTime.TotalSeconds - awardMessageCallTime[0] < 5d)
                {
                    lastAward[0].Draw(spriteBatch, true);
                    // awardSoundPlayed is reset when an award is dropped, so each award plays the
                    // sound once.
                    if (!awardSoundPlayed)
                    {
                        awardment.Play();
                        awardSoundPlayed = true;
                    }
                }
                else
                {
                    awardMessageCallTime.RemoveAt(0);
                    lastAward.RemoveAt(0);
                    awardSoundPlayed = false;
                    if (awardMessageCallTime.Count > 0)
                    {
                        // The next award's window restarts now, so time spent waiting in the queue
                        // does not shorten its own display.
                        awardMessageCallTime[0] = (int)gameTime.TotalGameTime.TotalSeconds;

                        // awardSoundPlayed was just cleared, so the next award's sound plays here,
                        // as it takes over the window.
                        if (!awardSoundPlayed)
                        {
                            awardment.Play();
                            awardSoundPlayed = true;
                        }
                    }
                }
            }

            spriteBatch.End();


        }

        /// <summary>
        /// Adds a "+scoreToAdd" label at y 320, centred across 1280 pixels. Update lifts it 5
        /// pixels per call and drops it once it passes above y 120, which takes 41 calls.
        /// </summary>
        private void AddFloatingScore(int scoreToAdd)
        {
            StringPositionColor floatingScore = new StringPositionColor("+" + scoreToAdd,
                new Vector2(0f, 320f), Color.LawnGreen, scoreFont);
            floatingScore.CenterH(1280f);
            floatingScores.Add(floatingScore);
        }

        /// <summary>
        /// Handles at most one face or menu button per call, because the buttons are tested in an
        /// else-if chain with A first. The stick and d-pad only set the held flags, and those flags
        /// decide what the button does.
        /// </summary>
        private void ProcessInput()
        {
            // The held flags change only while cards remain to deal and no column is selected, so
            // a selection and a held direction never overlap. With the deck empty both flags are
            // forced off.
            if (undealtPiles > 0)
            {
                if (!list0Selected && !list1Selected && !list2Selected && !list3Selected)
                {
                    // The single | evaluates both the d-pad and the stick call on every pass. Up
                    // is checked first, so it wins when both directions are held.
                    if (input.playerOneController.DPadUp(true) | input.playerOneController.LeftThumbstickUp(true))
                        dPadUpHeld = true;
                    else
                    {
                        dPadUpHeld = false;
                        if (input.playerOneController.DPadDown(true) | input.playerOneController.LeftThumbstickDown(true))
                            dPadDownHeld = true;
                        else
                            dPadDownHeld = false;
                    }
                }
            }
            else
            {
                dPadDownHeld = false;
                dPadUpHeld = false;
            }
               
            // A acts on foundation 0 and column pileLists[4]. X, Y and B below repeat this block
            // for foundations 1 to 3 and columns 5 to 7.
            if (input.playerOneController.A())
            {
                // The first face-button press starts the clock. Once gameOver is set, the clock
                // stays stopped.
                if (!gameTimer.IsRunning)
                {
                    if (!gameOver)
                        gameTimer.Start();
                }

                // Down held deals the deck's top card, the last element of calculationDeck.Cards,
                // to the front of column 4. No rule check is made and no score is given.
                if (dPadDownHeld)
                {
                    pileLists[4].Insert(0, calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                    calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                    

                    // Keeps the count equal to calculationDeck.Cards.Count. The thumbstick icon
                    // then moves up 5 pixels to sit on the new top card.
                    undealtPiles--;

                    buttonRectangles[12].Y -= 5;
                }
                else if (dPadUpHeld)
                {
                    // Up held plays the top card straight to a foundation. ValidMove plays the
                    // right or wrong sound, and a refused card stays on the deck.
                    if (ValidMove(0, calculationDeck.Cards[calculationDeck.Cards.Count - 1], false))
                    {
                        pileLists[0].Add(calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                        calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                        

                        undealtPiles--;

                        buttonRectangles[12].Y -= 5;

                        // Each card that reaches a foundation scores 20. Taking all four
                        // foundations from one card to 13 is 48 plays, which totals 960.
                        score += 20;
                        AddFloatingScore(20);
                    }
                }
                else if (list0Selected)
                {
                    // With column 4 selected, its front card goes to foundation 0 if ValidMove
                    // allows. Whether or not the move succeeds, the selection is cleared, so after
                    // a refused move the player has to select again.
                    if (ValidMove(0, pileLists[4][0], false))
                    {
                        pileLists[0].Add(pileLists[4][0]);
                        pileLists[4].RemoveAt(0);
                        list0Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list0Selected = false;
                }
                else if (list1Selected)
                {
                    if (ValidMove(0, pileLists[5][0], false))
                    {
                        pileLists[0].Add(pileLists[5][0]);
                        pileLists[5].RemoveAt(0);
                        list1Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list1Selected = false;
                }
                else if (list2Selected)
                {
                    if (ValidMove(0, pileLists[6][0], false))
                    {
                        pileLists[0].Add(pileLists[6][0]);
                        pileLists[6].RemoveAt(0);
                        list2Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list2Selected = false;
                }
                else if (list3Selected)
                {
                    if (ValidMove(0, pileLists[7][0], false))
                    {
                        pileLists[0].Add(pileLists[7][0]);
                        pileLists[7].RemoveAt(0);
                        list3Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list3Selected = false;
                }
                else
                {
                    // With no mode held and nothing selected, A selects column 4 only when it has
                    // a card. The next face button then picks the target foundation.
                    if (pileLists[4].Count > 0)
                        list0Selected = true;
                }
            }
            else if (input.playerOneController.X())
            {
                if (!gameTimer.IsRunning)
                {
                    if (!gameOver)
                        gameTimer.Start();
                }

                // Same steps as under A, but X deals to column 5, plays to foundation 1 and
                // selects column 5.
                if (dPadDownHeld)
                {
                    pileLists[5].Insert(0, calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                    calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                    

                    undealtPiles--;

                    buttonRectangles[12].Y -= 5;
                }
                else if (dPadUpHeld)
                {
                    if (ValidMove(1, calculationDeck.Cards[calculationDeck.Cards.Count - 1], false))
                    {
                        pileLists[1].Add(calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                        calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                        

                        undealtPiles--;

                        buttonRectangles[12].Y -= 5;

                        score += 20;
                        AddFloatingScore(20);
                    }
                }
                else if (list0Selected)
                {
                    if (ValidMove(1, pileLists[4][0], false))
                    {
                        pileLists[1].Add(pileLists[4][0]);
                        pileLists[4].RemoveAt(0);
                        list0Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list0Selected = false;
                }
                else if (list1Selected)
                {
                    if (ValidMove(1, pileLists[5][0], false))
                    {
                        pileLists[1].Add(pileLists[5][0]);
                        pileLists[5].RemoveAt(0);
                        list1Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list1Selected = false;
                }
                else if (list2Selected)
                {
                    if (ValidMove(1, pileLists[6][0], false))
                    {
                        pileLists[1].Add(pileLists[6][0]);
                        pileLists[6].RemoveAt(0);
                        list2Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list2Selected = false;
                }
                else if (list3Selected)
                {
                    if (ValidMove(1, pileLists[7][0], false))
                    {
                        pileLists[1].Add(pileLists[7][0]);
                        pileLists[7].RemoveAt(0);
                        list3Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list3Selected = false;
                }
                else
                {
                    if (pileLists[5].Count > 0)
                        list1Selected = true;    
                }
            }
            else if (input.playerOneController.Y())
            {
                if (!gameTimer.IsRunning)
                {
                    if (!gameOver)
                        gameTimer.Start();
                }

                // Same steps as under A, with Y using column 6 and foundation 2.
                if (dPadDownHeld)
                {
                    pileLists[6].Insert(0, calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                    calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                    

                    undealtPiles--;

                    buttonRectangles[12].Y -= 5;
                }
                else if (dPadUpHeld)
                {
                    if (ValidMove(2, calculationDeck.Cards[calculationDeck.Cards.Count - 1], false))
                    {
                        pileLists[2].Add(calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                        calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                        

                        undealtPiles--;

                        buttonRectangles[12].Y -= 5;

                        score += 20;
                        AddFloatingScore(20);
                    }
                }
                else if (list0Selected)
                {
                    if (ValidMove(2, pileLists[4][0], false))
                    {
                        pileLists[2].Add(pileLists[4][0]);
                        pileLists[4].RemoveAt(0);
                        list0Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list0Selected = false;
                }
                else if (list1Selected)
                {
                    if (ValidMove(2, pileLists[5][0], false))
                    {
                        pileLists[2].Add(pileLists[5][0]);
                        pileLists[5].RemoveAt(0);
                        list1Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list1Selected = false;
                }
                else if (list2Selected)
                {
                    if (ValidMove(2, pileLists[6][0], false))
                    {
                        pileLists[2].Add(pileLists[6][0]);
                        pileLists[6].RemoveAt(0);
                        list2Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list2Selected = false;
                }
                else if (list3Selected)
                {
                    if (ValidMove(2, pileLists[7][0], false))
                    {
                        pileLists[2].Add(pileLists[7][0]);
                        pileLists[7].RemoveAt(0);
                        list3Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list3Selected = false;
                }
                else
                {
                    if (pileLists[6].Count > 0)
                        list2Selected = true;    
                }
            }
            else if (input.playerOneController.B())
            {
                if (!gameTimer.IsRunning)
                {
                    if (!gameOver)
                        gameTimer.Start();
                }

                // Same steps as under A, with B using column 7 and foundation 3.
                if (dPadDownHeld)
                {
                    pileLists[7].Insert(0, calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                    calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                    

                    undealtPiles--;

                    buttonRectangles[12].Y -= 5;
                }
                else if (dPadUpHeld)
                {
                    if (ValidMove(3, calculationDeck.Cards[calculationDeck.Cards.Count - 1], false))
                    {
                        pileLists[3].Add(calculationDeck.Cards[calculationDeck.Cards.Count - 1]);
                        calculationDeck.Cards.RemoveAt(calculationDeck.Cards.Count - 1);

                        

                        undealtPiles--;

                        buttonRectangles[12].Y -= 5;

                        score += 20;
                        AddFloatingScore(20);
                    }
                }
                else if (list0Selected)
                {
                    if (ValidMove(3, pileLists[4][0], false))
                    {
                        pileLists[3].Add(pileLists[4][0]);
                        pileLists[4].RemoveAt(0);
                        list0Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list0Selected = false;
                }
                else if (list1Selected)
                {
                    if (ValidMove(3, pileLists[5][0], false))
                    {
                        pileLists[3].Add(pileLists[5][0]);
                        pileLists[5].RemoveAt(0);
                        list1Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list1Selected = false;
                }
                else if (list2Selected)
                {
                    if (ValidMove(3, pileLists[6][0], false))
                    {
                        pileLists[3].Add(pileLists[6][0]);
                        pileLists[6].RemoveAt(0);
                        list2Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list2Selected = false;
                }
                else if (list3Selected)
                {
                    if (ValidMove(3, pileLists[7][0], false))
                    {
                        pileLists[3].Add(pileLists[7][0]);
                        pileLists[7].RemoveAt(0);
                        list3Selected = false;
                        score += 20;
                        AddFloatingScore(20);
                    }
                    else
                        list3Selected = false;
                }
                else
                {
                    if (pileLists[7].Count > 0)
                        list3Selected = true;    
                }
            }
            else if (input.playerOneController.Back())
            {
                // Back and Start hand control to the screen manager, tagged with this game's
                // screen. Neither starts the clock.
                parentScreenManager.ShowHelp(ScreenCollection.Calculation);
            }
            else if (input.playerOneController.Start())
            {
                parentScreenManager.LaunchOptionsMenu(ScreenCollection.Calculation);
            }
        }

        public void Update(GameTime gameTime)
        {
            // Input is applied first so that the end checks, the awards and the score posting all
            // see this frame's move.
            ProcessInput();

            // Win is tested before the stall check because a finished board, with an empty deck
            // and empty columns, also satisfies CalculationGameNoMoreMoves. These calls have no
            // flag of their own and run on every Update in which the check holds.
            if (CalculationGameWon())
            {
                parentScreenManager.ShowVictory(ScreenCollection.Calculation, score);
                gameOver = true;
                gameTimer.Stop();
            }
            else if (CalculationGameNoMoreMoves())
            {
                parentScreenManager.ShowDefeat(ScreenCollection.Calculation);
                gameOver = true;
                gameTimer.Stop();
            }

            if (floatingScores.Count > 0)
            {
                for (int i = 0; i < floatingScores.Count; i++)
                {
                    StringPositionColor scoreItem = floatingScores[i];
                    // The item is read, changed and written back to the list, which keeps the
                    // change whether StringPositionColor is a class or a struct.
                    scoreItem.Position.Y -= 5f;
                    floatingScores[i] = scoreItem;
                    // Labels are dropped once they rise above y 120, the top of the foundation
                    // row. RemoveAt(i--) steps the index back so the item that slides into slot i
                    // is not skipped.
                    if (floatingScores[i].Position.Y < 360 - cardHeight - 40)
                        floatingScores.RemoveAt(i--);
                }
            }

            // The thresholds 240, 480 and 720 are 12, 24 and 36 foundation plays at 20 points
            // each. Each award is set once, since IsAchieved is checked first, and is queued for
            // Draw with the whole second it was earned.
            if (score >= 240)
            {
                if (!storageManager.playerOneAwardments.Awardments[10].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[10].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[10]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            if (score >= 480)
            {
                if (!storageManager.playerOneAwardments.Awardments[11].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[11].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[11]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            if (score >= 720)
            {
                if (!storageManager.playerOneAwardments.Awardments[12].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[12].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[12]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            // Award 2 is given for a win, on the same Update that reports victory.
            if (CalculationGameWon())
            {
                if (!storageManager.playerOneAwardments.Awardments[2].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[2].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[2]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            // Update storage boards
            if (CalculationGameWon())
            {
                // scoreAdded allows one score board entry and one end sound per game, however many
                // Updates follow the end.
                if (!scoreAdded)
                {
                    scoreBoardManager.AddScore((int)ScoreBoard.Calculation, input.playerOneController.PlayerIndex, score);
                    scoreAdded = true;
                    win.Play();
                }
            }
            else if (CalculationGameNoMoreMoves())
            {
                // A stalled game still posts whatever score it reached.
                if (!scoreAdded)
                {
                    scoreBoardManager.AddScore((int)ScoreBoard.Calculation, input.playerOneController.PlayerIndex, score);
                    scoreAdded = true;
                    fail.Play();
                }
            }

        }

        /// <summary>
        /// Compares the card with the top of foundation listToMoveTo and, unless justToCheck is
        /// set, plays the valid or invalid sound. It changes no pile. Each foundation climbs by its
        /// start value, so after 13 cards each ends on 13. For example, foundation 2 runs 3, 6, 9,
        /// 12, 2, 5, 8, 11, 1, 4, 7, 10, 13.
        /// </summary>
        private bool ValidMove(int listToMoveTo, Card cardToMove, bool justToCheck)
        {
            // A foundation is never empty, so its top card always exists. Any listToMoveTo other
            // than 0 to 3 falls through to the invalid result.
            Card cardInDiscardPile = pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1];
            if (listToMoveTo == 0)
            {
                // Foundation 0 has no wrap: with 5 on top only a 6 fits, and with 13 on top
                // nothing does.
                if (cardToMove.Value == cardInDiscardPile.Value + 1)
                {
                    if (!justToCheck)
                        validMove.Play();
                    return true;
                }
            }
            else if (listToMoveTo == 1)
            {
                // The twos pile wraps past the top of the count: with 12 on top, (12 + 1) % 13 + 1
                // is 1, so an ace follows, and with 11 on top a king follows.
                if (cardToMove.Value == (cardInDiscardPile.Value + 1) % 13 + 1)
                {
                    if (!justToCheck)
                        validMove.Play();
                    return true;
                }
            }
            else if (listToMoveTo == 2)
            {
                // The threes pile steps by three with the same wrap: with 11 on top, (11 + 2) % 13
                // + 1 is 1.
                if (cardToMove.Value == (cardInDiscardPile.Value + 2) % 13 + 1)
                {
                    if (!justToCheck)
                        validMove.Play();
                    return true;
                }
            }
            else if (listToMoveTo == 3)
            {
                // The fours pile steps by four: with 10 on top, (10 + 3) % 13 + 1 is 1.
                if (cardToMove.Value == (cardInDiscardPile.Value + 3) % 13 + 1)
                {
                    if (!justToCheck)
                        validMove.Play();
                    return true;
                }
            }
            if (!justToCheck)
                inValidMove.Play();
            return false;
        }

        /// <summary>
        /// A win needs all 13 cards on each foundation, 52 in total.
        /// </summary>
        private bool CalculationGameWon()
        {
            bool gameWon = false;
            if (pileLists[0].Count == 13 && pileLists[1].Count == 13 && pileLists[2].Count == 13 && 
                pileLists[3].Count == 13)
                gameWon = true;
            return gameWon;
        }

        /// <summary>
        /// Reports a stall only once the deck is empty, since until then a card can always be dealt
        /// to a column. After that, the game goes on only if some column's front card at index 0
        /// fits some foundation. ValidMove is called with justToCheck true so this check, run every
        /// Update, plays no sounds.
        /// </summary>
        private bool CalculationGameNoMoreMoves()
        {
            // This local hides the field of the same name, and the field gameOver is not changed
            // here.
            bool gameOver = true;
            if (undealtPiles <= 0)
            {
                if (pileLists[4].Count > 0)
                {
                    if (ValidMove(0, pileLists[4][0], true) || ValidMove(1, pileLists[4][0], true) || 
                        ValidMove(2, pileLists[4][0], true) || ValidMove(3, pileLists[4][0], true))
                        gameOver = false;
                }
                if (pileLists[5].Count > 0)
                {
                    if (ValidMove(0, pileLists[5][0], true) || ValidMove(1, pileLists[5][0], true) || 
                        ValidMove(2, pileLists[5][0], true) || ValidMove(3, pileLists[5][0], true))
                        gameOver = false;
                }
                if (pileLists[6].Count > 0)
                {
                    if (ValidMove(0, pileLists[6][0], true) || ValidMove(1, pileLists[6][0], true) || 
                        ValidMove(2, pileLists[6][0], true) || ValidMove(3, pileLists[6][0], true))
                        gameOver = false;
                }
                if (pileLists[7].Count > 0)
                {
                    if (ValidMove(0, pileLists[7][0], true) || ValidMove(1, pileLists[7][0], true) || 
                        ValidMove(2, pileLists[7][0], true) || ValidMove(3, pileLists[7][0], true))
                        gameOver = false;
                }
            }
            else
                gameOver = false;
            return gameOver;
        }

        /// <summary>
        /// Only the clock is stopped; Resume restarts it.
        /// </summary>
        public void Pause()
        {
            gameTimer.Stop();
        }

        public void Resume()
        {
            // The clock runs on only if it had started and the game is not over.
            if (!gameOver && gameTimer.ElapsedTicks > 0)
                gameTimer.Start();
        }


        #region Fields

        int cardHeight;
        int cardWidth;

        Deck calculationDeck;
        /// <summary>
        /// Foundations at 0 to 3, discard columns at 4 to 7; see the constructor for how each end
        /// is used.
        /// </summary>
        List<Card>[] pileLists;

        Rectangle[] pileRectangles;
        Rectangle[] undealtPileRectangles;
        int undealtPiles;
        Rectangle[][] discardRectangles;
        Rectangle[] buttonRectangles;
        float thumbstickRectangleBaseY;

        /// <summary>
        /// Which discard column, pileLists[4] to [7], is the source of the next foundation play.
        /// </summary>
        bool list0Selected;
        bool list1Selected;
        bool list2Selected;
        bool list3Selected;
        /// <summary>
        /// Set by ProcessInput from the d-pad or the left stick. Up previews plays from the deck
        /// onto foundations, and down previews deals into columns.
        /// </summary>
        bool dPadDownHeld = false;
        bool dPadUpHeld = false;

        List<StringPositionColor> floatingScores;

        int score;
        Stopwatch gameTimer;
        bool gameOver;
        bool scoreAdded;

        SpriteFont helpFont;
        TextureEmbeddedString helpString;

        Texture2D outlineGreen;
        Texture2D outlineRed;
        Texture2D outlineYellow;
        Texture2D outlineBlue;
        Texture2D selectionPurple;
        Texture2D selectionGreen;
        Texture2D selectionRed;
        Texture2D selectionYellow;
        Texture2D selectionBlue;
        /// <summary>
        /// Color.White * 0.5f halves all four channels, alpha included, so overlays drawn with it
        /// are half transparent.
        /// </summary>
        Color semiTransparentWhite = Color.White * 0.5f;
        /// <summary>
        /// Cleared each time an award leaves the queue, so the next award's sound plays once.
        /// </summary>
        bool awardSoundPlayed = false;

        InputManager input;
        SpriteFont gameFont;
        ScreenManager parentScreenManager;
        SpriteFont scoreFont;
        #endregion
    }
}

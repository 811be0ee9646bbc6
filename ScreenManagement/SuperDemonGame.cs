/*
 * Runs a single-player patience game on four face-up piles, with twelve groups of four cards still
 * to deal. The constructor lays out the piles, their controller buttons and the undealt backs on a
 * screen 1280 pixels wide with its vertical middle at 360, and gives each pile one card. Update
 * reads input, moves the floating score texts, keeps the running score and grants awards. Draw
 * paints the table and is also where the end of a game is detected, the final score computed and
 * reported, and the victory or defeat screen requested. ValidMove is shared by the face buttons,
 * the deal penalty and the loss test, and a flag decides whether it also moves the card.
 */
namespace ScreenManagement
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using StorageManagement;
    using System.Collections.Generic;
    using System.Diagnostics;
    using TextInteraction;
    using Cards;
    using ScoreBoardManagement;
    using InputManagement;

    #endregion

    /// <summary>
    /// State lives in the four pile lists, whose last element is the face-up card; gameOver guards
    /// every one-time end-of-game step, since Draw runs every frame.
    /// </summary>
    public class SuperDemonGame
    {
        /// <summary>
        /// Cards are taken from the front of this deck: four at the start and four per deal, 52 in
        /// all over twelve deals.
        /// </summary>
        private Deck superDemonDeck;
        private int cardHeight;
        private int cardWidth;
        /// <summary>
        /// Face-up pile spots, 150 wide with 40-pixel gaps, spanning x 280 to 1000 around the
        /// centre 640; index 0 is the leftmost pile.
        /// </summary>
        private Rectangle[] pileRectangles;
        /// <summary>
        /// Same rectangles as the piles, so the coloured outlines are drawn over the cards at these
        /// spots.
        /// </summary>
        private Rectangle[] outlineRectangles;
        /// <summary>
        /// Entries 0 to 3 are 40 by 40 button icons centred under each pile and straddling its
        /// bottom edge; entry 4 is the deal button beside the undealt backs and moves left with
        /// each deal.
        /// </summary>
        private Rectangle[] buttonRectangles;
        /// <summary>
        /// One list per pile; the last element is the face-up card and the only one drawn or
        /// tested.
        /// </summary>
        private List<Card>[] pileLists;
        /// <summary>
        /// Twelve overlapping card backs, each 37 pixels right of the one before (150 / 4 in
        /// integer division); only the first undealtPiles of them are drawn, so the row shrinks
        /// from the right.
        /// </summary>
        private Rectangle[] undealtPileRectangles;
        /// <summary>
        /// Groups of four still to deal; it also sets the end bonus and gates the loss test.
        /// </summary>
        private int undealtPiles;
        /// <summary>
        /// Penalty and bonus texts that rise 5 pixels per Update and are dropped once they are
        /// above the pile tops.
        /// </summary>
        private List<StringPositionColor> floatingScores;
        /// <summary>
        /// While the clock runs this is 600 minus whole elapsed seconds, without deductions; after
        /// a win it holds the final score, bonus included.
        /// </summary>
        private int score;
        /// <summary>
        /// Penalty points: 1 per face-button press that finds no move, 20 per pile that still had a
        /// move when dealing.
        /// </summary>
        private int deductions;
        /// <summary>
        /// Set once, in Draw, on a win or a loss; it blocks further moves and deals and keeps
        /// Resume from restarting the clock.
        /// </summary>
        private bool gameOver;
        private SpriteBatch spriteBatch;
        /// <summary>
        /// Dims the icons of empty piles, and of the deal button once nothing is left to deal.
        /// </summary>
        private Color semiTransparentWhite = Color.White * 0.5f;
        private Stopwatch gameTimer;
        private Texture2D outlineGreen;
        private Texture2D outlineRed;
        private Texture2D outlineBlue;
        private Texture2D outlineYellow;
        private SpriteFont scoreFont;
        private SpriteFont gameFont;
        /// <summary>
        /// Start point of floating texts: x 0, centred later, and y 460, the bottom edge of the
        /// piles.
        /// </summary>
        private Vector2 baseScoreStringPosition;
        private InputManager input;
        private ScreenManager parentScreenManager;
        private TextureEmbeddedString helpString;
        private SpriteFont helpFont;
        private StorageManager storageManager;
        /// <summary>
        /// Makes the award sound play once per shown award rather than on every frame.
        /// </summary>
        private bool awardSoundPlayed = false;
        /// <summary>
        /// Queue of awards to show, parallel to awardMessageCallTime; index 0 is the one on screen.
        /// </summary>
        private List<Awardment> lastAward;
        /// <summary>
        /// Whole game-time seconds at which the front award began showing; later entries are reset
        /// when they reach the front.
        /// </summary>
        private List<int> awardMessageCallTime;
        private ScoreBoardManager scoreBoardManager;
        private SoundEffect awardment;
        private SoundEffect win;
        private SoundEffect fail;
        private SoundEffect validMove;
        private SoundEffect inValidMove;

        /// <summary>
        /// Loads sounds, fonts and outline textures, lays out every rectangle, deals one card to
        /// each pile from the deck front and sets the score to 600 with no deductions; the clock is
        /// left stopped, so the help text flickers until the first press.
        /// </summary>
        public SuperDemonGame(ContentManager contentManager, SpriteBatch spriteBatch, InputManager input, ScreenManager parent, StorageManager storage, ScoreBoardManager scoreBoard)
        {
            awardment = contentManager.Load<SoundEffect>("Award");
            win = contentManager.Load<SoundEffect>("Win");
            fail = contentManager.Load<SoundEffect>("Fail");
            validMove = contentManager.Load<SoundEffect>("RightMove");
            inValidMove = contentManager.Load<SoundEffect>("WrongMove");

            lastAward = new List<Awardment>();
            awardMessageCallTime = new List<int>();

            storageManager = storage;
            parentScreenManager = parent;
            this.input = input;
            scoreFont = contentManager.Load<SpriteFont>("ScoreFont");
            gameFont = contentManager.Load<SpriteFont>("GameFont");
            superDemonDeck = new Deck(contentManager);
            this.spriteBatch = spriteBatch;
            cardHeight = 200;
            cardWidth = 150;
            baseScoreStringPosition = new Vector2(0, 360 + (cardHeight / 2));

            pileRectangles = new Rectangle[4];
            // Piles are centred vertically on y 360: 360 minus half of 200 puts their top at 260.
            int yValue = 360 - (cardHeight / 2);
            int middleValue = 1280 / 2;
            // From the centre 640: 640 - 300 - 60 = 280 for pile 0 and 640 - 150 - 20 = 470 for
            // pile 1, mirrored by 660 and 850, leaving 40 pixels between piles.
            pileRectangles[0] = new Rectangle(middleValue - (cardWidth * 2) - 60, yValue, cardWidth, cardHeight);
            pileRectangles[1] = new Rectangle(middleValue - cardWidth - 20, yValue, cardWidth, cardHeight);
            pileRectangles[2] = new Rectangle(middleValue + 20, yValue, cardWidth, cardHeight);
            pileRectangles[3] = new Rectangle(middleValue + cardWidth + 60, yValue, cardWidth, cardHeight);
            outlineRectangles = new Rectangle[4];
            outlineRectangles[0] = new Rectangle(middleValue - (cardWidth * 2) - 60, yValue, cardWidth, cardHeight);
            outlineRectangles[1] = new Rectangle(middleValue - cardWidth - 20, yValue, cardWidth, cardHeight);
            outlineRectangles[2] = new Rectangle(middleValue + 20, yValue, cardWidth, cardHeight);
            outlineRectangles[3] = new Rectangle(middleValue + cardWidth + 60, yValue, cardWidth, cardHeight);
            buttonRectangles = new Rectangle[5];
            // Button row at y 440, so the 40-pixel icons sit half over the card bottom at 460.
            yValue = 360 + (cardHeight / 2) - 20;
            // Each icon x is the pile x plus half a card minus half an icon: 280 + 75 - 20 = 335
            // for pile 0.
            buttonRectangles[0] = new Rectangle(middleValue - (cardWidth * 2) - 60 + (cardWidth / 2) - 20, yValue, 40, 40);
            buttonRectangles[1] = new Rectangle(middleValue - cardWidth - 20 + (cardWidth / 2) - 20, yValue, 40, 40);
            buttonRectangles[2] = new Rectangle(middleValue + 20 + (cardWidth / 2) - 20, yValue, 40, 40);
            buttonRectangles[3] = new Rectangle(middleValue + cardWidth + 60 + (cardWidth / 2) - 20, yValue, 40, 40);

            pileLists = new List<Card>[4];
            for (int i = 0; i < pileLists.Length; i++)
            {
                pileLists[i] = new List<Card>();
                // Each pile starts with the card at the deck front, which is then removed so it
                // cannot be dealt again.
                pileLists[i].Add(superDemonDeck.Cards[0]);
                superDemonDeck.Cards.RemoveAt(0);
            }

            undealtPileRectangles = new Rectangle[12];
            int remainingDeckXCoord = 130;
            int remainingDeckYCoord = 575;
            for (int i = 0; i < undealtPileRectangles.Length; i++)
            {
                undealtPileRectangles[i] = new Rectangle(remainingDeckXCoord, remainingDeckYCoord, cardWidth, cardHeight);
                remainingDeckXCoord += cardWidth / 4;
            }

            // Matches the twelve backs; with the four starting cards, twelve deals of four account
            // for 52 cards.
            undealtPiles = 12;

            // The loop leaves remainingDeckXCoord at 130 + 12 * 37 = 574, so the deal button
            // starts at x 619, y 635, over the rightmost back, which spans 537 to 687.
            buttonRectangles[4] = new Rectangle(remainingDeckXCoord + (cardWidth / 2) - 30, remainingDeckYCoord + 60, 60, 40);

            floatingScores = new List<StringPositionColor>();
            gameTimer = new Stopwatch();
            // Shown until the clock starts; Update then replaces it with 600 minus the elapsed
            // seconds.
            score = 600;
            deductions = 0;
            gameOver = false;

            outlineGreen = contentManager.Load<Texture2D>("ThreeFourOutlineGreen");
            outlineBlue = contentManager.Load<Texture2D>("ThreeFourOutlineBlue");
            outlineYellow = contentManager.Load<Texture2D>("ThreeFourOutlineYellow");
            outlineRed = contentManager.Load<Texture2D>("ThreeFourOutlineRed");


            helpFont = contentManager.Load<SpriteFont>("SplashFontSmall");
            helpString = new TextureEmbeddedString("Press [BACK] at any time to view\n help and controls", helpFont, new Vector2(0, 150));
            helpString.CenterH(1280);
            scoreBoardManager = scoreBoard;
        }

        public void Resume()
        {
            // The clock runs on only if it had started and the game is not over.
            if (!gameOver && gameTimer.ElapsedTicks > 0)
                gameTimer.Start();
        }

        /// <summary>
        /// Stopping the clock keeps time spent away from the game out of the time-based score.
        /// </summary>
        public void Pause()
        {
            gameTimer.Stop();
        }

        /// <summary>
        /// Paints the table each frame and also ends the game: the first frame where all four tops
        /// are aces, or no move and no deal is left, sets gameOver, stops the clock and reports the
        /// result once.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            for (int i = 0; i < pileLists.Length; i++)
            {
                if (pileLists[i].Count > 0)
                {
                    pileLists[i][pileLists[i].Count - 1].Draw(pileRectangles[i], spriteBatch);
                }
            }

            // Draws backs 0 to undealtPiles - 1, so the rightmost back disappears with each deal.
            for (int i = 0; i < undealtPiles; i++)
            {
                spriteBatch.Draw(CardTexturePack.CardBackTexture, undealtPileRectangles[i], Color.White);
            }

            // Outlines are drawn after the cards so that they frame them.
            spriteBatch.Draw(outlineGreen, outlineRectangles[0], Color.White);
            spriteBatch.Draw(outlineBlue, outlineRectangles[1], Color.White);
            spriteBatch.Draw(outlineYellow, outlineRectangles[2], Color.White);
            spriteBatch.Draw(outlineRed, outlineRectangles[3], Color.White);

            // Face buttons map to piles as A 0, X 1, Y 2, B 3, matching ProcessInput; an empty
            // pile's icon is drawn at half opacity.
            if (pileLists[0].Count > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[0], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[0], semiTransparentWhite);

            if (pileLists[1].Count > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[1], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[1], semiTransparentWhite);

            if (pileLists[2].Count > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[2], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[2], semiTransparentWhite);

            if (pileLists[3].Count > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[3], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[3], semiTransparentWhite);

            if (undealtPiles > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[4], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[4], semiTransparentWhite);

            if (floatingScores.Count > 0)
            {
                foreach (StringPositionColor text in floatingScores)
                    text.Draw(spriteBatch);
            }

            // Win is tested before loss, so a table with four aces on top and nothing left to deal
            // counts as won.
            if (GameWon())
            {
                if (!gameOver)
                {
                    gameOver = true;
                    gameTimer.Stop();
                    // 20 points per undealt card, 80 per group; for example, three groups left
                    // give 240.
                    int bonus = undealtPiles * 4 * 20;
                    // With 100 seconds, 5 deductions and 3 groups left this gives 600 - 100 - 5 +
                    // 240 = 735; the clock was stopped just before, and Update only rewrites score
                    // while it runs, so this value stays.
                    score = 600 - (int)gameTimer.Elapsed.TotalSeconds - deductions + bonus;
                    // The score is recorded under player one's controller index.
                    scoreBoardManager.AddScore(1, input.playerOneController.PlayerIndex, score);
                    StringPositionColor bonuseText = new StringPositionColor("+" + bonus, baseScoreStringPosition, Color.LawnGreen, scoreFont);
                    bonuseText.CenterH(1280);
                    floatingScores.Add(bonuseText);
                    parentScreenManager.ShowVictory(ScreenCollection.SuperDemon, score);
                    win.Play();
                }
            }
            else if (NoMoreMoves())
            {
                if (!gameOver)
                {
                    fail.Play();
                    parentScreenManager.ShowDefeat(ScreenCollection.SuperDemon);
                    gameOver = true;
                    gameTimer.Stop();
                }
            }

            // Before a win the running score has no deductions in it, so they are taken off here;
            // after a win score already includes them and the bonus.
            spriteBatch.DrawString(gameFont, "Score: " + (GameWon() ? score : score - deductions).ToString(), new Vector2(150, 200), Color.LawnGreen);
            string timeString = "Time: ";
            // Minutes and Seconds are components of the time span, padded to two digits: 65
            // seconds shows as 01:05.
            if (gameTimer.Elapsed.Minutes < 10)
                timeString += "0" + gameTimer.Elapsed.Minutes;
            else
                timeString += gameTimer.Elapsed.Minutes;
            timeString += ":";
            if (gameTimer.Elapsed.Seconds < 10)
                timeString += "0" + gameTimer.Elapsed.Seconds;
            else
                timeString += gameTimer.Elapsed.Seconds;
            spriteBatch.DrawString(gameFont, timeString, new Vector2(1000, 200), Color.LawnGreen);

            // The help hint flickers before the first press and whenever the clock is stopped
            // while the game is not over.
            if (!gameTimer.IsRunning && !gameOver)
                helpString.Flicker(spriteBatch);
            // Each queued award shows for 5 seconds from the time stored in
            // awardMessageCallTime[0], compared in whole seconds.
            if (awardMessageCallTime.Count > 0)
            {
                if (gameTime.TotalGameTime.TotalSeconds - awardMessageCallTime[0] < 5)
                {
                    lastAward[0].Draw(spriteBatch, true);
                    if (!awardSoundPlayed)
                    {
                        awardment.Play();
                        awardSoundPlayed = true;
                    }
                }
                else
                {
                    // When the front award times out it is dropped with its time; the next one's
                    // start is reset to now so it gets its full 5 seconds, and its sound plays at
                    // once since the flag was just cleared.
                    awardMessageCallTime.RemoveAt(0);
                    lastAward.RemoveAt(0);
                    awardSoundPlayed = false;
                    if (awardMessageCallTime.Count > 0)
                    {
                        awardMessageCallTime[0] = (int)gameTime.TotalGameTime.TotalSeconds;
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
        /// Handles at most one button per update, in the order Back, Start, deal, then A, X, Y, B,
        /// so the first pressed one wins; any deal or face-button press starts the clock unless the
        /// game is over.
        /// </summary>
        private void ProcessInput()
        {
            if (input.playerOneController.Back())
            {
                parentScreenManager.ShowHelp(ScreenCollection.SuperDemon);
            }
            else if (input.playerOneController.Start())
            {
                parentScreenManager.LaunchOptionsMenu(ScreenCollection.SuperDemon);
            }
            else if (input.playerOneController.RightShoulder())
            {
                // With nothing left to deal the press only starts the clock.
                if (undealtPiles > 0 && !gameOver)
                    DealNewHand();

                if (!gameOver)
                {
                    if (!gameTimer.IsRunning)
                        gameTimer.Start();
                }
            }
            else if (input.playerOneController.A())
            {
                if (!gameOver)
                {
                    // Pressing on an empty pile costs nothing and only starts the clock.
                    if (pileLists[0].Count > 0)
                    {
                        // A true result has already moved or discarded the top card; a false one
                        // costs 1 point, shown as a rising "-1".
                        if (!ValidMove(0, true))
                        {
                            deductions++;
                            StringPositionColor text = new StringPositionColor("-1", baseScoreStringPosition, Color.Red, scoreFont);
                            text.CenterH(1280);
                            floatingScores.Add(text);
                            inValidMove.Play();
                        }
                        else
                            validMove.Play();

                    }
                    if (!gameTimer.IsRunning)
                        gameTimer.Start();
                }
            }
            else if (input.playerOneController.X())
            {
                if (!gameOver)
                {
                    if (pileLists[1].Count > 0)
                    {
                        if (!ValidMove(1, true))
                        {
                            deductions++;
                            StringPositionColor text = new StringPositionColor("-1", baseScoreStringPosition, Color.Red, scoreFont);
                            text.CenterH(1280);
                            floatingScores.Add(text);
                            inValidMove.Play();
                        }
                        else
                            validMove.Play();
                    }
                    if (!gameTimer.IsRunning)
                        gameTimer.Start();
                }
            }
            else if (input.playerOneController.Y())
            {
                if (!gameOver)
                {
                    if (pileLists[2].Count > 0)
                    {
                        if (!ValidMove(2, true))
                        {
                            deductions++;
                            StringPositionColor text = new StringPositionColor("-1", baseScoreStringPosition, Color.Red, scoreFont);
                            text.CenterH(1280);
                            floatingScores.Add(text);
                            inValidMove.Play();
                        }
                        else
                            validMove.Play();
                    }
                    if (!gameTimer.IsRunning)
                        gameTimer.Start();
                }
            }
            else if (input.playerOneController.B())
            {
                if (!gameOver)
                {
                    if (pileLists[3].Count > 0)
                    {
                        if (!ValidMove(3, true))
                        {
                            deductions++;
                            StringPositionColor text = new StringPositionColor("-1", baseScoreStringPosition, Color.Red, scoreFont);
                            text.CenterH(1280);
                            floatingScores.Add(text);
                            inValidMove.Play();
                        }
                        else
                            validMove.Play();
                    }
                    if (!gameTimer.IsRunning)
                        gameTimer.Start();
                }
            }
        }

        /// <summary>
        /// Input is handled first, then floating texts, the running score and awards. Award checks
        /// call GameWon directly, so the time awards can fire in the same update as the winning
        /// move, before Draw sets gameOver.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            ProcessInput();

            if (floatingScores.Count > 0)
            {
                for (int i = 0; i < floatingScores.Count; i++)
                {
                    StringPositionColor temp = floatingScores[i];
                    // The item is read out, raised 5 pixels and stored back in its slot.
                    temp.Position.Y -= 5;
                    floatingScores[i] = temp;

                    // Starting at 460, a text passes above 260 after 41 updates (460 - 41 * 5 =
                    // 255); i-- keeps the loop on the element that moved into slot i.
                    if (floatingScores[i].Position.Y < 360 - (cardHeight / 2))
                        floatingScores.RemoveAt(i--);
                }
            }

            if (gameTimer.IsRunning)
            {
                // Deductions are left out here and subtracted when the score is drawn.
                score = 600 - (int)gameTimer.Elapsed.TotalSeconds;
            }

            // Award 7 needs gameOver, from a win or a loss, with no deductions and over 10 seconds
            // on the clock, so it can only fire in an update after Draw set gameOver. Each award
            // block checks IsAchieved first, so an award is queued at most once.
            if (gameOver && deductions == 0 && gameTimer.Elapsed.TotalSeconds > 10)
            {
                if (!storageManager.playerOneAwardments.Awardments[7].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[7].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[7]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            // Awards 8 and 9 need a win in under 135 and under 105 seconds; a win under 105
            // seconds queues both, 8 first.
            if (GameWon() && gameTimer.Elapsed.TotalSeconds < 135)
            {
                if (!storageManager.playerOneAwardments.Awardments[8].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[8].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[8]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            if (GameWon() && gameTimer.Elapsed.TotalSeconds < 105)
            {
                if (!storageManager.playerOneAwardments.Awardments[9].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[9].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[9]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            // Award 1 is for any win and is queued after the time awards.
            if (GameWon())
            {
                if (!storageManager.playerOneAwardments.Awardments[1].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[1].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[1]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
        }

        /// <summary>
        /// Before dealing, charges 20 for each pile whose top card still had a move, so up to 80
        /// per deal, then puts one deck card on each pile. The caller checks undealtPiles &gt; 0
        /// first, so twelve calls at most draw the 48 remaining cards.
        /// </summary>
        private void DealNewHand()
        {
            if (pileLists[0].Count > 0)
            {
                // With autoMove false, ValidMove only tests and nothing moves.
                if (ValidMove(0, false))
                {
                    // A lone ace can only go to an empty pile, which changes nothing, so it costs
                    // nothing.
                    if (pileLists[0][pileLists[0].Count - 1].Value == 1 && pileLists[0].Count == 1)
                    {
                    }
                    else
                    {
                        deductions += 20;
                        StringPositionColor text = new StringPositionColor("-20", baseScoreStringPosition, Color.Red, scoreFont);
                        text.CenterH(1280);
                        floatingScores.Add(text);
                        inValidMove.Play();
                    }
                }
            }

            if (pileLists[1].Count > 0)
            {
                if (ValidMove(1, false))
                {
                    if (pileLists[1][pileLists[1].Count - 1].Value == 1 && pileLists[1].Count == 1)
                    {
                    }
                    else
                    {
                        deductions += 20;
                        StringPositionColor text = new StringPositionColor("-20", baseScoreStringPosition, Color.Red, scoreFont);
                        text.CenterH(1280);
                        inValidMove.Play();
                        floatingScores.Add(text);
                    }
                }
            }

            if (pileLists[2].Count > 0)
            {
                if (ValidMove(2, false))
                {
                    if (pileLists[2][pileLists[2].Count - 1].Value == 1 && pileLists[2].Count == 1)
                    {
                    }
                    else
                    {
                        deductions += 20;
                        StringPositionColor text = new StringPositionColor("-20", baseScoreStringPosition, Color.Red, scoreFont);
                        text.CenterH(1280);
                        floatingScores.Add(text);
                        inValidMove.Play();
                    }
                }
            }

            if (pileLists[3].Count > 0)
            {
                if (ValidMove(3, false))
                {
                    if (pileLists[3][pileLists[3].Count - 1].Value == 1 && pileLists[3].Count == 1)
                    {
                    }
                    else
                    {
                        deductions += 20;
                        StringPositionColor text = new StringPositionColor("-20", baseScoreStringPosition, Color.Red, scoreFont);
                        text.CenterH(1280);
                        floatingScores.Add(text);
                        inValidMove.Play();
                    }
                }
            }

            // Cards come from the deck front, one per pile in order 0 to 3.
            for(int i = 0; i < pileLists.Length; i++)
            {
                pileLists[i].Add(superDemonDeck.Cards[0]);
                superDemonDeck.Cards.RemoveAt(0);
            }
            undealtPiles--;
            // Moves the deal button 37 pixels left, keeping its place relative to the rightmost
            // remaining back.
            buttonRectangles[4].X -= cardWidth / 4;
        }

        /// <summary>
        /// Tests the top card of pile listIndex against the other piles in order 0 to 3 and stops
        /// at the first that allows a move. An ace may go to an empty pile; any other card is
        /// discarded when another top of the same suit is one it IsLower than. With autoMove false
        /// it only reports; with true it also acts. An empty pile returns false.
        /// </summary>
        private bool ValidMove(int listIndex, bool autoMove)
        {
            if (pileLists[listIndex].Count > 0)
            {
                Card activeCard = pileLists[listIndex][pileLists[listIndex].Count - 1];

                for (int i = 0; i < pileLists.Length; i++)
                {
                    if (i != listIndex)
                    {
                        // An empty pile accepts only an ace; for any other card it is skipped and
                        // the loop goes on.
                        if (pileLists[i].Count == 0)
                        {
                            if (activeCard.Value == 1)
                            {
                                if (autoMove)
                                {
                                    // The ace is added to the empty pile before it is removed from
                                    // its own.
                                    pileLists[i].Add(activeCard);
                                    pileLists[listIndex].RemoveAt(pileLists[listIndex].Count - 1);
                                }
                                return true;
                            }
                        }
                        else
                        {
                            // The card is discarded rather than placed: a card goes away when
                            // another pile shows a card of its suit that IsLower rates above it.
                            if (activeCard.IsLower(pileLists[i][pileLists[i].Count - 1], true)
                                && activeCard.Suit == pileLists[i][pileLists[i].Count - 1].Suit)
                            {
                                if (autoMove)
                                    pileLists[listIndex].RemoveAt(pileLists[listIndex].Count - 1);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private bool NoMoreMoves()
        {
            bool noMoreMoves = false;
            // The player can always deal while groups remain, so a loss is only possible after the
            // last deal. An ace alone in its pile can only change places with an empty pile, which
            // changes nothing, so it is no move here, as it costs nothing when dealing.
            if (undealtPiles == 0)
            {
                // && binds tighter than ||, so each pile's clause reads: no move, or only a lone
                // ace.
                if ((!ValidMove(0, false) || pileLists[0].Count == 1 && pileLists[0][0].Value == 1)
                    && (!ValidMove(1, false) || pileLists[1].Count == 1 && pileLists[1][0].Value == 1)
                    && (!ValidMove(2, false) || pileLists[2].Count == 1 && pileLists[2][0].Value == 1)
                    && (!ValidMove(3, false) || pileLists[3].Count == 1 && pileLists[3][0].Value == 1))
                    noMoreMoves = true;
            }
            return noMoreMoves;
        }

        /// <summary>
        /// True only when all four piles are non-empty and each shows an ace on top; Draw and
        /// Update both call it every frame.
        /// </summary>
        private bool GameWon()
        {
            bool gameWon = false;
            if (pileLists[0].Count > 0 && pileLists[1].Count > 0 && pileLists[2].Count > 0 && pileLists[3].Count > 0)
            {
                if (pileLists[0][pileLists[0].Count - 1].Value == 1 && pileLists[1][pileLists[1].Count - 1].Value == 1
                   && pileLists[2][pileLists[2].Count - 1].Value == 1 && pileLists[3][pileLists[3].Count - 1].Value == 1)
                    gameWon = true;
            }
            return gameWon;
        }
    }
}

#region File Description
//<summary>
// This is the implementation of the game, One Foundation, a
// game of solitaire.
//</summary>
#endregion

#region Using Statements
//Required
using System;
using System.Collections.Generic;

using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using Cards;
using TextInteraction;
using InputManagement;
using StorageManagement;
using ScoreBoardManagement;

#endregion

namespace ScreenManagement
{
    /// <summary>
    /// Solitaire with seven piles of five cards, one foundation card and a face-down deck. A pile's
    /// top card can move to the foundation when its value is one above or below the foundation's
    /// value, and king and ace count as neighbours. The board is drawn at 1280 pixels wide.
    /// </summary>
    public class OneFoundationGame
    {
        #region Member Variables

        int cardWidth; // width of each card
        int cardHeight; // height of each card

        /// <summary>
        /// Seven piles, each filled with exactly five cards at construction. The last element of
        /// each list is the top card that can be collected, and piles only ever shrink.
        /// </summary>
        List<Card>[] pileLists; // the actual cards
        /// <summary>
        /// Thirty-seven slots. Indices 0 to 34 hold the pile cards, where pile i, position j is at
        /// i * 5 + j. Index 35 is the deck and index 36 is the foundation.
        /// </summary>
        Rectangle[] pileRectangles; // the pile rectangles for the .Draw() methods
        /// <summary>
        /// Uses the same i * 5 + j layout as pileRectangles. Index 35 is the thumbstick hint next
        /// to the foundation, and index 36 is the right shoulder button over the deck. The two
        /// labels are swapped compared with pileRectangles.
        /// </summary>
        Rectangle[] buttonRectangles; // the position of each card's specific button
        Deck oneFoundationDeck; // the deck for one foundation
        Card foundationCard; // the foundation for all the piles

        List<StringPositionColor> floatingScores; // the score that floats up for every move made
        /// <summary>
        /// This is the current run length. It goes up before each collected card is scored, so the
        /// nth card in a run scores 10 * n. Drawing from the deck resets it to zero.
        /// </summary>
        int scoreMultiplier; // 1 increased for every consecutive move that is made
        int score; // the final score
        Stopwatch gameTimer; // how long the user has played

        bool gameOver; // true if the game has been won
        bool scoreAdded; // true if a score has been added to database
        /// <summary>
        /// The left and right flags are never both true. The left check runs first and the right
        /// one is only tested when left is not held. The flag picks which group of four piles the
        /// face buttons act on.
        /// </summary>
        bool dPadLeftHeld = false; // false if the dpad left was released
        bool dPadRightHeld = false; // false if dpad right was released
        bool awardSoundPlayed = false; // true if the sound for the current award has been played

        SpriteBatch spriteBatch; // graphics device
        Texture2D outlineGreen; // green outline
        Texture2D outlineYellow; // yellow outline
        Texture2D outlineRed; // red outline
        Texture2D outlineBlue; // blue outline
        SpriteFont gameFont; // game font

        SoundEffect awardment; // sound played when an award is earned
        SoundEffect win; // sound played when a game has been played
        SoundEffect fail; // sound played when game is defeated
        SoundEffect validMove; // sound played for a valid move
        SoundEffect inValidMove; // sound played for an invalid move

        ScreenManager parentScreenManager; // parent screen manager so this screen can change itself
        InputManager input; // input manager for input management
        SpriteFont scoreFont; // score font
        SpriteFont helpFont; // help font
        TextureEmbeddedString helpString; // help string to be drawn every 3 seconds
        StorageManager storageManager; // access to player awards
        List<Awardment> lastAward; // the last award the player earned
        /// <summary>
        /// Runs parallel to lastAward, one entry per award in the queue. Only the entry at index 0
        /// is live, and it holds whole seconds of total game time.
        /// </summary>
        List<int> awardMessageCallTime; // the time the award message was created (so screen can check every second to see if 5 seconds has passed and stop drawing the award message)
        ScoreBoardManager scoreBoardManager; // access scoreboards so a score can be added

        Color semiTransparentWhite = Color.White * 0.5f; // semiTransparentWhite to be drawn

        #endregion

        #region Initialization

        //<summary>
        // This initializes a new one foundation game
        //</summary>
        //<param name="contentManager">the contentManager so that contents from the folder can be loaded</param>
        //<param name="spriteBatch">the graphics device to draw</param>
        //<param name="parent">the parent screen so that the game can call certain methods to change itself</param>
        //<param name="inputManager">the input manager to process player input</param>
        //<param name="storage">the storage manager to process player awards</param>
        //<param name="scoreBoardManager">the scoreboard manager to save the final high score</param>
        public OneFoundationGame(ContentManager contentManager, SpriteBatch spriteBatch,
            ScreenManager parent, InputManager inputManager, StorageManager storage,
            ScoreBoardManager scoreBoardManager)
        {
            // sounds
            awardment = contentManager.Load<SoundEffect>("Award");
            win = contentManager.Load<SoundEffect>("Win");
            fail = contentManager.Load<SoundEffect>("Fail");
            validMove = contentManager.Load<SoundEffect>("RightMove");
            inValidMove = contentManager.Load<SoundEffect>("WrongMove");

            // assignment of the scoreboard manager from the parameter
            this.scoreBoardManager = scoreBoardManager;

            // the list for awards and the calltimes
            lastAward = new List<Awardment>();
            awardMessageCallTime = new List<int>();

            // the storage manager
            storageManager = storage;

            // initializing the help and help string
            helpFont = contentManager.Load<SpriteFont>(@"SplashFontSmall");
            // The help text is drawn at y = 150, centred horizontally on a 1280-pixel-wide screen.
            helpString = new TextureEmbeddedString("Press [BACK] at any time to view\n help and controls",
                helpFont, new Vector2(0, 150), Color.Black);
            helpString.CenterH(1280);

            // initialization of the font and input
            scoreFont = contentManager.Load<SpriteFont>(@"ScoreFont");
            input = inputManager;

            // the object to use to move the UI
            parentScreenManager = parent;
            
            // loading the gameFont
            gameFont = contentManager.Load<SpriteFont>(@"GameFont");

            // loads the outlines
            outlineGreen = contentManager.Load<Texture2D>(@"ThreeFourOutlineGreen");
            outlineBlue = contentManager.Load<Texture2D>(@"ThreeFourOutlineBlue");
            outlineYellow = contentManager.Load<Texture2D>(@"ThreeFourOutlineYellow");
            outlineRed = contentManager.Load<Texture2D>(@"ThreeFourOutlineRed");

            // card width and height (constants)
            cardWidth = 125;
            cardHeight = 166;

            // the list of lists of cards (piles)
            pileLists = new List<Card>[7];
            for (int i = 0; i < pileLists.Length; i++)
            {
                pileLists[i] = new List<Card>();
            }

            // initialization of the deck
            oneFoundationDeck = new Deck(contentManager);

            // splits the deck into 7 piles
            for (int i = 0; i < pileLists.Length; i++)
            {
                // Takes cards from the end of the deck list and treats that end as the top. 7
                // piles of 5 use 35 cards. For a 52-card deck, 16 are left after the foundation
                // card is taken below. The code assumes the deck holds at least 36 cards.
                for (int j = 0; j < 5; j++)
                {
                    pileLists[i].Add(oneFoundationDeck.Cards[oneFoundationDeck.Cards.Count - 1]);
                    oneFoundationDeck.Cards.RemoveAt(oneFoundationDeck.Cards.Count - 1);
                }
            }

            // removes the final card from the deck
            foundationCard = oneFoundationDeck.Cards[oneFoundationDeck.Cards.Count - 1];
            oneFoundationDeck.Cards.RemoveAt(oneFoundationDeck.Cards.Count - 1);

            // initializes the rectangles for each pile
            pileRectangles = new Rectangle[37];
            buttonRectangles = new Rectangle[37];
            // each pile but the foundations and deck
            for (int i = 0; i < pileLists.Length; i++)
            {
                for (int j = 0; j < pileLists[i].Count; j++)
                {
                    // Columns are one card width apart, starting at x = 200. Cards in a pile step
                    // down 40 pixels each, so they overlap and leave each card's top strip
                    // visible. Pile 3, card 2, for example, sits at x = 575, y = 180.
                    pileRectangles[(i * 5) + j] = new Rectangle((i * cardWidth) + 200 , (j * 40) + 100, cardWidth, cardHeight);
                    // A 40-pixel square centred on the card's top edge. For a card at x = 200 it
                    // spans x 242 to 282, with the card's centre at x 262.5.
                    buttonRectangles[(i * 5) + j] = new Rectangle((i * cardWidth) + 200 + (cardWidth / 2) - 20, (j * 40) + 100 - 20, 40, 40);
                }
            }
            // the deck pile
            pileRectangles[35] = new Rectangle(600 - cardWidth, 640 - cardHeight, cardWidth, cardHeight);
            // the foundation pile
            pileRectangles[36] = new Rectangle(680, 640 - cardHeight, cardWidth, cardHeight);
            // button rect for foundation pile - to pick up next card
            buttonRectangles[35] = new Rectangle(pileRectangles[36].Center.X + 20, pileRectangles[36].Center.Y - 20, 40, 40);
            // button rect for foundation pile - to collect
            buttonRectangles[36] = new Rectangle(pileRectangles[35].Center.X - 30, pileRectangles[35].Center.Y - 20, 60, 40);

            // floating scores, multipler, score and game timer initialization
            floatingScores = new List<StringPositionColor>();
            scoreMultiplier = 0;
            score = 0;
            gameTimer = new Stopwatch();

            // bools to check certain conditions
            gameOver = false;
            scoreAdded = false;

            // set the sprite batch
            this.spriteBatch = spriteBatch;
        }

        #endregion

        #region Public Methods

        //<summary>
        // Stops the game running and the game timer
        //</summary>
        public void Pause()
        {
            gameTimer.Stop();
        }

        //<summary>
        // Continues the game running on a resume and the timer continues
        //</summary>
        public void Resume()
        {
            // The clock runs on only if it had started and the game is not over.
            if (!gameOver && gameTimer.ElapsedTicks > 0)
                gameTimer.Start();
        }

        //<summary>
        // Puts together the draw method for the screen
        //</summary>
        //<param name="gameTime">the time of the game in seconds</param>
        public void Draw(GameTime gameTime)
        {
            // start of spritebatch
            spriteBatch.Begin();

            // drawing all the cards in the 7 piles
            for (int i = 0; i < pileLists.Length; i++)
            {
                for (int j = 0; j < pileLists[i].Count; j++)
                {
                    // Draws from the bottom of each pile to the top, so that later cards overlap
                    // the earlier ones.
                    pileLists[i][j].Draw(pileRectangles[(i * 5) + j], spriteBatch);
                }
            }
            // draws the deck and the foundation pile
            if (oneFoundationDeck.Cards.Count > 0)
                spriteBatch.Draw(CardTexturePack.CardBackTexture, pileRectangles[35], Color.White);
            foundationCard.Draw(pileRectangles[36], spriteBatch);

            // colours rb depending on whether or not the top rb can be clicked
            if (oneFoundationDeck.Cards.Count > 0)
                spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[36], Color.White);
            else
                spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[36], semiTransparentWhite);

            // draws the help for left handed indexes
            if (dPadLeftHeld)
            {
                // the cards and their lt's that can be clicked
                if (pileLists[0].Count > 0)
                {
                    // The top card of pile k sits at index k * 5 + Count - 1. With left held, A,
                    // X, Y and B map to piles 0, 1, 2 and 3.
                    spriteBatch.Draw(outlineGreen, pileRectangles[pileLists[0].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[pileLists[0].Count - 1], Color.White);
                }
                if (pileLists[1].Count > 0)
                {
                    spriteBatch.Draw(outlineBlue, pileRectangles[5 + pileLists[1].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[5 + pileLists[1].Count - 1], Color.White);
                }
                if (pileLists[2].Count > 0)
                {
                    spriteBatch.Draw(outlineYellow, pileRectangles[10 + pileLists[2].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[10 + pileLists[2].Count - 1], Color.White);
                }
                if (pileLists[3].Count > 0)
                {
                    // Pile 3 is shared. B reaches it with left held and A reaches it with right
                    // held, as the right-hand block below shows.
                    spriteBatch.Draw(outlineRed, pileRectangles[15 + pileLists[3].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[15 + pileLists[3].Count - 1], Color.White);
                }

                // the lt that shows to go down for the next card in the deck pile
                spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[35], null,
                    Color.White, (float)(Math.PI / 2), new Vector2(0, 0), SpriteEffects.None, 0);
            }
            // same as above but for right handed tints
            else if (dPadRightHeld)
            {
                if (pileLists[3].Count > 0)
                {
                    spriteBatch.Draw(outlineGreen, pileRectangles[15 + pileLists[3].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[15 + pileLists[3].Count - 1], Color.White);
                }
                if (pileLists[4].Count > 0)
                {
                    spriteBatch.Draw(outlineBlue, pileRectangles[20 + pileLists[4].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[20 + pileLists[4].Count - 1], Color.White);
                }
                if (pileLists[5].Count > 0)
                {
                    spriteBatch.Draw(outlineYellow, pileRectangles[25 + pileLists[5].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[25 + pileLists[5].Count - 1], Color.White);
                }
                if (pileLists[6].Count > 0)
                {
                    spriteBatch.Draw(outlineRed, pileRectangles[30 + pileLists[6].Count - 1], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[30 + pileLists[6].Count - 1], Color.White);
                }
                spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[35], null,
                    Color.White, (float)(Math.PI / 2), new Vector2(0, 0), SpriteEffects.None, 0);
            }
            else // otherwise draws the default 'y' when the lt is clicked
            {
                spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[35], null,
                    Color.White, (float)(Math.PI / 2), new Vector2(0, 0), SpriteEffects.None, 0);
            }

            // draws the floating scores
            if(floatingScores.Count > 0)
                foreach (StringPositionColor floatingScore in floatingScores)
                    floatingScore.Draw(spriteBatch);
            // draws the score
            spriteBatch.DrawString(gameFont, "Score: " + score.ToString(), new Vector2(150, 450), Color.LawnGreen);

            // draws the timer, and the necessary zeroes to make it two digits each
            string time = "Time: ";
            // Only minutes and seconds are shown. Elapsed.Minutes resets at 60, so hours are
            // dropped. For example, 1:05:07 shows as 05:07.
            if (gameTimer.Elapsed.Minutes < 10)
                time += "0" + gameTimer.Elapsed.Minutes;
            else
                time += gameTimer.Elapsed.Minutes;
            time += ":";
            if (gameTimer.Elapsed.Seconds < 10)
                time += "0" + gameTimer.Elapsed.Seconds;
            else
                time += gameTimer.Elapsed.Seconds;
            spriteBatch.DrawString(gameFont, time, new Vector2(150, 480), Color.LawnGreen);

            // draws the cards remaining
            int cardsRemaining = 0;
            for (int i = 0; i < pileLists.Length; i++)
                cardsRemaining += pileLists[i].Count;
            spriteBatch.DrawString(gameFont, "Cards Remaining: " + cardsRemaining.ToString(), new Vector2(150, 510), Color.LawnGreen);

            // draws the cards left in the deck
            spriteBatch.DrawString(gameFont, "Cards In Deck: " + oneFoundationDeck.Cards.Count.ToString(), new Vector2(150, 540), Color.LawnGreen);

            // draws the current run of the player
            spriteBatch.DrawString(gameFont, "Current Run: " + scoreMultiplier.ToString(), new Vector2(150, 570), Color.LawnGreen);

            // flickers the help if the game is not over and not running
            if (!gameOver && !gameTimer.IsRunning)
                helpString.Flicker(spriteBatch);

            // draws the last award if there is one - each second checks to see how long the award has been drawn
            if (awardMessageCallTime.Count > 0)
            {
                // The awards are shown one at a time in a queue. The front entry stays up for 5
                // seconds of game time. Since the times are truncated to whole seconds, the real
                // time shown can be a little over 4 seconds.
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
                    // After the front award is dropped, the next one's timer is restarted from
                    // now, so each award gets its full display time.
                    awardMessageCallTime.RemoveAt(0);
                    lastAward.RemoveAt(0);
                    awardSoundPlayed = false;
                    if (awardMessageCallTime.Count > 0)
                    {
                        awardMessageCallTime[0] = (int)gameTime.TotalGameTime.TotalSeconds;
                        // awardSoundPlayed was cleared just above, so this always plays the sound
                        // for the next queued award at once.
                        if (!awardSoundPlayed)
                        {
                            awardment.Play();
                            awardSoundPlayed = true;
                        }
                    }
                }
            }

            // end of spritebatch
            spriteBatch.End();
        }

        #endregion

        #region Private Methods

        //<summary>
        // Adds a floating score with the scoreToAdd value to floatingScores
        //</summary>
        //<param name="scoreToAdd">the score to add</param>
        private void AddFloatingScore(int scoreToAdd)
        {
            // Each floating score starts at y = 320, centred. Update moves it up 5 pixels per
            // frame.
            StringPositionColor newScore = new StringPositionColor("+" + scoreToAdd, new Vector2(0, 320),
                Color.LawnGreen, scoreFont);
            newScore.CenterH(1280);
            floatingScores.Add(newScore);
        }

        //<summary>
        // Looks at player input and processes it
        //</summary>
        private void ProcessInput()
        {
            // checks to see if left index lt or dpad was pressed
            if (input.playerOneController.LeftThumbstickLeft(true) |
                input.playerOneController.DPadLeft(true))
            {
                dPadLeftHeld = true;
            }
            else
            {
                dPadLeftHeld = false;
                // checks to see if right index lt or dpad was pressed
                if (input.playerOneController.DPadRight(true) |
                    input.playerOneController.LeftThumbstickRight(true))
                {
                    dPadRightHeld = true;
                }
                else
                {
                    dPadRightHeld = false;
                }
            }

            // pauses the game if a player requests it
            if (input.playerOneController.Start())
                parentScreenManager.LaunchOptionsMenu(ScreenCollection.OneFoundation);
            // top right box get pressed
            else if (input.playerOneController.RightShoulder())
            {
                // if the deck has more cards
                if(oneFoundationDeck.Cards.Count > 0)
                {
                    // replace the foundation card with the next card in the deck
                    foundationCard = oneFoundationDeck.Cards[oneFoundationDeck.Cards.Count - 1];
                    oneFoundationDeck.Cards.RemoveAt(oneFoundationDeck.Cards.Count - 1);
                    // wipe out the scoremultiplier because they cannot collect from the pile
                    scoreMultiplier = 0;
                }
                // start the game instead if it is not started
                if(!gameTimer.IsRunning && !gameOver)
                {
                    gameTimer.Start();
                }
            }
            else if (input.playerOneController.A())
            {
                // start the game instead if it is not started
                if (!gameTimer.IsRunning)
                {
                    gameTimer.Start();
                }
                // take it from the left handed piles
                if (dPadLeftHeld)
                {
                    // if there is a card there
                    if (pileLists[0].Count > 0)
                    {
                        // if the move is valid
                        if (ValidMove(pileLists[0][pileLists[0].Count - 1], false))
                        {
                            // add to the foundation, add to score, show the increase
                            foundationCard = pileLists[0][pileLists[0].Count - 1];
                            pileLists[0].RemoveAt(pileLists[0].Count - 1);
                            // The run goes up before scoring. For example, the third card in a run
                            // adds 10 * 3 = 30, for a run total of 10 + 20 + 30 = 60.
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
                // same as the left handed piles but for right handed piles
                else if (dPadRightHeld)
                {
                    if (pileLists[3].Count > 0)
                    {
                        if (ValidMove(pileLists[3][pileLists[3].Count - 1], false))
                        {
                            foundationCard = pileLists[3][pileLists[3].Count - 1];
                            pileLists[3].RemoveAt(pileLists[3].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
            }
            else if (input.playerOneController.X())
            {
                // start the game instead if it is not started
                if (!gameTimer.IsRunning)
                {
                    gameTimer.Start();
                }
                // take it from the left handed piles
                if (dPadLeftHeld)
                {
                    // if there is a card there
                    if (pileLists[1].Count > 0)
                    {
                        // if the move is valid
                        if (ValidMove(pileLists[1][pileLists[1].Count - 1], false))
                        {
                            // add to the foundation, add to score, show the increase
                            foundationCard = pileLists[1][pileLists[1].Count - 1];
                            pileLists[1].RemoveAt(pileLists[1].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
                // same as the left handed piles but for right handed piles
                else if (dPadRightHeld)
                {
                    if (pileLists[4].Count > 0)
                    {
                        if (ValidMove(pileLists[4][pileLists[4].Count - 1], false))
                        {
                            foundationCard = pileLists[4][pileLists[4].Count - 1];
                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
            }

            // This is a separate if, not an else-if. It can run in the same frame as Start, the
            // shoulder button, A or X.
            if (input.playerOneController.Y())
            {
                // start the game instead if it is not started
                if (!gameTimer.IsRunning)
                {
                    gameTimer.Start();
                }
                // take it from the left handed piles
                if (dPadLeftHeld)
                {
                    // if there is a card there
                    if (pileLists[2].Count > 0)
                    {
                        // if the move is valid
                        if (ValidMove(pileLists[2][pileLists[2].Count - 1], false))
                        {
                            // add to the foundation, add to score, show the increase
                            foundationCard = pileLists[2][pileLists[2].Count - 1];
                            pileLists[2].RemoveAt(pileLists[2].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
                // same as the left handed piles but for right handed piles
                else if (dPadRightHeld)
                {
                    if (pileLists[5].Count > 0)
                    {
                        if (ValidMove(pileLists[5][pileLists[5].Count - 1], false))
                        {
                            foundationCard = pileLists[5][pileLists[5].Count - 1];
                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
            }
            if (input.playerOneController.B())
            {
                // start the game instead if it is not started
                if (!gameTimer.IsRunning)
                {
                    gameTimer.Start();
                }
                // take it from the left handed piles
                if (dPadLeftHeld)
                {
                    // if there is a card there
                    if (pileLists[3].Count > 0)
                    {
                        // if the move is valid
                        if (ValidMove(pileLists[3][pileLists[3].Count - 1], false))
                        {
                            // add to the foundation, add to score, show the increase
                            foundationCard = pileLists[3][pileLists[3].Count - 1];
                            pileLists[3].RemoveAt(pileLists[3].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
                // same as the left handed piles but for right handed piles
                else if (dPadRightHeld)
                {
                    if (pileLists[6].Count > 0)
                    {
                        if (ValidMove(pileLists[6][pileLists[6].Count - 1], false))
                        {
                            foundationCard = pileLists[6][pileLists[6].Count - 1];
                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                            scoreMultiplier++;
                            score += 10 * scoreMultiplier;
                            AddFloatingScore(10 * scoreMultiplier);
                        }
                    }
                }
            }

            // display one foundation help
            if (input.playerOneController.Back())
                parentScreenManager.ShowHelp(ScreenCollection.OneFoundation);
        }

        //<summary>
        // Checks to see if the move is valid based on a specific Card and whether or not its the player asking
        // to check or making the move
        //</summary>
        //<param name="cardToMove">the card to collect to make the foundation card</param>
        //<param name="justToCheck">true if its the player asking to check</param>
        //<returns>true or false if the move is valid</returns>
        private bool ValidMove(Card cardToMove, bool justToCheck)
        {
            // one above or below the foundation
            if (cardToMove.Value == foundationCard.Value + 1 ||
                cardToMove.Value == foundationCard.Value - 1)
            {
                // play a sound if its not the check
                if (!justToCheck)
                    validMove.Play();
                return true;
            }
            // king and ace
            else if (cardToMove.Value == 13 && foundationCard.Value == 1)
            {
                // play a sound if its not the check
                if (!justToCheck)
                    validMove.Play();
                return true;
            }
            else if (cardToMove.Value == 1 && foundationCard.Value == 13)
            {
                // play a sound if its not the check
                if (!justToCheck)
                    validMove.Play();
                return true;
            }
            else
            {
                // play a sound if this is not the check but a real try
                if (!justToCheck)
                    inValidMove.Play();
                return false;
            }
        }

        #endregion

        #region Update Method

        //<summary>
        // Handles game logic - clears off all floating score that have no alpha for optimsation,
        // rewards the player if necessary, looks at victory and defeat conditions
        //</summary>
        //<param name="gameTime">the time of the game in seconds</param>
        public void Update(GameTime gameTime)
        {
            // processes the player input before all the logic
            ProcessInput();

            // checks to see if the game has been won and stops the timer
            if (OneFoundationGameWon())
            {
                // if game is not over
                if (!gameOver)
                {
                    win.Play();
                    parentScreenManager.ShowVictory(ScreenCollection.OneFoundation, score);
                    gameOver = true;
                    gameTimer.Stop();
                }
            }
            // checks if its game over for the player
            else if (OneFoundationNoMoreMoves())
            {
                // if game is not over already
                if (!gameOver)
                {
                    fail.Play();
                    parentScreenManager.ShowDefeat(ScreenCollection.OneFoundation);
                    gameOver = true;
                    gameTimer.Stop();
                }
            }
            
            // raises all the float scores and removes them when they reach the top of the pile
            if (floatingScores.Count > 0)
            {
                for (int i = 0; i < floatingScores.Count; i++)
                {
                    StringPositionColor moveUI = floatingScores[i];
                    moveUI.Position.Y -= 5;
                    floatingScores[i] = moveUI;
                    // The cut-off is 360 - 166 - 40 = 154. Starting from 320, a score lasts about
                    // 34 frames.
                    if (floatingScores[i].Position.Y < 360 - cardHeight - 40)
                        floatingScores.RemoveAt(i--);
                }
            }

            // awards
            if (scoreMultiplier == 5)
            {
                // Awardments are indexed by position: 13, 14 and 15 for the run awards and 3 for a
                // win. These indices must match the layout of the awards list.
                if (!storageManager.playerOneAwardments.Awardments[13].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[13].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[13]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            if (scoreMultiplier == 10)
            {
                if (!storageManager.playerOneAwardments.Awardments[14].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[14].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[14]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            if (scoreMultiplier == 15)
            {
                if (!storageManager.playerOneAwardments.Awardments[15].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[15].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[15]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }
            // This is checked again after the win handling above. It grants the win award in the
            // same frame the victory is detected.
            if (OneFoundationGameWon())
            {
                if (!storageManager.playerOneAwardments.Awardments[3].IsAchieved)
                {
                    storageManager.playerOneAwardments.Awardments[3].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[3]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            }

            // score to the scoreBoard if the game is over
            if (gameOver)
            {
                // scoreAdded means the score is written to the scoreboard only once, even though
                // gameOver stays true.
                if (!scoreAdded)
                {
                    // The score is saved on a loss as well as a win. The value 2 selects this
                    // game's scoreboard.
                    scoreBoardManager.AddScore(2, input.playerOneController.PlayerIndex, score);
                    scoreAdded = true;
                }
            }
        }

        #endregion

        #region Victory Defeat Checkers

        //<summary>
        // Checks to see if there are no more moves available in the deck, and the 7 piles
        //</summary>
        //<returns>true if the game is lost</returns>
        private bool OneFoundationNoMoreMoves()
        {
            // Defeat needs an empty deck and no pile whose top card fits the foundation. While the
            // deck has cards, the player can always draw.
            bool gameLost = true;
            // if deck has no more
            if (oneFoundationDeck.Cards.Count == 0)
            {
                // check to see if a move is possible still, if so, its not yet defeat
                for (int i = 0; i < pileLists.Length; i++)
                {
                    if (pileLists[i].Count > 0)
                    {
                        // Passing true keeps this test from playing move sounds every frame.
                        if (ValidMove(pileLists[i][pileLists[i].Count - 1], true))
                            gameLost = false;
                    }
                }
            }
            else
                gameLost = false;
            return gameLost;
        }

        //<summary>
        // checks to see that all piles are 0, when all are 0, the game has been won
        //</summary>
        //<returns>true if the game has been won</returns>
        private bool OneFoundationGameWon()
        {
            // A win means all seven piles are empty. Cards left in the deck do not count.
            bool gameWon = false;
            int totalPilesCount = 0;
            for (int i = 0; i < pileLists.Length; i++)
            {
                totalPilesCount += pileLists[i].Count;
            }
            if (totalPilesCount == 0)
                gameWon = true;
            return gameWon;
        }

        #endregion
    }
}

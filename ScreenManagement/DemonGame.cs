/*
 * Runs one game of patience on a 1280 by 720 screen. The layout has four foundations, four tableau
 * piles, a stock, and a dealt pile whose last three cards are shown. Each Update call reads player
 * one's controller in ProcessInput, applies moves that ValidMove accepts, raises floating score
 * texts and queues newly earned awards. Once stock and dealt pile are both empty, Update moves
 * tableau cards to the foundations one per call and then records the score. Draw renders the
 * piles, controller hints, score, clock and the head of the award queue, and repositions tableau
 * and icon rectangles from the current pile sizes. All methods share the pile lists, selection
 * flags and held-direction flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Cards;
using System.Diagnostics;
using TextInteraction;
using InputManagement;
using StorageManagement;
using ScoreBoardManagement;
using Microsoft.Xna.Framework.Audio;

namespace ScreenManagement
{
    /// <summary>
    /// All game state lives in this class's fields, which Draw, ProcessInput and Update each read
    /// and change in turn.
    /// </summary>
    public class DemonGame
    {
        #region declarations
        /// <summary>
        /// Color.White scaled by 0.5 in every channel. It is used as a tint so selection overlays
        /// and the disabled shoulder-button icon draw at half strength.
        /// </summary>
        Color semiTransparentWhite = Color.White * 0.5f;
        /// <summary>
        /// Card size in pixels, set to 150 by 200 in the constructor. Every position below is
        /// computed from these two numbers, so changing them moves the whole layout.
        /// </summary>
        int cardHeight, cardWidth;
        /// <summary>
        /// The stock. The last element of its Cards list is taken as the top card wherever cards
        /// are drawn from it.
        /// </summary>
        Deck demonDeck;
        /// <summary>
        /// Nine lists indexed by role: 0 to 3 are foundations and 4 to 7 are tableau piles. The
        /// last element of each list is its top card. Tableau pile i uses tableauRectangles[i - 4]
        /// and shares a face button with foundation i - 4.
        /// </summary>
        List<Card>[] pileLists;
        /// <summary>
        /// Rectangles by pile index: 0 to 3 are the foundations, 8 to 10 the three visible
        /// dealt-card slots and 11 the stock.
        /// </summary>
        Rectangle[] pileRectangles;
        /// <summary>
        /// Y of the first card of every tableau pile, 360. Draw rebuilds each slot's Y from this
        /// base on every call.
        /// </summary>
        int tableauBasePositionY;
        /// <summary>
        /// For each of the four tableau piles, 48 slot rectangles: one per card position plus the
        /// free slot after the top card. X is fixed per pile, while Y is rewritten in Draw.
        /// </summary>
        Rectangle[][] tableauRectangles;
        /// <summary>
        /// Value of the card dealt to foundation 0 at the start. ValidMove lets an empty foundation
        /// accept only a card with this value.
        /// </summary>
        int foundationValue;
        /// <summary>
        /// Waste pile of cards drawn from the stock. Its last element is the only playable card.
        /// </summary>
        List<Card> dealtPile;
        /// <summary>
        /// Which tableau pile, 4, 5, 6 or 7 in that order, is picked as a move source. ProcessInput
        /// only sets one when none is set, so at most one is true.
        /// </summary>
        bool list0Selected, list1Selected, list2Selected, list3Selected;
        /// <summary>
        /// Icon rectangles: 0 to 3 over the foundations, 4 to 7 at each tableau pile's free slot, 8
        /// to 11 on each tableau top card, 12 to 14 on the dealt-card slots and 15 on the stock.
        /// </summary>
        Rectangle[] buttonRectangles;
        /// <summary>
        /// Starts at 20. It gains 20 per card played onto a foundation, loses 10 per stock recycle,
        /// and is unchanged by tableau moves.
        /// </summary>
        int score;
        /// <summary>
        /// Play clock. Face-button and shoulder presses start it, Pause stops it, Resume restarts
        /// it, and the endgame stops it.
        /// </summary>
        Stopwatch gameTimer;
        /// <summary>
        /// Rising "+N" texts. Update moves each one up 5 pixels per call and drops it above the
        /// foundation row.
        /// </summary>
        List<StringPositionColor> floatingScores;
        /// <summary>
        /// Set when the endgame finds no further move. It keeps the shoulder button and Resume from
        /// restarting the clock.
        /// </summary>
        bool gameOver;
        /// <summary>
        /// Guards the win sound so it plays on the first GameWon call only.
        /// </summary>
        bool scoreAdded;
        SpriteBatch spriteBatch;
        Texture2D outlineWhite, outlineGreen, outlineBlue, outlineYellow, outlineRed;
        Texture2D selectionPurple, selectionGreen, selectionBlue, selectionYellow, selectionRed;
        SpriteFont gameFont;
        ScreenManager parentScreenManager;
        InputManager input;
        SpriteFont scoreFont;
        SpriteFont helpFont;
        /// <summary>
        /// The help prompt, centred horizontally at y 150, which Draw flickers while the clock is
        /// stopped.
        /// </summary>
        TextureEmbeddedString helpString;
        /// <summary>
        /// Award queue together with awardMessageCallTime, kept in step index by index. Draw shows
        /// only element 0.
        /// </summary>
        List<Awardment> lastAward;
        /// <summary>
        /// Whole seconds of game time from which each queued award counts its 5 seconds on screen.
        /// </summary>
        List<int> awardMessageCallTime;
        StorageManager storageManager;
        ScoreBoardManager scoreBoardManager;
        /// <summary>
        /// ValidMove plays the move sounds itself. Draw plays the award sound and Update plays the
        /// win sound.
        /// </summary>
        SoundEffect awardment, win, validMove, inValidMove;
        /// <summary>
        /// Modifier flags from stick or D-pad, recomputed at the start of each ProcessInput. Up
        /// makes face buttons target foundations; down makes them target tableau piles. Up is read
        /// first wherever both are tested.
        /// </summary>
        bool dPadUpHeld = false;
        bool dPadDownHeld = false;
        /// <summary>
        /// Set by ValidMove when a 1 goes onto a foundation topped by a 13; nothing here clears it.
        /// Update turns it into an award.
        /// </summary>
        bool turnedACorner = false;
        /// <summary>
        /// Lets the award sound play once per award shown. It is cleared each time the queue head
        /// is removed.
        /// </summary>
        bool awardSoundPlayed = false;
        #endregion
        /// <summary>
        /// Loads sounds, fonts and textures, builds the fixed layout and deals the opening
        /// position: one card to each tableau pile and one to foundation 0. All coordinates assume
        /// a 1280 by 720 screen.
        /// </summary>
        public DemonGame(ContentManager contentManager, SpriteBatch spriteBatch, ScreenManager parent, InputManager inputManager, StorageManager storage,
            ScoreBoardManager scoreBoard)
        {
            // Sound effects are loaded once here and reused for every play.
            awardment = contentManager.Load<SoundEffect>("Award");
            win = contentManager.Load<SoundEffect>("Win");
            validMove = contentManager.Load<SoundEffect>("RightMove");
            inValidMove = contentManager.Load<SoundEffect>("WrongMove");
            // Both award lists start empty and are always changed together.
            lastAward = new List<Awardment>();
            awardMessageCallTime = new List<int>();
            // storageManager supplies player one's award flags, which Update reads and sets
            // directly.
            storageManager = storage;
            helpFont = contentManager.Load<SpriteFont>("SplashFontSmall");
            // The help text is placed at y 150, then CenterH shifts it to the middle of a
            // 1280-pixel width.
            helpString = new TextureEmbeddedString("Press [BACK] at any time to view\n help and controls", helpFont, new Vector2(0, 150));
            helpString.CenterH(1280);

            parentScreenManager = parent;

            cardHeight = 200;
            cardWidth = 150;

            // The Deck builds the cards. Every card in play is later moved out of its Cards list
            // by taking the last element.
            demonDeck = new Deck(contentManager);

            // All nine lists are created even before dealing, so Draw and ValidMove can read Count
            // on any pile without null checks.
            pileLists = new List<Card>[9];
            for (int i = 0; i < pileLists.Length; i++)
                pileLists[i] = new List<Card>();

            // Only indices 0 to 3 and 8 to 11 are assigned below.
            pileRectangles = new Rectangle[12];

            // x is the screen centre, 640. y is 360 − 200 − 40 = 120, the top of the foundation
            // row. With 150-pixel cards the foundations land at x 320, 510, 700 and 890, 40 pixels
            // apart edge to edge.
            int x = 1280 / 2, y = 720 / 2 - cardHeight - 40;
            pileRectangles[0] = new Rectangle(x - cardWidth * 2 - 60 + 40, y, cardWidth, cardHeight);
            pileRectangles[1] = new Rectangle(x - cardWidth - 20 + 40, y, cardWidth, cardHeight);
            pileRectangles[2] = new Rectangle(x + 20 + 40, y, cardWidth, cardHeight);
            pileRectangles[3] = new Rectangle(x + cardWidth + 60 + 40, y, cardWidth, cardHeight);
            // The stock sits left of the foundations at x 130, on the same row.
            pileRectangles[11] = new Rectangle(130, y, cardWidth, cardHeight);

            // The tableau row starts at the vertical centre of the screen.
            y = 720 / 2;
            tableauBasePositionY = y;
            // One 48-slot array per tableau pile, indexed 0 to 3 for piles 4 to 7.
            tableauRectangles = new Rectangle[4][];

            tableauRectangles[0] = new Rectangle[48];
            tableauRectangles[1] = new Rectangle[48];
            tableauRectangles[2] = new Rectangle[48];
            tableauRectangles[3] = new Rectangle[48];

            // The three dealt-card slots fan out 30 pixels apart below the stock, so each later
            // card partly covers the earlier one.
            pileRectangles[8] = new Rectangle(130, y, cardWidth, cardHeight);
            pileRectangles[9] = new Rectangle(160, y, cardWidth, cardHeight);
            pileRectangles[10] = new Rectangle(190, y, cardWidth, cardHeight);

            // Tableau piles sit edge to edge at x 360, 510, 660 and 810. The Y set here, 360 plus
            // 40 per slot, is only a start value that Draw replaces.
            for (int i = 0; i < 48; i++)
            {
                tableauRectangles[0][i] = new Rectangle(x - cardWidth * 2 - 60 + 80, y, cardWidth, cardHeight);
                tableauRectangles[1][i] = new Rectangle(x - cardWidth - 20 + 40, y, cardWidth, cardHeight);
                tableauRectangles[2][i] = new Rectangle(x + 20, y, cardWidth, cardHeight);
                tableauRectangles[3][i] = new Rectangle(x + cardWidth + 60 - 40, y, cardWidth, cardHeight);
                y += 40;
            }

            // Deals from the end of the deck list, one card to each tableau pile 4 to 7, so each
            // pile starts with a single face-up card.
            for (int i = 4; i < 8; i++)
            {
                pileLists[i].Add(demonDeck.Cards[demonDeck.Cards.Count - 1]);
                demonDeck.Cards.RemoveAt(demonDeck.Cards.Count - 1);
            }

            // The next card from the deck opens foundation 0.
            pileLists[0].Add(demonDeck.Cards[demonDeck.Cards.Count - 1]);
            demonDeck.Cards.RemoveAt(demonDeck.Cards.Count - 1);
            // Fixes the start value for all four foundations. If this card is a 7, every empty
            // foundation accepts only 7s, of any suit.
            foundationValue = pileLists[0][pileLists[0].Count - 1].Value;

            // The dealt pile starts empty; the first shoulder press fills it.
            dealtPile = new List<Card>();

            // No source pile is picked at the start.
            list0Selected = false;
            list1Selected = false;
            list2Selected = false;
            list3Selected = false;

            // Sixteen icon rectangles; Draw later moves some of them vertically.
            buttonRectangles = new Rectangle[16];

            y = 300;
            // Each 40 by 40 icon is centred on a card: add half the card width, subtract half the
            // icon width. For foundation 0 that is 320 + 75 − 20 = 375, at y 300 near the
            // foundation's lower edge.
            buttonRectangles[0] = new Rectangle(x - cardWidth * 2 - 60 + cardWidth / 2 - 20 + 40, y, 40, 40);
            buttonRectangles[1] = new Rectangle(x - cardWidth - 20 + cardWidth / 2 - 20 + 40, y, 40, 40);
            buttonRectangles[2] = new Rectangle(x + 20 + cardWidth / 2 - 20 + 40, y, 40, 40);
            buttonRectangles[3] = new Rectangle(x + cardWidth + 60 + cardWidth / 2 - 20 + 40, y, 40, 40);

            y = 340;
            // Icons for the free tableau slots start at y 340. Draw moves them to 20 pixels above
            // the free slot while down is held.
            buttonRectangles[4] = new Rectangle(x - cardWidth * 2 - 60 + 80 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[5] = new Rectangle(x - cardWidth - 20 + 40 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[6] = new Rectangle(x + 20 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[7] = new Rectangle(x + cardWidth + 60 - 40 + cardWidth / 2 - 20, y, 40, 40);

            // Top-card icons start at the middle of a first tableau card: 360 + 100 − 20 = 440.
            // Draw moves them to the current top card each call.
            y = 360 + cardHeight / 2 - 20;
            buttonRectangles[8] = new Rectangle(x - cardWidth * 2 - 60 + 80 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[9] = new Rectangle(x - cardWidth - 20 + 40 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[10] = new Rectangle(x + 20 + cardWidth / 2 - 20, y, 40, 40);
            buttonRectangles[11] = new Rectangle(x + cardWidth + 60 - 40 + cardWidth / 2 - 20, y, 40, 40);

            // Icons centred on each dealt-card slot: the slot's centre minus half the 40-pixel
            // icon.
            buttonRectangles[12] = new Rectangle(pileRectangles[8].Center.X - 20, pileRectangles[8].Center.Y - 20, 40, 40);
            buttonRectangles[13] = new Rectangle(pileRectangles[9].Center.X - 20, pileRectangles[9].Center.Y - 20, 40, 40);
            buttonRectangles[14] = new Rectangle(pileRectangles[10].Center.X - 20, pileRectangles[10].Center.Y - 20, 40, 40);
            // The stock icon is 60 pixels wide, so it is offset by 30 to stay centred.
            buttonRectangles[15] = new Rectangle(pileRectangles[11].Center.X - 30, pileRectangles[11].Center.Y - 20, 60, 40);

            // Starting score, before any move.
            score = 20;
            // The clock is created stopped. The first face-button or shoulder press starts it.
            gameTimer = new Stopwatch();
            floatingScores = new List<StringPositionColor>();
            gameOver = false;
            scoreAdded = false;

            this.spriteBatch = spriteBatch;
            // Outline colours match the face buttons used as targets: green for A, blue for X,
            // yellow for Y, red for B. White marks an empty pile.
            outlineWhite = contentManager.Load<Texture2D>("ThreeFourOutlineWhite");
            outlineGreen = contentManager.Load<Texture2D>("ThreeFourOutlineGreen");
            outlineYellow = contentManager.Load<Texture2D>("ThreeFourOutlineYellow");
            outlineBlue = contentManager.Load<Texture2D>("ThreeFourOutlineBlue");
            outlineRed = contentManager.Load<Texture2D>("ThreeFourOutlineRed");
            // Selection overlays use the same four colours, plus purple for the card currently
            // chosen as move source.
            selectionPurple = contentManager.Load<Texture2D>("SelectionPurple");
            selectionGreen = contentManager.Load<Texture2D>("SelectionGreen");
            selectionYellow = contentManager.Load<Texture2D>("SelectionYellow");
            selectionBlue = contentManager.Load<Texture2D>("SelectionBlue");
            selectionRed = contentManager.Load<Texture2D>("SelectionRed");
            gameFont = contentManager.Load<SpriteFont>("GameFont");

            // The shared input manager. Only playerOneController is read in this class.
            input = inputManager;
            scoreFont = contentManager.Load<SpriteFont>("ScoreFont");
            scoreBoardManager = scoreBoard;
        }
        #region public methods
        /// <summary>
        /// Renders everything in one SpriteBatch pass. Draw order is layer order: piles first, then
        /// hint outlines and icons, then texts and the award banner. It also rewrites tableau slot
        /// and icon Y values that later steps in the same call depend on.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            // Foundations show only their top card, or a white outline when empty.
            for (int i = 0; i < 4; i++)
                if (pileLists[i].Count > 0)
                    pileLists[i][pileLists[i].Count - 1].Draw(pileRectangles[i], spriteBatch);
                else
                    spriteBatch.Draw(outlineWhite, pileRectangles[i], Color.White);

            // Tableau piles are drawn as a downward cascade. An empty pile gets a white outline at
            // its first slot instead.
            for (int i = 4; i < 8; i++)
            {
                if (pileLists[i].Count > 0)
                {
                    // Walks slots 0 to Count. Slot 0 sits at the base, and slot j ≥ 1 at base + 40
                    // + 10·(j − 1). A 3-card pile puts cards at 360, 400 and 410, and the free
                    // slot at 420. Slot Count gets a position but no card, and the down-held hints
                    // use it. Slot Count is indexed here, so a pile draws with up to 47 cards.
                    for (int j = 0; j < pileLists[i].Count + 1; j++)
                    {
                        // Reset to the base before adding the offset, because the rectangles keep
                        // their values between calls.
                        tableauRectangles[i - 4][j].Y = tableauBasePositionY;
                        if (j == 0)
                            pileLists[i][j].Draw(tableauRectangles[i - 4][0], spriteBatch);
                        else if (j == pileLists[i].Count)
                            tableauRectangles[i - 4][j].Y += (j - 1) * 10 + 40;
                        else
                        {
                            tableauRectangles[i - 4][j].Y += (j - 1) * 10 + 40;
                            pileLists[i][j].Draw(tableauRectangles[i - 4][j], spriteBatch);
                        }
                    }
                }
                else
                    spriteBatch.Draw(outlineWhite, tableauRectangles[i - 4][0], Color.White);
            }
            // The stock shows a card back while cards remain, otherwise an outline.
            if (demonDeck.Cards.Count > 0)
                spriteBatch.Draw(CardTexturePack.CardBackTexture, pileRectangles[11], Color.White);
            else
                spriteBatch.Draw(outlineWhite, pileRectangles[11], Color.White);

            // Shows the last three dealt cards, oldest on the left. The playable card is always in
            // the rightmost occupied slot: 10, 9 or 8.
            if (dealtPile.Count > 0)
            {
                if (dealtPile.Count > 2)
                {
                    // Indexes count from the end: with 5 dealt cards, cards 2, 3 and 4 fill slots
                    // 8, 9 and 10.
                    dealtPile[dealtPile.Count - 3].Draw(pileRectangles[8], spriteBatch);
                    dealtPile[dealtPile.Count - 2].Draw(pileRectangles[9], spriteBatch);
                    dealtPile[dealtPile.Count - 1].Draw(pileRectangles[10], spriteBatch);
                }
                else if (dealtPile.Count > 1)
                {
                    // With exactly two cards, only slots 8 and 9 are used.
                    dealtPile[dealtPile.Count - 2].Draw(pileRectangles[8], spriteBatch);
                    dealtPile[dealtPile.Count - 1].Draw(pileRectangles[9], spriteBatch);
                }
                else
                {
                    dealtPile[dealtPile.Count - 1].Draw(pileRectangles[8], spriteBatch);
                }
            }

            // Moves each top-card icon, 8 to 11, to the middle of its pile's top card, using the Y
            // values set in the tableau loop above, so this step must come after it. A 3-card pile
            // with its top at 410 puts the icon at 410 + 100 − 20 = 490. Empty piles keep the old
            // position, but their icon is not drawn.
            for (int i = 8; i < 12; i++)
                if (pileLists[i - 4].Count > 0)
                {
                    buttonRectangles[i].Y = tableauRectangles[i - 8][pileLists[i - 4].Count - 1].Y;
                    buttonRectangles[i].Y += cardHeight / 2;
                    buttonRectangles[i].Y -= 20;
                }

            // Up held: each foundation gets the outline colour and icon of the face button that
            // sends the source card there.
            if (dPadUpHeld)
            {
                spriteBatch.Draw(outlineGreen, pileRectangles[0], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[0], Color.White);

                spriteBatch.Draw(outlineBlue, pileRectangles[1], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[1], Color.White);

                spriteBatch.Draw(outlineYellow, pileRectangles[2], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[2], Color.White);

                spriteBatch.Draw(outlineRed, pileRectangles[3], Color.White);
                spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[3], Color.White);

                // With no tableau pile picked, the source is the playable dealt card. It gets the
                // purple overlay and the stick-up icon in whichever slot holds it.
                if (!list0Selected && !list2Selected && !list3Selected && !list1Selected)
                {
                    if (dealtPile.Count > 2)
                    {
                        spriteBatch.Draw(selectionPurple, pileRectangles[10], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[14], Color.White);
                    }
                    else if (dealtPile.Count > 1)
                    {
                        spriteBatch.Draw(selectionPurple, pileRectangles[9], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[13], Color.White);
                    }
                    else if (dealtPile.Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, pileRectangles[8], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[12], Color.White);
                    }
                }

                // With a tableau pile picked, its top card is the source and gets the purple
                // overlay. The Count check skips an empty pile.
                if (list0Selected)
                {
                    if (pileLists[4].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[0][pileLists[4].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[8], Color.White);
                    }
                }
                if (list1Selected)
                {
                    if (pileLists[5].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[1][pileLists[5].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[9], Color.White);
                    }
                }
                if (list2Selected)
                {
                    if (pileLists[6].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[2][pileLists[6].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[10], Color.White);
                    }
                }
                if (list3Selected)
                {
                    if (pileLists[7].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[3][pileLists[7].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonRectangles[11], Color.White);
                    }
                }
            }
            else if (dPadDownHeld)
            {
                // Down held: icons 4 to 7 go 20 pixels above each pile's free slot, whose Y the
                // tableau loop set. For an empty pile that is slot 0, which always sits at the
                // base.
                for (int i = 4; i < 8; i++)
                    buttonRectangles[i].Y = tableauRectangles[i - 4][pileLists[i].Count].Y - 20;

                // A picked pile gets no target outline, since a face press on the picked pile
                // itself only clears the pick.
                if (!list0Selected)
                {
                    spriteBatch.Draw(outlineGreen, tableauRectangles[0][pileLists[4].Count], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[4], Color.White);
                }
                if (!list1Selected)
                {
                    spriteBatch.Draw(outlineBlue, tableauRectangles[1][pileLists[5].Count], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[5], Color.White);
                }
                if (!list2Selected)
                {
                    spriteBatch.Draw(outlineYellow, tableauRectangles[2][pileLists[6].Count], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[6], Color.White);
                }
                if (!list3Selected)
                {
                    spriteBatch.Draw(outlineRed, tableauRectangles[3][pileLists[7].Count], Color.White);
                    spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[7], Color.White);
                }

                // Same source rule as the up branch, shown with the stick-down icon.
                if (!list0Selected && !list2Selected && !list3Selected && !list1Selected)
                {
                    if (dealtPile.Count > 2)
                    {
                        spriteBatch.Draw(selectionPurple, pileRectangles[10], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[14], Color.White);
                    }
                    else
                        if (dealtPile.Count > 1)
                        {
                            spriteBatch.Draw(selectionPurple, pileRectangles[9], semiTransparentWhite);
                            spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[13], Color.White);
                        }
                        else
                            if (dealtPile.Count > 0)
                            {
                                spriteBatch.Draw(selectionPurple, pileRectangles[8], semiTransparentWhite);
                                spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[12], Color.White);
                            }
                }

                if (list0Selected)
                {
                    if (pileLists[4].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[0][pileLists[4].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[8], Color.White);
                    }
                }
                if (list1Selected)
                {
                    if (pileLists[5].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[1][pileLists[5].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[9], Color.White);
                    }
                }
                if (list2Selected)
                {
                    if (pileLists[6].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[2][pileLists[6].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[10], Color.White);
                    }
                }
                if (list3Selected)
                {
                    if (pileLists[7].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[3][pileLists[7].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonRectangles[11], Color.White);
                    }
                }
            }
            else
            {
                // Nothing held and a pile picked: only the source highlight is shown, plus the
                // stock icon.
                if (list0Selected)
                {
                    if (pileLists[4].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[0][pileLists[4].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[8], Color.White);
                    }
                    // The shoulder icon is full strength while the stock has cards, and half
                    // strength once it is empty and a press recycles the dealt pile instead.
                    if (demonDeck.Cards.Count > 0)
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], semiTransparentWhite);
                }
                else if (list1Selected)
                {
                    if (pileLists[5].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[1][pileLists[5].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[9], Color.White);
                    }
                    if (demonDeck.Cards.Count > 0)
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], semiTransparentWhite);
                }
                else if (list2Selected)
                {
                    if (pileLists[6].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[2][pileLists[6].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[10], Color.White);
                    }
                    if (demonDeck.Cards.Count > 0)
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], semiTransparentWhite);
                }
                else if (list3Selected)
                {
                    if (pileLists[7].Count > 0)
                    {
                        spriteBatch.Draw(selectionPurple, tableauRectangles[3][pileLists[7].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[11], Color.White);
                    }
                    if (demonDeck.Cards.Count > 0)
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], semiTransparentWhite);
                }
                else
                {
                    // Nothing held and nothing picked: each non-empty tableau top gets its own
                    // colour and face button, meaning that button picks it as source.
                    if (pileLists[4].Count > 0)
                    {
                        spriteBatch.Draw(selectionGreen, tableauRectangles[0][pileLists[4].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonA, buttonRectangles[8], Color.White);
                    }
                    if (pileLists[5].Count > 0)
                    {
                        spriteBatch.Draw(selectionBlue, tableauRectangles[1][pileLists[5].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonX, buttonRectangles[9], Color.White);
                    }
                    if (pileLists[6].Count > 0)
                    {
                        spriteBatch.Draw(selectionYellow, tableauRectangles[2][pileLists[6].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonY, buttonRectangles[10], Color.White);
                    }
                    if (pileLists[7].Count > 0)
                    {
                        spriteBatch.Draw(selectionRed, tableauRectangles[3][pileLists[7].Count - 1], semiTransparentWhite);
                        spriteBatch.Draw(ControllerTexturePack.ButtonB, buttonRectangles[11], Color.White);
                    }
                    // The stick icon on the playable dealt card is drawn in its rightmost occupied
                    // slot, the same slot rule as the overlays above.
                    if (dealtPile.Count > 2)
                    {
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[14], Color.White);
                    }
                    else
                        if (dealtPile.Count > 1)
                        {
                            spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[13], Color.White);
                        }
                        else
                            if (dealtPile.Count > 0)
                            {
                                spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonRectangles[12], Color.White);
                            }
                    if (demonDeck.Cards.Count > 0)
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonRightShoulder, buttonRectangles[15], semiTransparentWhite);

                }
            }

            // Score at (320, 320), between the foundation and tableau rows.
            spriteBatch.DrawString(gameFont, "Score: " + score.ToString(), new Vector2(320, 320), Color.LawnGreen);
            // Builds the clock text from the Minutes and Seconds parts of Elapsed, each
            // zero-padded to two digits, so 65 s gives "Time: 01:05". Minutes wraps at 60, so
            // hours don't appear.
            string timerString = "Time: ";
            if (gameTimer.Elapsed.Minutes < 10)
                timerString += "0" + gameTimer.Elapsed.Minutes;
            else
                timerString += gameTimer.Elapsed.Minutes;
            timerString += ":";
            if (gameTimer.Elapsed.Seconds < 10)
                timerString += "0" + gameTimer.Elapsed.Seconds;
            else
                timerString += gameTimer.Elapsed.Seconds;
            // The clock sits at x 890 (1280 − 320 − 70), on the score's line.
            spriteBatch.DrawString(gameFont, timerString, new Vector2(1280 - 320 - 70, 320), Color.LawnGreen);

            // Floating texts are drawn after the piles so they sit on top.
            if (floatingScores.Count > 0)
                foreach (StringPositionColor i in floatingScores)
                    i.Draw(spriteBatch);

            // The help prompt flickers while the game is not over and the clock is stopped, such
            // as before the first press.
            if (!gameOver && !gameTimer.IsRunning)
                helpString.Flicker(spriteBatch);

            // Shows the head award for 5 seconds from its stamp and plays the award sound on its
            // first shown frame. Stamps are truncated to whole seconds, so the time shown is
            // shorter. An award stamped at 12.7 s is stored as 12 and removed once total time
            // reaches 17 s, after 4.3 s.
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
                    // The head leaves both lists together so they stay aligned.
                    awardMessageCallTime.RemoveAt(0);
                    lastAward.RemoveAt(0);
                    awardSoundPlayed = false;
                    // The next award is restamped so its 5 seconds count from now rather than from
                    // when it was queued. Its sound plays here, since the flag was just cleared,
                    // and it is first drawn on the next call.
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
        /// Stops only the clock. Piles, score and selection are untouched.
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
        /// <summary>
        /// Adds a "+N" text centred on the 1280-wide screen at y 320, level with the score line.
        /// Update then raises it and removes it.
        /// </summary>
        void AddFloatingScore(int scoreToAdd)
        {
            StringPositionColor floatingScore = new StringPositionColor("+" + scoreToAdd, new Vector2(0, 320), Color.LawnGreen, scoreFont);
            floatingScore.CenterH(1280);
            floatingScores.Add(floatingScore);
        }
        /// <summary>
        /// Reads player one's controller once per frame. Holding up means "move to a foundation"
        /// and holding down means "move to a tableau pile". A face button picks the pile: A for
        /// 0/4, X for 1/5, Y for 2/6, B for 3/7. With nothing held, a face button selects a
        /// non-empty tableau pile as the source. A second press then moves from it, or cancels the
        /// selection.
        /// </summary>
        void ProcessInput()
        {
            // Modifiers only count when there is something to move: a dealt card or a picked pile.
            // In the no-pick branches below, a held modifier therefore implies dealtPile has a top
            // card to read.
            if (dealtPile.Count > 0 | list0Selected | list1Selected | list2Selected | list3Selected)
            {
                // The | operator evaluates both the stick and D-pad checks. Down is only read when
                // up is not held, and it keeps its old value while up is held.
                if (input.playerOneController.LeftThumbstickUp(true) | input.playerOneController.DPadUp(true))
                    dPadUpHeld = true;
                else
                {
                    dPadUpHeld = false;
                    if (input.playerOneController.LeftThumbstickDown(true) | input.playerOneController.DPadDown(true))
                        dPadDownHeld = true;
                    else
                        dPadDownHeld = false;
                }
            }
            else
            {
                dPadDownHeld = false;
                dPadUpHeld = false;
            }
            // Start opens the options menu and skips all moves this call. Back, further down, is
            // still checked.
            if (input.playerOneController.Start())
            {
                parentScreenManager.LaunchOptionsMenu(ScreenCollection.Demon);
            }
            else
            {
                // The right shoulder deals up to three cards or recycles the dealt pile, drops any
                // pick, and starts the clock unless the game is over.
                if (input.playerOneController.RightShoulder())
                {
                    DealCards();
                    list0Selected = false;
                    list1Selected = false;
                    list2Selected = false;
                    list3Selected = false;
                    if (!gameTimer.IsRunning && !gameOver)
                        gameTimer.Start();
                }
                else
                {
                    // Face buttons are tested A, X, Y, B in that order, so only one acts per call.
                    // Each one maps to foundation 0 to 3 with up and to tableau pile 4 to 7 with
                    // down.
                    if (input.playerOneController.A())
                    {
                        // No pile picked: up plays the dealt card to foundation 0, down plays it
                        // onto tableau pile 4, and with no modifier A picks pile 4 if it has
                        // cards.
                        if (!list0Selected && !list1Selected && !list2Selected && !list3Selected)
                        {
                            if (dPadUpHeld)
                            {
                                // A foundation move earns 20 points and a rising "+20". The card
                                // moves only if ValidMove accepts it.
                                if (ValidMove(0, dealtPile[dealtPile.Count - 1]))
                                {
                                    pileLists[0].Add(dealtPile[dealtPile.Count - 1]);
                                    dealtPile.RemoveAt(dealtPile.Count - 1);
                                    score += 20;
                                    AddFloatingScore(20);
                                }
                            }
                            else
                                if (dPadDownHeld)
                                {
                                    // A tableau move from the dealt pile gives no points.
                                    if (ValidMove(4, dealtPile[dealtPile.Count - 1]))
                                    {
                                        pileLists[4].Add(dealtPile[dealtPile.Count - 1]);
                                        dealtPile.RemoveAt(dealtPile.Count - 1);
                                    }
                                }
                                else if (pileLists[4].Count > 0)
                                    list0Selected = true;
                        }
                        else if (list0Selected)
                        {
                            // Pile 4 picked: up moves its top card to foundation 0. Down does
                            // nothing, since source and target are the same pile.
                            if (dPadUpHeld)
                            {
                                if (ValidMove(0, pileLists[4][pileLists[4].Count - 1]))
                                {
                                    pileLists[0].Add(pileLists[4][pileLists[4].Count - 1]);
                                    pileLists[4].RemoveAt(pileLists[4].Count - 1);
                                    score += 20;
                                    AddFloatingScore(20);
                                }
                            }
                            // Any second face press ends the pick, whether the move was made,
                            // rejected or not tried.
                            list0Selected = false;
                        }
                        else if (list1Selected)
                        {
                            if (dPadUpHeld)
                            {
                                // From a picked pile, up moves only its top card to the
                                // foundation.
                                if (ValidMove(0, pileLists[5][pileLists[5].Count - 1]))
                                {
                                    pileLists[0].Add(pileLists[5][pileLists[5].Count - 1]);
                                    pileLists[5].RemoveAt(pileLists[5].Count - 1);
                                    score += 20;
                                    AddFloatingScore(20);
                                }
                            }
                            else
                                if (dPadDownHeld)
                                {
                                    // Down moves the whole of pile 5 onto pile 4; only whole-pile
                                    // moves exist between tableau piles. The check uses pile 5's
                                    // bottom card, index 0, against pile 4's top. A black 9 with a
                                    // red 8 on it fits onto a red 10, and both are appended in
                                    // order.
                                    if (ValidMove(4, pileLists[5][0]))
                                    {
                                        for (int i = 0; i < pileLists[5].Count; i++)
                                            pileLists[4].Add(pileLists[5][i]);
                                        // The source is emptied by replacing its list, after all
                                        // its cards were appended to the target.
                                        pileLists[5] = new List<Card>();
                                    }
                                }
                            list1Selected = false;
                        }
                        else if (list2Selected)
                        {
                            if (dPadUpHeld)
                            {
                                if (ValidMove(0, pileLists[6][pileLists[6].Count - 1]))
                                {
                                    pileLists[0].Add(pileLists[6][pileLists[6].Count - 1]);
                                    pileLists[6].RemoveAt(pileLists[6].Count - 1);
                                    score += 20;
                                    AddFloatingScore(20);
                                }
                            }
                            else
                                if (dPadDownHeld)
                                {
                                    if (ValidMove(4, pileLists[6][0]))
                                    {
                                        for (int i = 0; i < pileLists[6].Count; i++)
                                            pileLists[4].Add(pileLists[6][i]);
                                        pileLists[6] = new List<Card>();
                                    }
                                }
                            list2Selected = false;
                        }
                        else if (list3Selected)
                        {
                            if (dPadUpHeld)
                            {
                                if (ValidMove(0, pileLists[7][pileLists[7].Count - 1]))
                                {
                                    pileLists[0].Add(pileLists[7][pileLists[7].Count - 1]);
                                    pileLists[7].RemoveAt(pileLists[7].Count - 1);
                                    score += 20;
                                    AddFloatingScore(20);
                                }
                            }
                            else
                                if (dPadDownHeld)
                                {
                                    if (ValidMove(4, pileLists[7][0]))
                                    {
                                        for (int i = 0; i < pileLists[7].Count; i++)
                                            pileLists[4].Add(pileLists[7][i]);
                                        pileLists[7] = new List<Card>();
                                    }
                                }
                            list3Selected = false;
                        }
                        else
                            list0Selected = true;
                        // Any face press starts the clock if it is stopped, including a press that
                        // only picks a pile.
                        if (!gameTimer.IsRunning)
                            gameTimer.Start();
                    }
                    else
                        if (input.playerOneController.X())
                        {
                            // X follows the same rules as A, with foundation 1 and tableau pile 5.
                            if (!list0Selected && !list1Selected && !list2Selected && !list3Selected)
                            {
                                // No pile picked: the dealt card goes to foundation 1 with up, or
                                // onto pile 5 with down.
                                if (dPadUpHeld)
                                {
                                    if (ValidMove(1, dealtPile[dealtPile.Count - 1]))
                                    {
                                        pileLists[1].Add(dealtPile[dealtPile.Count - 1]);
                                        dealtPile.RemoveAt(dealtPile.Count - 1);
                                        score += 20;
                                        AddFloatingScore(20);
                                    }
                                }
                                else
                                    if (dPadDownHeld)
                                    {
                                        if (ValidMove(5, dealtPile[dealtPile.Count - 1]))
                                        {
                                            pileLists[5].Add(dealtPile[dealtPile.Count - 1]);
                                            dealtPile.RemoveAt(dealtPile.Count - 1);
                                        }
                                    }
                                    else if (pileLists[5].Count > 0)
                                        list1Selected = true;
                            }
                            else if (list0Selected)
                            {
                                // Pile 4 picked with X: up sends its top card to foundation 1, and
                                // down moves the whole pile onto pile 5.
                                if (dPadUpHeld)
                                {
                                    if (ValidMove(1, pileLists[4][pileLists[4].Count - 1]))
                                    {
                                        pileLists[1].Add(pileLists[4][pileLists[4].Count - 1]);
                                        pileLists[4].RemoveAt(pileLists[4].Count - 1);
                                        score += 20;
                                        AddFloatingScore(20);
                                    }
                                }
                                else
                                    if (dPadDownHeld)
                                    {
                                        // The bottom card of pile 4 decides whether the whole pile
                                        // may go onto pile 5.
                                        if (ValidMove(5, pileLists[4][0]))
                                        {
                                            for (int i = 0; i < pileLists[4].Count; i++)
                                                pileLists[5].Add(pileLists[4][i]);
                                            pileLists[4] = new List<Card>();
                                        }
                                    }
                                list0Selected = false;
                            }
                            else if (list1Selected)
                            {
                                // Pile 5 picked with X: only up acts, because down would target
                                // pile 5 itself.
                                if (dPadUpHeld)
                                {
                                    if (ValidMove(1, pileLists[5][pileLists[5].Count - 1]))
                                    {
                                        pileLists[1].Add(pileLists[5][pileLists[5].Count - 1]);
                                        pileLists[5].RemoveAt(pileLists[5].Count - 1);
                                        score += 20;
                                        AddFloatingScore(20);
                                    }
                                }
                                list1Selected = false;
                            }
                            else if (list2Selected)
                            {
                                if (dPadUpHeld)
                                {
                                    if (ValidMove(1, pileLists[6][pileLists[6].Count - 1]))
                                    {
                                        pileLists[1].Add(pileLists[6][pileLists[6].Count - 1]);
                                        pileLists[6].RemoveAt(pileLists[6].Count - 1);
                                        score += 20;
                                        AddFloatingScore(20);
                                    }
                                }
                                else
                                    if (dPadDownHeld)
                                    {
                                        if (ValidMove(5, pileLists[6][0]))
                                        {
                                            for (int i = 0; i < pileLists[6].Count; i++)
                                                pileLists[5].Add(pileLists[6][i]);
                                            pileLists[6] = new List<Card>();
                                        }
                                    }
                                list2Selected = false;
                            }
                            else if (list3Selected)
                            {
                                if (dPadUpHeld)
                                {
                                    if (ValidMove(1, pileLists[7][pileLists[7].Count - 1]))
                                    {
                                        pileLists[1].Add(pileLists[7][pileLists[7].Count - 1]);
                                        pileLists[7].RemoveAt(pileLists[7].Count - 1);
                                        score += 20;
                                        AddFloatingScore(20);
                                    }
                                }
                                else
                                    if (dPadDownHeld)
                                    {
                                        if (ValidMove(5, pileLists[7][0]))
                                        {
                                            for (int i = 0; i < pileLists[7].Count; i++)
                                                pileLists[5].Add(pileLists[7][i]);
                                            pileLists[7] = new List<Card>();
                                        }
                                    }
                                list3Selected = false;
                            }
                            else
                                list1Selected = true;
                            if (!gameTimer.IsRunning)
                                gameTimer.Start();
                        }
                        else
                            if (input.playerOneController.Y())
                            {
                                // Y follows the same rules, with foundation 2 and tableau pile 6.
                                if (!list0Selected && !list1Selected && !list2Selected && !list3Selected)
                                {
                                    if (dPadUpHeld)
                                    {
                                        if (ValidMove(2, dealtPile[dealtPile.Count - 1]))
                                        {
                                            pileLists[2].Add(dealtPile[dealtPile.Count - 1]);
                                            dealtPile.RemoveAt(dealtPile.Count - 1);
                                            score += 20;
                                            AddFloatingScore(20);
                                        }
                                    }
                                    else
                                        if (dPadDownHeld)
                                        {
                                            if (ValidMove(6, dealtPile[dealtPile.Count - 1]))
                                            {
                                                pileLists[6].Add(dealtPile[dealtPile.Count - 1]);
                                                dealtPile.RemoveAt(dealtPile.Count - 1);
                                            }
                                        }
                                        else if (pileLists[6].Count > 0)
                                            list2Selected = true;
                                }
                                else if (list0Selected)
                                {
                                    if (dPadUpHeld)
                                    {
                                        if (ValidMove(2, pileLists[4][pileLists[4].Count - 1]))
                                        {
                                            pileLists[2].Add(pileLists[4][pileLists[4].Count - 1]);
                                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                                            score += 20;
                                            AddFloatingScore(20);
                                        }
                                    }
                                    else
                                        if (dPadDownHeld)
                                        {
                                            if (ValidMove(6, pileLists[4][0]))
                                            {
                                                for (int i = 0; i < pileLists[4].Count; i++)
                                                    pileLists[6].Add(pileLists[4][i]);
                                                pileLists[4] = new List<Card>();
                                            }
                                        }
                                    list0Selected = false;
                                }
                                else if (list1Selected)
                                {
                                    if (dPadUpHeld)
                                    {
                                        if (ValidMove(2, pileLists[5][pileLists[5].Count - 1]))
                                        {
                                            pileLists[2].Add(pileLists[5][pileLists[5].Count - 1]);
                                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                                            score += 20;
                                            AddFloatingScore(20);
                                        }
                                    }
                                    else
                                        if (dPadDownHeld)
                                        {
                                            if (ValidMove(6, pileLists[5][0]))
                                            {
                                                for (int i = 0; i < pileLists[5].Count; i++)
                                                    pileLists[6].Add(pileLists[5][i]);
                                                pileLists[5] = new List<Card>();
                                            }
                                        }
                                    list1Selected = false;
                                }
                                else if (list2Selected)
                                {
                                    if (dPadUpHeld)
                                    {
                                        if (ValidMove(2, pileLists[6][pileLists[6].Count - 1]))
                                        {
                                            pileLists[2].Add(pileLists[6][pileLists[6].Count - 1]);
                                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                                            score += 20;
                                            AddFloatingScore(20);
                                        }
                                    }
                                    list2Selected = false;
                                }
                                else if (list3Selected)
                                {
                                    if (dPadUpHeld)
                                    {
                                        if (ValidMove(2, pileLists[7][pileLists[7].Count - 1]))
                                        {
                                            pileLists[2].Add(pileLists[7][pileLists[7].Count - 1]);
                                            pileLists[7].RemoveAt(pileLists[7].Count - 1);
                                            score += 20;
                                            AddFloatingScore(20);
                                        }
                                    }
                                    else
                                        if (dPadDownHeld)
                                        {
                                            if (ValidMove(6, pileLists[7][0]))
                                            {
                                                for (int i = 0; i < pileLists[7].Count; i++)
                                                    pileLists[6].Add(pileLists[7][i]);
                                                pileLists[7] = new List<Card>();
                                            }
                                        }
                                    list3Selected = false;
                                }
                                else
                                    list2Selected = true;
                                if (!gameTimer.IsRunning)
                                    gameTimer.Start();
                            }
                            else
                                if (input.playerOneController.B())
                                {
                                    // B follows the same rules, with foundation 3 and tableau pile
                                    // 7.
                                    if (!list0Selected && !list1Selected && !list2Selected && !list3Selected)
                                    {
                                        if (dPadUpHeld)
                                        {
                                            if (ValidMove(3, dealtPile[dealtPile.Count - 1]))
                                            {
                                                pileLists[3].Add(dealtPile[dealtPile.Count - 1]);
                                                dealtPile.RemoveAt(dealtPile.Count - 1);
                                                score += 20;
                                                AddFloatingScore(20);
                                            }
                                        }
                                        else
                                            if (dPadDownHeld)
                                            {
                                                if (ValidMove(7, dealtPile[dealtPile.Count - 1]))
                                                {
                                                    pileLists[7].Add(dealtPile[dealtPile.Count - 1]);
                                                    dealtPile.RemoveAt(dealtPile.Count - 1);
                                                }
                                            }
                                            else if (pileLists[7].Count > 0)
                                                list3Selected = true;
                                    }
                                    else if (list0Selected)
                                    {
                                        if (dPadUpHeld)
                                        {
                                            if (ValidMove(3, pileLists[4][pileLists[4].Count - 1]))
                                            {
                                                pileLists[3].Add(pileLists[4][pileLists[4].Count - 1]);
                                                pileLists[4].RemoveAt(pileLists[4].Count - 1);
                                                score += 20;
                                                AddFloatingScore(20);
                                            }
                                        }
                                        else
                                            if (dPadDownHeld)
                                            {
                                                if (ValidMove(7, pileLists[4][0]))
                                                {
                                                    for (int i = 0; i < pileLists[4].Count; i++)
                                                        pileLists[7].Add(pileLists[4][i]);
                                                    pileLists[4] = new List<Card>();
                                                }
                                            }
                                        list0Selected = false;
                                    }
                                    else if (list1Selected)
                                    {
                                        if (dPadUpHeld)
                                        {
                                            if (ValidMove(3, pileLists[5][pileLists[5].Count - 1]))
                                            {
                                                pileLists[3].Add(pileLists[5][pileLists[5].Count - 1]);
                                                pileLists[5].RemoveAt(pileLists[5].Count - 1);
                                                score += 20;
                                                AddFloatingScore(20);
                                            }
                                        }
                                        else
                                            if (dPadDownHeld)
                                            {
                                                if (ValidMove(7, pileLists[5][0]))
                                                {
                                                    for (int i = 0; i < pileLists[5].Count; i++)
                                                        pileLists[7].Add(pileLists[5][i]);
                                                    pileLists[5] = new List<Card>();
                                                }
                                            }
                                        list1Selected = false;
                                    }
                                    else if (list2Selected)
                                    {
                                        if (dPadUpHeld)
                                        {
                                            if (ValidMove(3, pileLists[6][pileLists[6].Count - 1]))
                                            {
                                                pileLists[3].Add(pileLists[6][pileLists[6].Count - 1]);
                                                pileLists[6].RemoveAt(pileLists[6].Count - 1);
                                                score += 20;
                                                AddFloatingScore(20);
                                            }
                                        }
                                        else
                                            if (dPadDownHeld)
                                            {
                                                if (ValidMove(7, pileLists[6][0]))
                                                {
                                                    for (int i = 0; i < pileLists[6].Count; i++)
                                                        pileLists[7].Add(pileLists[6][i]);
                                                    pileLists[6] = new List<Card>();
                                                }
                                            }
                                        list2Selected = false;
                                    }
                                    else if (list3Selected)
                                    {
                                        if (dPadUpHeld)
                                        {
                                            if (ValidMove(3, pileLists[7][pileLists[7].Count - 1]))
                                            {
                                                pileLists[3].Add(pileLists[7][pileLists[7].Count - 1]);
                                                pileLists[7].RemoveAt(pileLists[7].Count - 1);
                                                score += 20;
                                                AddFloatingScore(20);
                                            }
                                        }
                                        list3Selected = false;
                                    }
                                    else
                                        list3Selected = true;
                                    if (!gameTimer.IsRunning)
                                        gameTimer.Start();
                                }
                }
            }
            // Back opens the help screen, checked even when another button acted in the same call.
            if (input.playerOneController.Back())
            {
                parentScreenManager.ShowHelp(ScreenCollection.Demon);
            }
        }
        /// <summary>
        /// Draws up to three cards from the end of the stock onto dealtPile and stops early when
        /// the stock runs out, so 2 cards left gives 2. The last card drawn becomes the playable
        /// one.
        /// </summary>
        void DealCards()
        {
            // The outer check picks draw or recycle. The inner check stops a partial draw once the
            // stock empties mid-loop.
            if (demonDeck.Cards.Count > 0)
                for (int i = 0; i < 3; i++)
                    if (demonDeck.Cards.Count > 0)
                    {
                        dealtPile.Add(demonDeck.Cards[demonDeck.Cards.Count - 1]);
                        demonDeck.Cards.RemoveAt(demonDeck.Cards.Count - 1);
                    }
                    else
                        break;
            else
            {
                // Empty stock: the dealt pile is assigned back as the stock, demonDeck.Reverse()
                // is called, dealtPile starts again empty and 10 points are taken. This branch
                // also runs, costing 10, when both piles are already empty.
                demonDeck.Cards = dealtPile;
                demonDeck.Reverse();
                dealtPile = new List<Card>();
                score -= 10;
            }
        }
        /// <summary>
        /// Each call runs input, moves floating texts, checks awards, then runs the endgame. Input
        /// comes first so the award and win checks see this call's move.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // ProcessInput may add floating texts, which the loop below then moves once in this
            // same call.
            ProcessInput();
            // Each text rises 5 pixels per call and is dropped once above y 120 (360 − 200 − 40).
            // From y 320 that happens on the 41st move. The i-- after RemoveAt keeps the next
            // element from being skipped.
            if (floatingScores.Count > 0)
                for (int i = 0; i < floatingScores.Count; i++)
                {
                    // The element is read into a local, shifted and stored back at index i, so the
                    // new position is kept in the list.
                    StringPositionColor copy = floatingScores[i];
                    copy.Position.Y -= 5;
                    floatingScores[i] = copy;

                    if (floatingScores[i].Position.Y < 360 - cardHeight - 40)
                        floatingScores.RemoveAt(i--);
                }

            // Award 4: all four foundations hold at least one card. Each award is granted only if
            // its stored flag is unset, so it is queued once, with the current whole second, for
            // Draw to show.
            if (pileLists[0].Count > 0 && pileLists[1].Count > 0 && pileLists[2].Count > 0 && pileLists[3].Count > 0)
                if (!(storageManager.playerOneAwardments.Awardments[4].IsAchieved))
                {
                    storageManager.playerOneAwardments.Awardments[4].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[4]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            // Award 5: a 13-to-1 wrap has happened on some foundation, as recorded by ValidMove.
            if (turnedACorner)
                if (!(storageManager.playerOneAwardments.Awardments[5].IsAchieved))
                {
                    storageManager.playerOneAwardments.Awardments[5].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[5]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            // Award 0: GameWon, meaning stock and dealt pile are both empty.
            if (GameWon())
                if (!(storageManager.playerOneAwardments.Awardments[0].IsAchieved))
                {
                    storageManager.playerOneAwardments.Awardments[0].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[0]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }
            // Award 6: the same condition with less than 8 minutes on the clock.
            if (GameWon() && gameTimer.Elapsed.TotalMinutes < 8)
                if (!(storageManager.playerOneAwardments.Awardments[6].IsAchieved))
                {
                    storageManager.playerOneAwardments.Awardments[6].IsAchieved = true;
                    lastAward.Add(storageManager.playerOneAwardments.Awardments[6]);
                    awardMessageCallTime.Add((int)gameTime.TotalGameTime.TotalSeconds);
                }

            // Endgame runs once per frame after GameWon becomes true. The win sound plays once,
            // guarded by scoreAdded. After that, at most one tableau top card moves to a
            // foundation per frame. Victory is shown and the final score, with the +20 points of
            // the automatic moves, is recorded only on the first frame where no move is possible.
            if (GameWon())
            {
                if (!scoreAdded)
                {
                    scoreAdded = true;
                    win.Play();
                }

                // moveMade stops later piles from being tried once a card moves. Cards therefore
                // go up one per call, each with its own "+20". Every ValidMove probe here plays
                // its right- or wrong-move sound.
                bool moveMade = false;

                // Pile 4 is tried first. The else-if chain offers its top card to foundations 0,
                // 1, 2, 3 and stops at the first that accepts.
                if (!moveMade)
                    if (pileLists[4].Count > 0)
                        if (ValidMove(0, pileLists[4][pileLists[4].Count - 1]))
                        {
                            pileLists[0].Add(pileLists[4][pileLists[4].Count - 1]);
                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(1, pileLists[4][pileLists[4].Count - 1]))
                        {
                            pileLists[1].Add(pileLists[4][pileLists[4].Count - 1]);
                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(2, pileLists[4][pileLists[4].Count - 1]))
                        {
                            pileLists[2].Add(pileLists[4][pileLists[4].Count - 1]);
                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(3, pileLists[4][pileLists[4].Count - 1]))
                        {
                            pileLists[3].Add(pileLists[4][pileLists[4].Count - 1]);
                            pileLists[4].RemoveAt(pileLists[4].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }

                // Pile 5 is tried only if pile 4 moved nothing on this call.
                if (!moveMade)
                    if (pileLists[5].Count > 0)
                        if (ValidMove(0, pileLists[5][pileLists[5].Count - 1]))
                        {
                            pileLists[0].Add(pileLists[5][pileLists[5].Count - 1]);
                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(1, pileLists[5][pileLists[5].Count - 1]))
                        {
                            pileLists[1].Add(pileLists[5][pileLists[5].Count - 1]);
                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(2, pileLists[5][pileLists[5].Count - 1]))
                        {
                            pileLists[2].Add(pileLists[5][pileLists[5].Count - 1]);
                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(3, pileLists[5][pileLists[5].Count - 1]))
                        {
                            pileLists[3].Add(pileLists[5][pileLists[5].Count - 1]);
                            pileLists[5].RemoveAt(pileLists[5].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }

                // Pile 6 is tried only if piles 4 and 5 moved nothing.
                if (!moveMade)
                    if (pileLists[6].Count > 0)
                        if (ValidMove(0, pileLists[6][pileLists[6].Count - 1]))
                        {
                            pileLists[0].Add(pileLists[6][pileLists[6].Count - 1]);
                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(1, pileLists[6][pileLists[6].Count - 1]))
                        {
                            pileLists[1].Add(pileLists[6][pileLists[6].Count - 1]);
                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(2, pileLists[6][pileLists[6].Count - 1]))
                        {
                            pileLists[2].Add(pileLists[6][pileLists[6].Count - 1]);
                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(3, pileLists[6][pileLists[6].Count - 1]))
                        {
                            pileLists[3].Add(pileLists[6][pileLists[6].Count - 1]);
                            pileLists[6].RemoveAt(pileLists[6].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }

                // Pile 7 is the last pile tried.
                if (!moveMade)
                    if (pileLists[7].Count > 0)
                        if (ValidMove(0, pileLists[7][pileLists[7].Count - 1]))
                        {
                            pileLists[0].Add(pileLists[7][pileLists[7].Count - 1]);
                            pileLists[7].RemoveAt(pileLists[7].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(1, pileLists[7][pileLists[7].Count - 1]))
                        {
                            pileLists[1].Add(pileLists[7][pileLists[7].Count - 1]);
                            pileLists[7].RemoveAt(pileLists[7].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(2, pileLists[7][pileLists[7].Count - 1]))
                        {
                            pileLists[2].Add(pileLists[7][pileLists[7].Count - 1]);
                            pileLists[7].RemoveAt(pileLists[7].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }
                        else if (ValidMove(3, pileLists[7][pileLists[7].Count - 1]))
                        {
                            pileLists[3].Add(pileLists[7][pileLists[7].Count - 1]);
                            pileLists[7].RemoveAt(pileLists[7].Count - 1);
                            score += 20;
                            AddFloatingScore(20);
                            moveMade = true;
                        }

                // No tableau top fits any foundation: the endgame ends on this call.
                if (!moveMade)
                {
                    // Records the score under player one's controller index, with 0 as the first
                    // argument, then shows the victory screen with the same score.
                    scoreBoardManager.AddScore(0, input.playerOneController.PlayerIndex, score);
                    parentScreenManager.ShowVictory(ScreenCollection.Demon, score);
                    gameOver = true;
                    gameTimer.Stop();
                }
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Checks whether cardToMove may go onto pile listToMoveTo. It plays the right-move sound
        /// when it may and the wrong-move sound when it may not, so every call is audible. Targets
        /// 0 to 3 use foundation rules, 4 to 7 tableau rules, and any other index is rejected.
        /// Apart from turnedACorner it changes nothing; callers do the move after true.
        /// </summary>
        bool ValidMove(int listToMoveTo, Card cardToMove)
        {
            if (listToMoveTo < 4)
            {
                // Empty foundation: any suit is allowed, but the value must equal foundationValue.
                if (pileLists[listToMoveTo].Count == 0)
                {
                    if (cardToMove.Value == foundationValue)
                    {
                        validMove.Play();
                        return true;
                    }
                }
                else
                {
                    // Non-empty foundation: same suit and one higher, wrapping from 13 to 1. With
                    // foundationValue 5, a foundation grows 5, 6, …, 13, 1, 2, 3, 4.
                    if (pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Suit == cardToMove.Suit)
                    {
                        if (cardToMove.Value == pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Value + 1)
                        {
                            validMove.Play();
                            return true;
                        }
                        else if (cardToMove.Value == 1 && pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Value == 13)
                        {
                            // Only this wrap sets turnedACorner, and it stays set for the rest of
                            // the game.
                            turnedACorner = true;
                            validMove.Play();
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Tableau: opposite Colour and one lower, wrapping so a 13 may go on a 1. An empty
                // tableau pile takes any card.
                if (listToMoveTo < 8)
                {
                    if (pileLists[listToMoveTo].Count > 0)
                    {
                        if (pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Colour != cardToMove.Colour)
                        {
                            if (cardToMove.Value == pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Value - 1)
                            {
                                validMove.Play();
                                return true;
                            }
                            else if (cardToMove.Value == 13 && pileLists[listToMoveTo][pileLists[listToMoveTo].Count - 1].Value == 1)
                            {
                                // The reverse wrap: a 13 of the other colour is accepted on a 1.
                                validMove.Play();
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // An empty tableau pile accepts any card, so a whole pile can move into
                        // it.
                        validMove.Play();
                        return true;
                    }
                }
            }
            // Reached by every rejected case, including targets of 8 or more.
            inValidMove.Play();
            return false;
        }
        /// <summary>
        /// True once the stock and the dealt pile are both empty. Cards may still sit on the
        /// tableau, and Update's endgame then moves what it can to the foundations.
        /// </summary>
        bool GameWon()
        {
            if (dealtPile.Count == 0 && demonDeck.Cards.Count == 0)
                return true;
            return false;
        }
        #endregion
    }
}

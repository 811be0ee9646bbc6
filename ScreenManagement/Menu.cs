/*
 * Runs the main menu. Each Update first moves a chain of storage loading steps forward by one
 * step, then handles player one's input and updates the menu list. The chain gets a storage
 * device, creates player one's awardments for their gamertag, and loads the awardment file and
 * then the score board file. Last, if asked for at construction, it copies the loaded score board
 * entries into the score board manager. A choice confirmed with A is mapped by its index to a
 * screen manager action, and some entries are blocked in trial mode.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MenuManagement;
using InputManagement;
using StorageManagement;
using ScoreBoardManagement;

namespace ScreenManagement
{
    public class Menu
    {
        PlainTextMenu menu;
        public SpriteFont MenuFont;
        public SpriteBatch SpriteBatch;
        public Color UnselectedColor, SelectedColor;
        InputManager input;
        ScreenManager parentScreenManager;
        ContentManager contentManager;
        StorageManager storageManager;
        ScoreBoardManager scoreBoardManager;
        /// <summary>
        /// Starts as the constructor's loadScoreBoard value and is cleared once the loaded score
        /// board has been copied into scoreBoardManager.
        /// </summary>
        bool scoreBoardLoading;

        public Menu(string[] items, SpriteFont menuFont, Color unselectedColor, Color selectedColor, SpriteBatch spriteBatch, GraphicsDevice device, InputManager inputManager, ScreenManager parent, ContentManager content, StorageManager storageManager, ScoreBoardManager scoreBoardManager, bool loadScoreBoard)
        {
            this.storageManager = storageManager;
            SpriteBatch = spriteBatch;
            MenuFont = menuFont;
            UnselectedColor = unselectedColor;
            SelectedColor = selectedColor;
            menu = new PlainTextMenu(items, MenuFont, UnselectedColor, SelectedColor, device);
            input = inputManager;
            parentScreenManager = parent;
            contentManager = content;
            this.scoreBoardManager = scoreBoardManager;
            scoreBoardLoading = loadScoreBoard;
        }

        public void Update()
        {
            // Only the first unmet condition runs each frame, so loading spreads over several
            // Update calls. A step whose condition stays unmet, such as a missing storage device,
            // is tried again on the next call.
            if(storageManager.StorageDevice == null)
            {
                storageManager.GetStorageDevice();
            }
            else if (storageManager.playerOneAwardments == null)
            {
                storageManager.playerOneAwardments = new PlayerAwardments(input.playerOneController.Profile.Gamertag, storageManager, MenuFont);
            }
            else if (!storageManager.playerOneAwardments.IsLoaded)
            {
                storageManager.playerOneAwardments.LoadAwardmentFile();
            }
            else if (!storageManager.IsLoaded)
            {
                storageManager.LoadScoreBoardFile(4, "4in1CardGameCollection");
            }
            else if(scoreBoardLoading)
            {
                // The copy expects scoreBoardFile to hold at most four lists, the count passed to
                // LoadScoreBoardFile; a board that the file lacks stays an empty list.
                List<ScoreBoardEntry>[] lists = new List<ScoreBoardEntry>[4];
                for(int i = 0; i < lists.Length; i++)
                {
                    lists[i] = new List<ScoreBoardEntry>();
                }

                for (int eachList = 0; eachList < storageManager.scoreBoardFile.Length; eachList++)
                {
                    for (int eachItem = 0; eachItem < storageManager.scoreBoardFile[eachList].Count; eachItem++)
                    {
                        // Each stored entry is rebuilt as a new ScoreBoardEntry from its five
                        // fields rather than put into the lists directly.
                        lists[eachList].Add(new ScoreBoardEntry(
                        storageManager.scoreBoardFile[eachList][eachItem].GamerTag,
                        storageManager.scoreBoardFile[eachList][eachItem].Score,
                        storageManager.scoreBoardFile[eachList][eachItem].LocalProfile,
                        storageManager.scoreBoardFile[eachList][eachItem].SharingEnabled,
                        storageManager.scoreBoardFile[eachList][eachItem].DisplayInLocal));
                    }
                }

                scoreBoardManager.Scoreboards = lists;
                // Cleared so the copy runs only once; later frames go straight to input.
                scoreBoardLoading = false;
            }

            // Input and menu updates run on every frame, including while loading is still in
            // progress.
            ProcessInput();
            menu.Update();
        }

        public void Draw()
        {
            SpriteBatch.Begin();

            menu.Draw(SpriteBatch);

            SpriteBatch.End();
        }

        void ProcessInput()
        {
            // The | polls both inputs on every call; down is checked before up, and A only when
            // neither is pressed.
            if (input.playerOneController.LeftThumbstickDown() | input.playerOneController.DPadDown())
            {
                menu.SelectNext(true);
            }
            else if (input.playerOneController.LeftThumbstickUp() | input.playerOneController.DPadUp())
            {
                menu.SelectPrevious(true);
            }
            else if (input.playerOneController.A())
            {
                // Indices follow the order of the items array given to the constructor: 0
                // NewSuperDemonGame, 1 NewDemonGame, 2 NewCalculationGame, 3 NewOneFoundationGame,
                // 4 score board, 5 awardments, 6 help, 7 credits, 8 exit. Trial mode turns 0, 2, 4
                // and 5 into ShowTrialError; 1, 3, 6, 7 and 8 work in either mode.
                if (menu.CurrentSelected == 0)
                {
                    if (!Guide.IsTrialMode)
                        parentScreenManager.NewSuperDemonGame();
                    else
                        parentScreenManager.ShowTrialError();
                }
                else if (menu.CurrentSelected == 1)
                    parentScreenManager.NewDemonGame();
                else if (menu.CurrentSelected == 3)
                    parentScreenManager.NewOneFoundationGame();
                else if (menu.CurrentSelected == 2)
                {
                    if (!Guide.IsTrialMode)
                        parentScreenManager.NewCalculationGame();
                    else
                        parentScreenManager.ShowTrialError();
                }
                else if (menu.CurrentSelected == 6)
                {
                    parentScreenManager.ShowHelp(ScreenCollection.MainMenu);
                }
                else if (menu.CurrentSelected == 8)
                {
                    // false marks the confirmation as opened outside a game, so its A choice
                    // begins exiting instead of going back to the menu.
                    parentScreenManager.ShowExitConfirmation(false);
                }
                else if (menu.CurrentSelected == 5)
                {
                    if (!Guide.IsTrialMode)
                        parentScreenManager.LaunchAwardmentsScreen();
                    else
                        parentScreenManager.ShowTrialError();
                }
                else if (menu.CurrentSelected == 4)
                {
                    if (!Guide.IsTrialMode)
                        parentScreenManager.LaunchScoreBoard();
                    else
                        parentScreenManager.ShowTrialError();
                }
                else if (menu.CurrentSelected == 7)
                {
                    parentScreenManager.LaunchCredits();
                }
            }
        }
    }
}

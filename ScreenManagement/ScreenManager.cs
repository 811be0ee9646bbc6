/*
 * Runs every screen of the game through one ordered list of ScreenCollection values. Update passes
 * input only to the last entry, while Draw paints every entry from first to last, so overlays
 * appear above the screens they cover. Launch methods build a new screen object and push its
 * value, usually removing MainMenu; ResumeGame, ResetGame and BackToMenu first cut the list back
 * to its first entry. currentGame remembers which game opened a pause, help or result screen, so
 * that screen can resume or restart it. Quitting saves in two stages: BeginExit saves awardments,
 * Update then saves scoreboards, and EndExit quits once storage reports saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using InputManagement;
using StorageManagement;
using ScoreBoardManagement;

namespace ScreenManagement
{
    public class ScreenManager
    {
        #region Instance Fields

        //Message Screens
        public VictoryMessage VictoryMessage;
        public DefeatMessage DefeatMessage;
        public RestartMessage RestartMessage;
        public ExitConfirmation ExitConfirmation;
        public bool DrawControllerDisconnect = false;

        //Screens that will appear at the beginning of the game
        public Intro IntroScreen;
        /// <summary>
        /// Created in the constructor with 4 boards and shared with the main menu, every game and
        /// the scoreboard screen.
        /// </summary>
        private ScoreBoardManager scoreBoardManager;
        public MainScreen Background;

        StorageManager storageManager;
        public Menu MainMenu;
        public PauseMenu OptionsMenu;
        public Help HelpScreen;
        private Game parentGame;
        /// <summary>
        /// BeginExit sets this only when a storage device is connected; while it is true, Update
        /// runs the scoreboard save stage and calls EndExit every frame.
        /// </summary>
        private bool isExiting = false;
        public SuperDemonGame SuperDemonGame;
        public DemonGame DemonGame;
        public OneFoundationGame OneFoundationGame;
        public CalculationGame CalculationGame;

        public AwardmentScreen AwardmentScreen;
        public ScoreBoardScreen ScoreBoardScreen;

        public TrialError TrialError;

        //This is the font for our menu
        private SpriteFont menuFont;

        public Credits Credits;

        //What Screens are being drawn at that moment?
        public List<ScreenCollection> activeScreens;

        //These are the main menu options when you first begin the game
        private string[] mainMenuOptions;

        //These are all the resources we'll be passing off to new child screens
        private SpriteBatch spriteBatch;
        private GraphicsDevice device;
        private InputManager inputManager;
        private ContentManager contentManager;

        //This is the last page of the main menu that we launched from
        private ScreenCollection currentGame;

        //These are the menu options players see when they don't want to leave the game
        //or already want to pause in the middle of the game.
        private string[] optionsMenuOptions;
        /// <summary>
        /// A single black pixel, filled in the constructor and stretched across the whole screen in
        /// Draw as the dimming layer behind the reconnect prompt.
        /// </summary>
        private Texture2D plainBlack;
        private TextInteraction.TextureEmbeddedString reconnectController;
        private SpriteFont splashFontSmall;

        /// <summary>
        /// Loops from construction until ChangeTrack, which Intro calls when it hands over to the
        /// background and main menu.
        /// </summary>
        private Song introSong;
        private Song mainSoundTrack;

        #endregion

        #region Constructors

        //Explanation for each parameter:
        //The content manager is necessary to pass down to the child screens so they can use any loaded type of content
        //The input manager checks for port number changes and holds the current player
        //The GraphicsDevice is used to create drawing backgrounds for certain screens
        //The game we're on is necessary to pause, unpause, save or exit the game
        //The storage manager is needed to save achievements, game states, scoreboards, and more
        public ScreenManager(ContentManager contentManager, InputManager inputManager,
            SpriteBatch spriteBatch, GraphicsDevice device, Game parentGame, StorageManager storageManager)
        {
            this.spriteBatch = spriteBatch;
            this.inputManager = inputManager;
            this.device = device;
            this.contentManager = contentManager;
            this.parentGame = parentGame;
            this.storageManager = storageManager;
            // The count of 4 matches the four score lists that the exit save in Update copies out
            // as Scoreboards[0] to Scoreboards[3].
            this.scoreBoardManager = new ScoreBoardManager(inputManager, 4);
            activeScreens = new List<ScreenCollection>();
            menuFont = contentManager.Load<SpriteFont>("MenuFont");

            // Intro starts active, so Update skips all screen routing and Draw shows only Intro
            // until it clears isActive and pushes Background and MainMenu.
            IntroScreen = new Intro(contentManager, inputManager, spriteBatch, this);
            Background = new MainScreen(contentManager, spriteBatch);

            // The same nine-entry array is reused whenever BackToMenu rebuilds the menu, so the
            // order stays the same across rebuilds.
            mainMenuOptions = new string[9];
            mainMenuOptions[0] = "Play Super Demon";
            mainMenuOptions[1] = "Play Demon";
            mainMenuOptions[2] = "Play Calculation";
            mainMenuOptions[3] = "Play One Foundation";
            mainMenuOptions[4] = "View Scoreboards";
            mainMenuOptions[5] = "View Awardments";
            mainMenuOptions[6] = "Help & Controls";
            mainMenuOptions[7] = "Credits";
            mainMenuOptions[8] = "Exit Game";
            // The last argument is true here and false in BackToMenu; this is the only difference
            // between the first menu and later rebuilt ones.
            MainMenu = new Menu(mainMenuOptions, menuFont, Color.Tomato, Color.White, spriteBatch,
                device, inputManager, this, contentManager, storageManager, scoreBoardManager, true);

            // Kept as a field so every LaunchOptionsMenu call can build a new PauseMenu from the
            // same four entries.
            optionsMenuOptions = new string[4];
            optionsMenuOptions[0] = "Help & Controls";
            optionsMenuOptions[1] = "Resume Game";
            optionsMenuOptions[2] = "Restart Game";
            optionsMenuOptions[3] = "Exit To Main Menu";
            HelpScreen = new Help(contentManager, inputManager, this, spriteBatch, device);

            // SetData needs exactly one Color to fill a 1x1 texture, and alpha 1 makes the texel
            // fully opaque before Draw scales it.
            plainBlack = new Texture2D(device, 1, 1);
            Color[] bgColor = new Color[1];
            bgColor[0] = new Color(0f, 0f, 0f, 1f);
            plainBlack.SetData(bgColor);

            splashFontSmall = contentManager.Load<SpriteFont>("SplashFontSmall");
            reconnectController = new TextInteraction.TextureEmbeddedString("Please Reconnect Controller\nPress [START] or [A] to continue",
                splashFontSmall, new Vector2(0, 0));
            // Centred in a fixed 1280x720 area, the same size Draw uses for the dimming rectangle.
            reconnectController.Center(1280, 720);

            introSong = contentManager.Load<Song>("Slow Ticking Clock");
            mainSoundTrack = contentManager.Load<Song>("Spacial Harvest");
            // IsRepeating is global MediaPlayer state, so it also loops the soundtrack that
            // ChangeTrack starts later.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = 1.0f;
            MediaPlayer.Play(introSong);
        }

        #endregion

        #region Instance Methods

        public void ChangeTrack()
        {
            // Intro calls this once on leaving the title; another call would start the soundtrack
            // again from the beginning.
            MediaPlayer.Stop();
            MediaPlayer.Play(mainSoundTrack);
        }

        public void ShowExitConfirmation(bool inGame)
        {
            // Built anew on every call and pushed on top, so it takes the input while the screens
            // beneath it are still drawn.
            ExitConfirmation = new ExitConfirmation(contentManager, inputManager, device, this, inGame, parentGame);
            activeScreens.Add(ScreenCollection.ExitConfirmation);
        }

        public void ShowRestartMessage()
        {
            RestartMessage = new RestartMessage(contentManager, inputManager, device, this);
            activeScreens.Add(ScreenCollection.Restart);
        }

        public void ResumeGame()
        {
            // Keeps only the first entry (Background once Intro has run) and drops pause, help and
            // message screens. RemoveRange throws if the list is empty. If currentGame matches
            // none of the cases below, only that first entry remains.
            activeScreens.RemoveRange(1, activeScreens.Count - 1);
            if (currentGame == ScreenCollection.SuperDemon)
            {
                activeScreens.Add(ScreenCollection.SuperDemon);
                SuperDemonGame.Resume();
            }
            else if (currentGame == ScreenCollection.Demon)
            {
                activeScreens.Add(ScreenCollection.Demon);
                DemonGame.Resume();
            }
            else if (currentGame == ScreenCollection.OneFoundation)
            {
                activeScreens.Add(ScreenCollection.OneFoundation);
                OneFoundationGame.Resume();
            }
            else if (currentGame == ScreenCollection.Calculation)
            {
                activeScreens.Add(ScreenCollection.Calculation);
                CalculationGame.Resume();
            }
            else if (currentGame == ScreenCollection.MainMenu)
            {
                activeScreens.Add(ScreenCollection.MainMenu);
            }
        }

        public void LaunchOptionsMenu(ScreenCollection current)
        {
            // currentGame is recorded even when an options menu is already open, and ResumeGame
            // and ResetGame later act on this value.
            currentGame = current;

            if (currentGame == ScreenCollection.SuperDemon)
                SuperDemonGame.Pause();
            else if (currentGame == ScreenCollection.Demon)
                DemonGame.Pause();
            else if (currentGame == ScreenCollection.OneFoundation)
                OneFoundationGame.Pause();
            else if (currentGame == ScreenCollection.Calculation)
                CalculationGame.Pause();


            // Stops a second options menu being stacked, for example when a disconnect calls this
            // while the menu is already shown; the game is still paused again above.
            if (!activeScreens.Contains(ScreenCollection.Options))
            {
                OptionsMenu = new PauseMenu(optionsMenuOptions, menuFont, Color.Tomato, Color.White, spriteBatch,
                device, inputManager, this, contentManager, currentGame);
                activeScreens.Add(ScreenCollection.Options);
            }
        }

        public void ShowHelp(ScreenCollection current)
        {
            currentGame = current;

            // Help is pushed on top without removing anything, so the paused game stays drawn
            // underneath; any other ScreenCollection value sets nothing and pushes nothing.
            if (currentGame == ScreenCollection.SuperDemon)
            {
                SuperDemonGame.Pause();
                //Super Demon help
                HelpScreen.currentHelpRequested = 2;
                activeScreens.Add(ScreenCollection.Help);
            }
            else if (currentGame == ScreenCollection.Demon)
            {
                DemonGame.Pause();
                //Demon help
                HelpScreen.currentHelpRequested = 1;
                activeScreens.Add(ScreenCollection.Help);
            }
            else if (currentGame == ScreenCollection.OneFoundation)
            {
                OneFoundationGame.Pause();
                //One Foundation help
                HelpScreen.currentHelpRequested = 4;
                activeScreens.Add(ScreenCollection.Help);
            }
            else if (currentGame == ScreenCollection.Calculation)
            {
                CalculationGame.Pause();
                //Calculation help
                HelpScreen.currentHelpRequested = 3;
                activeScreens.Add(ScreenCollection.Help);
            }
            else if (currentGame == ScreenCollection.MainMenu)
            {
                HelpScreen.currentHelpRequested = 0;
                activeScreens.Add(ScreenCollection.Help);
            }
        }

        public void ResetGame()
        {
            // Only the four games are handled; with MainMenu or any other value the list is left
            // as it is. Each branch cuts the list back to its first entry and then starts a new
            // game, whose Remove of MainMenu finds nothing to remove.
            if (currentGame == ScreenCollection.SuperDemon)
            {
                activeScreens.RemoveRange(1, activeScreens.Count - 1);
                NewSuperDemonGame();
            }
            else if (currentGame == ScreenCollection.Demon)
            {
                activeScreens.RemoveRange(1, activeScreens.Count - 1);
                NewDemonGame();
            }
            else if (currentGame == ScreenCollection.OneFoundation)
            {
                activeScreens.RemoveRange(1, activeScreens.Count - 1);
                NewOneFoundationGame();
            }
            else if (currentGame == ScreenCollection.Calculation)
            {
                activeScreens.RemoveRange(1, activeScreens.Count - 1);
                NewCalculationGame();
            }
        }

        public void ShowVictory(ScreenCollection current, int score)
        {
            // Recorded so a later ResetGame or ResumeGame acts on the game this result belongs to.
            currentGame = current;
            VictoryMessage = new VictoryMessage(contentManager, inputManager, device, this, score);
            activeScreens.Add(ScreenCollection.Victory);
        }

        public void ShowDefeat(ScreenCollection current)
        {
            currentGame = current;
            DefeatMessage = new DefeatMessage(contentManager, inputManager, device, this);
            activeScreens.Add(ScreenCollection.Defeat);
        }

        public void BackToMenu()
        {
            //Every time we return to main menu, we'll need to check and see
            //if a player has logged in or out of the game
            MainMenu = new Menu(mainMenuOptions, menuFont, Color.Tomato, Color.White, spriteBatch,
            device, inputManager, this, contentManager, storageManager, scoreBoardManager, false);

            // Cutting the list before adding leaves MainMenu as the second entry, the one Update
            // passes input to.
            activeScreens.RemoveRange(1, activeScreens.Count - 1);
            activeScreens.Add(ScreenCollection.MainMenu);
            currentGame = ScreenCollection.MainMenu;
        }

        public void NewSuperDemonGame()
        {
            // Each New...Game method follows the same pattern: it records the game, builds a new
            // instance, pushes it and removes the first MainMenu entry. Remove does nothing when
            // no MainMenu is present.
            currentGame = ScreenCollection.SuperDemon;
            SuperDemonGame = new SuperDemonGame(contentManager, spriteBatch,
                inputManager, this, storageManager, scoreBoardManager);
            // Add runs before Remove, so the list never becomes empty, even briefly, while Update
            // indexes its last entry.
            activeScreens.Add(ScreenCollection.SuperDemon);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        public void NewDemonGame()
        {
            currentGame = ScreenCollection.Demon;
            DemonGame = new DemonGame(contentManager, spriteBatch, this, inputManager,
                storageManager, scoreBoardManager);
            activeScreens.Add(ScreenCollection.Demon);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        public void NewOneFoundationGame()
        {
            currentGame = ScreenCollection.OneFoundation;
            OneFoundationGame = new OneFoundationGame(contentManager, spriteBatch, this,
                inputManager, storageManager, scoreBoardManager);
            activeScreens.Add(ScreenCollection.OneFoundation);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        public void NewCalculationGame()
        {
            currentGame = ScreenCollection.Calculation;
            CalculationGame = new CalculationGame(contentManager, spriteBatch,
                inputManager, this, storageManager, scoreBoardManager);
            activeScreens.Add(ScreenCollection.Calculation);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        /// <summary>
        /// Only the last entry in activeScreens gets Update, so overlays such as Options or Help
        /// take all input while the screens below stay frozen. An empty list would throw on the
        /// index after the intro.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            //Here's the logic that lets us play the smaller games by
            //hooking up the ActiveScreen with the last launched page on the main menu
            if (!IntroScreen.isActive)
            {
                if (activeScreens[activeScreens.Count - 1] == ScreenCollection.MainMenu)
                    MainMenu.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.SuperDemon)
                    SuperDemonGame.Update(gameTime);
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Defeat)
                    DefeatMessage.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Victory)
                    VictoryMessage.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Options)
                    OptionsMenu.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Help)
                    HelpScreen.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Restart)
                    RestartMessage.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Demon)
                    DemonGame.Update(gameTime);
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.OneFoundation)
                    OneFoundationGame.Update(gameTime);
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Calculation)
                    CalculationGame.Update(gameTime);
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.ExitConfirmation)
                    ExitConfirmation.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Awardments)
                    AwardmentScreen.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Scores)
                    ScoreBoardScreen.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.TrialError)
                    TrialError.Update();
                else if (activeScreens[activeScreens.Count - 1] == ScreenCollection.Credits)
                    Credits.Update();

                // Network score connections are serviced only while storage accepts networking;
                // storage itself is updated every frame once the intro has ended.
                if (storageManager.IsAcceptingNetworking)
                    scoreBoardManager.ConnectionManager.Update();

                storageManager.Update();
            }


            //If we're exiting the game, proceed to save all our awardments one last time
            //So the player doesn't lose any hard earned achievements
            if (isExiting)
            {
                // Scoreboards are written only after the awardment save has finished, and only
                // until their own save has. Until then this block is skipped each frame and
                // retried.
                if (storageManager.playerOneAwardments.IsSaved && !storageManager.IsSaved)
                {
                    //Turn all scoreboard entries into storage entries to save them
                    List<ScoreBoardStorageEntry>[] scoresToSave = new List<ScoreBoardStorageEntry>[4];
                    // Builds one list per scoreboard and copies each entry's tag, score, profile
                    // and two flags into a storage entry.
                    for (int i = 0; i < scoresToSave.Length; i++)
                    {
                        scoresToSave[i] = new List<ScoreBoardStorageEntry>();
                        for (int j = 0; j < scoreBoardManager.Scoreboards[i].Count; j++)
                            scoresToSave[i].Add(new ScoreBoardStorageEntry(scoreBoardManager.Scoreboards[i][j].GamerTag, scoreBoardManager.Scoreboards[i][j].Score,
                                scoreBoardManager.Scoreboards[i][j].LocalProfile, scoreBoardManager.Scoreboards[i][j].SharingEnabled,
                                scoreBoardManager.Scoreboards[i][j].DisplayInLocal));
                    }
                    // All four lists go out in one call under a fixed name.
                    storageManager.SaveScoreBoardFile(scoresToSave, "4in1CardGameCollection");
                }

                // Runs every frame while exiting, even during the intro. The game quits only once
                // storageManager.IsSaved is true, so it keeps running through both save stages.
                EndExit();
            }
        }

        public void Draw(GameTime gameTime)
        {
            // During the intro only Intro is drawn; the screen list is ignored until Intro hands
            // over.
            if (IntroScreen.isActive)
            {
                IntroScreen.Draw();
            }
            else
            {
                // Unlike Update, every entry is drawn in list order, so later entries paint over
                // earlier ones.
                for (int i = 0; i < activeScreens.Count; i++)
                {
                    // Background is tested with its own if, so after it is drawn the else-if chain
                    // below matches nothing for that entry.
                    if (activeScreens[i] == ScreenCollection.Background)
                    {
                        Background.Draw();
                    }
                    if (activeScreens[i] == ScreenCollection.MainMenu)
                    {
                        MainMenu.Draw();
                    }
                    else if (activeScreens[i] == ScreenCollection.SuperDemon)
                    {
                        SuperDemonGame.Draw(gameTime);
                    }
                    else if (activeScreens[i] == ScreenCollection.Defeat)
                    {
                        DefeatMessage.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.Options)
                    {
                        OptionsMenu.Draw();
                    }
                    else if (activeScreens[i] == ScreenCollection.Help)
                    {
                        HelpScreen.Draw();
                    }
                    else if (activeScreens[i] == ScreenCollection.Restart)
                    {
                        RestartMessage.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.Demon)
                    {
                        DemonGame.Draw(gameTime);
                    }
                    else if (activeScreens[i] == ScreenCollection.OneFoundation)
                    {
                        OneFoundationGame.Draw(gameTime);
                    }
                    else if (activeScreens[i] == ScreenCollection.Calculation)
                    {
                        CalculationGame.Draw(gameTime);
                    }
                    else if (activeScreens[i] == ScreenCollection.ExitConfirmation)
                    {
                        ExitConfirmation.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.Awardments)
                    {
                        AwardmentScreen.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.Scores)
                    {
                        ScoreBoardScreen.Draw();
                    }                    
                    else if (activeScreens[i] == ScreenCollection.Victory)
                    {
                        VictoryMessage.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.TrialError)
                    {
                        TrialError.Draw(spriteBatch);
                    }
                    else if (activeScreens[i] == ScreenCollection.Credits)
                    {
                        Credits.Draw(spriteBatch);
                    }
                }
            }

            // Drawn last, after the intro or after all screens, so the reconnect prompt covers
            // whatever is showing.
            if (DrawControllerDisconnect)
            {
                spriteBatch.Begin();
                // Color.White * 0.75f scales all four channels, which draws the black texel at 75%
                // opacity over the scene.
                spriteBatch.Draw(plainBlack, new Rectangle(0, 0, 1280, 720), Color.White * 0.75f);
                reconnectController.Flicker(spriteBatch);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Sends a disconnect into the options menu of the current game; from MainMenu or any other
        /// value nothing happens. The game is paused here and again inside LaunchOptionsMenu.
        /// </summary>
        public void ShowControllerDisconnectError()
        {
            if (currentGame == ScreenCollection.Calculation)
            {
                CalculationGame.Pause();
                LaunchOptionsMenu(ScreenCollection.Calculation);
            }
            else if (currentGame == ScreenCollection.Demon)
            {
                DemonGame.Pause();
                LaunchOptionsMenu(ScreenCollection.Demon);
            }
            else if (currentGame == ScreenCollection.OneFoundation)
            {
                OneFoundationGame.Pause();
                LaunchOptionsMenu(ScreenCollection.OneFoundation);
            }
            else if (currentGame == ScreenCollection.SuperDemon)
            {
                SuperDemonGame.Pause();
                LaunchOptionsMenu(ScreenCollection.SuperDemon);
            }
        }

        //Start the exit process via main menu or exit confirmation
        public void BeginExit()
        {
            // Later calls are ignored once exiting has started. Without a connected storage device
            // the game quits at once and nothing is saved.
            if (!isExiting)
            {
                //Make sure we have a storage device that can save first
                if (storageManager.StorageDevice.IsConnected)
                {
                    isExiting = true;
                    // Starts the first save stage; Update waits for playerOneAwardments.IsSaved
                    // before writing the scoreboards.
                    storageManager.playerOneAwardments.SaveAwardmentFile();
                }
                else parentGame.Exit();
            }
        }

        //End the exit process via storage manager	
        public void EndExit()
        {
            // Does nothing until storage reports the scoreboard save as finished; Update keeps
            // calling it each frame.
            if (storageManager.IsSaved) parentGame.Exit();
        }

        public void LaunchAwardmentsScreen()
        {
            // Built anew on every launch, because AwardmentScreen reads achievement state only in
            // its constructor.
            AwardmentScreen = new AwardmentScreen(storageManager, device, inputManager, this);
            activeScreens.Add(ScreenCollection.Awardments);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        public void LaunchScoreBoard()
        {
            // Built anew each time over the shared scoreBoardManager, so it shows the boards as
            // they are now.
            ScoreBoardScreen = new ScoreBoardScreen(device, scoreBoardManager, menuFont, inputManager, this, spriteBatch);
            activeScreens.Add(ScreenCollection.Scores);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        public void ShowTrialError()
        {
            // Pushed on top without removing the screen below, unlike the launchers that replace
            // MainMenu.
            TrialError = new TrialError(contentManager, inputManager, device, this);
            activeScreens.Add(ScreenCollection.TrialError);
        }

        public void LaunchCredits()
        {
            // Replaces MainMenu at the top of the list, so Credits gets the input until it
            // returns.
            Credits = new Credits(device, inputManager, this, menuFont);
            activeScreens.Add(ScreenCollection.Credits);
            activeScreens.Remove(ScreenCollection.MainMenu);
        }

        #endregion
    }
}

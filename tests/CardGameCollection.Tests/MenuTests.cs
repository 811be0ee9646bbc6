/*
 * Walks the menus as a player reaches them, through a Session's pad presses, and checks the stack
 * of active screens after each step. The tests cover the pause, restart and exit confirmations,
 * the trial pop-up, the scoreboards with their paging, the awardments, help and credits. Saving on
 * exit is checked by reading the files in the Session's save folder and then by starting a second
 * Session on that folder. Storage, pad reconnect and System Link sharing are driven through
 * StorageManager, the pad's Plug and a second ScoreBoardManager in the same process. The last
 * tests work PlainTextMenu and the two text types directly, with the game's content and graphics
 * device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using InputManagement;
using MenuManagement;
using ScreenManagement;
using ScoreBoardManagement;
using StorageManagement;
using TextInteraction;
using Xunit;

namespace CardGameCollection.Tests
{
    /// <summary>
    /// The menus, saves, scoreboards, awardments, reconnect and sharing, reached as a player
    /// reaches them.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The stack shown when the main menu is all that is open, bottom screen first. Most tests
        /// end by comparing against it.
        /// </summary>
        static readonly ScreenCollection[] mainMenu = { ScreenCollection.Background, ScreenCollection.MainMenu };

        /// <summary>
        /// Reads one of the screen's private line lists by field name and keeps only the text, so a
        /// whole ranking can be compared as strings such as "1 : Zed : 700".
        /// </summary>
        static string[] Lines(ScoreBoardScreen screen, string list)
        {
            return Session.Get<List<StringPositionColor>>(screen, list).Select(line => line.Text).ToArray();
        }

        [Fact]
        public void PauseMenuResumesRestartsAndExitsToTheMenu()
        {
            using (Session console = new Session().ToMenu())
            {
                // Item 1 is Demon, which opens without any trial check.
                console.Choose(1);
                DemonGame game = console.Screens.DemonGame;
                // Start pushes the pause menu over the game. Options item 1 resumes play.
                console.Press(Buttons.Start);
                Assert.Equal(ScreenCollection.Options, console.Top);
                console.Choose(1, console.Screens.OptionsMenu);
                Assert.Equal(ScreenCollection.Demon, console.Top);

                console.Press(Buttons.Start);
                // Options item 2 asks for confirmation before restarting.
                console.Choose(2, console.Screens.OptionsMenu);
                Assert.Equal(ScreenCollection.Restart, console.Top);
                console.Press(Buttons.B);
                Assert.Equal(ScreenCollection.Options, console.Top);
                // Declining the restart keeps the same game object.
                Assert.Same(game, console.Screens.DemonGame);
                // The first A opens the restart confirmation again from the still-selected item,
                // and the second confirms it. This replaces the game and closes both menus.
                console.Press(Buttons.A);
                console.Press(Buttons.A);
                Assert.Equal(new[] { ScreenCollection.Background, ScreenCollection.Demon }, console.Screens.activeScreens);
                Assert.NotSame(game, console.Screens.DemonGame);

                console.Press(Buttons.Start);
                // Options item 3 asks before leaving the game. A confirms it and returns to the
                // main menu.
                console.Choose(3, console.Screens.OptionsMenu);
                Assert.Equal(ScreenCollection.ExitConfirmation, console.Top);
                console.Press(Buttons.A);
                Assert.Equal(mainMenu, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void TrialPopUpGuardsFullGameItemsAndSellsNothing()
        {
            using (Session console = new Session().ToMenu())
            {
                // Trial mode is left on after this test, so tests that need the full game switch
                // it off first. Items 0, 2, 4 and 5 are Super Demon, Calculation, the scoreboards
                // and the awardments.
                Guide.IsTrialMode = true;
                foreach (int item in new[] { 0, 2, 4, 5 })
                {
                    console.Choose(item);
                    Assert.Equal(ScreenCollection.TrialError, console.Top);
                    // X on the pop-up neither closes it nor changes trial mode.
                    console.Press(Buttons.X);
                    Assert.Equal(ScreenCollection.TrialError, console.Top);
                    Assert.True(Guide.IsTrialMode);
                    console.Press(Buttons.B);
                    Assert.Equal(mainMenu, console.Screens.activeScreens);
                }
            }
        }

        [Fact]
        public void ScoreboardsShowTheBestScorePerGamertagHighestFirst()
        {
            Guide.IsTrialMode = false;
            using (Session console = new Session().ToMenu())
            {
                ScoreBoardManager boards = console.ScoreBoards;
                // AddScore with a PlayerIndex records under the user's name. The named overload's
                // three flags are local profile, sharing enabled and display in local, the order
                // in which later tests read them back.
                boards.AddScore(0, PlayerIndex.One, 300);
                boards.AddScore(0, PlayerIndex.One, 500);
                boards.AddScore(0, "Zed", 700, true, true, true);
                boards.AddScore(0, "Amy", 100, true, true, true);
                boards.AddScore(0, "Remote", 900, false, true, false);

                console.Choose(4);
                ScoreBoardScreen screen = console.Screens.ScoreBoardScreen;
                // The local list holds only entries marked for local display, so Remote is left
                // out. Player one shows once, at the better 500.
                Assert.Equal(new[] { "1 : Zed : 700", "2 : " + Environment.UserName + " : 500", "3 : Amy : 100" }, Lines(screen, "localDemonScores"));
                // The global list leaves out Zed and Amy, whose entries are local profiles, and
                // keeps Remote and player one.
                Assert.Equal(new[] { "1 : Remote : 900", "2 : " + Environment.UserName + " : 500" }, Lines(screen, "demonScores"));

                // X switches between the lists. The screen opened on the global list, so after one
                // press it is on the local one.
                console.Press(Buttons.X);
                Assert.True(Session.Get<bool>(screen, "local"));
                // The shoulder buttons step through the four boards and wrap round. From 0, right
                // gives 1, then left twice gives 0 and then 3.
                console.Press(Buttons.RightShoulder);
                Assert.Equal(1, Session.Get<int>(screen, "scoreBoardIndex"));
                console.Press(Buttons.LeftShoulder);
                console.Press(Buttons.LeftShoulder);
                Assert.Equal(3, Session.Get<int>(screen, "scoreBoardIndex"));
                console.Press(Buttons.B);
                Assert.Equal(mainMenu, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void AwardmentsMarkTheAchievedOnes()
        {
            Guide.IsTrialMode = false;
            using (Session console = new Session().ToMenu())
            {
                console.Storage.playerOneAwardments.Awardments[0].IsAchieved = true;
                console.Storage.playerOneAwardments.Awardments[13].IsAchieved = true;
                console.Choose(5);
                // The menu is kept as pages of rows, and awardment 13 sits on page 1 at row 3, so
                // a page holds ten.
                PlainTextMenu list = Session.Get<PlainTextMenu>(console.Screens.AwardmentScreen, "awardments");
                // Achieved awardments are drawn in LawnGreen and the rest in Tomato.
                Assert.Equal(Color.LawnGreen, list.MenuItems[0][0].Text.Color);
                Assert.Equal(Color.Tomato, list.MenuItems[0][1].Text.Color);
                Assert.Equal(Color.LawnGreen, list.MenuItems[1][3].Text.Color);

                // Frames pass before Down is pressed, because entries slide in before they take
                // selection.
                console.Frames(200);
                console.Press(Buttons.DPadDown);
                Assert.Equal(1, Session.Get<int>(list, "pageNumber"));
                console.Press(Buttons.B);
                Assert.Equal(mainMenu, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void HelpShowsThePageForWhereItWasOpenedAndScrolls()
        {
            using (Session console = new Session().ToMenu())
            {
                Help help = console.Screens.HelpScreen;
                // The page objects are read up front so that their positions can be compared while
                // they scroll.
                TextureEmbeddedString[] pages = Session.Get<TextureEmbeddedString[]>(help, "helpStrings");
                console.Choose(6);
                Assert.Equal(ScreenCollection.Help, console.Top);
                // Help opened from the main menu asks for page 0.
                Assert.Equal(0, help.currentHelpRequested);
                // The heading is centred with leading spaces, so it is checked both trimmed and
                // for its padding.
                string heading = pages[0].Text.Split('\n')[10];
                Assert.Equal("MAIN MENU", heading.Trim());
                Assert.StartsWith("  ", heading);
                console.Press(Buttons.B);
                Assert.Equal(mainMenu, console.Screens.activeScreens);

                console.Choose(1);
                console.Press(Buttons.Start);
                // Help opened from Demon's pause menu asks for page 1, headed DEMON.
                console.Choose(0, console.Screens.OptionsMenu);
                Assert.Equal(1, help.currentHelpRequested);
                Assert.Equal("DEMON", pages[1].Text.Split('\n')[0].Trim());
                float top = pages[1].Position.Y;
                // Holding the right stick down for ten frames moves the page up the screen.
                console.Frames(10, Buttons.RightThumbstickDown);
                Assert.True(pages[1].Position.Y < top);
                // B from help opened in a game goes straight back to the game, not to the pause
                // menu.
                console.Press(Buttons.B);
                Assert.Equal(new[] { ScreenCollection.Background, ScreenCollection.Demon }, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void CreditsShowAndBGoesBack()
        {
            using (Session console = new Session().ToMenu())
            {
                // Item 7 is the credits.
                console.Choose(7);
                Assert.Equal(ScreenCollection.Credits, console.Top);
                console.Press(Buttons.B);
                Assert.Equal(mainMenu, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void ExitAsksThenSavesAwardmentsAndScoreboardsAndQuits()
        {
            using (Session console = new Session().ToMenu())
            {
                // Item 8 is exit, which asks first. B declines and stays on the menu.
                console.Choose(8);
                Assert.Equal(ScreenCollection.ExitConfirmation, console.Top);
                console.Press(Buttons.B);
                Assert.Equal(mainMenu, console.Screens.activeScreens);

                // The first A opens the confirmation again from the still-selected item, and the
                // second confirms it.
                console.Press(Buttons.A);
                console.Press(Buttons.A);
                // Saving runs over the next frames. Afterwards the container holds one file named
                // for the user, with the awardments, and one named ScoreBoard.
                console.Frames(3);
                string container = Path.Combine(console.SaveFolder, "SavedGames", "4in1CardGameCollection");
                Assert.True(File.Exists(Path.Combine(container, Environment.UserName)));
                Assert.True(File.Exists(Path.Combine(container, "ScoreBoard")));
                Assert.True(console.ExitRequested);
                // Once written, the scoreboards are not written again on the frames that follow.
                File.Delete(Path.Combine(container, "ScoreBoard"));
                console.Frames(2);
                Assert.False(File.Exists(Path.Combine(container, "ScoreBoard")));
            }
        }

        [Fact]
        public void ProgressSavedOnExitIsThereAtTheNextStart()
        {
            string folder;
            using (Session console = new Session().ToMenu())
            {
                // The folder is kept so that a second Session can start on what the first one
                // saved.
                folder = console.SaveFolder;
                console.Storage.playerOneAwardments.Awardments[5].IsAchieved = true;
                console.ScoreBoards.AddScore(2, PlayerIndex.One, 250);
                console.ScoreBoards.AddScore(3, "Remote", 900, false, true, false);
                console.Choose(8);
                // A confirms the exit at once. The frames that follow let the saves run before the
                // Session is disposed.
                console.Press(Buttons.A);
                console.Frames(3);
                Assert.True(console.ExitRequested);
            }

            // A Session started on an existing folder loads the awardments and scoreboards saved
            // there.
            using (Session console = new Session(folder).ToMenu())
            {
                bool[] achieved = console.Storage.playerOneAwardments.Awardments.Select(awardment => awardment.IsAchieved).ToArray();
                // Sixteen awardments come back, with only index 5 achieved.
                Assert.Equal(Enumerable.Range(0, 16).Select(i => i == 5), achieved);
                ScoreBoardEntry mine = console.ScoreBoards.Scoreboards[2].Single();
                // Player one's entry comes back with the flags AddScore gave it: not a local
                // profile, sharing on, shown locally.
                Assert.Equal((Environment.UserName, 250, false, true, true), (mine.GamerTag, mine.Score, mine.LocalProfile, mine.SharingEnabled, mine.DisplayInLocal));
                ScoreBoardEntry remote = console.ScoreBoards.Scoreboards[3].Single();
                Assert.Equal(("Remote", 900, false, true, false), (remote.GamerTag, remote.Score, remote.LocalProfile, remote.SharingEnabled, remote.DisplayInLocal));
                // Board 0 had no scores at exit, so it loads empty.
                Assert.Empty(console.ScoreBoards.Scoreboards[0]);
            }
        }

        [Fact]
        public void SavesAndLoadsRunAgainAndWaitForADevice()
        {
            using (Session console = new Session().ToMenu())
            {
                StorageManager storage = console.Storage;
                string container = Path.Combine(console.SaveFolder, "SavedGames", "4in1CardGameCollection");
                // The awardment file is written one line per awardment. Saving again after setting
                // index 7 overwrites that line with True.
                storage.playerOneAwardments.SaveAwardmentFile();
                storage.playerOneAwardments.Awardments[7].IsAchieved = true;
                storage.playerOneAwardments.SaveAwardmentFile();
                Assert.Equal("True", File.ReadAllLines(Path.Combine(container, Environment.UserName))[7]);

                // Four empty boards are saved first and then saved again with one entry, so the
                // load must see the second save.
                List<ScoreBoardStorageEntry>[] scores = Enumerable.Range(0, 4).Select(i => new List<ScoreBoardStorageEntry>()).ToArray();
                storage.SaveScoreBoardFile(scores, "4in1CardGameCollection");
                scores[1].Add(new ScoreBoardStorageEntry("Ann", 300, true, true, true));
                storage.SaveScoreBoardFile(scores, "4in1CardGameCollection");
                Assert.True(storage.IsAcceptingNetworking);
                storage.LoadScoreBoardFile(4, "4in1CardGameCollection");
                Assert.Equal("Ann", storage.scoreBoardFile[1].Single().GamerTag);

                // This manager's first load runs before any device is chosen. Once
                // GetStorageDevice has run, the second load reads Ann's 300 from the save above.
                StorageManager fresh = new StorageManager();
                fresh.LoadScoreBoardFile(4, "4in1CardGameCollection");
                fresh.GetStorageDevice();
                fresh.LoadScoreBoardFile(4, "4in1CardGameCollection");
                Assert.True(fresh.IsLoaded);
                Assert.Equal(300, fresh.scoreBoardFile[1].Single().Score);
            }
        }

        [Fact]
        public void LostSaveDeviceIsReportedAndChosenAgain()
        {
            using (Session console = new Session().ToMenu())
            {
                string device = Path.Combine(console.SaveFolder, "SavedGames");
                // Deleting the SavedGames folder leaves the chosen device gone for the next
                // frames.
                Directory.Delete(device, true);
                // Console output is captured to read the reported error. The finally puts it back
                // even if a frame throws.
                TextWriter output = Console.Out;
                StringWriter shown = new StringWriter();
                Console.SetOut(shown);
                try
                {
                    console.Frames(3);
                }
                finally
                {
                    Console.SetOut(output);
                }
                Assert.Contains("Storage Device Error", shown.ToString());
                // The device is chosen again within those frames, which brings the folder back.
                Assert.True(console.Storage.StorageDevice.IsConnected);
                Assert.True(Directory.Exists(device));
            }
        }

        [Fact]
        public void UnpluggedPadPausesTheGameUntilAPadPressesA()
        {
            using (Session console = new Session().ToMenu())
            {
                console.Choose(1);
                // One press is made in the game before the pad is unplugged.
                console.Press(Buttons.RightShoulder);
                console.Pad.Plug(false);
                // After a few frames the game is paused. The pause menu is pushed, a two-line
                // reconnect message is drawn, and the game's timer stops.
                console.Frames(3);
                Assert.True(console.Screens.DrawControllerDisconnect);
                Assert.Equal(2, Session.Get<TextureEmbeddedString>(console.Screens, "reconnectController").Text.Split('\n').Length);
                Assert.Equal(new[] { ScreenCollection.Background, ScreenCollection.Demon, ScreenCollection.Options }, console.Screens.activeScreens);
                Assert.False(Session.Get<System.Diagnostics.Stopwatch>(console.Screens.DemonGame, "gameTimer").IsRunning);

                // Plugging the pad back in does not clear the message. Only an A press does, and
                // the pause menu stays on top.
                console.Pad.Plug(true);
                console.Frames(3);
                Assert.True(console.Screens.DrawControllerDisconnect);
                console.Press(Buttons.A);
                Assert.False(console.Screens.DrawControllerDisconnect);
                Assert.True(console.Input.playerOneController.IsConnected);
                Assert.Equal(ScreenCollection.Options, console.Top);

                // Back on the menu, no game is running, so only the overlay shows.
                console.Choose(3, console.Screens.OptionsMenu);
                // The exit is confirmed, and the pad is then pulled while the main menu is
                // showing.
                console.Press(Buttons.A);
                console.Pad.Plug(false);
                console.Frames(3);
                Assert.True(console.Screens.DrawControllerDisconnect);
                Assert.Equal(mainMenu, console.Screens.activeScreens);
            }
        }

        [Fact]
        public void SharedScoresReachTheOtherConsolesGlobalList()
        {
            // The Session starts in trial mode, which is switched off before scores are shared.
            Guide.IsTrialMode = true;
            using (Session console = new Session().ToMenu())
            {
                Guide.IsTrialMode = false;
                // A second InputManager on player two's pad and its own ScoreBoardManager act as
                // the other console within this process.
                InputManager otherInput = new InputManager();
                otherInput.playerOneController = new InputManagement.GamePadButtons(PlayerIndex.Two);
                ScoreBoardManager other = new ScoreBoardManager(otherInput, 4);
                // Player two's 800 should travel. Homebody is a local profile and should not.
                other.AddScore(0, PlayerIndex.Two, 800);
                other.AddScore(0, "Homebody", 600, true, true, true);
                try
                {
                    // The other console hosts on the System Link port; this one then finds it there.
                    for (int i = 0; i < 100 && other.ConnectionManager.CurrentNetworkSession == null; i++)
                    {
                        other.ConnectionManager.Update();
                        Thread.Sleep(10);
                    }
                    // Waits up to 200 rounds of 10 ms for a score to arrive on this console's
                    // Demon board.
                    for (int i = 0; i < 200 && console.ScoreBoards.Scoreboards[0].Count == 0; i++)
                    {
                        other.ConnectionManager.Update();
                        console.Frame();
                        Thread.Sleep(10);
                    }
                    Assert.Single(console.ScoreBoards.ConnectionManager.CurrentNetworkSession.RemoteGamers);
                    // The score comes again every frame, and goes back and forth, yet stays one entry.
                    for (int i = 0; i < 10; i++)
                    {
                        other.ConnectionManager.Update();
                        console.Frame();
                    }
                    Assert.Single(console.ScoreBoards.Scoreboards[0]);
                }
                finally
                {
                    // Ends the other console's session even when an assertion fails.
                    other.ConnectionManager.CurrentNetworkSession?.Dispose();
                }

                // Player two's score arrives under the user's name, since both managers run as the
                // same user.
                Assert.Contains(console.ScoreBoards.Scoreboards[0], entry => entry.GamerTag == Environment.UserName && entry.Score == 800);
                Assert.DoesNotContain(console.ScoreBoards.Scoreboards[0], entry => entry.GamerTag == "Homebody");
                console.Choose(4);
                // The global Demon list shows only that shared entry.
                Assert.Equal(new[] { "1 : " + Environment.UserName + " : 800" }, Lines(console.Screens.ScoreBoardScreen, "demonScores"));
            }
        }

        [Fact]
        public void ScoreBoardManagerKeepsTheBestScorePerGamertagAndProfileKind()
        {
            ScoreBoardManager boards = new ScoreBoardManager(new InputManager(), 4);
            // Ann's later 300 replaces her 100, and her later 50 does not replace the 300. Her
            // 200, not a local profile, is kept as a separate entry.
            boards.AddScore(1, "Ann", 100, true, true, true);
            boards.AddScore(1, "Ann", 300, true, true, true);
            boards.AddScore(1, "Ann", 200, false, true, true);
            boards.AddScore(1, "Bob", 250, true, true, true);
            boards.AddScore(1, "Ann", 50, true, true, true);

            // Sorting puts the highest score first within the board.
            boards.SortScores();

            Assert.Equal(new[] { ("Ann", 300, true), ("Bob", 250, true), ("Ann", 200, false) },
                boards.Scoreboards[1].Select(entry => (entry.GamerTag, entry.Score, entry.LocalProfile)));
            Assert.All(new[] { 0, 2, 3 }, board => Assert.Empty(boards.Scoreboards[board]));
        }

        [Fact]
        public void PlainTextMenuSelectsItemsOnOnePageAndPagesOtherwise()
        {
            using (Session console = new Session())
            {
                SpriteFont font = console.Game.Content.Load<SpriteFont>("MenuFont");
                SpriteBatch spriteBatch = new SpriteBatch(console.Game.GraphicsDevice);
                // Eleven items need two pages. Three fit on one.
                PlainTextMenu paged = new PlainTextMenu(Enumerable.Range(0, 11).Select(i => "Item " + i).ToArray(), font, Color.Tomato, Color.White, console.Game.GraphicsDevice);
                PlainTextMenu single = new PlainTextMenu(new[] { "One", "Two", "Three" }, font, Color.Tomato, Color.White, console.Game.GraphicsDevice);

                // The first step, taken before any draw, leaves the first page showing.
                paged.SelectNext(true);
                Assert.Equal(0, Session.Get<int>(paged, "pageNumber"));
                spriteBatch.Begin();
                // Three hundred draws carry both menus through their slide-in before selection is
                // tested further.
                for (int i = 0; i < 300; i++)
                {
                    paged.Draw(spriteBatch);
                    single.Draw(spriteBatch);
                }
                spriteBatch.End();
                // Two more steps reach the second page. One step back returns to the first page
                // with item 0 selected.
                paged.SelectNext(true);
                paged.SelectNext(true);
                Assert.Equal(1, Session.Get<int>(paged, "pageNumber"));
                paged.SelectPrevious(true);
                Assert.Equal(0, Session.Get<int>(paged, "pageNumber"));
                Assert.Equal(0, paged.CurrentSelected);

                // With item 1 not selectable, a step from 0 skips to 2. Stepping with false stops
                // at the last item, and stepping with true wraps round to 0 and back again to 2.
                single.MenuItems[0][1].IsSelectable = false;
                single.SelectNext(false);
                Assert.Equal(2, single.CurrentSelected);
                single.SelectNext(false);
                Assert.Equal(2, single.CurrentSelected);
                single.SelectNext(true);
                Assert.Equal(0, single.CurrentSelected);
                single.SelectPrevious(true);
                Assert.Equal(2, single.CurrentSelected);

                // A later page stands in rows like the first.
                Assert.Equal(paged.MenuItems[0][0].Text.Position.Y, paged.MenuItems[1][0].Text.Position.Y);

                // Without the slide, entries take selection at once; coloured entries keep their
                // colour.
                StringPositionColor[] coloured = new[] { "One", "Two" }.Select(text => new StringPositionColor(text, Vector2.Zero, Color.LawnGreen, font)).ToArray();
                // The false argument turns off the slide, so SelectNext moves the selection before
                // any frame is drawn.
                PlainTextMenu still = new PlainTextMenu(coloured, Color.White, console.Game.GraphicsDevice, false);
                still.SelectNext(false);
                still.Update();
                Assert.Equal(1, still.CurrentSelected);
                Assert.Equal(new[] { Color.LawnGreen, Color.White }, still.MenuItems[0].Select(item => item.Text.Color));
                PlainTextMenu sliding = new PlainTextMenu(new[] { new StringPositionColor("Three", Vector2.Zero, Color.Tomato, font) }, Color.White, console.Game.GraphicsDevice);
                sliding.Update();
                Assert.Equal(Color.Tomato, sliding.MenuItems[0][0].Text.Color);
            }
        }

        [Fact]
        public void TextBreaksAtEachLineBreakAndCentresItsIconsWithTheirLines()
        {
            using (Session console = new Session())
            {
                SpriteFont font = console.Game.Content.Load<SpriteFont>("HelpFont");
                // Every line ends in exactly one space. A space is added after "One" and after
                // "Three", and the space already after "Two" is not doubled.
                Assert.Equal("One \nTwo \nThree ", new StringPositionColor("One\nTwo \nThree", Vector2.Zero, Color.White, font, 1000).Text);

                // An icon on a narrower line moves right with the padding that centres that line.
                TextureEmbeddedString centred = new TextureEmbeddedString("A much longer first line of text \n [A] go", font, Vector2.Zero);
                // The margin is half the width left over on the icon's line when it is centred in
                // 640.
                float margin = (640 - font.MeasureString(centred.Text.Split('\n')[1]).X) / 2;
                centred.CenterH(640);
                // The icon moves from its base position by the margin of its own line, cut to
                // whole pixels.
                Assert.Equal(centred.Textures[0].BasePosition.X + (int)margin, centred.Textures[0].Position.X);

                TextureEmbeddedString title = new TextureEmbeddedString("[A] Start", font, Vector2.Zero);
                // Here the line is centred with leading spaces, and the icon moves right by the
                // width of those spaces.
                title.CenterH(640, true);
                string padded = title.Text.Split('\n')[0];
                Assert.Equal((int)((padded.Length - padded.TrimStart(' ').Length) * font.MeasureString(" ").X), title.Textures[0].Position.X);

                TextureEmbeddedString block = new TextureEmbeddedString("One \n Two", font, Vector2.Zero);
                // The height is measured before centring, and centring keeps the block at two
                // lines.
                float height = font.MeasureString(block.Text).Y;
                block.CenterV(720);
                Assert.Equal(2, block.Text.Split('\n').Length);
                // The block's top is set to half the leftover height, cut to a whole number.
                Assert.Equal((int)((720 - height) / 2), block.Position.Y);
            }
        }
    }
}

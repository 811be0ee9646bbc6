using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CardGameCollection;
using InputManagement;
using MenuManagement;
using ScreenManagement;
using ScoreBoardManagement;
using StorageManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CardGameCollection.Tests
{
    /// <summary>
    /// One console: the real start class, run a frame at a time under Xvfb, with player one's pad
    /// pressed through the pad stand-in and saves kept in a folder of the test's own.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public readonly CardGame Game;
        public readonly string SaveFolder;
        public readonly VirtualGamePad Pad;
        object platform;
        MethodInfo pumpEvents;

        public Session(string saveFolder = null)
        {
            SaveFolder = saveFolder ?? Directory.CreateTempSubdirectory("cards").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Game = new CardGame();
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
            Pad = Game.Components.OfType<VirtualGamePad>().Single();
            platform = Get<object>(Game, "Platform");
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public ScreenManager Screens { get { return Get<ScreenManager>(Game, "screenManager"); } }
        public InputManager Input { get { return Get<InputManager>(Game, "inputManager"); } }
        public StorageManager Storage { get { return Get<StorageManager>(Game, "storageManager"); } }
        public ScoreBoardManager ScoreBoards { get { return Get<ScoreBoardManager>(Screens, "scoreBoardManager"); } }
        public ScreenCollection Top { get { return Screens.activeScreens.Last(); } }
        public bool ExitRequested { get { return Get<int>(platform, "_isExiting") > 0; } }

        /// <summary>
        /// Runs one frame with exactly these buttons held on the pad.
        /// </summary>
        public void Frame(Buttons held = 0)
        {
            Pad.Hold(held);
            pumpEvents.Invoke(platform, null);
            Game.RunOneFrame();
        }

        public void Frames(int count, Buttons held = 0)
        {
            for (int i = 0; i < count; i++)
                Frame(held);
        }

        /// <summary>
        /// Presses and releases a button, with the others held throughout.
        /// </summary>
        public void Press(Buttons button, Buttons held = 0)
        {
            Frame(held);
            Frame(held | button);
            Frame(held);
        }

        /// <summary>
        /// Skips the intro, binds the pad as player one and waits for the main menu to take input.
        /// </summary>
        public Session ToMenu()
        {
            Press(Buttons.Start);
            Thread.Sleep(600);
            Press(Buttons.A);
            Frames(4);
            WaitForMenu(Screens.MainMenu);
            Assert.True(Storage.IsLoaded);
            return this;
        }

        /// <summary>
        /// Runs frames until the menu of a Menu or PauseMenu has slid in and takes input.
        /// </summary>
        public PlainTextMenu WaitForMenu(object screen)
        {
            PlainTextMenu menu = Get<PlainTextMenu>(screen, "menu");
            for (int i = 0; i < 400 && !menu.MenuItems[0][0].IsSelectable; i++)
                Frame();
            Assert.True(menu.MenuItems[0][0].IsSelectable);
            return menu;
        }

        /// <summary>
        /// Moves down a menu to an item and presses A on it.
        /// </summary>
        public void Choose(int item, object screen = null)
        {
            PlainTextMenu menu = WaitForMenu(screen ?? Screens.MainMenu);
            for (int i = 0; i < 20 && menu.CurrentSelected != item; i++)
                Press(Buttons.DPadDown);
            Press(Buttons.A);
        }

        public void Dispose()
        {
            // A System Link search still under way would host a session that no console updates,
            // on the port where the next test's consoles meet.
            ConnectionManager link = ScoreBoards.ConnectionManager;
            for (int i = 0; i < 100 && link.CurrentNetworkSession == null && Get<bool>(link, "isFinding"); i++)
                Thread.Sleep(10);
            link.CurrentNetworkSession?.Dispose();
            Pad.Plug(false);
            Game.Dispose();
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)Member(owner.GetType(), field).GetValue(owner);
        }

        public static void Set(object owner, string field, object value)
        {
            Member(owner.GetType(), field).SetValue(owner, value);
        }

        static FieldInfo Member(Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null)
                    return info;
            }
            throw new MissingFieldException(field);
        }
    }
}

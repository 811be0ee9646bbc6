/*
 * Drives the game through a Session to check start-up and controller binding. The first test
 * checks that the intro stays active with no controller bound until Start and A are pressed, after
 * which player one is bound and signed in, and the background and main menu are the active
 * screens. The second test checks that a held pad fills only player one's slot across repeated
 * scans, and that a recorded press leaves its sequence as game time advances.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using InputManagement;
using GamePadButtons = InputManagement.GamePadButtons;
using ScreenManagement;
using Xunit;

namespace CardGameCollection.Tests
{
    public class StartTests
    {
        [Fact]
        public void IntroBindsPlayerOneSignsInAndOpensTheMainMenu()
        {
            using (Session console = new Session())
            {
                console.Frames(30);
                Assert.True(console.Screens.IntroScreen.isActive);
                Assert.Null(console.Input.playerOneController);

                console.Press(Buttons.Start);
                Thread.Sleep(600);
                console.Press(Buttons.A);
                console.Frames(4);

                Assert.False(console.Screens.IntroScreen.isActive);
                Assert.Equal(new[] { ScreenCollection.Background, ScreenCollection.MainMenu }, console.Screens.activeScreens);
                Assert.Equal(Environment.UserName, console.Input.playerOneController.Profile.Gamertag);
                Assert.NotNull(Gamer.SignedInGamers[console.Input.playerOneController.PlayerIndex]);

                // Choosing entry 7 from the main menu must put the credits screen on top.
                console.Choose(7);
                Assert.Equal(ScreenCollection.Credits, console.Top);
            }
        }

        [Fact]
        public void AHeldPadTakesOneSlotAndItsPressesAgeOut()
        {
            using (Session console = new Session())
            {
                console.Frame(Buttons.A);
                InputManager input = new InputManager();
                // Scanning twice while A stays held must bind player one only, leaving player two
                // empty.
                input.GetActiveController();
                input.GetActiveController();
                Assert.Equal(PlayerIndex.One, input.playerOneController.PlayerIndex);
                Assert.Null(input.playerTwoController);
                input.playerTwoController = new GamePadButtons(PlayerIndex.Two);
                input.playerThreeController = new GamePadButtons(PlayerIndex.Three);
                input.playerFourController = new GamePadButtons(PlayerIndex.Four);
                // With all four slots filled, a further scan must still complete without throwing.
                input.GetActiveController();

                // The framework hands the same GameTime to every frame and moves it on in place.
                GameTime time = new GameTime();
                GamePadButtons pad = new GamePadButtons(PlayerIndex.One, 100);
                console.Frame();
                pad.Update(time);
                // A frame with A up, then a frame with A down, records exactly one press.
                console.Frame(Buttons.A);
                pad.Update(time);
                Assert.Single(pad.Sequence);
                // Moving total game time to one second makes the next Update drop that press.
                time.TotalGameTime = TimeSpan.FromSeconds(1);
                pad.Update(time);
                Assert.Empty(pad.Sequence);
            }
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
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

                console.Choose(7);
                Assert.Equal(ScreenCollection.Credits, console.Top);
            }
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ScreenManagement
{
    /// <summary>
    /// Intro and title screen shown before any menu. Each frame's Draw also polls input, so the
    /// sequence advances only while Draw is being called.
    /// </summary>
    public class Intro
    {
        #region Instance Fields

        public InputManagement.InputManager Input;
        public SpriteBatch SpriteBatch;
        public ContentManager Content;
        /// <summary>
        /// Indices 0-2 are the studio name, 3 is "PRESENTS", and 4-5 are the title lines. The
        /// drawing code depends on this order.
        /// </summary>
        private TextInteraction.FadingStringPositionColor[] introStrings;
        public bool isActive;
        private SpriteFont splashFont, splashFontSmall, presentsFont, presentsFontSmall, titleFont;
        private Texture2D logoTexture;
        private bool skipToTitle = false;
        /// <summary>
        /// 1024x576 is centred in the 1280x720 layout with 128/72 margins, which is the same 16:9
        /// ratio inset by 10% on each side.
        /// </summary>
        private Rectangle childScreenRectangle = new Rectangle(128, 72, 1024, 576);
        private TextInteraction.TextureEmbeddedString connectController;
        /// <summary>
        /// Started on skip so the title screen ignores the same button press for 500 ms instead of
        /// treating it as a controller sign-in.
        /// </summary>
        private System.Diagnostics.Stopwatch stopwatch;
        private ScreenManager parentScreenManager;

        #endregion

        public Intro(ContentManager contentManager, InputManagement.InputManager inputManager,
            SpriteBatch spriteBatch, ScreenManager parent)
        {
            Content = contentManager;
            Input = inputManager;
            SpriteBatch = spriteBatch;
            parentScreenManager = parent;
            Initialize();
        }

        private void Initialize()
        {
            logoTexture = Content.Load<Texture2D>("LogoMainBackGround");
            splashFont = Content.Load<SpriteFont>("SplashFont");
            splashFontSmall = Content.Load<SpriteFont>("SplashFontSmall");
            presentsFont = Content.Load<SpriteFont>("PresentsFont");
            presentsFontSmall = Content.Load<SpriteFont>("PresentsFontSmall");
            titleFont = Content.Load<SpriteFont>("TitleFont");
            introStrings = new TextInteraction.FadingStringPositionColor[6];
            introStrings[0] = new TextInteraction.FadingStringPositionColor("EMBER", new Vector2(700f, 400f), Color.White, splashFontSmall, Color.Lime, splashFont);
            introStrings[1] = new TextInteraction.FadingStringPositionColor("PIXEL", new Vector2(700f, 475f), Color.White, splashFontSmall, Color.Lime, splashFont);
            introStrings[2] = new TextInteraction.FadingStringPositionColor("WORKS", new Vector2(700f, 550f), Color.White, splashFontSmall, Color.Lime, splashFont);
            introStrings[3] = new TextInteraction.FadingStringPositionColor("PRESENTS", new Vector2(0, 0), Color.White, presentsFontSmall, Color.Lime, presentsFont);
            introStrings[3].Center(1280, 720);
            introStrings[4] = new TextInteraction.FadingStringPositionColor("CARDGAME", new Vector2(0, 72), Color.White, titleFont);
            introStrings[4].CenterH(1280);
            introStrings[5] = new TextInteraction.FadingStringPositionColor("COLLECTION", new Vector2(0, 648), Color.White, titleFont);
            introStrings[5].CenterH(1280);
            // Moving up by the string's own height makes its bottom edge sit at y=648, mirroring
            // the top line's 72 px margin.
            introStrings[5].Move(new Vector2(0, -introStrings[5].Measure().Y));
            connectController = new TextInteraction.TextureEmbeddedString("Press [START] or [A] to begin...", splashFontSmall, new Vector2(0f, 0f));
            connectController.Center(1280, 720);
            stopwatch = new System.Diagnostics.Stopwatch();
            isActive = true;
        }

        public void Draw()
        {
            DrawIntroScreen();
        }

        /// <summary>
        /// Runs a small state machine driven by the fade flags: studio name, then "PRESENTS", then
        /// the title. A skip jumps straight to the title.
        /// </summary>
        private void DrawIntroScreen()
        {
            //This conditional is to see whether the user wants to skip intro and go straight to title
            if (!skipToTitle)
            {
                ProcessIntroScreenInput();

                //This conditional is to see whether or not the first set of strings have finished (the studio name)
                if (!introStrings[0].IsFadeOutCompleted)
                {
                    SpriteBatch.Begin();
                    SpriteBatch.Draw(logoTexture, childScreenRectangle, Color.White);
                    introStrings[0].FadeIn(SpriteBatch);
                    // Each word starts fading in only after the previous one finishes, which
                    // staggers the three lines.
                    if (introStrings[0].IsFadeInCompleted) introStrings[1].FadeIn(SpriteBatch);
                    if (introStrings[1].IsFadeInCompleted) introStrings[2].FadeIn(SpriteBatch);
                    // All three lines fade out together, and the studio phase ends once the first
                    // line's fade-out is complete.
                    if (introStrings[2].IsFadeInCompleted)
                    {
                        introStrings[0].FadeOut(SpriteBatch);
                        introStrings[1].FadeOut(SpriteBatch);
                        introStrings[2].FadeOut(SpriteBatch);
                    }
                    SpriteBatch.End();
                }
                //This conditional is to see whether or not the second set of strings have finished ("Presents")
                else if (!introStrings[3].IsFadeOutCompleted)
                {
                    SpriteBatch.Begin();
                    introStrings[3].FadeIn(SpriteBatch);
                    if (introStrings[3].IsFadeInCompleted) introStrings[3].FadeOut(SpriteBatch);
                    SpriteBatch.End();
                }
                else
                {
                    DrawTitleScreen();
                    ProcessTitleScreenInput();
                }
            }
            else
            {
                DrawTitleScreen();
                ProcessTitleScreenInput();
            }
        }

        private void DrawTitleScreen()
        {
            SpriteBatch.Begin();
            SpriteBatch.Draw(logoTexture, childScreenRectangle, Color.White);
            introStrings[4].FadeIn(SpriteBatch, false);
            introStrings[5].FadeIn(SpriteBatch, false);

            // The prompt flickers only until a player-one controller is recognised.
            if (Input.playerOneController == null) connectController.Flicker(SpriteBatch);
            SpriteBatch.End();
        }

        /// <summary>
        /// Any of the four pads can skip, because no controller has been bound to player one yet.
        /// </summary>
        private void ProcessIntroScreenInput()
        {
            //Skip to title shows "Press to Start Message", we need to check input for each player
            for (var playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                GamePadState state = GamePad.GetState(playerIndex);
                if (state.Buttons.Start == ButtonState.Pressed || state.Buttons.A == ButtonState.Pressed)
                {
                    skipToTitle = true;
                    // Calling Start on a running stopwatch does nothing, so holding the button
                    // does not reset the 500 ms delay.
                    stopwatch.Start();
                }
            }
        }

        private void ProcessTitleScreenInput()
        {
            //If we don't have a connected controller, we can tell the Input Manager to listen for buttons
            //so it can recognize a new player
            if (Input.playerOneController == null)
            {
                // If the intro was never skipped, the stopwatch is not running and controllers are
                // listened for right away.
                if (!stopwatch.IsRunning || stopwatch.ElapsedMilliseconds > 500)
                {
                    Input.GetActiveController();
                }
            }
            //We do have one so proceed to create the main menu
            else
            {
                //No one is logged in so we need to finish creating our entry
                //I know it's redundant to check if we're logged in again in the controller,
                //but any person could come along and remove their controller and replace it with a new one
                //And we don't want to reset the game every time that happens
                if(Input.playerOneController.Profile == null)
                {
                    // Called every frame until a profile is stored, and only after that does the
                    // menu start.
                    Input.playerOneController.StorePlayer(false);
                }
                //If someone is already logged in, we can begin
                else
                {
                    // Clearing isActive hands drawing and updating over to the screen list.
                    // Background goes first so it sits at index 0, which the RemoveRange(1, ...)
                    // calls in ScreenManager rely on.
                    isActive = false;
                    parentScreenManager.activeScreens.Add(ScreenCollection.Background);
                    parentScreenManager.activeScreens.Add(ScreenCollection.MainMenu);
                    parentScreenManager.ChangeTrack();
                }
            }
        }
    }
    
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using InputManagement;
using StorageManagement;
using ScreenManagement;
using TextInteraction;

namespace CardGameCollection
{
    /// <summary>
    /// The start of the collection: builds the managers once the graphics device exists and hands
    /// every frame to the screen manager on a 1280x720 back buffer.
    /// </summary>
    public class CardGame : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        InputManager inputManager;
        StorageManager storageManager;
        ScreenManager screenManager;

        public CardGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // Every screen lays itself out for 1280x720.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Components.Add(new VirtualGamePad(this));
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The button icons are static, so this one pack serves every screen.
            new ControllerTexturePack(Content);
            inputManager = new InputManager();
            storageManager = new StorageManager();
            screenManager = new ScreenManager(Content, inputManager, spriteBatch, GraphicsDevice, this, storageManager);
        }

        protected override void Update(GameTime gameTime)
        {
            try
            {
                inputManager.Update(gameTime);
                screenManager.DrawControllerDisconnect = false;
            }
            catch (InvalidOperationException)
            {
                // Player one's pad is unplugged: the game pauses under the reconnect overlay until
                // A or Start on a pad binds player one again.
                screenManager.DrawControllerDisconnect = true;
                screenManager.ShowControllerDisconnectError();
                inputManager.GetActiveController(1);
            }
            if (!screenManager.DrawControllerDisconnect)
                screenManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            screenManager.Draw(gameTime);
            base.Draw(gameTime);
        }

        static void Main()
        {
            using (CardGame game = new CardGame())
                game.Run();
        }
    }
}

/*
 * Shows pages of help text, loaded once from a title-storage file, inside a black panel that clips
 * scrolled text to its bounds. LoadHelpFile splits the file into pages at lines that start with
 * //. currentHelpRequested is public, so other code can set it, and it picks the page that Draw
 * and Update work on. Update lets player one scroll that page with the right thumbstick, or leave
 * with Back or B, which resumes through the owning screen manager.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using TextInteraction;
using InputManagement;
using StorageManagement;

namespace ScreenManagement
{
    public class Help
    {
        TextureEmbeddedString[] helpStrings;
        SpriteFont helpFont;
        InputManager input;
        ScreenManager parentScreenManager;
        Rectangle helpScreenRectangle = new Rectangle(320, 180, 640, 360);
        SpriteBatch spriteBatch;
        Texture2D plainBlack;
        GraphicsDevice device;
        public int currentHelpRequested = 0;
        RasterizerState scissorRasterizer;
        /// <summary>
        /// Passed to CenterH only for the first page; every later page uses CenterH(640, true)
        /// instead.
        /// </summary>
        List<int> helpFileLinesToCenter;

        public Help(ContentManager content, InputManager inputManager, ScreenManager parent, SpriteBatch spriteBatch, GraphicsDevice device)
        {
            helpFileLinesToCenter = new List<int>();
            helpFileLinesToCenter.Add(10);
            helpFileLinesToCenter.Add(15);
            helpFileLinesToCenter.Add(21);
            helpFileLinesToCenter.Add(26);

            helpFont = content.Load<SpriteFont>("HelpFont");
            LoadHelpFile();
            parentScreenManager = parent;
            this.spriteBatch = spriteBatch;

            input = inputManager;

            plainBlack = new Texture2D(device,1,1);
            Color[] bkgrd = {new Color(0f,0f,0f,1f)};
            plainBlack.SetData<Color>(bkgrd);
            this.device = device;

            scissorRasterizer = new RasterizerState();
            scissorRasterizer.ScissorTestEnable = true;
        }

        void LoadHelpFile()
        {
            // Room for five pages: up to six marker lines fill indices 0 to 4, and a seventh would
            // index past the array.
            helpStrings = new TextureEmbeddedString[5];
            string pageText = "";
            // Any exception while reading ends loading silently, and pages not yet stored stay
            // null.
            try
            {
                Stream helpFile = TitleContainer.OpenStream("HelpText.hlp");
                string line;
                using(StreamReader file = new StreamReader(helpFile))
                {
                    // -1 means no marker has been seen yet; text before the first // line is
                    // collected, then thrown away when that marker resets pageText.
                    int index = -1;
                    while((line = file.ReadLine()) != null)
                    {
                        // Lines shorter than two characters, blank lines included, cannot be
                        // markers and are kept as text.
                        if(line.Length >= 2)
                        {
                            // A // line ends the page collected so far. A page is stored only when
                            // the next marker arrives, so text after the last marker is never
                            // stored and the file must end with a marker line.
                            if(line.Substring(0,2) == "//")
                            {
                                if (index >= 0)
                                {
                                    helpStrings[index] = new TextureEmbeddedString(pageText, helpFont, new Vector2(320, 180), 640, Color.Tomato);
                                    if(index == 0)
                                        helpStrings[index].CenterH(640, helpFileLinesToCenter);
                                    else
                                        helpStrings[index].CenterH(640, true);
                                }
                                pageText = "";
                                index++;
                            }
                            else
                            {
                                // Each kept line gets its newline back, so blank lines in the file
                                // stay blank lines on the page.
                                pageText = pageText + line + "\n";
                            }
                        }
                        else
                        {
                            pageText = pageText + line + "\n";
                        }
                    }

                    
                }

                helpFile.Close();
            }
            catch
            {
            }
        }

        public void Draw()
        {
            // The scissor rectangle is set on the device before Begin. The rasterizer with
            // ScissorTestEnable then clips every sprite in this batch to helpScreenRectangle, so
            // text scrolled beyond the 640x360 panel is cut off.
            device.ScissorRectangle = helpScreenRectangle;
            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, scissorRasterizer);
            spriteBatch.Draw(plainBlack, helpScreenRectangle, Color.White);
            helpStrings[currentHelpRequested].Draw(spriteBatch);
            spriteBatch.End();
        }

        public void Update()
        {
            // Leaving always calls ResumeGame, even though the menu opens help with
            // ScreenCollection.MainMenu.
            if (input.playerOneController.Back() | input.playerOneController.B())
            {
                parentScreenManager.ResumeGame();
            }
            else if (input.playerOneController.RightThumbstickDown(true))
            {
                // 360 matches the height of helpScreenRectangle.
                helpStrings[currentHelpRequested].ScrollDown(360);
            }
            else if (input.playerOneController.RightThumbstickUp(true))
            {
                helpStrings[currentHelpRequested].ScrollUp();
            }
        }
    }
}

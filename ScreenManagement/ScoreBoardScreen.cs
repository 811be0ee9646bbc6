/*
 * Builds eight ranked text lists from the score board manager when it is constructed, then shows
 * one of them at a time. A board index and a local/global flag pick the list, and player one's
 * controller changes both. For each of the manager's first four boards, the constructor fills a
 * global list and a local list. The global list holds entries that have sharing on and are not
 * from a local profile. The local list holds entries flagged for local display. An empty result
 * becomes a single "No Scores Found" line. The lists are wrapped in two arrays of text menus. Draw
 * shows the current title, the matching button help strip and the selected menu.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MenuManagement;
using InputManagement;
using TextInteraction;
using ScoreBoardManagement;

namespace ScreenManagement
{
    public class ScoreBoardScreen
    {
        /// <summary>
        /// Manager boards feed these lists as follows: the demon lists read board 0, super demon
        /// board 1, one foundation board 2 and calculation board 3.
        /// </summary>
        List<StringPositionColor> demonScores = new List<StringPositionColor>();
        List<StringPositionColor> localDemonScores = new List<StringPositionColor>();
        List<StringPositionColor> superDemonScores = new List<StringPositionColor>();
        List<StringPositionColor> localSuperDemonScores = new List<StringPositionColor>();
        List<StringPositionColor> calculationScores = new List<StringPositionColor>();
        List<StringPositionColor> localCalculationScores = new List<StringPositionColor>();
        List<StringPositionColor> oneFoundationScores = new List<StringPositionColor>();
        List<StringPositionColor> localOneFoundationScores = new List<StringPositionColor>();

        /// <summary>
        /// Both arrays are indexed by display slot, not by manager board. Slot 0 shows super demon
        /// (board 1), slot 1 demon (board 0), slot 2 calculation (board 3) and slot 3 one
        /// foundation (board 2), in the same order as scoreBoardTitles.
        /// </summary>
        PlainTextMenu[] globalScoreBoards;
        PlainTextMenu[] localScoreBoards;
        /// <summary>
        /// When true, Draw uses the local menus and the local options strip. X toggles it, and it
        /// keeps its value when the board slot changes.
        /// </summary>
        bool local;
        /// <summary>
        /// Current display slot. The wrap-around in ProcessInput keeps it between 0 and 3, so the
        /// array reads in Draw stay in range.
        /// </summary>
        int scoreBoardIndex;
        GraphicsDevice device;
        InputManager input;
        SpriteFont spriteFont;
        TextureEmbeddedString[] scoreBoardTitles;
        TextureEmbeddedString globalScoreBoardOptions;
        TextureEmbeddedString localScoreBoardOptions;
        ScreenManager parentScreenManager;
        StringPositionColor loading;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Scores are sorted before any list is built, so the rank numbers follow whatever order
        /// SortScores leaves the boards in. Each of the eight blocks below repeats one pattern and
        /// formats an entry as rank, gamer tag and score joined with " : ".
        /// </summary>
        public ScoreBoardScreen(GraphicsDevice device, ScoreBoardManager scoreBoardManager, SpriteFont menuFont, InputManager inputManager, ScreenManager parent, SpriteBatch spriteBatch)
        {
            this.spriteBatch = spriteBatch;
            parentScreenManager = parent;
            spriteFont = menuFont;
            input = inputManager;
            local = false;
            // Centered on a 1280x720 area, the screen size that every centering call in this class
            // uses.
            loading = new StringPositionColor("Loading...", new Vector2(0, 0), Color.Tomato, menuFont);
            loading.Center(1280, 720);
            scoreBoardIndex = 0;
            scoreBoardManager.SortScores();
            // Global demon list. The rank counts only the entries that pass the filter: if the
            // first of three entries is a local profile, the other two read "1 : tag : score" and
            // "2 : tag : score".
            if (scoreBoardManager.Scoreboards[0].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[0].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[0][h].SharingEnabled == true)
                    {
                        // An entry must pass both checks, sharing enabled and not a local profile,
                        // to be listed globally.
                        if (scoreBoardManager.Scoreboards[0][h].LocalProfile == false)
                            demonScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[0][h].GamerTag + " : " + scoreBoardManager.Scoreboards[0][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                // Handles a board that has entries but none that pass the filter. With this and
                // the else branch, every list ends up with at least one line.
                if (demonScores.Count == 0) demonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else demonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            // Local demon list. It uses only DisplayInLocal, so it can include local-profile or
            // unshared entries that the global list skips. It keeps its own rank counter, starting
            // again at 1.
            if (scoreBoardManager.Scoreboards[0].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[0].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[0][h].DisplayInLocal == true)
                    {
                        localDemonScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[0][h].GamerTag + " : " + scoreBoardManager.Scoreboards[0][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (localDemonScores.Count == 0) localDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else localDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            // Board 1 feeds the super demon lists, using the same two filters as board 0.
            if (scoreBoardManager.Scoreboards[1].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[1].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[1][h].SharingEnabled == true)
                    {
                        if (scoreBoardManager.Scoreboards[1][h].LocalProfile == false)
                            superDemonScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[1][h].GamerTag + " : " + scoreBoardManager.Scoreboards[1][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (superDemonScores.Count == 0) superDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else superDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            if (scoreBoardManager.Scoreboards[1].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[1].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[1][h].DisplayInLocal == true)
                    {
                        localSuperDemonScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[1][h].GamerTag + " : " + scoreBoardManager.Scoreboards[1][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (localSuperDemonScores.Count == 0) localSuperDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else localSuperDemonScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            // Board 2 feeds the one foundation lists, using the same filters.
            if (scoreBoardManager.Scoreboards[2].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[2].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[2][h].SharingEnabled == true)
                    {
                        if (scoreBoardManager.Scoreboards[2][h].LocalProfile == false)
                            oneFoundationScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[2][h].GamerTag + " : " + scoreBoardManager.Scoreboards[2][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (oneFoundationScores.Count == 0) oneFoundationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else oneFoundationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            if (scoreBoardManager.Scoreboards[2].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[2].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[2][h].DisplayInLocal == true)
                    {
                        localOneFoundationScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[2][h].GamerTag + " : " + scoreBoardManager.Scoreboards[2][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (localOneFoundationScores.Count == 0) localOneFoundationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else localOneFoundationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            // Board 3 feeds the calculation lists, using the same filters.
            if (scoreBoardManager.Scoreboards[3].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[3].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[3][h].SharingEnabled == true)
                    {
                        if (scoreBoardManager.Scoreboards[3][h].LocalProfile == false)
                            calculationScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[3][h].GamerTag + " : " + scoreBoardManager.Scoreboards[3][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (calculationScores.Count == 0) calculationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else calculationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            if (scoreBoardManager.Scoreboards[3].Count > 0)
            {
                int count = 0;
                for (int h = 0; h < scoreBoardManager.Scoreboards[3].Count; h++)
                {
                    if (scoreBoardManager.Scoreboards[3][h].DisplayInLocal == true)
                    {
                        localCalculationScores.Add(new StringPositionColor((++count) + " : " + scoreBoardManager.Scoreboards[3][h].GamerTag + " : " + scoreBoardManager.Scoreboards[3][h].Score, new Vector2(0, 0), Color.Tomato, menuFont));
                    }
                }
                if (localCalculationScores.Count == 0) localCalculationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            }
            else localCalculationScores.Add(new StringPositionColor("No Scores Found", new Vector2(0, 0), Color.Tomato, menuFont));
            // Must be set before the NewScoreBoard calls below, because they read this field to
            // build each menu.
            this.device = device;
            // Resets every entry's Position and BasePosition to the origin before the menus are
            // built from the lists.
            ZeroPositions();
            globalScoreBoards = new PlainTextMenu[4];
            localScoreBoards = new PlainTextMenu[4];
            // All eight menus are built once, here. This class does not read the manager again
            // after the constructor, so later score changes do not appear on this instance.
            for (int h = 0; h < 4; h++)
                NewScoreBoard(false, h);
            for (int h = 0; h < 4; h++)
                NewScoreBoard(true, h);
            // Both strips sit at y 105, just below the titles at y 75, and are centered on a
            // 1280-wide screen. Only the middle label differs: each strip names the view that X
            // switches to.
            localScoreBoardOptions = new TextureEmbeddedString(" [LSHOULDER] Previous ScoreBoard ----- [X] Show Global ----- Next ScoreBoard [RSHOULDER] ", spriteFont, new Vector2(0, 105));
            globalScoreBoardOptions = new TextureEmbeddedString(" [LSHOULDER] Previous ScoreBoard ----- [X] Show Local ----- Next ScoreBoard [RSHOULDER] ", spriteFont, new Vector2(0, 105));
            localScoreBoardOptions.CenterH(1280);
            globalScoreBoardOptions.CenterH(1280);
            scoreBoardTitles = new TextureEmbeddedString[4];
            // The title order must match the slot order that NewScoreBoard uses, or titles will
            // sit above the wrong scores.
            scoreBoardTitles[0] = new TextureEmbeddedString("Super Demon High Scores", spriteFont, new Vector2(0, 75));
            scoreBoardTitles[1] = new TextureEmbeddedString("Demon High Scores", spriteFont, new Vector2(0, 75));
            scoreBoardTitles[2] = new TextureEmbeddedString("Calculation High Scores", spriteFont, new Vector2(0, 75));
            scoreBoardTitles[3] = new TextureEmbeddedString("One Foundation High Scores", spriteFont, new Vector2(0, 75));
            for (int h = 0; h < scoreBoardTitles.Length; h++)
                scoreBoardTitles[h].CenterH(1280);
        }
        /// <summary>
        /// Resets all eight lists, placeholder lines included, so that every menu starts from
        /// entries placed at the origin.
        /// </summary>
        private void ZeroPositions()
        {
            for (int h = 0; h < demonScores.Count; h++)
            {
                demonScores[h].Position = new Vector2(0, 0);
                demonScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < localDemonScores.Count; h++)
            {
                localDemonScores[h].Position = new Vector2(0, 0);
                localDemonScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < calculationScores.Count; h++)
            {
                calculationScores[h].Position = new Vector2(0, 0);
                calculationScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < localCalculationScores.Count; h++)
            {
                localCalculationScores[h].Position = new Vector2(0, 0);
                localCalculationScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < oneFoundationScores.Count; h++)
            {
                oneFoundationScores[h].Position = new Vector2(0, 0);
                oneFoundationScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < localOneFoundationScores.Count; h++)
            {
                localOneFoundationScores[h].Position = new Vector2(0, 0);
                localOneFoundationScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < superDemonScores.Count; h++)
            {
                superDemonScores[h].Position = new Vector2(0, 0);
                superDemonScores[h].BasePosition = new Vector2(0, 0);
            }
            for (int h = 0; h < localSuperDemonScores.Count; h++)
            {
                localSuperDemonScores[h].Position = new Vector2(0, 0);
                localSuperDemonScores[h].BasePosition = new Vector2(0, 0);
            }
        }
        /// <summary>
        /// Builds the menu for one display slot from an array copy of the matching list. The
        /// parameters shadow the fields of the same names, so neither field changes here. An index
        /// outside 0 to 3 leaves the slot untouched.
        /// </summary>
        private void NewScoreBoard(bool local, int scoreBoardIndex)
        {
            if (local == true)
            {
                if (scoreBoardIndex == 0)
                    localScoreBoards[scoreBoardIndex] = new PlainTextMenu(localSuperDemonScores.ToArray(), Color.Tomato, device);
                else if (scoreBoardIndex == 1)
                    localScoreBoards[scoreBoardIndex] = new PlainTextMenu(localDemonScores.ToArray(), Color.Tomato, device);
                else if (scoreBoardIndex == 2)
                    localScoreBoards[scoreBoardIndex] = new PlainTextMenu(localCalculationScores.ToArray(), Color.Tomato, device);
                else if (scoreBoardIndex == 3)
                    localScoreBoards[scoreBoardIndex] = new PlainTextMenu(localOneFoundationScores.ToArray(), Color.Tomato, device);
                // Returning here keeps a local call from also writing into the global array below.
                return;
            }
            if (scoreBoardIndex == 0)
                globalScoreBoards[scoreBoardIndex] = new PlainTextMenu(superDemonScores.ToArray(), Color.Tomato, device);
            else if (scoreBoardIndex == 1)
                globalScoreBoards[scoreBoardIndex] = new PlainTextMenu(demonScores.ToArray(), Color.Tomato, device);
            else if (scoreBoardIndex == 2)
                globalScoreBoards[scoreBoardIndex] = new PlainTextMenu(calculationScores.ToArray(), Color.Tomato, device);
            else if (scoreBoardIndex == 3)
                globalScoreBoards[scoreBoardIndex] = new PlainTextMenu(oneFoundationScores.ToArray(), Color.Tomato, device);
        }
        /// <summary>
        /// Wraps its own Begin/End on the shared batch. The title follows only the slot, while the
        /// options strip and the menu follow both the slot and the local flag.
        /// </summary>
        public void Draw()
        {
            spriteBatch.Begin();
            scoreBoardTitles[scoreBoardIndex].Draw(spriteBatch);
            if (local == true)
            {
                localScoreBoardOptions.Draw(spriteBatch);
                localScoreBoards[scoreBoardIndex].Draw(spriteBatch);
            }
            else
            {
                globalScoreBoardOptions.Draw(spriteBatch);
                globalScoreBoards[scoreBoardIndex].Draw(spriteBatch);
            }
            spriteBatch.End();
        }
        /// <summary>
        /// The menus are only drawn; their own Update is not called here.
        /// </summary>
        public void Update()
        {
            ProcessInput();
        }
        /// <summary>
        /// The branches are exclusive, so when several buttons report in the same Update, X wins
        /// over the shoulders and the shoulders win over B.
        /// </summary>
        private void ProcessInput()
        {
            if (input.playerOneController.X() == true)
            {
                if (local == true) local = false;
                else local = true;
            }
            else if (input.playerOneController.RightShoulder() == true)
            {
                // The right shoulder moves to the next slot; from slot 3 it gives 4, which wraps
                // to 0.
                scoreBoardIndex = scoreBoardIndex + 1;
                if (scoreBoardIndex > 3) scoreBoardIndex = 0;
            }
            else if (input.playerOneController.LeftShoulder() == true)
            {
                // The left shoulder moves to the previous slot; from slot 0 it gives -1, which
                // wraps to 3.
                scoreBoardIndex = scoreBoardIndex - 1;
                if (scoreBoardIndex < 0) scoreBoardIndex = 3;
            }
            else if (input.playerOneController.B())
            {
                // B hands control back through the screen manager. The flag and the slot keep
                // their values on this instance.
                parentScreenManager.BackToMenu();
            }
        }

    }
}

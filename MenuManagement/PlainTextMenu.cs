/*
 * Lays out a list of text entries as a vertically stacked menu centred on a 1280 by 720 screen,
 * split into pages of ItemsPerPage entries held in a jagged array. Each constructor builds the
 * pages, stacks the entries around the screen centre, sizes a black background from the widest
 * entry, and may push page 0 off-screen so that Draw slides it in. Draw must be called every frame
 * for the slide to advance; only when it finishes do the entries become selectable and the
 * background appear. SelectNext and SelectPrevious either move CurrentSelected between selectable
 * entries or, when there is more than one page, turn pages, and Update then recolours the current
 * page to match CurrentSelected.
 */
namespace MenuManagement {
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;

    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using TextInteraction;
    /// <summary>
    /// Defines the <see cref="PlainTextMenu" />
    /// </summary>
    public class PlainTextMenu {
        /// <summary>
        /// Defines the CurrentSelected
        /// </summary>
        public int CurrentSelected = 0;

        /// <summary>
        /// Defines the ItemsPerPage
        /// </summary>
        public int ItemsPerPage = 10;

        /// <summary>
        /// Defines the MenuItems
        /// </summary>
        public PlainTextMenuItem[][] MenuItems;

        /// <summary>
        /// Defines the UnselectedColor
        /// </summary>
        public Color UnselectedColor;

        /// <summary>
        /// Defines the SelectedColor
        /// </summary>
        public Color SelectedColor;

        /// <summary>
        /// Defines the MenuFont
        /// </summary>
        public SpriteFont MenuFont;

        /// <summary>
        /// Defines the UsingEntryAnimation
        /// </summary>
        public bool UsingEntryAnimation;
        /// <summary>
        /// Area of the black background behind the entries; it is computed once in the constructor
        /// from page 0's first row and never moves when the page changes.
        /// </summary>
        private Rectangle menuBackgroundRectangle;
        /// <summary>
        /// A 1 by 1 black texture that Draw stretches over menuBackgroundRectangle.
        /// </summary>
        private Texture2D plainBlack;
        /// <summary>
        /// True when there is more than one page; SelectNext and SelectPrevious then turn pages
        /// instead of moving CurrentSelected, and Draw shows a thumbstick hint.
        /// </summary>
        private bool scrollByPage = false;
        /// <summary>
        /// Index of the page in MenuItems that Draw and Update work on; it only changes through the
        /// page-turning branch of SelectNext and SelectPrevious.
        /// </summary>
        private int pageNumber = 0;
        private int totalPages;
        /// <summary>
        /// Widest entry across all pages, reused for the background width and to place the page
        /// hint just left of the menu.
        /// </summary>
        private int menuWidth;
        /// <summary>
        /// Stays false until Draw finishes the slide-in; page turning is blocked and the background
        /// is hidden until then.
        /// </summary>
        private bool entryAnimationComplete;
        /// <summary>
        /// Initializes a new instance of the <see cref="PlainTextMenu"/> class.
        /// </summary>
        /// <param name="items">The items<see cref="string[]"/></param>
        /// <param name="spriteFont">The spriteFont<see cref="SpriteFont"/></param>
        /// <param name="unselectedColor">The unselectedColor<see cref="Color"/></param>
        /// <param name="selectedColor">The selectedColor<see cref="Color"/></param>
        /// <param name="device">The device<see cref="GraphicsDevice"/></param>
        public PlainTextMenu(string[] items, SpriteFont spriteFont, Color unselectedColor, Color selectedColor, GraphicsDevice device) {
            // Items are split into pages of ItemsPerPage; for example 23 items give ceil(2.3) = 3
            // pages. An empty array gives 0 pages, and the later read of MenuItems[0][0] then
            // throws, so at least one item is required.
            totalPages = (int)Math.Ceiling((double)items.Length / ItemsPerPage);
            if (totalPages > 1)
                scrollByPage = true;
            MenuItems = new PlainTextMenuItem[totalPages][];
            for (int i = 0; i < totalPages; i++) {
                // Only the last page may be short: with 23 items it holds 23 - 2 * 10 = 3 entries,
                // while the others hold 10.
                if (i == totalPages - 1)
                    MenuItems[i] = new PlainTextMenuItem[items.Length - i * ItemsPerPage];
                else
                    MenuItems[i] = new PlainTextMenuItem[ItemsPerPage];
            }
            UnselectedColor = unselectedColor;
            SelectedColor = selectedColor;
            MenuFont = spriteFont;
            for (int i = 0; i < totalPages; i++) {
                if (i == totalPages - 1) {
                    for (int j = 0; j < items.Length - i * ItemsPerPage; j++) {
                        // Each entry starts at (0,0) and unselectable; with index i * ItemsPerPage
                        // + j, page 1 slot 2 reads items[12].
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], new Vector2(0, 0), UnselectedColor, MenuFont, false);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                } else {
                    for (int j = 0; j < ItemsPerPage; j++) {
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], new Vector2(0, 0), UnselectedColor, MenuFont, false);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                }
            }
            // The row height comes from the first entry alone, so every entry is spaced as if it
            // had that height.
            int itemHeight = (int)MenuItems[0][0].Text.Measure(5).Y;
            int menuHeight;
            // A multi-page menu is sized for a full page even when the current page is short, so
            // the background does not change size between pages.
            if (totalPages > 1)
                menuHeight = itemHeight * ItemsPerPage;
            else
                menuHeight = itemHeight * items.Length;
            UsingEntryAnimation = true;
            entryAnimationComplete = false;
            // Every page is offset, but only the first is pushed off-screen here, because only
            // page 0 is shown while the entry animation runs.
            if (totalPages > 1) {
                for (int i = 0; i < ItemsPerPage; i++) {
                    // Rows are stacked around the centred position; with itemHeight 40 and 10
                    // rows, menuHeight is 400 and the offsets run from -200 to 160 in steps of 40.
                    MenuItems[0][i].Text.Move(new Vector2(0, -menuHeight / 2 + i * itemHeight));
                    if (UsingEntryAnimation) {
                        // Even rows wait off the left edge at -300 and odd rows off the right edge
                        // at 1580, so neighbouring rows slide in from opposite sides.
                        if (i % 2 == 0)
                            MenuItems[0][i].Text.Position.X = -300;
                        else
                            MenuItems[0][i].Text.Position.X = 1280 + 300;
                    }
                }
                // Later pages only get their vertical offsets; they are already at rest when they
                // are turned to after the slide-in.
                for (int i = 1; i < totalPages; i++)
                    for (int j = 0; j < MenuItems[i].Length; j++)
                        MenuItems[i][j].Text.Move(new Vector2(0, -menuHeight / 2 + j * itemHeight));
            } else {
                // A single page is stacked around the centre using its own item count; for example
                // 3 rows of height 40 give offsets -60, -20 and 20.
                for (int i = 0; i < MenuItems[0].Length; i++) {
                    MenuItems[0][i].Text.Move(new Vector2(0, -menuHeight / 2 + i * itemHeight));
                    if (UsingEntryAnimation) {
                        if (i % 2 == 0)
                            MenuItems[0][i].Text.Position.X = -300;
                        else
                            MenuItems[0][i].Text.Position.X = 1280 + 300;
                    }
                }
            }
            // The texture belongs to this menu and is created once per menu instance.
            plainBlack = new Texture2D(device, 1, 1);
            plainBlack.SetData(new[] { new Color(0f, 0f, 0f, 1f) }); // so that we can draw whatever color we want on top of it
            menuWidth = FindMaxWidth(5);
            // The rectangle is centred horizontally and starts an eighth of a row above the first
            // entry; with menuWidth 300 and a first entry at Y 160 with height 40, it spans X 490
            // to 790 from Y 155.
            menuBackgroundRectangle = new Rectangle(1280 / 2 - menuWidth / 2, (int)MenuItems[0][0].Text.Position.Y - itemHeight / 8, menuWidth, menuHeight);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlainTextMenu"/> class.
        /// </summary>
        /// <param name="items">The items<see cref="StringPositionColor[]"/></param>
        /// <param name="selectedColor">The selectedColor<see cref="Color"/></param>
        /// <param name="device">The device<see cref="GraphicsDevice"/></param>
        public PlainTextMenu(StringPositionColor[] items, Color selectedColor, GraphicsDevice device) {
            // Same paging and layout as the string constructor, but each entry wraps a
            // caller-built StringPositionColor with its own font and colour.
            totalPages = (int)Math.Ceiling((double)items.Length / ItemsPerPage);
            if (totalPages > 1)
                scrollByPage = true;
            MenuItems = new PlainTextMenuItem[totalPages][];
            for (int i = 0; i < totalPages; i++) {
                if (i == totalPages - 1)
                    MenuItems[i] = new PlainTextMenuItem[items.Length - i * ItemsPerPage];
                else
                    MenuItems[i] = new PlainTextMenuItem[ItemsPerPage];
            }
            for (int i = 0; i < totalPages; i++) {
                if (i == totalPages - 1) {
                    for (int j = 0; j < items.Length - i * ItemsPerPage; j++) {
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], false);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                } else {
                    for (int j = 0; j < ItemsPerPage; j++) {
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], false);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                }
            }
            // The first entry's colour becomes the colour Update gives every entry that is not
            // highlighted, so other per-entry colours are replaced once Update runs on their page.
            UnselectedColor = items[0].Color;
            SelectedColor = selectedColor;
            int itemHeight = (int)MenuItems[0][0].Text.Measure(5).Y;
            int menuHeight;
            if (totalPages > 1)
                menuHeight = itemHeight * ItemsPerPage;
            else
                menuHeight = itemHeight * items.Length;
            UsingEntryAnimation = true;
            entryAnimationComplete = false;
            if(totalPages > 1) {
                // Unlike the string constructor, every page is pushed off-screen here; Draw only
                // slides page 0, but its completion step snaps every page back to its resting
                // place.
                for (int i = 0; i < totalPages; i++) {
                    for (int j = 0; j < MenuItems[i].Length; j++) {
                        MenuItems[i][j].Text.Move(new Vector2(0, -menuHeight / 2 + j * itemHeight));
                        if (UsingEntryAnimation) {
                            if (j % 2 == 0)
                                MenuItems[i][j].Text.Position.X = -300;
                            else
                                MenuItems[i][j].Text.Position.X = 1280 + 300;
                        }
                    }
                }
            } else {
                for (int i = 0; i < MenuItems[0].Length; i++) {
                    MenuItems[0][i].Text.Move(new Vector2(0, -menuHeight / 2 + i * itemHeight));
                    if (UsingEntryAnimation) {
                        if (i % 2 == 0)
                            MenuItems[0][i].Text.Position.X = -300;
                        else
                            MenuItems[0][i].Text.Position.X = 1280 + 300;
                    }
                }
            }

            plainBlack = new Texture2D(device, 1, 1);
            plainBlack.SetData(new[] { new Color(0f, 0f, 0f, 1f) }); // so that we can draw whatever color we want on top of it
            menuWidth = FindMaxWidth(5);
            menuBackgroundRectangle = new Rectangle(1280 / 2 - menuWidth / 2, (int)MenuItems[0][0].Text.Position.Y - itemHeight / 8, menuWidth, menuHeight);
        }
        /// <summary>
        /// Same as the previous constructor, except the caller can turn the slide-in off; entries
        /// are then placed at rest and selectable straight away.
        /// </summary>
        public PlainTextMenu(StringPositionColor[] items, Color selectedColor, GraphicsDevice device, bool usingEntryAnimation) {
            totalPages = (int)Math.Ceiling((double)items.Length / ItemsPerPage);
            if (totalPages > 1)
                scrollByPage = true;
            MenuItems = new PlainTextMenuItem[totalPages][];
            for (int i = 0; i < totalPages; i++) {
                if (i == totalPages - 1)
                    MenuItems[i] = new PlainTextMenuItem[items.Length - i * ItemsPerPage];
                else
                    MenuItems[i] = new PlainTextMenuItem[ItemsPerPage];
            }
            for (int i = 0; i < totalPages; i++) {
                if (i == totalPages - 1) {
                    for (int j = 0; j < items.Length - i * ItemsPerPage; j++) {
                        // The selectable flag is the inverse of the animation flag, so with the
                        // slide-in off the entries accept selection before any Draw call.
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], !usingEntryAnimation);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                } else {
                    for (int j = 0; j < ItemsPerPage; j++) {
                        MenuItems[i][j] = new PlainTextMenuItem(items[i * ItemsPerPage + j], !usingEntryAnimation);
                        MenuItems[i][j].Text.Center(1280, 720);
                    }
                }
            }
            UnselectedColor = items[0].Color;
            SelectedColor = selectedColor;
            int itemHeight = (int)MenuItems[0][0].Text.Measure(5).Y;
            int menuHeight;
            if (totalPages > 1)
                menuHeight = itemHeight * ItemsPerPage;
            else
                menuHeight = itemHeight * items.Length;
            // With animation off, no entry is ever moved off-screen. Draw then skips the slide,
            // so the entries are selectable from the start.
            UsingEntryAnimation = usingEntryAnimation;
            entryAnimationComplete = !usingEntryAnimation;
            // With the slide-in off, the vertical Move is the only positioning, so each entry
            // stays at its centred X.
            if (totalPages > 1) {
                for (int i = 0; i < totalPages; i++) {
                    for (int j = 0; j < MenuItems[i].Length; j++) {
                        MenuItems[i][j].Text.Move(new Vector2(0, -menuHeight / 2 + j * itemHeight));
                        if (UsingEntryAnimation) {
                            if (j % 2 == 0)
                                MenuItems[i][j].Text.Position.X = -300;
                            else
                                MenuItems[i][j].Text.Position.X = 1280 + 300;
                        }
                    }
                }
            } else {
                for (int i = 0; i < MenuItems[0].Length; i++) {
                    MenuItems[0][i].Text.Move(new Vector2(0, -menuHeight / 2 + i * itemHeight));
                    if (UsingEntryAnimation) {
                        if (i % 2 == 0)
                            MenuItems[0][i].Text.Position.X = -300;
                        else
                            MenuItems[0][i].Text.Position.X = 1280 + 300;
                    }
                }
            }
            plainBlack = new Texture2D(device, 1, 1);
            plainBlack.SetData(new[] { new Color(0f, 0f, 0f, 1f) }); // so that we can draw whatever color we want on top of it
            menuWidth = FindMaxWidth(5);
            menuBackgroundRectangle = new Rectangle(1280 / 2 - menuWidth / 2, (int)MenuItems[0][0].Text.Position.Y - itemHeight / 8, menuWidth, menuHeight);
        }

        /// <summary>
        /// The FindMaxWidth
        /// </summary>
        /// <param name="roundToNearest">The roundToNearest<see cref="int"/></param>
        /// <returns>The <see cref="int"/></returns>
        private int FindMaxWidth(int roundToNearest) {
            // Scans every page rather than just the current one, so the single background
            // rectangle is wide enough for any page.
            int maxWidth = 0;
            for (int i = 0; i < totalPages; i++) {
                for (int j = 0; j < MenuItems[i].Length; j++) {
                    // The rounding value is passed straight to Measure; an empty menu returns 0
                    // because the loops never run.
                    int width = (int)MenuItems[i][j].Text.Measure(roundToNearest).X;
                    if (width > maxWidth)
                        maxWidth = width;
                }
            }
            return maxWidth;
        }

        /// <summary>
        /// The Draw
        /// </summary>
        /// <param name="spriteBatch">The spriteBatch<see cref="SpriteBatch"/></param>
        public void Draw(SpriteBatch spriteBatch) {
            // Each call advances the slide-in by one step; while it runs, page 0 is the one shown,
            // because page turning waits for entryAnimationComplete.
            if (UsingEntryAnimation && !entryAnimationComplete) {
                if (totalPages > 1) {
                    for (int i = 0; i < ItemsPerPage; i++) {
                        // Each step covers 5% of the remaining gap, so the motion eases out: an
                        // entry at -300 resting at X 500 is 800 away and needs about 131 calls
                        // before the gap drops under 1.
                        MenuItems[0][i].Text.Position.X = MathHelper.Lerp(MenuItems[0][i].Text.Position.X, MenuItems[0][i].Text.BasePosition.X, .05f);
                    }
                } else {
                    for (int i = 0; i < MenuItems[0].Length; i++) {
                        MenuItems[0][i].Text.Position.X = MathHelper.Lerp(MenuItems[0][i].Text.Position.X, MenuItems[0][i].Text.BasePosition.X, .05f);
                    }
                }
                // Only the first entry of the shown page is checked; every entry shrinks its gap
                // by the same factor, so once it is close the rest are snapped too.
                if (Math.Abs(MenuItems[pageNumber][0].Text.Position.X - MenuItems[pageNumber][0].Text.BasePosition.X) < 1f) {
                    // The snap also covers pages that were never animated, and it makes every
                    // entry selectable, which is the only place the first two constructors turn
                    // selection on.
                    for (int i = 0; i < MenuItems.Length; i++) {
                        for (int j = 0; j < MenuItems[i].Length; j++) {
                            MenuItems[i][j].Text.Position = MenuItems[i][j].Text.BasePosition;
                            MenuItems[i][j].IsSelectable = true;
                        }
                    }
                    entryAnimationComplete = true;
                }
            }
            // The background is drawn before the entries so the text appears on top of it.
            if (!UsingEntryAnimation || entryAnimationComplete) {
                spriteBatch.Draw(plainBlack, menuBackgroundRectangle, Color.White);
            }
            // Only the current page is drawn; the others keep their positions but stay hidden.
            PlainTextMenuItem[] currentItems = MenuItems[pageNumber];
            foreach (var item in currentItems) {
                item.Draw(spriteBatch);
            }

            // The hint icon depends on the page: the first page uses the Down texture, the last
            // uses the Up texture, and any page in between uses the Y texture; with two pages
            // there is no middle page.
            if(scrollByPage) {
                if(pageNumber > 0) {
                    if (pageNumber < totalPages - 1)
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithY, new Rectangle(1280 / 2 - menuWidth / 2 - 60, 345, 60, 60), Color.White);
                    else
                        spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithUp, new Rectangle(1280 / 2 - menuWidth / 2 - 60, 345, 60, 60), Color.White);
                } else
                    spriteBatch.Draw(ControllerTexturePack.ButtonLeftThumbstickWithDown, new Rectangle(1280 / 2 - menuWidth / 2 - 60, 345, 60, 60), Color.White);
            }
        }

        /// <summary>
        /// The SelectNext
        /// </summary>
        /// <param name="loop">The loop<see cref="bool"/></param>
        public void SelectNext(bool loop) {
            // In single-page mode the index walks forward until it lands on a selectable entry;
            // running past the end throws IndexOutOfRangeException, which is used to wrap or stop.
            if(!scrollByPage) {
                int currentOld = CurrentSelected;
                bool itemFound = false;
                while (!itemFound) {
                    CurrentSelected++;
                    // With loop on and no selectable entry, the walk goes all the way round and
                    // ends back on the starting index.
                    if (currentOld == CurrentSelected) // Checks if an item was found. If CurrentSelected is at its original value, no items were found so keep it where it is.
                        itemFound = true;
                    try {
                        if (MenuItems[pageNumber][CurrentSelected].IsSelectable)
                            itemFound = true;
                    } catch (IndexOutOfRangeException) {
                        // Setting -1 makes the next increment land on 0; for example with 4
                        // entries and index 3, the walk tries 4, wraps, and then tries 0.
                        if (loop)
                            CurrentSelected = -1;
                        else {
                            // Without looping, reaching the end restores the old index even if it
                            // is not selectable, so the selection never moves past the last entry.
                            CurrentSelected = currentOld;
                            itemFound = true;
                        }
                    }
                }
            } else {
                // Page mode changes only pageNumber and leaves CurrentSelected alone, so Update
                // highlights the same row index on the new page.
                if(pageNumber < totalPages - 1 && entryAnimationComplete) {
                    pageNumber++;
                }
            }
        }

        /// <summary>
        /// The SelectPrevious
        /// </summary>
        /// <param name="loop">The loop<see cref="bool"/></param>
        public void SelectPrevious(bool loop) {
            if (!scrollByPage) {
                int currentOld = CurrentSelected;
                bool itemFound = false;
                while (!itemFound) {
                    CurrentSelected--;
                    if (currentOld == CurrentSelected) // Checks if an item was found. If CurrentSelected is at its original value, no items were found so keep it where it is.
                        itemFound = true;
                    try {
                        // Running below 0 throws and is handled like running past the end, but in
                        // the other direction.
                        if (MenuItems[pageNumber][CurrentSelected].IsSelectable)
                            itemFound = true;
                    } catch (IndexOutOfRangeException) {
                        // Setting Length makes the next decrement land on the last index; with 4
                        // entries and index 0, the walk tries -1, wraps, and then tries 3.
                        if (loop)
                            CurrentSelected = MenuItems[pageNumber].Length;
                        else {
                            CurrentSelected = currentOld;
                            itemFound = true;
                        }
                    }
                }
            } else {
                // Turning back is blocked on page 0 and until the slide-in has finished.
                if (pageNumber > 0 && entryAnimationComplete) {
                    pageNumber--;
                }
            }
        }

        /// <summary>
        /// The Update
        /// </summary>
        public void Update() {

            // Only the current page is recoloured, so entries on other pages keep whatever colour
            // they last had until their page is shown and Update runs.
            for (int i = 0; i < MenuItems[pageNumber].Length; i++) {
                if (i == CurrentSelected) {
                    // An entry that cannot yet be selected is never highlighted, so during the
                    // slide-in every entry shows UnselectedColor even though CurrentSelected is 0.
                    if (MenuItems[pageNumber][i].IsSelectable)
                        MenuItems[pageNumber][i].Text.Color = SelectedColor;
                    else
                        MenuItems[pageNumber][i].Text.Color = UnselectedColor;
                } else {
                    MenuItems[pageNumber][i].Text.Color = UnselectedColor;
                }
            }
        }
    }
}

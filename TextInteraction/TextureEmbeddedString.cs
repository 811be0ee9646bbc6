/*
 * Draws a block of text with controller button icons set into it, and lays that text out inside a
 * box. Wrap runs from the constructors that take no texture array. It breaks the text into lines
 * narrower than a given width, turns each tag such as [A] into a run of five non-breaking spaces,
 * and records an icon texture and rectangle at that spot. The centring and justifying methods
 * shift Position and pad lines with leading spaces, and most of them move the icons by the same
 * amount; the centring ones pair icons with placeholders by walking Textures in the order the
 * placeholders appear. Draw and Flicker render the string and icons with one shared alpha, while
 * ScrollUp and ScrollDown move both one pixel at a time within the box.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace TextInteraction
{
    /// <summary>
    /// Keeps the text, its font, its colour and the icon array together, so every method that moves
    /// the text can move the icons in step with it.
    /// </summary>
    public class TextureEmbeddedString
    {
        /// <summary>
        /// Layout origin: Wrap places icons relative to it, Center and CenterH set Position from
        /// it, and ScrollUp and ScrollDown use it as the scroll limit.
        /// </summary>
        public Vector2 BaseTextPosition;
        /// <summary>
        /// Where the string is drawn. RightJustify, CenterV and the scroll methods change it
        /// relative to its current value, so repeated calls add up.
        /// </summary>
        public Vector2 Position;
        public SpriteFont SpriteFont;
        public string Text;
        public Texture2DWithPosition[] Textures;
        /// <summary>
        /// Measured once in the constructor, after wrapping. No later method that changes Text
        /// updates it, yet Center and the scroll methods read it.
        /// </summary>
        public float TextHeight;
        public Color Color;
        /// <summary>
        /// Direction of the fade in Flicker: true while alpha rises toward 200, false while it
        /// falls toward 50.
        /// </summary>
        private bool colorUp;
        /// <summary>
        /// Stands in the text for one icon. Non-breaking spaces are not among the separators Wrap
        /// splits on, so the placeholder stays a single word, and the centring methods find icons
        /// by searching for it.
        /// </summary>
        private string fiveNonBreakSpace = "\u00A0\u00A0\u00A0\u00A0\u00A0";
        /// <summary>
        /// Word indices of the icon tags, in the order their textures were added to Wrap's list, so
        /// entry k is the word whose icon sits at index k. Wrap is called only from constructors,
        /// so this list is filled once.
        /// </summary>
        List<int> textureWordIndices = new List<int>();

        /// <summary>
        /// Takes the text and the icon array as given and does no wrapping, so the caller supplies
        /// the line breaks and the icon positions.
        /// </summary>
        public TextureEmbeddedString(string text, Texture2DWithPosition[] textures, Vector2 baseTextPosition, SpriteFont spriteFont, Color color)
        {
            Text = text;
            Textures = textures;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = spriteFont.MeasureString(Text).Y;
            SpriteFont = spriteFont;
            Color = color;
            colorUp = true;
        }

        /// <summary>
        /// Same as the constructor above, with white text.
        /// </summary>
        public TextureEmbeddedString(string text, Texture2DWithPosition[] textures, Vector2 baseTextPosition, SpriteFont spriteFont)
        {
            Text = text;
            Textures = textures;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = spriteFont.MeasureString(Text).Y;
            SpriteFont = spriteFont;
            Color = Color.White;
            colorUp = true;
        }

        /// <summary>
        /// Wraps at a width of 1920. SpriteFont, Text and both positions are set before Wrap
        /// because it reads them, and Wrap replaces the one-slot Textures array with its own list.
        /// </summary>
        public TextureEmbeddedString(string text, SpriteFont spriteFont, Vector2 baseTextPosition)
        {
            SpriteFont = spriteFont;
            Text = text;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = 0;
            Textures = new Texture2DWithPosition[1];
            Color = Color.White;
            Wrap(1920);
            // Measured after Wrap so the height counts the line breaks it inserted.
            TextHeight = spriteFont.MeasureString(Text).Y;
            colorUp = true;
        }

        /// <summary>
        /// Wraps to the given box width; otherwise the same as the constructor above.
        /// </summary>
        public TextureEmbeddedString(string text, SpriteFont spriteFont, Vector2 baseTextPosition, float textBoxWidth)
        {
            SpriteFont = spriteFont;
            Text = text;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = 0;
            Textures = new Texture2DWithPosition[1];
            Color = Color.White;
            Wrap(textBoxWidth);
            TextHeight = spriteFont.MeasureString(Text).Y;
            colorUp = true;
        }

        /// <summary>
        /// Wraps to the given width and uses the given colour, whose alpha is also the starting
        /// alpha for Draw and Flicker.
        /// </summary>
        public TextureEmbeddedString(string text, SpriteFont spriteFont, Vector2 baseTextPosition, float textBoxWidth, Color color)
        {
            SpriteFont = spriteFont;
            Text = text;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = 0;
            Textures = new Texture2DWithPosition[1];
            Color = color;
            Wrap(textBoxWidth);
            TextHeight = spriteFont.MeasureString(Text).Y;
            colorUp = true;
        }

        /// <summary>
        /// Wraps at 1920 with the given colour.
        /// </summary>
        public TextureEmbeddedString(string text, SpriteFont spriteFont, Vector2 baseTextPosition, Color color)
        {
            SpriteFont = spriteFont;
            Text = text;
            BaseTextPosition = baseTextPosition;
            Position = baseTextPosition;
            TextHeight = 0;
            Textures = new Texture2DWithPosition[1];
            Color = color;
            Wrap(1920);
            TextHeight = spriteFont.MeasureString(Text).Y;
            colorUp = true;
        }

        public void CenterH(float textBoxWidth)
        {
            StringBuilder textBuilder = new StringBuilder();
            int textureCounter = 0;
            int counter = 0;
            string[] lines = Text.Split('\n');
            // margin is the left margin that would centre one line. smallestMargin is the margin of
            // the widest line, and it becomes the X offset of the whole block. The start value of
            // 10000 assumes margins below that.
            float margin = 0;
            float smallestMargin = 10000;
            for (int x = 0; x < lines.Length; x++)
            {
                Vector2 size = SpriteFont.MeasureString(lines[x]);
                margin = (textBoxWidth - size.X) / 2;
                if (margin < smallestMargin) smallestMargin = margin;
            }
            for (int x = 0; x < lines.Length; x++)
            {
                Vector2 size = SpriteFont.MeasureString(lines[x]);
                margin = (textBoxWidth - size.X) / 2;
                // textureCounter carries over from earlier lines, so the k-th placeholder in the
                // whole text moves Textures[k].
                if (lines[x].Contains(fiveNonBreakSpace))
                {
                    counter = 0;
                    counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    // After a match the search restarts one character later. In Wrap's output each
                    // placeholder is followed by an ordinary space, so this finds the next
                    // placeholder rather than an overlapping match.
                    while (counter <= lines[x].LastIndexOf(fiveNonBreakSpace) && counter != -1)
                    {
                        // Puts the icon at its base X plus smallestMargin plus the line's extra
                        // margin over smallestMargin, as the padding added to the line moves its
                        // text right by that amount.
                        Textures[textureCounter].Position.X = Textures[textureCounter].BasePosition.X + (int)smallestMargin + ((int)margin - (int)smallestMargin);
                        textureCounter++;
                        counter += 1;
                        counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    }
                }
                // The widest line needs no padding, because Position.X already carries its margin.
                if (margin != smallestMargin)
                {
                    float spaceLength = SpriteFont.MeasureString(" ").X;
                    int numSpaces = (int)Math.Abs((margin - smallestMargin) / spaceLength);
                    string spaces = new string(' ', numSpaces);
                    textBuilder.Append(spaces);
                }
                textBuilder.Append(lines[x]);
                if (x != lines.Length - 1) textBuilder.Append("\n");
            }
            // Set from BaseTextPosition rather than added to, so Position.X does not build up over
            // repeated calls.
            Position.X = BaseTextPosition.X + smallestMargin;
            Text = textBuilder.ToString();
        }

        /// <summary>
        /// Moves the text and its icons down by half the box's spare height. With a box 300 high
        /// and text 100 high, the offset is 100. When the text is taller than the box, the offset
        /// is negative and everything moves up.
        /// </summary>
        public void CenterV(float textBoxHeight)
        {
            StringBuilder textBuilder = new StringBuilder();
            int textureCounter = 0;
            int counter = 0;
            string[] lines = Text.Split('\n');
            // The block of lines is moved once, from its current value, so calling this again
            // moves the text further.
            Vector2 size = SpriteFont.MeasureString(Text);
            float offset = (textBoxHeight - size.Y) / 2;
            // The cast truncates the offset toward zero, and the icons get the same truncated
            // value, so they keep their place relative to the text.
            Position.Y += (int)offset;
            for (int x = 0; x < lines.Length; x++)
            {
                if (lines[x].Contains(fiveNonBreakSpace))
                {
                    counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    while (counter <= lines[x].LastIndexOf(fiveNonBreakSpace) && counter != -1)
                    {
                        // Only icons reached through placeholders move, in text order, so Textures
                        // has to line up with the placeholders.
                        Textures[textureCounter].Position.Y += (int)offset;
                        textureCounter++;
                        counter += 1;
                        counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    }
                }
                // Resetting here, after the search, lets the next line's search start from its
                // first character.
                counter = 0;
                textBuilder.Append(lines[x]);
                if (x != lines.Length - 1) textBuilder.Append("\n");
            }
            // Splitting on '\n' and joining with '\n' gives back the same string, so Text is
            // unchanged here.
            Text = textBuilder.ToString();
        }

        /// <summary>
        /// Centres in both directions in one pass, setting Position and every icon from their base
        /// values, so a repeated call does not move them further. The vertical offset uses the
        /// stored TextHeight rather than measuring Text again.
        /// </summary>
        public void Center(float textBoxWidth, float textBoxHeight)
        {
            StringBuilder textBuilder = new StringBuilder();
            int textureCounter = 0;
            int counter = 0;
            string[] lines = Text.Split('\n');
            float verticalOffset = (textBoxHeight - TextHeight) / 2;
            float margin = 0;
            float smallestMargin = 10000;
            for (int x = 0; x < lines.Length; x++)
            {
                Vector2 size = SpriteFont.MeasureString(lines[x]);
                margin = (textBoxWidth - size.X) / 2;
                if (margin < smallestMargin) smallestMargin = margin;
            }
            for (int x = 0; x < lines.Length; x++)
            {
                Vector2 size = SpriteFont.MeasureString(lines[x]);
                margin = (textBoxWidth - size.X) / 2;
                if (lines[x].Contains(fiveNonBreakSpace))
                {
                    counter = 0;
                    counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    while (counter <= lines[x].LastIndexOf(fiveNonBreakSpace) && counter != -1)
                    {
                        // Icons take this line's full margin from BasePosition.X, which is where
                        // the padded line's text starts, to within one space width.
                        Textures[textureCounter].Position.X = Textures[textureCounter].BasePosition.X + (int)margin;
                        textureCounter++;
                        counter += 1;
                        counter = lines[x].IndexOf(fiveNonBreakSpace, counter);
                    }
                }
                if (margin != smallestMargin)
                {
                    float spaceLength = SpriteFont.MeasureString(" ").X;
                    int numSpaces = (int)Math.Abs((margin - smallestMargin) / spaceLength);
                    string spaces = new string(' ', numSpaces);
                    textBuilder.Append(spaces);
                }
                textBuilder.Append(lines[x]);
                if (x != lines.Length - 1) textBuilder.Append("\n");
            }
            // Every icon moves vertically, whether or not a placeholder was found for it.
            for (int x = 0; x < Textures.Length; x++)
            {
                Textures[x].Position.Y = Textures[x].BasePosition.Y + (int)verticalOffset;
            }
            Position.X = BaseTextPosition.X + smallestMargin;
            Position.Y = BaseTextPosition.Y + verticalOffset;
            Text = textBuilder.ToString();
        }

        /// <summary>
        /// Moves the string so that its measured right edge lands textBoxWidth to the right of the
        /// current Position.X. A box 500 wide and text 320 wide shift it right by 180. The shift is
        /// relative, so a second call moves it again. The icons move by the same amount.
        /// </summary>
        public void RightJustify(float textBoxWidth)
        {
            Position.X -= (int)SpriteFont.MeasureString(Text).X;
            Position.X += (int)textBoxWidth;
            for (int i = 0; i < Textures.Length; i++)
            {
                Textures[i].Position.X -= (int)SpriteFont.MeasureString(Text).X;
                Textures[i].Position.X += (int)textBoxWidth;
            }
        }

        /// <summary>
        /// Moves the text and icons down one pixel per call, bringing earlier lines back into view,
        /// and stops once Position.Y is back at BaseTextPosition.Y.
        /// </summary>
        public void ScrollUp()
        {
            if (Position.Y < BaseTextPosition.Y)
            {
                Position.Y += 1;
                for (int i = 0; i < Textures.Length; i++)
                {
                    Textures[i].Position.Y += 1;
                }
            }
        }

        /// <summary>
        /// Moves the text and icons up one pixel per call, only when the text is taller than the
        /// box, and stops once the bottom of the text reaches the bottom of the box. With
        /// TextHeight 500 and a box 300 high, Position.Y can go down to BaseTextPosition.Y minus
        /// 200.
        /// </summary>
        public void ScrollDown(float textBoxHeight)
        {
            if (TextHeight > textBoxHeight)
            {
                if (Position.Y - BaseTextPosition.Y + TextHeight > textBoxHeight)
                {
                    Position.Y -= 1;
                    for (int i = 0; i < Textures.Length; i++)
                    {
                        Textures[i].Position.Y -= 1;
                    }
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The colour is multiplied by its own alpha, A divided by 255, so all four components
            // shrink together; an A of 200 gives a factor of about 0.78. The icons are drawn white
            // with the same factor, so they fade along with the text.
            float alpha = Color.A / 255f;
            spriteBatch.DrawString(SpriteFont, Text, Position, Color * alpha);
            for (int i = 0; i < Textures.Length; i++)
            {
                spriteBatch.Draw(Textures[i].Texture, Textures[i].Position, Microsoft.Xna.Framework.Color.White*alpha);
            }
        }
        /// <summary>
        /// Builds the wrapped Text and the icon list in one pass over the words. Splitting happens
        /// only on ' ' and '\r', so a '\n' stays inside a word and is handled below. Each word is
        /// appended with one trailing space and adds its width plus one space to lineWidth. Icon
        /// rectangles are offset by BaseTextPosition, so that and Position must be set before this
        /// runs.
        /// </summary>
        void Wrap(float maxLineWidth)
        {
            string[] words = Text.Split(new char[] { ' ', '\r' });
            List<Texture2DWithPosition> textureList = new List<Texture2DWithPosition>();
            Rectangle buttonPosition;
            StringBuilder line = new StringBuilder();
            float lineWidth = 0f;
            float spaceWidth = SpriteFont.MeasureString(" ").X;
            float lineHeight = SpriteFont.MeasureString(" ").Y;
            float currentLine = 0;
            //Error handling
            if (!SpriteFont.Characters.Contains('\u00A0')) //if the characters being used don't contain the non-breaking space throw exception
            {
                throw new System.InvalidOperationException("SpriteFont must contain definition for Non-Breaking Space");
            }

            for (int i = 0; i < words.Length; i++)
            {
                // Height of everything built so far, taken before this word is added, so its Y
                // minus one line height is the top of the current last line.
                Vector2 stringSize = SpriteFont.MeasureString(line.ToString());
                // For a tag at the very start, the builder is still empty, so the measured height
                // is zero. Adding one line height keeps the icon's Y below
                // (stringSize.Y - lineHeight) from going above the text.
                if (i == 0 && words[i].StartsWith("["))
                {
                    stringSize.Y += lineHeight;
                }
                // Each recognised tag adds one icon and turns its word into the placeholder, which
                // is then measured and placed like any other word. A tag must stand alone between
                // spaces; a tag with a '\n' attached does not match.
                if (words[i] == "[Y]")
                {
                    // The icon rectangle is five space widths wide and one line high, the same
                    // size as the placeholder it stands over. X is the running line width, and Y
                    // is the top of the line being built. With spaceWidth 8 and lineHeight 20, the
                    // icon is 40x20.
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonY, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[X]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonX, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[A]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonA, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[B]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonB, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[BACK]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonBack, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[START]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonStart, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LSHOULDER]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftShoulder, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[RSHOULDER]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonRightShoulder, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LT]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftTrigger, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[RT]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonRightTrigger, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LSTICK]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftThumbstick, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LSTICKY]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftThumbstickWithY, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LSTICKUP]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftThumbstickWithUp, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[LSTICKDOWN]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonLeftThumbstickWithDown, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[RSTICK]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonRightThumbstick, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                if (words[i] == "[DPAD]")
                {
                    buttonPosition = new Rectangle((int)(lineWidth + BaseTextPosition.X), (int)(stringSize.Y - lineHeight + BaseTextPosition.Y), (int)spaceWidth * 5, (int)lineHeight);
                    textureList.Add(new Texture2DWithPosition(ControllerTexturePack.ButtonDPad, buttonPosition));
                    words[i] = fiveNonBreakSpace;
                    textureWordIndices.Add(i);
                }
                Vector2 size = SpriteFont.MeasureString(words[i]);
                if (words[i].Contains("\n"))
                {
                    // A lone '\n' word, as when a line break has spaces on both sides, only starts
                    // a new line.
                    if (words[i] == "\n")
                    {
                        line.Append("\n");
                        currentLine += 1;
                        lineWidth = 0f;
                    }
                    else
                    {
                        // A word with line breaks inside it is split into pieces, and each piece
                        // is measured and wrapped like a word.
                        string[] lineBreak = words[i].Split(new char[] { '\n' });
                        for (int x = 0; x < lineBreak.Length; x++)
                        {
                            // Every '\n' in the word starts a new line at width zero, so an
                            // empty piece between two of them stands for a blank line.
                            if (x > 0)
                            {
                                line.Append("\n");
                                currentLine += 1;
                                lineWidth = 0f;
                            }
                            // An empty piece adds nothing beyond the break above it, so a '\n' at
                            // the end of a word just ends the line.
                            if (lineBreak[x] == "")
                                continue;
                            size = SpriteFont.MeasureString(lineBreak[x]);
                            if (lineWidth + size.X < maxLineWidth)
                            {
                                line.Append(lineBreak[x] + " ");
                                lineWidth += size.X + spaceWidth;
                            }
                            else
                            {
                                if (lineBreak[x].Contains(fiveNonBreakSpace))
                                {
                                    int index = textureWordIndices.IndexOf(x);
                                    Texture2DWithPosition texture = textureList[index];
                                    texture.BasePosition.Y += (int)lineHeight;
                                    texture.Position.Y += (int)lineHeight;
                                    texture.BasePosition.X = (int)BaseTextPosition.X;
                                    texture.Position.X = (int)Position.X;
                                    textureList.RemoveAt(index);
                                    textureList.Insert(index, texture);
                                }
                                line.Append("\n" + lineBreak[x] + " ");
                                lineWidth = size.X + spaceWidth;
                                currentLine += 1;
                            }
                        }
                        currentLine += 1;
                    }
                }
                else
                {
                    // The test is strict, so a word that would make the line exactly maxLineWidth
                    // wide goes to the next line. A word wider than maxLineWidth on its own also
                    // takes the else branch, so it always starts after a break, even as the first
                    // word of the text.
                    if (lineWidth + size.X < maxLineWidth)
                    {
                        line.Append(words[i] + " ");
                        lineWidth += size.X + spaceWidth;
                    }
                    else
                    {
                        // The icon was placed from the line state before this word, at the end of
                        // the line that just ended. It moves down one line height and back to the
                        // left edge to follow its word. The updated entry is stored back at the
                        // same index so the list order still matches textureWordIndices.
                        if (words[i].Contains(fiveNonBreakSpace))
                        {
                            int index = textureWordIndices.IndexOf(i);
                            Texture2DWithPosition texture = textureList[index];
                            texture.BasePosition.Y += (int)lineHeight;
                            texture.Position.Y += (int)lineHeight;
                            texture.BasePosition.X = (int)BaseTextPosition.X;
                            texture.Position.X = (int)Position.X;
                            textureList.RemoveAt(index);
                            textureList.Insert(index, texture);
                        }
                        line.Append("\n" + words[i] + " ");
                        lineWidth = size.X + spaceWidth;
                        currentLine += 1;
                    }
                }
            }
            // Replaces whatever Textures held before; the icons are in the order their tags
            // appeared.
            Textures = textureList.ToArray();
            // Every word in Text now carries a trailing space, and every break Wrap made is a
            // '\n'.
            Text = line.ToString();
        }

        /// <summary>
        /// Steps alpha by 5 on each call between 50 and 200, turning round at each end, and then
        /// draws. Going from 200 down to 50 takes 30 calls. A starting alpha above 200, such as
        /// white's 255, is set to 200 on the first call. Because it draws as well, calling Draw in
        /// the same frame draws the text twice.
        /// </summary>
        public void Flicker(SpriteBatch spriteBatch)
        {
            if (colorUp)
            {
                if (Color.A < 200)
                {
                    Color.A += 5;
                }
                else
                {
                    colorUp = false;
                    Color.A = 200;
                }
            }
            else
            {
                if (Color.A > 50)
                {
                    Color.A -= 5;
                }
                else
                {
                    colorUp = true;
                }
            }
            Draw(spriteBatch);
        }

        /// <summary>
        /// With firstLineOnly true, pads only the first line with spaces to centre it in the box.
        /// Position does not change, so the centring is measured from the current Position.X.
        /// Otherwise this runs the whole-block CenterH.
        /// </summary>
        public void CenterH(float textBoxWidth, bool firstLineOnly)
        {
            if (firstLineOnly)
            {
                StringBuilder textBuilder = new StringBuilder();
                string[] lines = Text.Split('\n');
                Vector2 size = SpriteFont.MeasureString(lines[0]);
                int margin = (int)(textBoxWidth - size.X) / 2;
                float spaceLength = SpriteFont.MeasureString(" ").X;
                int numOfSpaces = (int)Math.Abs(margin / spaceLength);
                string spaces = new string(' ', numOfSpaces);
                textBuilder.Append(spaces);
                // The icons on the first line move right with its padding.
                int counter = lines[0].IndexOf(fiveNonBreakSpace);
                // One texture moves for each placeholder on the first line, starting at
                // Textures[0], so the first icons in Textures must be the ones on that line. Each
                // moves right by the pixel width of the added spaces.
                for (int textureCounter = 0; counter != -1; textureCounter++)
                {
                    Textures[textureCounter].Position.X += (int)(numOfSpaces * spaceLength);
                    counter = lines[0].IndexOf(fiveNonBreakSpace, counter + 1);
                }
                // Every line, including the last, gets a trailing '\n', so Text grows by one line
                // break per call.
                for (int x = 0; x < lines.Length; x++)
                {
                    textBuilder.Append(lines[x]);
                    textBuilder.Append('\n');
                }
                Text = textBuilder.ToString();
            }
            else CenterH(textBoxWidth);
        }

        /// <summary>
        /// Pads each line whose index is in linesToCenter so that it sits centred in the box. The
        /// other lines, Position and the icons are not moved. Indices past the last line are
        /// ignored, and, as in the first-line variant, every line including the last gets a
        /// trailing '\n'.
        /// </summary>
        public void CenterH(float textBoxWidth, List<int> linesToCenter)
        {
            StringBuilder textBuilder = new StringBuilder();
            string[] lines = Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (linesToCenter.Contains(i))
                {
                    Vector2 size = SpriteFont.MeasureString(lines[i]);
                    int margin = (int)(textBoxWidth - size.X) / 2;
                    float spaceLength = SpriteFont.MeasureString(" ").X;
                    int numOfSpaces = (int)Math.Abs(margin / spaceLength);
                    string spaces = new string(' ', numOfSpaces);
                    textBuilder.Append(spaces);
                }
                textBuilder.Append(lines[i]);
                textBuilder.Append('\n');

            }
            Text = textBuilder.ToString();
        }
    }
}

/*
 * Splits a string into single-character pieces laid out left to right, then animates their alpha
 * for fade-in and fade-out, drawing every piece through the given SpriteBatch on each call. The
 * constructors build the Characters array once. After that, each FadeIn or FadeOut call changes
 * alphas by fadeAmount and draws. Each piece keeps a BasePosition from layout; centering rebuilds
 * Position from it, while Move shifts only Position. The fade flags are never cleared, so each
 * fade runs once per instance.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TextInteraction
{
    public class FadingStringPositionColor
    {
        /// <summary>
        /// Holds one entry per character of the source text, in text order. Each entry is a
        /// one-character StringPositionColor with its own position, color and font.
        /// </summary>
        public StringPositionColor[] Characters;
        private bool fadeInComplete;
        public bool IsFadeInCompleted { get { return fadeInComplete; } }
        /// <summary>
        /// Set by the first FadeIn call, which zeroes every alpha. Because it is never cleared,
        /// later FadeIn calls continue from the current alpha instead of restarting.
        /// </summary>
        private bool fadeInBegun;
        private bool fadeOutComplete;
        public bool IsFadeOutCompleted { get { return fadeOutComplete; } }
        /// <summary>
        /// This is the alpha change per fade call. Starting from 0, a character needs 26 calls to
        /// reach 255: 25 steps of 10 give 250, and the next step clamps to 255.
        /// </summary>
        private byte fadeAmount = 10;


        public FadingStringPositionColor(StringPositionColor stringPositionColor)
        {
            fadeInComplete = false;
            fadeOutComplete = false;

            Characters = splitIntoCharacters(stringPositionColor);
        }
        public FadingStringPositionColor(string text, Vector2 baseTextPosition, Color color, SpriteFont spriteFont)
        {
            StringPositionColor input = new StringPositionColor(text, baseTextPosition, color, spriteFont);
            fadeInComplete = false;
            fadeOutComplete = false;

            Characters = splitIntoCharacters(input);
        }
        public FadingStringPositionColor(string text, Vector2 baseTextPosition, Color color, SpriteFont spriteFont, Color firstCharacterAlternateColor)
        {
            StringPositionColor input = new StringPositionColor(text, baseTextPosition, color, spriteFont);
            fadeInComplete = false;
            fadeOutComplete = false;

            Characters = splitIntoCharacters(input);

            // The text must be non-empty. An empty string gives an empty array, and indexing
            // element 0 then throws IndexOutOfRangeException.
            Characters[0].Color = firstCharacterAlternateColor;
        }
        public FadingStringPositionColor(string text, Vector2 baseTextPosition, Color color, SpriteFont spriteFont, Color firstCharacterAlternateColor, SpriteFont firstCharacterAlternateSpriteFont)
        {
            StringPositionColor input = new StringPositionColor(text, baseTextPosition, color, spriteFont);
            fadeInComplete = false;
            fadeOutComplete = false;

            Characters = splitIntoCharacters(input, firstCharacterAlternateSpriteFont);

            Characters[0].Color = firstCharacterAlternateColor;
        }

        /// <summary>
        /// Places characters edge to edge from the source X, each starting where the previous one's
        /// measured width ends. For example, with widths 10 and 12 starting from X 100, the first
        /// three characters start at 100, 110 and 122. BasePosition gets the same X so that
        /// centering can rebuild from it later.
        /// </summary>
        private StringPositionColor[] splitIntoCharacters(StringPositionColor stringPositionColor)
        {
            StringPositionColor[] toReturn = new StringPositionColor[stringPositionColor.Text.Length];

            float lastCharPosition = stringPositionColor.Position.X;

            for (int i = 0; i < toReturn.Length; i++)
            {
                toReturn[i] = stringPositionColor.Substring(i, 1);
                toReturn[i].Position.X = lastCharPosition;
                toReturn[i].BasePosition.X = lastCharPosition;
                lastCharPosition += toReturn[i].Measure().X;
            }

            return toReturn;
        }
        private StringPositionColor[] splitIntoCharacters(StringPositionColor stringPositionColor, SpriteFont firstCharacterAlternateSpriteFont)
        {
            StringPositionColor[] toReturn = new StringPositionColor[stringPositionColor.Text.Length];

            float lastCharPosition = stringPositionColor.Position.X;

            float heightDifferenceFirstChar = 0;

            for (int i = 0; i < toReturn.Length; i++)
            {
                toReturn[i] = stringPositionColor.Substring(i, 1);

                // Only the first character uses the alternate font, and it keeps the source Y.
                if (i == 0)
                {
                    toReturn[i].SpriteFont = firstCharacterAlternateSpriteFont;
                    heightDifferenceFirstChar = toReturn[0].Measure().Y;
                }
                else
                {
                    // Each later character drops by three quarters of its own height; for example,
                    // a character 20 tall moves down 15.
                    toReturn[i].Position.Y += (toReturn[i].Measure().Y - (toReturn[i].Measure().Y / 4));
                    toReturn[i].BasePosition.Y += (toReturn[i].Measure().Y - (toReturn[i].Measure().Y / 4));
                }

                toReturn[i].Position.X = lastCharPosition;
                toReturn[i].BasePosition.X = lastCharPosition;
                // Advances by 1.25 times the measured width, so an 8-wide character leaves the
                // next one starting 10 further right.
                lastCharPosition += toReturn[i].Measure().X + (toReturn[i].Measure().X / 4);
            }

            return toReturn;
        }

        public void FadeIn(SpriteBatch spriteBatch)
        {
            FadeIn(spriteBatch, true);
        }
        public void FadeIn(SpriteBatch spriteBatch, bool fadeByCharacter)
        {
            if (!fadeInComplete)
            {
                if (!fadeInBegun)
                {
                    for (int i = 0; i < Characters.Length; i++)
                    {
                        // This runs only on the first call, so the fade-in always starts from
                        // fully transparent, whatever alpha the constructor's colors had.
                        Characters[i].Color.A = 0;
                    }
                    fadeInBegun = true;
                }

                for (int i = 0; i < this.Characters.Length; i++)
                {
                    if (fadeByCharacter)
                    {
                        // When i is 0, reading Characters[i - 1] throws IndexOutOfRangeException,
                        // and the catch fades the first character unconditionally. Each later
                        // character starts only once its left neighbour passes 230, which takes 24
                        // calls from 0. Because the loop runs in order, it sees the value its
                        // neighbour was given in this same call.
                        try
                        {
                            if (this.Characters[i - 1].Color.A > 230 && Characters[i].Color.A < 255)
                            {
                                // The sum is computed as an int, so the test sees values above 255
                                // instead of a wrapped byte. The clamp then keeps 250 + 10 at 255.
                                if (Characters[i].Color.A + fadeAmount > 255) Characters[i].Color.A = 255;
                                else Characters[i].Color.A += fadeAmount;
                            }
                        }
                        catch(IndexOutOfRangeException e)
                        {
                            if (Characters[0].Color.A < 255)
                            {
                                if (Characters[0].Color.A + fadeAmount > 255) Characters[0].Color.A = 255;
                                else Characters[0].Color.A += fadeAmount;
                            }
                        }
                    }
                    else
                    {
                        if (Characters[i].Color.A < 255)
                        {
                            if (Characters[i].Color.A + fadeAmount > 255) Characters[i].Color.A = 255;
                            else Characters[i].Color.A += fadeAmount;
                        }
                    }
                    Characters[i].Draw(spriteBatch);
                }

                // Only the last character is checked; in per-character mode it is also the last to
                // start.
                if (Characters[Characters.Length - 1].Color.A == 255)
                    fadeInComplete = true;
            }

            else
            {
                // Once the fade-in is complete, alphas are left alone and each call just redraws
                // the text.
                for (int i = 0; i < this.Characters.Length; i++)
                {
                    Characters[i].Draw(spriteBatch);
                }
            }
        }

        public void FadeOut(SpriteBatch spriteBatch)
        {
            // Defaults to fading all characters together, whereas FadeIn defaults to
            // per-character.
            FadeOut(spriteBatch, false);
        }
        /// <summary>
        /// Starts from whatever alpha each character already has, with no reset. In per-character
        /// mode, a character dims only once its left neighbour is below 25; starting from 255, that
        /// takes 24 calls, which leave 15.
        /// </summary>
        public void FadeOut(SpriteBatch spriteBatch, bool fadeByCharacter)
        {
            if (!fadeOutComplete)
            {
                for (int i = 0; i < this.Characters.Length; i++)
                {
                    if (fadeByCharacter)
                    {
                        try
                        {
                            if (this.Characters[i - 1].Color.A < 25 && Characters[i].Color.A > 0)
                            {
                                // The difference is an int, so a result below zero is caught by
                                // the test and clamped to 0 instead of wrapping.
                                if (Characters[i].Color.A - fadeAmount < 0) Characters[i].Color.A = 0;
                                else Characters[i].Color.A -= fadeAmount;
                            }
                        }
                        catch(IndexOutOfRangeException e)
                        {
                            if (Characters[0].Color.A > 0)
                            {
                                if (Characters[0].Color.A - fadeAmount < 0) Characters[0].Color.A = 0;
                                else Characters[0].Color.A -= fadeAmount;
                            }
                        }
                    }
                    else
                    {
                        if (Characters[i].Color.A > 0)
                        {
                            if (Characters[i].Color.A - fadeAmount < 0) Characters[i].Color.A = 0;
                            else Characters[i].Color.A -= fadeAmount;
                        }
                    }
                    Characters[i].Draw(spriteBatch);

                    // Only the last character's alpha decides completion. After completion, a call
                    // draws nothing, so the text disappears.
                    if (Characters[Characters.Length - 1].Color.A == 0)
                        fadeOutComplete = true;
                }
            }
        }

        #region Format

        /// <summary>
        /// Horizontal and vertical centering touch different axes, so the order of the two calls
        /// does not change the result.
        /// </summary>
        public void Center(float textBoxWidth, float textBoxHeight)
        {
            CenterH(textBoxWidth);
            CenterV(textBoxHeight);
        }
        public void CenterH(float textBoxWidth)
        {
            float toAdd = 0;

            float stringWidth = 0;
            for (int i = 0; i < Characters.Length; i++)
            {
                // The width reaches the furthest right edge of any letter as laid out, so the
                // extra quarter spacing of the alternate-font layout counts too.
                stringWidth = Math.Max(stringWidth, Characters[i].BasePosition.X + Characters[i].Measure().X - Characters[0].BasePosition.X);
            }

            // Example: a 300-wide box with 200 pixels of text adds 50.
            toAdd = (textBoxWidth - stringWidth) / 2;

            for (int i = 0; i < Characters.Length; i++)
            {
                // Position is rebuilt from BasePosition, so repeated calls don't accumulate, and
                // any earlier Move on this axis is discarded.
                Characters[i].Position.X = Characters[i].BasePosition.X + toAdd;
            }
        }
        public void CenterV(float textBoxHeight)
        {
            float toAdd = 0;

            float stringHeight = 0;
            for (int i = 0; i < Characters.Length; i++)
            {
                // The height used is that of the tallest single character, not the vertical span
                // of the laid-out pieces.
                if (Characters[i].Measure().Y > stringHeight) stringHeight = Characters[i].Measure().Y;
            }

            // For example, a 100-tall box with a 40-tall character adds 30 to each BasePosition.Y,
            // which keeps the alternate layout's drop for later characters.
            toAdd = (textBoxHeight - stringHeight) / 2;

            for (int i = 0; i < Characters.Length; i++)
            {
                Characters[i].Position.Y = Characters[i].BasePosition.Y + toAdd;
            }
        }

        #endregion

        public void Move(Vector2 amount)
        {
            // Shifts only Position, so a later Center call, which rebuilds from BasePosition,
            // undoes this move.
            for (int i = 0; i < Characters.Length; i++) Characters[i].Position += amount;
        }

        public Vector2 Measure()
        {
            Vector2 toReturn = new Vector2(0, 0);

            // The height comes from the first character only. The width sums each character's own
            // measured width, leaving out the extra quarter spacing of the alternate-font layout.
            // An empty Characters array makes Characters[0] throw.
            toReturn.Y = Characters[0].Measure().Y;

            for (int i = 0; i < Characters.Length; i++)
            {
                toReturn.X += Characters[i].Measure().X;
            }

            return toReturn;
        }
    }
}

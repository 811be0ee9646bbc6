/*
 * Holds a piece of text with its font, color and screen position, and lays it out for drawing with
 * an XNA SpriteBatch. One constructor word-wraps the text to a maximum width. CenterH and
 * RightJustify then align the lines by padding shorter ones with leading spaces and shifting the
 * whole block by the widest line's gap, while CenterV shifts it vertically. Position is where the
 * text is drawn, and BasePosition is the anchor that centering restarts from, so Move shifts both.
 * A small struct pairs a texture with a current and a base rectangle.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TextInteraction
{
  public class StringPositionColor
  {
    public string Text;
    public Vector2 Position;
    public Color Color;
    public SpriteFont SpriteFont;
    public Vector2 BasePosition;
    /// <summary>
    /// Direction of the Flicker fade: true while alpha rises toward 200, false while it falls
    /// toward 50.
    /// </summary>
    bool colorUp;

    public StringPositionColor(string text, Vector2 baseTextPosition, Color color, SpriteFont spriteFont, float maxLineWidth)
    {
      Text = text;
      Position = baseTextPosition;
      Color = color;
      SpriteFont = spriteFont;
      BasePosition = baseTextPosition;
      colorUp = true;
      // Wrap runs last because it measures words with SpriteFont and rewrites Text in place.
      Wrap(maxLineWidth);
    }

    public StringPositionColor(string text, Vector2 baseTextPosition, Color color, SpriteFont spriteFont)
    {
      Text = text;
      Position = baseTextPosition;
      Color = color;
      SpriteFont = spriteFont;
      BasePosition = baseTextPosition;
      colorUp = true;
    }

    public StringPositionColor(StringPositionColor stringPositionColor)
    {
      Text = stringPositionColor.Text;
      // Position is taken from the source's BasePosition, so the copy starts at the anchor and
      // drops any offset the source applied without moving its base.
      Position = stringPositionColor.BasePosition;
      Color = stringPositionColor.Color;
      SpriteFont = stringPositionColor.SpriteFont;
      BasePosition = stringPositionColor.BasePosition;
      colorUp = stringPositionColor.colorUp;
    }

    public void CenterH(float textBoxWidth)
    {
      CenterH(textBoxWidth, true);
    }

    public void CenterH(float textBoxWidth, bool moveBasePosition)
    {
      Position = BasePosition;
      StringBuilder sb = new StringBuilder();
      // Starting at 10000 lets the first measured line replace it, so it ends as the gap of the
      // widest line, which places the whole block.
      float minSpacer = 10000;
      string[] lines = this.Text.Split('\n');
      float spacer;
      for (int i = 0; i < lines.Length; ++i)
      {
        Vector2 vect = SpriteFont.MeasureString(lines[i]);
        spacer = (textBoxWidth - vect.X) / 2;
        if (spacer < minSpacer)
          minSpacer = spacer;
      }
      for (int i = 0; i < lines.Length; ++i)
      {
        Vector2 vect = SpriteFont.MeasureString(lines[i]);
        spacer = (textBoxWidth - vect.X) / 2;
        if (spacer != minSpacer)
        {
          float spacerDiff = SpriteFont.MeasureString(" ").X;
          // Narrower lines get enough spaces to cover the difference from the widest line's gap,
          // rounded down. Example: in a 200-wide box a 160-wide line gives minSpacer 20, and a
          // 100-wide line gives spacer 50; with 10-wide spaces it gets 3 spaces, and the block
          // moves right by 20.
          int numberSpaces = (int)Math.Abs((spacer - minSpacer) / spacerDiff);
          string charsToAppend = new string(' ', numberSpaces);
          sb.Append(charsToAppend);
        }
        sb.Append(lines[i]);
        if (i != lines.Length - 1)
          sb.Append("\n");
      }
      Position.X += minSpacer;
      // Passing false keeps the anchor, so a later call measures from the same point, but Text
      // keeps its padding either way.
      if (moveBasePosition)
        BasePosition.X += minSpacer;
      Text = sb.ToString();
    }

    public void CenterV(float textBoxHeight)
    {
      CenterV(textBoxHeight, true);
    }

    public void CenterV(float textBoxHeight, bool moveBasePosition)
    {
      Position = BasePosition;
      Vector2 vect = SpriteFont.MeasureString(Text);
      // The height of all lines together is measured. Example: a 100-high box and 30-high text
      // give an offset of 35, cast to int before it is added.
      float spacer = (textBoxHeight / 2) - (vect.Y / 2);
      Position.Y += (int)spacer;
      if (moveBasePosition)
        BasePosition.Y += (int)spacer;
    }

    public void Center(float textBoxWidth, float textBoxHeight)
    {
      // CenterV resets Position to BasePosition, which CenterH has just moved, so the horizontal
      // offset carries over.
      CenterH(textBoxWidth);
      CenterV(textBoxHeight);
    }

    public void Center(float textBoxWidth, float textBoxHeight, bool moveBasePosition)
    {
      CenterH(textBoxWidth, moveBasePosition);
      CenterV(textBoxHeight, moveBasePosition);
    }

    /// <summary>
    /// Pads the lines like CenterH but uses the full leftover width. It does not reset Position to
    /// BasePosition first and always moves BasePosition.
    /// </summary>
    public void RightJustify(float textBoxWidth)
    {
      StringBuilder sb = new StringBuilder();
      float minSpacer = 10000;
      string[] lines = this.Text.Split('\n');
      float spacer;
      for (int i = 0; i < lines.Length; ++i)
      {
        Vector2 vect = SpriteFont.MeasureString(lines[i]);
        spacer = (textBoxWidth - vect.X);
        if (spacer < minSpacer)
          minSpacer = spacer;
      }
      for (int i = 0; i < lines.Length; ++i)
      {
        Vector2 vect = SpriteFont.MeasureString(lines[i]);
        spacer = (textBoxWidth - vect.X);
        if (spacer != minSpacer)
        {
          float spacerDiff = SpriteFont.MeasureString(" ").X;
          int numberSpaces = (int)Math.Abs((spacer - minSpacer) / spacerDiff);
          string charsToAppend = new string(' ', numberSpaces);
          sb.Append(charsToAppend);
        }
        sb.Append(lines[i]);
        if (i != lines.Length - 1)
          sb.Append("\n");
      }
      Position.X += minSpacer;
      BasePosition.X += minSpacer;
      Text = sb.ToString();
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      float percent = Color.A / 255.0f;
      // Color * float scales all four channels, so alpha also dims RGB. With A at 200 the factor
      // is about 0.78.
      spriteBatch.DrawString(SpriteFont, Text, Position, Color * percent);
    }

    public void Flicker(SpriteBatch spriteBatch)
    {
      // Each call moves alpha one step of 5, up to 200, then down while it is above 50, then up
      // again.
      if (colorUp)
      {
        if (Color.A < 200)
          Color.A += 5;
        else
        {
          colorUp = false;
          Color.A = 200;
        }
      }
      else
      {
        if (Color.A > 50)
          Color.A -= 5;
        else
        {
          colorUp = true;
        }
      }
      Draw(spriteBatch);
    }

    /// <summary>
    /// Returns substring, does not change Position, no wrapping
    /// </summary>
    public StringPositionColor Substring(int index, int length)
    {
      string subString = Text.Substring(index, length);
      return new StringPositionColor(subString, BasePosition, Color, SpriteFont);
    }

    /// <summary>
    /// Substring from index, does not change Position, no wrapping
    /// </summary>
    public StringPositionColor Substring(int index)
    {
      string subString = Text.Substring(index);
      return new StringPositionColor(subString, BasePosition, Color, SpriteFont);
    }

    public Vector2 Measure()
    {
      return SpriteFont.MeasureString(Text);
    }

    public Vector2 Measure(int roundToNearest)
    {
      Vector2 vect = SpriteFont.MeasureString(Text);
      vect.X = (int)vect.X;
      vect.Y = (int)vect.Y;
      // Adds up to the next multiple after truncation. Example: 37 with a step of 8 becomes 40,
      // and a size already on a multiple, like 40, becomes 48.
      vect.X += roundToNearest - (vect.X % roundToNearest);
      vect.Y += roundToNearest - (vect.Y % roundToNearest);

      return vect;
    }

    public void Move(Vector2 amount)
    {
      Position += amount;
      BasePosition += amount;
    }

    void Wrap(float maxLineWidth)
    {
      // The text is split only on spaces and carriage returns, so any '\n' stays inside a word and
      // is handled below.
      string[] words = Text.Split(new char[] { ' ', '\r' });

      StringBuilder sb = new StringBuilder();

      float currentLineWidth = 0;
      float spaceWidth = SpriteFont.MeasureString(" ").X;
      float multiplier = 0;
      for (int i = 0; i < words.Length; ++i)
      {
        Vector2 vect = SpriteFont.MeasureString(words[i]);

        if (words[i].Contains("\n")) // This has a line redirect
        {
          if (words[i] == "\n") // Separate \n basically
          {
            sb.Append("\n");
            ++multiplier;
            currentLineWidth = 0;
          }
          else // \nString, means at least 1 \n and a string both
          {
            string[] subWords = words[i].Split('\n');
            for (int j = 0; j < subWords.Length; ++j)
            {
              // Every line break in the word starts a new line, so an empty part between two of
              // them stands for a blank line.
              if (j > 0)
              {
                sb.Append("\n");
                ++multiplier;
                currentLineWidth = 0;
              }
              if (subWords[j] != "")
              {
                vect = SpriteFont.MeasureString(subWords[j]);
                // The fit is greedy, and every placed word counts a trailing space. Example: with
                // a max of 100, a space of 5 and words 40, 40 and 30, the width goes 45, then 90,
                // and 90+30 is not under 100, so 30 starts a new line at 35.
                if (currentLineWidth + vect.X < maxLineWidth)
                {
                  sb.Append(subWords[j] + " ");
                  currentLineWidth += vect.X + spaceWidth;
                }
                else
                {
                  sb.Append("\n" + subWords[j] + " ");
                  currentLineWidth = vect.X + spaceWidth;
                  ++multiplier;
                }
              }
            }
            ++multiplier;
          }
        }
        else if (currentLineWidth + vect.X < maxLineWidth)
        {
          sb.Append(words[i] + " ");
          currentLineWidth += vect.X + spaceWidth;
        }
        else
        {
          sb.Append("\n" + words[i] + " ");
          currentLineWidth = vect.X + spaceWidth;
          ++multiplier;
        }
      }

      Text = sb.ToString();
    }
  }


  /// <summary>
  /// Pairs a texture with a destination rectangle. The constructor sets the current and base
  /// rectangles to the same value.
  /// </summary>
  public struct Texture2DWithPosition
  {
    public Texture2D Texture;
    public Rectangle Position;
    public Rectangle BasePosition;

    public Texture2DWithPosition(Texture2D texture, Rectangle position)
    {
      Texture = texture;
      Position = position;
      BasePosition = position;
    }
  }
}

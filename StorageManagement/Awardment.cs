/*
 * Holds one awardment's name and achieved flag, and builds two captions for it. The in-game
 * caption is two lines, name and score, placed low on a 1280-wide screen. The out-of-game caption
 * is one line with name, description and score. Draw picks between them by its inGame flag.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace StorageManagement
{
  public  class Awardment
    {
      public bool IsAchieved;
      public string Name;
      TextInteraction.StringPositionColor inGameDisplayText;
      public readonly TextInteraction.StringPositionColor outOfGameDisplayText;
      public Awardment(string name, string description, int score, bool achieved, SpriteFont spriteFont)
      {
          IsAchieved = achieved;
          Name = name;
          inGameDisplayText = new TextInteraction.StringPositionColor(name + "\n" + score, new Vector2(0, 648), Color.Tomato, spriteFont);
          inGameDisplayText.CenterH(1280);
          // Moves the caption up by its measured height, so a caption whose top started at 648
          // ends with its bottom edge there.
          inGameDisplayText.Move(new Vector2(0, -inGameDisplayText.Measure().Y));
          // Example: "Combo" with "   - ONE FOUNDATION: Score a run of 5" and 5 gives "Combo   -
          // ONE FOUNDATION: Score a run of 5 - 5".
          outOfGameDisplayText = new TextInteraction.StringPositionColor(name + description + " - " + score, new Vector2(0, 0), Color.Tomato, spriteFont);
      }
      public void Draw(SpriteBatch spriteBatch, bool inGame)
      {
          if (inGame)
              inGameDisplayText.Draw(spriteBatch);
          else
              outOfGameDisplayText.Draw(spriteBatch);

      }
    }
}

namespace MenuManagement {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using TextInteraction;

    /// <summary>
    /// Defines the <see cref="PlainTextMenuItem" />
    /// </summary>
    public class PlainTextMenuItem {
        /// <summary>
        /// Defines the Text
        /// </summary>
        public StringPositionColor Text;

        /// <summary>
        /// Defines the IsUsingDescription
        /// </summary>
        public bool IsUsingDescription;

        /// <summary>
        /// Defines the Description
        /// </summary>
        public StringPositionColor Description;

        /// <summary>
        /// Defines the IsSelectable
        /// </summary>
        public bool IsSelectable;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlainTextMenuItem"/> class.
        /// </summary>
        /// <param name="text">The text<see cref="string"/></param>
        /// <param name="position">The position<see cref="Vector2"/></param>
        /// <param name="color">The color<see cref="Color"/></param>
        /// <param name="spriteFont">The spriteFont<see cref="SpriteFont"/></param>
        /// <param name="immediateSelectionPossible">The immediateSelectionPossible<see cref="bool"/></param>
        public PlainTextMenuItem(string text, Vector2 position, Color color, SpriteFont spriteFont, bool immediateSelectionPossible) {
            // The string constructor always builds a new text object and turns the description
            // off.
            Text = new StringPositionColor(text, position, color, spriteFont);
            IsUsingDescription = false;
            IsSelectable = immediateSelectionPossible;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlainTextMenuItem"/> class.
        /// </summary>
        /// <param name="text">The text<see cref="StringPositionColor"/></param>
        /// <param name="immediateSelectionPossible">The immediateSelectionPossible<see cref="bool"/></param>
        public PlainTextMenuItem(StringPositionColor text, bool immediateSelectionPossible) {
            // This constructor keeps the given text object instead of copying it, so the menu's
            // moves and recolouring act on that same object. IsUsingDescription keeps its default
            // of false.
            Text = text;
            IsSelectable = immediateSelectionPossible;
        }

        /// <summary>
        /// The Draw
        /// </summary>
        /// <param name="spritebatch">The spritebatch<see cref="SpriteBatch"/></param>
        public void Draw(SpriteBatch spritebatch) {
            Text.Draw(spritebatch);
            // The description draws only when IsUsingDescription is set. Description must be
            // assigned before that flag is turned on.
            if (IsUsingDescription)
                Description.Draw(spritebatch);
        }
    }
}

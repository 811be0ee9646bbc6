using System;

namespace Cards
{
    /// <summary>
    /// Enum of playing card suits
    /// </summary>
    public enum Suit
    {
        /// <summary>
        /// These numbers give the enum order, which loadBaseDeck does not follow.
        /// </summary>
        Clubs = 0,
        Diamonds = 1,
        Hearts = 2,
        Spades = 3
    }
}

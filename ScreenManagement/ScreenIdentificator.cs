/*
 * Declares two enums, ScoreBoard and ScreenCollection; the four ScoreBoard names also appear among
 * the ScreenCollection members.
 */
using Cards;
using ScoreBoardManagement;

namespace ScreenManagement
{
    public enum ScoreBoard
    {
        Demon,
        SuperDemon,
        OneFoundation,
        Calculation,
    }
    public enum ScreenCollection
    {
        Background,
        MainMenu,
        SuperDemon,
        Defeat,
        Victory,
        Help,
        Options,
        Restart,
        /// <summary>
        /// Values follow declaration order, so Demon here is 8 while ScoreBoard.Demon is 0, and a
        /// plain cast between the enums would not match like-named members.
        /// </summary>
        Demon,
        OneFoundation,
        Calculation,
        ExitConfirmation,
        Awardments,
        Scores,
        TrialError,
        Credits,
    }
}

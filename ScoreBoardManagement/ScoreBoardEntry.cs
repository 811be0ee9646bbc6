/*
 * Holds one player's score on a board together with flags that decide how it is shared and shown.
 * The PlayerIndex constructor reads these flags from the signed-in profile, and the other
 * constructor takes them as given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using InputManagement;
namespace ScoreBoardManagement
{
    public class ScoreBoardEntry
    {
        #region Class fields
        public string GamerTag;
        public int Score;
        public bool LocalProfile;
        public bool SharingEnabled;
        public bool DisplayInLocal;
        #endregion

        #region Constructors
        /// <summary>
        /// LocalProfile is false only for a profile signed in to Live that is not a guest, and
        /// SharingEnabled follows the profile's trade-content privilege.
        /// </summary>
        public ScoreBoardEntry(PlayerIndex playerIndex, int score)
        {
            GamerTag = Gamer.SignedInGamers[playerIndex].Gamertag;
            DisplayInLocal = true;
            if (Gamer.SignedInGamers[playerIndex].IsSignedInToLive && !Gamer.SignedInGamers[playerIndex].IsGuest)
                LocalProfile = false;
            else
                LocalProfile = true;

            if (Gamer.SignedInGamers[playerIndex].Privileges.AllowTradeContent)
                SharingEnabled = true;
            else
                SharingEnabled = false;

            this.Score = score;
        }
        public ScoreBoardEntry(string gamerTag, int score, bool localProfile, bool sharingEnabled, bool displayInLocal)
        {
            this.GamerTag = gamerTag;
            this.LocalProfile = localProfile;
            this.Score = score;
            this.SharingEnabled = sharingEnabled;
            this.DisplayInLocal = displayInLocal;
        }
        #endregion
    }
}

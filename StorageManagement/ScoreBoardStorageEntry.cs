/*
 * A plain value record for one scoreboard row; StorageManager writes its five fields as one
 * comma-separated text line and parses them back on load.
 */
namespace StorageManagement
{
    public struct ScoreBoardStorageEntry
    {
        public string GamerTag;
        public int Score;
        public bool LocalProfile;
        public bool SharingEnabled;
        public bool DisplayInLocal;
        public ScoreBoardStorageEntry(string gamerTag, int score, bool localProfile, bool sharingEnabled, bool displayInLocal)
        {
            GamerTag = gamerTag;
            Score = score;
            LocalProfile = localProfile;
            SharingEnabled = sharingEnabled;
            DisplayInLocal = displayInLocal;
        }
    } 
}

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Net;
using InputManagement;
namespace ScoreBoardManagement
{
    public class ScoreBoardManager
    {
        #region Class fields
        public List<ScoreBoardEntry>[] Scoreboards;
        public ConnectionManager ConnectionManager;
        #endregion

        #region Constructors
        public ScoreBoardManager(InputManager inputManager, int numberOfBoards)
        {
            // One list per board. Every AddScore overload and every received packet picks a board
            // by its index in this array.
            Scoreboards = new List<ScoreBoardEntry>[numberOfBoards];

            for (int i = 0; i < Scoreboards.Length; i++)
                Scoreboards[i] = new List<ScoreBoardEntry>();

            this.ConnectionManager = new ConnectionManager(inputManager, this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a score to a scoreboard for the player associated with the player Index
        /// </summary>
        /// <param name="scoreBoardIndex">Scoreboard's index</param>
        /// <param name="playerIndex">Player's index</param>
        /// <param name="score">The score player has got</param>
        public void AddScore(int scoreBoardIndex, PlayerIndex playerIndex, int score)
        {
            ScoreBoardEntry newScoreBoardEntry = new ScoreBoardEntry(playerIndex, score);
            AddScore(scoreBoardIndex, newScoreBoardEntry);
        }
        /// <summary>
        /// Overloading method, used to manually add new entries from remote gamers
        /// </summary>
        /// <param name="scoreBoardIndex">scoreBoardIndex</param>
        /// <param name="gamerTag">the gamer tag that we want to add</param>
        /// <param name="score">the score of the player</param>
        /// <param name="localProfile">if it's a local profile or not</param>
        /// <param name="sharingEnabled">can the local player share his scores with the remote player</param>
        /// <param name="displayInLocal">displays the score locally too</param>
        public void AddScore(int scoreBoardIndex, string gamerTag, int score, bool localProfile, bool sharingEnabled, bool displayInLocal)
        {
            ScoreBoardEntry newScoreBoardEntry = new ScoreBoardEntry(gamerTag, score, localProfile, sharingEnabled, displayInLocal);
            AddScore(scoreBoardIndex, newScoreBoardEntry);
        }
        /// <summary>
        /// Helper overloading function, sends the entry to the specified list inside the scoreboards array
        /// </summary>
        private void AddScore(int scoreBoardIndex, ScoreBoardEntry entry)
        {
            Scoreboards[scoreBoardIndex].Add(entry);
        }
        /// <summary>
        /// Sort the score of the players
        /// </summary>
        public void SortScores()
        {
            for (int i = 0; i < Scoreboards.Length; i++)
            {
                if (Scoreboards[i].Count > 0)
                {
                    // Duplicates are removed before sorting, so each player shows up once with
                    // their best score. FilterDuplicates empties the list it is given, which is
                    // why the result is stored back.
                    Scoreboards[i] = FilterDuplicates(Scoreboards[i]);
                    Scoreboards[i] = SortByScore(Scoreboards[i]);
                }
            }
        }
        /// <summary>
        /// Removes duplicate entries and only keeps the higher score per user
        /// </summary>
        private List<ScoreBoardEntry> FilterDuplicates(List<ScoreBoardEntry> listToFilter)
        {
            List<ScoreBoardEntry> finalList = new List<ScoreBoardEntry>();
            while (listToFilter.Count > 0)
            {
                if (finalList.Count > 0)
                {
                    bool foundMatch = false;
                    for (int i = 0; i < finalList.Count; i++)
                    {
                        if (!foundMatch)
                        {
                            // On equal scores the entry already kept stays. A replaced entry moves
                            // to the end of finalList, and the sort that follows reorders the list
                            // anyway.
                            if (finalList[i].GamerTag == listToFilter[0].GamerTag)
                            {
                                if (finalList[i].LocalProfile == listToFilter[0].LocalProfile)
                                {
                                    foundMatch = true;
                                    if (finalList[i].Score < listToFilter[0].Score)
                                    {
                                        // The loop goes on after a match. The foundMatch flag
                                        // stops any further comparison against listToFilter[0],
                                        // which by then refers to the next entry.
                                        finalList.RemoveAt(i);
                                        finalList.Add(listToFilter[0]);
                                        listToFilter.RemoveAt(0);
                                        
                                    }
                                    else
                                    {
                                        listToFilter.RemoveAt(0);
                                        
                                    }
                                }
                            }
                        }
                    }
                    if (!foundMatch)
                    {
                        finalList.Add(listToFilter[0]);
                        listToFilter.RemoveAt(0);
                    }
                }
                else
                {
                    finalList.Add(listToFilter[0]);
                    listToFilter.RemoveAt(0);
                }
            }
            return finalList;
        }
        /// <summary>
        /// Very simple, yet very useful selection sorting algorithm, gets the list and sorts it based on score
        /// </summary>
        private List<ScoreBoardEntry> SortByScore(List<ScoreBoardEntry> listToSort)
        {
            List<ScoreBoardEntry> finalList = new List<ScoreBoardEntry>();
            while (listToSort.Count > 0)
            {
                int largestIndex = listToSort.Count-1;
                for (int i = 0; i < listToSort.Count; i++)
                {
                    if (listToSort[i].Score > listToSort[largestIndex].Score)
                        largestIndex = i;
                }
                finalList.Add(listToSort[largestIndex]);
                listToSort.RemoveAt(largestIndex);
            }
            return finalList;
        }
        /// <summary>
        /// Shares the scores with other players, must be called at least once per session
        /// </summary>
        public void ShareScores()
        {
            // Needs a live session with at least one local gamer. Update only calls this after it
            // has checked that the session exists and is not disposed.
            LocalNetworkGamer localGamer = this.ConnectionManager.CurrentNetworkSession.LocalGamers[0];
            PacketWriter packetWriter = new PacketWriter();
            if (this.ConnectionManager.CurrentNetworkSession.RemoteGamers.Count > 0)
            {
                for (int i = 0; i < Scoreboards.Length; i++)
                {
                    if (Scoreboards[i].Count > 0)
                    {
                        for (int j = 0; j < Scoreboards[i].Count; j++)
                        {
                            // Only entries not marked LocalProfile that allow sharing are sent.
                            // Received entries are stored with sharing on, so they are sent again
                            // to later peers.
                            if (!Scoreboards[i][j].LocalProfile && Scoreboards[i][j].SharingEnabled)
                            {
                                // Each packet holds one entry as an int, a string and an int. The
                                // receiving loop below must read them in the same order.
                                packetWriter.Write(i);
                                packetWriter.Write(Scoreboards[i][j].GamerTag);
                                packetWriter.Write(Scoreboards[i][j].Score);
                                // SendDataOptions.None sends without any delivery or ordering
                                // guarantee, so a score can be lost or arrive out of order.
                                localGamer.SendData(packetWriter, SendDataOptions.None);
                            }
                        }
                    }
                }
            }
            PacketReader packetReader = new PacketReader();
            // Runs even when there are no remote gamers, so the incoming queue is always drained.
            while (localGamer.IsDataAvailable)
            {
                NetworkGamer networkGamer;
                localGamer.ReceiveData(packetReader, out networkGamer);
                // Packets from this machine's own gamers are ignored so local scores are not added
                // twice.
                if (!networkGamer.IsLocal)
                {
                    //receiving data
                    int scoreBoardIndex = packetReader.ReadInt32();
                    string gamerTag = packetReader.ReadString();
                    int receivedScore = packetReader.ReadInt32();

                    // A board index outside the array, or a slot with no list, is dropped instead
                    // of throwing.
                    if (scoreBoardIndex < 0 || scoreBoardIndex >= Scoreboards.Length || Scoreboards[scoreBoardIndex] == null)
                        continue;

                    // Remote scores are marked non-local, sharing-enabled and not displayed
                    // locally.
                    AddScore(scoreBoardIndex, gamerTag, receivedScore, false, true, false);
                }
            }
            // Every frame sends every shared entry again, and received entries are sent on, so
            // the copies are folded together here or the boards and the traffic grow each frame.
            SortScores();
        }
        #endregion
    }
}

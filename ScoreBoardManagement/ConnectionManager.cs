/*
 * Keeps player one in a SystemLink network session, which the owning ScoreBoardManager uses to
 * swap scores. Each Update either advances the live session and has the parent share scores, or
 * calls NewSession. NewSession searches asynchronously, then joins a randomly picked session or
 * hosts one when none is found. The isFinding flag and the stopwatch are shared with the async
 * callbacks, which set CurrentNetworkSession outside Update; the flag blocks new searches and the
 * stopwatch ends a session after a time limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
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
    public class ConnectionManager
    {
        /// <summary>
        /// Assigned only in the join or create callbacks; Update treats null or disposed as having
        /// no session and asks for a new one.
        /// </summary>
        public NetworkSession CurrentNetworkSession;
        /// <summary>
        /// Started when a session is assigned and reset only after the timed-out session has been
        /// disposed.
        /// </summary>
        Stopwatch currentNetworkSessionTime;
        /// <summary>
        /// Stays true while a find, join or create is pending, so Update does not start another one
        /// each frame. It is cleared after the session is disposed on timeout, or when a find or
        /// join fails.
        /// </summary>
        bool isFinding;
        InputManager inputManager;
        ScoreBoardManager parentScoreBoardManager;

        /// <summary>
        /// The input manager supplies player one's index for sign-in checks, and the parent
        /// receives the ShareScores call each frame a session is live.
        /// </summary>
        public ConnectionManager(InputManager inputManager, ScoreBoardManager parent)
        {
            this.currentNetworkSessionTime = new Stopwatch();
            this.isFinding = false;
            this.inputManager = inputManager;
            this.parentScoreBoardManager = parent;
        }
        /// <summary>
        /// Meant to run every frame, so NewSession is called repeatedly while no session exists and
        /// relies on isFinding to avoid stacking searches.
        /// </summary>
        public void Update()
        {
            if (CurrentNetworkSession != null && !CurrentNetworkSession.IsDisposed)
            {
                CurrentNetworkSession.Update();
                parentScoreBoardManager.ShareScores();
            }
            else
            {
                NewSession();
            }
            // Once the Minutes part of the stopwatch's elapsed time goes above 15, the session is
            // dropped and the flag cleared, so a later Update searches again.
            if (currentNetworkSessionTime.Elapsed.Minutes > 15)
            {
                CurrentNetworkSession.Dispose();
                if (CurrentNetworkSession.IsDisposed)
                {
                    currentNetworkSessionTime.Reset();
                    isFinding = false;
                }
            }
        }
        /// <summary>
        /// Returns without doing anything while isFinding is set, when player one is not signed in,
        /// in trial mode, or without the online-sessions privilege; otherwise it only starts async
        /// work.
        /// </summary>
        public void NewSession()
        {
            if (!isFinding)
            {
                List<SignedInGamer> gamers = new List<SignedInGamer>();
                // Player one is the only local gamer, used for both the find and the create.
                gamers.Add(Gamer.SignedInGamers[inputManager.playerOneController.PlayerIndex]);
                if (this.inputManager.SignedIn(inputManager.playerOneController.PlayerIndex))
                {
                    if (!Guide.IsTrialMode && Gamer.SignedInGamers[inputManager.playerOneController.PlayerIndex].Privileges.AllowOnlineSessions)
                    {
                        // Set before BeginFind so frames that run before the callback cannot start
                        // a second search.
                        isFinding = true;
                        NetworkSession.BeginFind(NetworkSessionType.SystemLink, gamers, null, delegate(IAsyncResult findResult)
                        {
                            try
                            {
                                var availableSessions = NetworkSession.EndFind(findResult);
                                if (availableSessions.Count > 0)
                                {
                                    Random pickSessionRandomly = new Random();
                                    // Next(n) returns 0 to n-1, so with 3 sessions found any of
                                    // indices 0, 1 or 2 is joined.
                                    int sessionIndex = pickSessionRandomly.Next(availableSessions.Count);
                                    var availableSession = availableSessions[sessionIndex];
                                    NetworkSession.BeginJoin(availableSession, delegate(IAsyncResult joinResult)
                                    {
                                        try
                                        {
                                            CurrentNetworkSession = NetworkSession.EndJoin(joinResult);
                                            currentNetworkSessionTime.Start();
                                        }
                                        catch
                                        {
                                            // A failed join clears the flag, so a later Update
                                            // searches again.
                                            isFinding = false;
                                        }
                                    }, null);
                                }
                                else
                                {
                                    // With nothing to join, the player hosts a session for up to
                                    // 31 gamers with no private slots.
                                    NetworkSession.BeginCreate(NetworkSessionType.SystemLink, gamers, 31, 0, null, delegate(IAsyncResult createResult)
                                    {
                                        CurrentNetworkSession = NetworkSession.EndCreate(createResult);
                                        currentNetworkSessionTime.Start();
                                    }, null);
                                }
                            }
                            catch
                            {
                                // A failed find or join leaves no session, so the next Update
                                // looks again.
                                isFinding = false;
                            }
                        }, null);
                    }
                }
            }
        }

    }
}

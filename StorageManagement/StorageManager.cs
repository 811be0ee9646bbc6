/*
 * Obtains a storage device through the Guide selector, then loads and saves scoreboard lists in a
 * "ScoreBoard" file inside a container named by the game title. Update, called repeatedly,
 * requests a device while none is held. When the held device disconnects, Update drops it and
 * shows an error box whose closing starts a new request. Load and save start an asynchronous
 * container open and do the file work in its callback, signalling completion through IsLoaded,
 * IsSaved and IsAcceptingNetworking. Each row on disk is the board index, gamer tag, score and
 * three flags, separated by commas.
 */
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System;
using System.Globalization;
namespace StorageManagement
{
    public class StorageManager
    {
        public StorageContainer Container;

        /// <summary>
        /// The pending selector's result; only meaningful while deviceRequested is true.
        /// </summary>
        IAsyncResult storageDeviceResult;
        /// <summary>
        /// True between BeginShowSelector and EndShowSelector. It stops a second selector from
        /// opening, and stops Update from treating the device as disconnected meanwhile.
        /// </summary>
        bool deviceRequested = false;
        public StorageDevice StorageDevice;
        public PlayerAwardments playerOneAwardments;

        bool isLoading = false;
        StorageContainer container;
        public bool IsLoaded = false;
        bool isSaving = false;
        public bool IsSaved = false;

        /// <summary>
        /// One list per scoreboard, indexed by the board number stored as the first field of each
        /// file row.
        /// </summary>
        public List<ScoreBoardStorageEntry>[] scoreBoardFile;
        /// <summary>
        /// False until a load completes and during a save; set true when a load or save finishes
        /// without error.
        /// </summary>
        public bool IsAcceptingNetworking = false;

        public StorageManager()
        {
        }

        /// <summary>
        /// Polled in two stages. With no request pending, a call opens the selector if the Guide is
        /// hidden. Later calls collect the device once the result completes, and one call can do
        /// both if the selector finishes at once. StorageDevice stays null until then.
        /// </summary>
        public void GetStorageDevice()
        {
            try
            {
                if (!deviceRequested)
                    if (!Guide.IsVisible)
                    {
                        // Here StorageDevice names the type rather than the field, so this static
                        // call works while the field is still null.
                        storageDeviceResult = StorageDevice.BeginShowSelector(null, null);
                        deviceRequested = true;
                    }

                if (deviceRequested)
                    if (storageDeviceResult.IsCompleted)
                    {
                        // If this yields null, Update keeps calling GetStorageDevice while the
                        // field is null, so the player is asked again.
                        StorageDevice = StorageDevice.EndShowSelector(storageDeviceResult);
                        deviceRequested = false;
                    }
            }
            catch { }
        }
        public void LoadScoreBoardFile(int numberOfScoreBoards, string gameTitle)
        {
            // The lists are replaced on every call, even when isLoading blocks a new load.
            // numberOfScoreBoards must exceed every board index in the file, or the Add below
            // throws and the load fails.
            scoreBoardFile = new List<ScoreBoardStorageEntry>[numberOfScoreBoards];

            for (int i = 0; i < scoreBoardFile.Length; i++)
                scoreBoardFile[i] = new List<ScoreBoardStorageEntry>();

            try
            {
                if (!isLoading)
                {
                    isLoading = true;

                    StorageDevice.BeginOpenContainer(
                        gameTitle,
                        new AsyncCallback(asyncResult =>
                        {
                            try
                            {
                                container = StorageDevice.EndOpenContainer(asyncResult);
                                if (container.FileExists("ScoreBoard"))
                                {
                                    Stream load = container.OpenFile("ScoreBoard", FileMode.Open, FileAccess.Read);
                                    using (StreamReader read = new StreamReader(load))
                                    {
                                        string line;
                                        while ((line = read.ReadLine()) != null)
                                        {
                                            // Example: "2,P1,1500,True,False,True," splits into
                                            // seven fields, the last empty and unused. It adds to
                                            // board 2 an entry with score 1500, LocalProfile true,
                                            // SharingEnabled false and DisplayInLocal true.
                                            string[] splits = line.Split(',');
                                            int position = int.Parse(splits[0]);
                                            ScoreBoardStorageEntry entry = new ScoreBoardStorageEntry();
                                            entry.GamerTag = splits[1];
                                            entry.Score = int.Parse(splits[2], CultureInfo.InvariantCulture);
                                            entry.LocalProfile = bool.Parse(splits[3]);
                                            entry.SharingEnabled = bool.Parse(splits[4]);
                                            entry.DisplayInLocal = bool.Parse(splits[5]);
                                            scoreBoardFile[position].Add(entry);
                                        }
                                    
                                    }
                                    // Networking opens only once the boards are filled. A parse
                                    // error jumps to the catch instead, leaving IsLoaded and
                                    // IsAcceptingNetworking false and the boards partly filled.
                                    IsLoaded = true;
                                    isLoading = false;
                                    container.Dispose();
                                    IsAcceptingNetworking = true;
                                }
                                else
                                {
                                    IsLoaded = true;
                                    isLoading = false;
                                    container.Dispose();
                                    IsAcceptingNetworking = true;
                                }
                            }
                            catch
                            {
                                isLoading = false;
                            }

                        }), null);
                }
            }
            catch { isLoading = false; }
        }

        /// <summary>
        /// Replaces any existing file with every row of scoreboards. The lists are read inside the
        /// callback, so changes made before it runs are included in the save.
        /// </summary>
        public void SaveScoreBoardFile(List<ScoreBoardStorageEntry>[] scoreboards, string gameTitle)
        {
            try
            {
                if (!isSaving)
                {
                    // Networking acceptance is turned off for the save and turned back on once the
                    // file is written.
                    IsAcceptingNetworking = false;
                    isSaving = true;
                    StorageDevice.BeginOpenContainer(
                        gameTitle,
                        new AsyncCallback(asyncResult =>
                        {
                            try
                            {
                                container = StorageDevice.EndOpenContainer(asyncResult);

                                // Open the file, creating it if necessary
                                Stream stream = container.OpenFile("ScoreBoard", FileMode.Create, FileAccess.Write);

                                using (StreamWriter write = new StreamWriter(stream))
                                {
                                    for (int i = 0; i < scoreboards.Length; i++)
                                    {
                                        for (int j = 0; j < scoreboards[i].Count; j++)
                                        {
                                            // Every field, the last included, is followed by a
                                            // comma; the loader's Split turns the trailing one
                                            // into an extra empty field it never reads.
                                            write.Write(i.ToString() + ",");
                                            write.Write(scoreboards[i][j].GamerTag+",");
                                            // Invariant culture here and in the loader's int.Parse
                                            // keeps the number text identical whatever the
                                            // device's culture.
                                            write.Write(Convert.ToString(scoreboards[i][j].Score, CultureInfo.InvariantCulture)+",");
                                            write.Write(scoreboards[i][j].LocalProfile + ",");
                                            write.Write(scoreboards[i][j].SharingEnabled + ",");
                                            write.Write(scoreboards[i][j].DisplayInLocal + ",");
                                            write.WriteLine();

                                        }
                                    }
                                }

                                // On failure the catch clears only isSaving, so
                                // IsAcceptingNetworking stays false until a later save or load
                                // succeeds.
                                IsSaved = true;
                                isSaving = false;
                                IsAcceptingNetworking = true;
                                container.Dispose();
                            }
                            catch
                            {
                                isSaving = false;
                            }

                        }), null);
                }
            }
            catch { isSaving = false; }
        }

        /// <summary>
        /// Button labels for the disconnect message box: a single OK, selected by default with
        /// index 0.
        /// </summary>
        string[] OK = new string[1] { "OK" };
        /// <summary>
        /// A held device that reports disconnected, while no selector is pending and the Guide is
        /// hidden, is dropped and an error box is shown. Closing the box clears deviceRequested and
        /// calls GetStorageDevice. While the device is null, every call also polls
        /// GetStorageDevice, whose try absorbs Guide failures.
        /// </summary>
        public void Update()
        {
            if (StorageDevice != null && !deviceRequested)
                if (!StorageDevice.IsConnected)
                    if (!Guide.IsVisible)
                    {
                        // Clearing the field first lets the null check below, and later Updates,
                        // retry GetStorageDevice, which opens no selector while the Guide is
                        // visible.
                        StorageDevice = null;
                        Guide.BeginShowMessageBox(
                            "Storage Device Error",
                              "The Storage Device has become disconnected, please reinsert the device, then press OK",
                              OK,
                              0,
                              MessageBoxIcon.Error,
                              new AsyncCallback(asyncResult =>
                              {
                                  deviceRequested = false;
                                  GetStorageDevice();
                              }),
                              null);
                    }
            if (StorageDevice == null)
                GetStorageDevice();
        }
    }
}

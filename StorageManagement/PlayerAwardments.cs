/*
 * Keeps one player's sixteen awardments and stores their achieved flags in a file named after the
 * gamer tag, inside the "4in1CardGameCollection" container on the parent StorageManager's device.
 * Loading and saving both open the container asynchronously and do all file work in the callback,
 * so callers poll IsLoaded and IsSaved rather than relying on the call's return. The parent's
 * StorageDevice must be set first; a null device throws, and the outer catch absorbs it. The file
 * holds one bool per line in array order, so an awardment's array index is its identity on disk.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace StorageManagement
{
    public class PlayerAwardments
    {
        public string GamerTag;
        /// <summary>
        /// Order matters: flags are saved and loaded by position, so reordering or inserting
        /// entries shifts which flag each entry receives on load.
        /// </summary>
        public Awardment[] Awardments;

        private StorageManager parentStorageManager;
        /// <summary>
        /// Shared by the load and save callbacks; each one opens, uses and disposes its own
        /// container within a single callback.
        /// </summary>
        private StorageContainer container;

        /// <summary>
        /// Set inside the asynchronous callback, so it turns true some time after LoadAwardmentFile
        /// returns, and only if the read did not throw.
        /// </summary>
        public bool IsLoaded = false;
        bool isLoading = false;
        public bool IsSaved = false;
        bool isSaving = false;

        public PlayerAwardments(string gamerTag, StorageManager parent, SpriteFont spriteFont)
        {
            Awardments = new Awardment[16];
            parentStorageManager = parent;
            GamerTag = gamerTag;
            // Every entry starts unachieved, and a successful load overwrites IsAchieved from
            // disk. The "   - " at the start of each description is what separates name from
            // description in the out-of-game caption.
            Awardments[0] = new Awardment("Demon Prince", "   - Win a game of Demon", 20, false, spriteFont);
            Awardments[1] = new Awardment("Demon King", "   - Win a game of Super Demon", 20, false, spriteFont);
            Awardments[2] = new Awardment("Master of Mathematics", "   - Win a game of Calculation", 20, false, spriteFont);
            Awardments[3] = new Awardment("Solid Foundations", "   - Win a game of One Foundation", 20, false, spriteFont);
            Awardments[4] = new Awardment("Foundations Laid", "   - DEMON: Get all foundation cards out", 5, false, spriteFont);
            Awardments[5] = new Awardment("Turned A Corner", "   - DEMON: Lay an ace on top of a king", 10, false, spriteFont);
            Awardments[6] = new Awardment("Speed Demon", "   - DEMON: Win a game in under 8 minutes", 15, false, spriteFont);
            Awardments[7] = new Awardment("Sharp Eyed", "   - SUPER DEMON: Finish a game without making a mistake", 5, false, spriteFont);
            Awardments[8] = new Awardment("Super Speed Demon", "   - SUPER DEMON: Win a game in under 2:15", 10, false, spriteFont);
            Awardments[9] = new Awardment("Ultra Speed Demon", "   - SUPER DEMON: Win a game in under 1:45", 15, false, spriteFont);
            Awardments[10] = new Awardment("Good Start", "   - CALCULATION: Get 1/4 of the pack out", 5, false, spriteFont);
            Awardments[11] = new Awardment("Halfway There", "   - CALCULATION: Get 1/2 of the pack out", 10, false, spriteFont);
            Awardments[12] = new Awardment("Nearly There", "   - CALCULATION: Get 3/4 of the pack out", 15, false, spriteFont);
            Awardments[13] = new Awardment("Combo", "   - ONE FOUNDATION: Score a run of 5", 5, false, spriteFont);
            Awardments[14] = new Awardment("Super Combo", "   - ONE FOUNDATION: Score a run of 10", 10, false, spriteFont);
            Awardments[15] = new Awardment("Runaway Combo", "   - ONE FOUNDATION: Score a run of 15", 15, false, spriteFont);


        }
        public void LoadAwardmentFile()
        {
            try
            {
                // Only the first call starts a load; isLoading is reset only when the load cannot
                // start, so later calls do nothing.
                if (!isLoading)
                {
                    isLoading = true;
                    parentStorageManager.StorageDevice.BeginOpenContainer(
                        "4in1CardGameCollection",
                        new AsyncCallback(asyncResult =>
                        {
                            try
                            {
                                // Any exception from finishing the open or reading the file lands
                                // in the empty catch below, leaving IsLoaded false.
                                container = parentStorageManager.StorageDevice.EndOpenContainer(asyncResult);
                                // No file means nothing has been saved for this gamer tag yet, so
                                // the load counts as done and the constructor's unachieved
                                // defaults stand.
                                if (container.FileExists(GamerTag))
                                {
                                    Stream load = container.OpenFile(GamerTag, FileMode.Open, FileAccess.Read);
                                    using (StreamReader read = new StreamReader(load))
                                    {
                                        string line;
                                        int counter = 0;
                                        // Line n sets Awardments[n]. For example, a file of "True"
                                        // then "False" marks Demon Prince achieved and Demon King
                                        // not, and leaves the rest as they were. A line bool.Parse
                                        // rejects throws and stops the read part way, with
                                        // IsLoaded still false.
                                        while ((line = read.ReadLine()) != null)
                                        {
                                            Awardments[counter].IsAchieved = bool.Parse(line);
                                            counter+=1;
                                        }
                                       
                                    }
                                    IsLoaded = true;
                                    container.Dispose();
                                }
                                else
                                {
                                    IsLoaded = true;
                                    container.Dispose();
                                }
                            }
                            catch
                            {
                            }

                        }), null);
                }
            }
            catch { isLoading = false; }
        }

        public void SaveAwardmentFile()
        {
            try
            {
                // isSaving is cleared once the file is written, so a later call writes it again.
                if (!isSaving)
                {
                    isSaving = true;
                    parentStorageManager.StorageDevice.BeginOpenContainer(
                        "4in1CardGameCollection",
                        new AsyncCallback(asyncResult =>
                        {
                            try
                            {
                                container = parentStorageManager.StorageDevice.EndOpenContainer(asyncResult);

                                // Open the file, creating it if necessary
                                Stream stream = container.OpenFile(GamerTag, FileMode.Create, FileAccess.Write);

                                // Disposing the writer flushes and closes the file before the
                                // container is disposed. bool.ToString writes "True" or "False",
                                // text that bool.Parse in the loader reads back.
                                using (StreamWriter write = new StreamWriter(stream))
                                {
                                    for (int i = 0; i < Awardments.Length; i++)
                                    {
                                        write.WriteLine(Awardments[i].IsAchieved);
                                    }
                                }

                                // Set only after every line is written. On failure the catch
                                // clears isSaving but leaves IsSaved as it was.
                                IsSaved = true;
                                isSaving = false;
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

    }

}

// Stand-in for Microsoft.Xna.Framework.Storage, which MonoGame lacks: a small working replacement
// on real files. The one storage device is the folder SavedGames under the user's local
// application data (XDG_DATA_HOME on Linux, so a test points it at a temporary folder), and each
// container is a folder inside it. The device stays connected while its folder is there.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        string folder;

        StorageDevice(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool IsConnected
        {
            get { return Directory.Exists(folder); }
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "SavedGames");
            return new CompletedResult(new StorageDevice(folder), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return new CompletedResult(new StorageContainer(Path.Combine(folder, displayName)), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public class StorageContainer : IDisposable
    {
        string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return File.Open(Path.Combine(folder, file), fileMode, fileAccess);
        }

        public void Dispose()
        {
        }
    }
}

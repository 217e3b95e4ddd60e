// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage, which MonoGame does not have.
// A working replacement: the selector gives one connected device at once, and a container is a
// real folder, LocalApplicationData/SavedGames/<container name> (XDG_DATA_HOME moves it on Linux).
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// An operation that is already done when it is begun; its wait handle is set.
    /// </summary>
    class CompletedResult : IAsyncResult
    {
        readonly ManualResetEvent handle = new ManualResetEvent(true);

        public CompletedResult(object state, object result)
        {
            AsyncState = state;
            Result = result;
        }

        public object Result { get; }
        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle { get { return handle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    public sealed class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Complete(new CompletedResult(state, new StorageDevice()), callback);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "SavedGames", displayName);
            Directory.CreateDirectory(folder);
            return Complete(new CompletedResult(state, new StorageContainer(folder)), callback);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Result;
        }

        static IAsyncResult Complete(CompletedResult result, AsyncCallback callback)
        {
            if (callback != null) callback(result);
            return result;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        public void Dispose()
        {
        }
    }
}

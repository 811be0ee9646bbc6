// Stand-in shared by the GamerServices, Storage and Net stand-ins in this folder: a Begin call
// there that finishes at once hands back this result, which carries what the matching End call
// returns. (NetworkSession.BeginFind waits for answers, on a task of its own.)
using System;
using System.Threading;

namespace Microsoft.Xna.Framework
{
    internal class CompletedResult : IAsyncResult
    {
        public readonly object Value;

        public CompletedResult(object value, AsyncCallback callback, object asyncState)
        {
            Value = value;
            AsyncState = asyncState;
            if (callback != null)
                callback(this);
        }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}

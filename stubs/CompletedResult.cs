// Stand-in shared by the GamerServices, Storage and Net stand-ins in this folder: every Begin call
// there finishes at once, and this result carries what the matching End call returns.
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

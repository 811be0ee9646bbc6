// Stand-in for Microsoft.Xna.Framework.Net (System Link sessions), which MonoGame lacks. Sessions
// live in this process only: BeginCreate hosts a session that a later BeginFind finds, whatever
// session type either asks for, and BeginJoin joins it. Each NetworkSession holds its own local
// gamers and sees the other sessions' gamers as remote; SendData hands the packet to every other
// gamer at once, and ReceiveData reads them back in order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }

    public enum SendDataOptions
    {
        None,
        Reliable,
        InOrder,
        ReliableInOrder,
    }

    public class NetworkSessionProperties
    {
    }

    public class AvailableNetworkSession
    {
        internal List<NetworkSession> Host;
        internal IEnumerable<SignedInGamer> LocalGamers;

        internal AvailableNetworkSession(List<NetworkSession> host, IEnumerable<SignedInGamer> localGamers)
        {
            Host = host;
            LocalGamers = localGamers;
        }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }
    }

    public class NetworkSession : IDisposable
    {
        /// <summary>
        /// Every hosted session, as the list of the consoles' NetworkSessions that share it.
        /// </summary>
        static List<List<NetworkSession>> hosted = new List<List<NetworkSession>>();

        List<NetworkSession> host;
        List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();

        NetworkSession(List<NetworkSession> host, IEnumerable<SignedInGamer> gamers)
        {
            this.host = host;
            foreach (SignedInGamer gamer in gamers)
                localGamers.Add(new LocalNetworkGamer(gamer.Gamertag, this));
            host.Add(this);
        }

        public bool IsDisposed { get; private set; }

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localGamers.AsReadOnly(); }
        }

        public ReadOnlyCollection<NetworkGamer> RemoteGamers
        {
            get
            {
                List<NetworkGamer> remote = new List<NetworkGamer>();
                foreach (NetworkSession session in host)
                    if (session != this)
                        foreach (LocalNetworkGamer gamer in session.localGamers)
                            remote.Add(new NetworkGamer(gamer.Gamertag, false));
                return remote.AsReadOnly();
            }
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties, AsyncCallback callback, object asyncState)
        {
            List<NetworkSession> host = new List<NetworkSession>();
            hosted.Add(host);
            return new CompletedResult(new NetworkSession(host, localGamers), callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return (NetworkSession)((CompletedResult)result).Value;
        }

        public static IAsyncResult BeginFind(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            foreach (List<NetworkSession> host in hosted)
                found.Add(new AvailableNetworkSession(host, localGamers));
            return new CompletedResult(new AvailableNetworkSessionCollection(found), callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)((CompletedResult)result).Value;
        }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            return new CompletedResult(new NetworkSession(availableSession.Host, availableSession.LocalGamers), callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return (NetworkSession)((CompletedResult)result).Value;
        }

        /// <summary>
        /// Packets are delivered as they are sent, so there is nothing left to pump.
        /// </summary>
        public void Update()
        {
        }

        public void Dispose()
        {
            host.Remove(this);
            if (host.Count == 0)
                hosted.Remove(host);
            IsDisposed = true;
        }

        internal void Deliver(LocalNetworkGamer sender, byte[] data)
        {
            foreach (NetworkSession session in host)
                foreach (LocalNetworkGamer gamer in session.localGamers)
                    if (gamer != sender)
                        gamer.Inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(session == this ? sender : new NetworkGamer(sender.Gamertag, false), data));
        }
    }

    public class NetworkGamer : Gamer
    {
        public readonly bool IsLocal;

        internal NetworkGamer(string gamertag, bool isLocal)
            : base(gamertag)
        {
            IsLocal = isLocal;
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        internal Queue<KeyValuePair<NetworkGamer, byte[]>> Inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();
        NetworkSession session;

        internal LocalNetworkGamer(string gamertag, NetworkSession session)
            : base(gamertag, true)
        {
            this.session = session;
        }

        public bool IsDataAvailable
        {
            get { return Inbox.Count > 0; }
        }

        /// <summary>
        /// Sends what the writer holds and empties it for the next packet.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            session.Deliver(this, data.TakeBytes());
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = Inbox.Dequeue();
            sender = packet.Key;
            data.Fill(packet.Value);
            return packet.Value.Length;
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        internal byte[] TakeBytes()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            return bytes;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        internal void Fill(byte[] bytes)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
        }
    }
}

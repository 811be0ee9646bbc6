// Stand-in for Microsoft.Xna.Framework.Net (System Link sessions), which MonoGame lacks. Sessions
// travel as UDP datagrams on the local network, this machine included, so consoles in separate
// programs meet, and so do two sessions in one program. Whatever session type is asked for, it is
// System Link, and a search finds only the sessions created with the type it asks for. The host of
// a session listens on the System Link port: 3074, or the value of the SYSTEM_LINK_PORT environment
// variable. BeginFind asks on that port at the broadcast address and at this machine, and completes
// on a worker thread with the hosts that answered within a quarter of a second. A joining console
// takes a free port, and the host tells every member where the others are. SendData sends each
// packet straight to every other gamer in the session; Update takes in what has arrived. Dispose
// leaves the session, and a host that leaves ends it for all.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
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
        internal Peer Host;
        internal IEnumerable<SignedInGamer> LocalGamers;

        internal AvailableNetworkSession(Peer host, IEnumerable<SignedInGamer> localGamers)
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

    /// <summary>
    /// What a datagram is. Each one starts with this byte and the sending console's id.
    /// </summary>
    internal enum Message : byte
    {
        Find,
        Here,
        Join,
        Members,
        Leave,
        End,
        Data,
    }

    /// <summary>
    /// One console in a session: its id, where its datagrams come from and its gamers' gamertags.
    /// </summary>
    internal class Peer
    {
        public long Id;
        public IPEndPoint EndPoint;
        public List<string> Gamertags = new List<string>();

        public void Write(BinaryWriter writer)
        {
            writer.Write(Id);
            writer.Write(EndPoint.Address.ToString());
            writer.Write(EndPoint.Port);
            writer.Write(Gamertags.Count);
            foreach (string gamertag in Gamertags)
                writer.Write(gamertag);
        }

        public static Peer Read(BinaryReader reader)
        {
            Peer peer = new Peer();
            peer.Id = reader.ReadInt64();
            peer.EndPoint = new IPEndPoint(IPAddress.Parse(reader.ReadString()), reader.ReadInt32());
            for (int count = reader.ReadInt32(); count > 0; count--)
                peer.Gamertags.Add(reader.ReadString());
            return peer;
        }
    }

    public class NetworkSession : IDisposable
    {
        static readonly int port = int.Parse(Environment.GetEnvironmentVariable("SYSTEM_LINK_PORT") ?? "3074");

        UdpClient socket;
        Peer self;
        /// <summary>
        /// The console that hosts the session; null on the host itself.
        /// </summary>
        Peer host;
        /// <summary>
        /// Every other console in the session.
        /// </summary>
        List<Peer> others = new List<Peer>();
        List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        NetworkSessionType type;

        NetworkSession(int localPort, IEnumerable<SignedInGamer> gamers)
        {
            socket = new UdpClient();
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Client.Bind(new IPEndPoint(IPAddress.Any, localPort));
            self = new Peer { Id = Random.Shared.NextInt64(), EndPoint = (IPEndPoint)socket.Client.LocalEndPoint };
            foreach (SignedInGamer gamer in gamers)
            {
                localGamers.Add(new LocalNetworkGamer(gamer.Gamertag, this));
                self.Gamertags.Add(gamer.Gamertag);
            }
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
                foreach (Peer peer in others)
                    foreach (string gamertag in peer.Gamertags)
                        remote.Add(new NetworkGamer(gamertag, false));
                return remote.AsReadOnly();
            }
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties, AsyncCallback callback, object asyncState)
        {
            NetworkSession session = new NetworkSession(port, localGamers);
            session.type = sessionType;
            return new CompletedResult(session, callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return (NetworkSession)((CompletedResult)result).Value;
        }

        public static IAsyncResult BeginFind(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            Task<AvailableNetworkSessionCollection> find = Task.Factory.StartNew(state => Find(sessionType, localGamers), asyncState);
            if (callback != null)
                find.ContinueWith(done => callback(done));
            return find;
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return ((Task<AvailableNetworkSessionCollection>)result).Result;
        }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            NetworkSession session = new NetworkSession(0, availableSession.LocalGamers);
            session.host = availableSession.Host;
            session.others.Add(session.host);
            session.Send(session.host, Message.Join, writer => session.self.Write(writer));
            return new CompletedResult(session, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return (NetworkSession)((CompletedResult)result).Value;
        }

        /// <summary>
        /// Asks every host on the port and keeps one answer a session, the network address before
        /// this machine's loopback one, so that consoles elsewhere can reach what the host hands on.
        /// </summary>
        static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers)
        {
            Dictionary<long, Peer> hosts = new Dictionary<long, Peer>();
            using (UdpClient asker = new UdpClient(0))
            {
                asker.EnableBroadcast = true;
                byte[] find = Pack(Message.Find, 0, writer => writer.Write((byte)sessionType));
                foreach (IPAddress address in new[] { IPAddress.Broadcast, IPAddress.Loopback })
                {
                    try
                    {
                        asker.Send(find, find.Length, new IPEndPoint(address, port));
                    }
                    catch (SocketException)
                    {
                        // No network to broadcast on; this machine is still asked.
                    }
                }
                DateTime until = DateTime.UtcNow.AddMilliseconds(250);
                while (asker.Client.Poll(Math.Max(0, (int)(until - DateTime.UtcNow).TotalMicroseconds), SelectMode.SelectRead))
                {
                    IPEndPoint from = null;
                    BinaryReader reader = new BinaryReader(new MemoryStream(asker.Receive(ref from)));
                    if ((Message)reader.ReadByte() != Message.Here)
                        continue;
                    reader.ReadInt64();
                    Peer found = Peer.Read(reader);
                    found.EndPoint = from;
                    if (!hosts.ContainsKey(found.Id) || IPAddress.IsLoopback(hosts[found.Id].EndPoint.Address))
                        hosts[found.Id] = found;
                }
            }
            List<AvailableNetworkSession> sessions = new List<AvailableNetworkSession>();
            foreach (Peer found in hosts.Values)
                sessions.Add(new AvailableNetworkSession(found, localGamers));
            return new AvailableNetworkSessionCollection(sessions);
        }

        static byte[] Pack(Message message, long senderId, Action<BinaryWriter> write)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)message);
            writer.Write(senderId);
            write(writer);
            return stream.ToArray();
        }

        void Send(Peer peer, Message message, Action<BinaryWriter> write)
        {
            byte[] datagram = Pack(message, self.Id, write);
            socket.Send(datagram, datagram.Length, peer.EndPoint);
        }

        /// <summary>
        /// The host tells each member of every other member, where it is as the host sees it.
        /// </summary>
        void SendMembers()
        {
            foreach (Peer peer in others)
                Send(peer, Message.Members, writer =>
                {
                    writer.Write(others.Count);
                    foreach (Peer member in others)
                        member.Write(writer);
                });
        }

        /// <summary>
        /// Takes in every datagram that has arrived: answers finds and joins as the host, follows
        /// the member list, and queues packets for the local gamers.
        /// </summary>
        public void Update()
        {
            while (!IsDisposed && socket.Available > 0)
            {
                IPEndPoint from = null;
                BinaryReader reader = new BinaryReader(new MemoryStream(socket.Receive(ref from)));
                Message message = (Message)reader.ReadByte();
                long senderId = reader.ReadInt64();
                if (message == Message.Find && host == null && (NetworkSessionType)reader.ReadByte() == type)
                {
                    byte[] here = Pack(Message.Here, self.Id, writer => self.Write(writer));
                    socket.Send(here, here.Length, from);
                }
                else if (message == Message.Join && host == null)
                {
                    Peer member = Peer.Read(reader);
                    member.EndPoint = from;
                    others.Add(member);
                    SendMembers();
                }
                else if (message == Message.Members)
                {
                    others = new List<Peer> { host };
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        Peer member = Peer.Read(reader);
                        if (member.Id != self.Id)
                            others.Add(member);
                    }
                }
                else if (message == Message.Leave)
                {
                    others.RemoveAll(peer => peer.Id == senderId);
                    if (host == null)
                        SendMembers();
                }
                else if (message == Message.End)
                {
                    others.Clear();
                    socket.Close();
                    IsDisposed = true;
                }
                else if (message == Message.Data)
                {
                    NetworkGamer sender = new NetworkGamer(reader.ReadString(), false);
                    byte[] data = reader.ReadBytes(reader.ReadInt32());
                    foreach (LocalNetworkGamer gamer in localGamers)
                        gamer.Inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(sender, data));
                }
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            foreach (Peer peer in others)
                Send(peer, host == null ? Message.End : Message.Leave, writer => { });
            socket.Close();
            IsDisposed = true;
        }

        internal void Deliver(LocalNetworkGamer sender, byte[] data)
        {
            foreach (LocalNetworkGamer gamer in localGamers)
                if (gamer != sender)
                    gamer.Inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(sender, data));
            foreach (Peer peer in others)
                Send(peer, Message.Data, writer =>
                {
                    writer.Write(sender.Gamertag);
                    writer.Write(data.Length);
                    writer.Write(data);
                });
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

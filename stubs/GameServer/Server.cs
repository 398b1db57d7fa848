// Stand-in for the game server (a SmartFoxServer 2X zone with the game's extension): TCP on 127.0.0.1,
// in-memory data, speaking the Sfs2X replacement's wire protocol (Sfs2X.Core.Wire).
//
// How a command set plugs in: write `public partial class Server` in its own file (Lobby.cs, Society.cs,
// AnimalParty.cs) and implement the matching partial method InitLobby / InitSociety / InitAnimalParty,
// which the constructor calls. There:
//   On(cmd, (session, data, room) => ...)   handles an extension command (data = the unwrapped cmd_data;
//                                           room = the room of a room-level request, null for zone-level);
//   Reply(session, cmd, params)             answers (EXTENSION_RESPONSE {cmd, params});
//   Push(room, cmd, params) / PushAll(...)  sends to a room's users / to every logged-in user;
//   SetRoomVariable(room, name, value)      changes a room variable and pushes it to the room's users;
//   Every(seconds, tick)                    runs a loop (e.g. the game rounds) while the server runs;
//   UserLeftRoom event; Kick; Session.Account.
// Handlers, ticks and events all run under the one lock Sync, so command sets need no locking of their own.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        private readonly Dictionary<string, Action<Session, ISFSObject, Room>> m_Handlers = new Dictionary<string, Action<Session, ISFSObject, Room>>();
        private readonly List<Session> m_Sessions = new List<Session>();
        private readonly List<KeyValuePair<double, Action>> m_Loops = new List<KeyValuePair<double, Action>>();
        private readonly List<Timer> m_Timers = new List<Timer>();
        private readonly Random m_Random = new Random();
        private TcpListener m_Listener;
        private bool m_Running;
        private int m_NextSessionId;

        public Server(ServerOptions options)
        {
            Options = options ?? new ServerOptions();
            Sync = new object();
            CreateRooms();
            On("APPLICATION_VERSION", OnApplicationVersion);
            InitLobby();
            InitSociety();
            InitAnimalParty();
        }

        partial void InitLobby();
        partial void InitSociety();
        partial void InitAnimalParty();

        public ServerOptions Options { get; private set; }
        /// <summary>The lock all handlers, ticks and events run under.</summary>
        public object Sync { get; private set; }
        /// <summary>The port listened on (the free port chosen when the option was 0).</summary>
        public int Port { get; private set; }

        /// <summary>The logged-in sessions.</summary>
        public List<Session> Sessions
        {
            get
            {
                lock (Sync) return m_Sessions.FindAll(s => s.LoggedIn);
            }
        }

        public event Action<Session, Room> UserLeftRoom;

        public static void Log(string line)
        {
            Console.WriteLine("[GameServer] " + line);
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, Options.Port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            lock (Sync)
            {
                m_Running = true;
                foreach (KeyValuePair<double, Action> loop in m_Loops) StartTimer(loop.Key, loop.Value);
            }
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Name = "GameServer accept";
            t.Start();
            Log("listening on 127.0.0.1:" + Port);
        }

        public void Stop()
        {
            lock (Sync)
            {
                if (!m_Running) return;
                m_Running = false;
                foreach (Timer t in m_Timers) t.Dispose();
                m_Timers.Clear();
                m_Listener.Stop();
                foreach (Session s in m_Sessions.ToArray()) s.Close();
            }
        }

        /// <summary>Registers the handler of an extension command (one per name; a later one replaces it).</summary>
        public void On(string cmd, Action<Session, ISFSObject, Room> handler)
        {
            m_Handlers[cmd] = handler;
        }

        /// <summary>Runs tick every `seconds` under Sync while the server runs.</summary>
        public void Every(double seconds, Action tick)
        {
            lock (Sync)
            {
                m_Loops.Add(new KeyValuePair<double, Action>(seconds, tick));
                if (m_Running) StartTimer(seconds, tick);
            }
        }

        private void StartTimer(double seconds, Action tick)
        {
            TimeSpan period = TimeSpan.FromSeconds(seconds);
            m_Timers.Add(new Timer(_ =>
            {
                lock (Sync)
                {
                    if (!m_Running) return;
                    try { tick(); }
                    catch (Exception e) { Log("tick failed: " + e); }
                }
            }, null, period, period));
        }

        /// <summary>EXTENSION_RESPONSE {cmd, params} to one user.</summary>
        public void Reply(Session session, string cmd, ISFSObject parameters)
        {
            lock (Sync)
            {
                session.Send(ExtMessage(cmd, parameters));
            }
        }

        /// <summary>EXTENSION_RESPONSE {cmd, params} to every user in the room.</summary>
        public void Push(Room room, string cmd, ISFSObject parameters)
        {
            lock (Sync)
            {
                ISFSObject m = ExtMessage(cmd, parameters);
                foreach (Session s in UsersIn(room)) s.Send(m);
            }
        }

        /// <summary>EXTENSION_RESPONSE {cmd, params} to every logged-in user.</summary>
        public void PushAll(string cmd, ISFSObject parameters)
        {
            lock (Sync)
            {
                ISFSObject m = ExtMessage(cmd, parameters);
                foreach (Session s in Sessions) s.Send(m);
            }
        }

        private static ISFSObject ExtMessage(string cmd, ISFSObject parameters)
        {
            ISFSObject m = Wire.Message(Wire.EXT);
            m.PutUtfString("c", cmd);
            m.PutSFSObject("p", parameters);
            return m;
        }

        /// <summary>Closes a user's connection (the client gets CONNECTION_LOST with this reason).</summary>
        public void Kick(Session session, string reason)
        {
            lock (Sync)
            {
                ISFSObject m = Wire.Message(Wire.BYE);
                m.PutUtfString("reason", reason);
                session.Send(m);
                session.Shutdown();
                Disconnected(session);
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session s;
                lock (Sync)
                {
                    if (!m_Running)
                    {
                        client.Close();
                        return;
                    }
                    s = new Session(++m_NextSessionId, client);
                    m_Sessions.Add(s);
                }
                Thread t = new Thread(() => ReadLoop(s));
                t.IsBackground = true;
                t.Name = "GameServer session " + s.Id;
                t.Start();
            }
        }

        private void ReadLoop(Session s)
        {
            try
            {
                ISFSObject msg;
                while ((msg = Wire.ReadFrame(s.Stream)) != null)
                {
                    lock (Sync)
                    {
                        if (!s.Closed) Handle(s, msg);
                    }
                }
            }
            catch (Exception e)
            {
                if (!(e is System.IO.IOException || e is ObjectDisposedException || e is System.IO.InvalidDataException)) Log("session " + s.Name + " failed: " + e);
            }
            lock (Sync)
            {
                Disconnected(s);
                s.Close();
            }
        }

        private void Disconnected(Session s)
        {
            if (!s.Closed) s.Close();
            if (!m_Sessions.Remove(s)) return;
            LeaveRoom(s);
            if (s.LoggedIn) Log("disconnect " + s.Name);
        }

        private void Handle(Session s, ISFSObject m)
        {
            string a = m.GetUtfString("a");
            if (a == Wire.LOGIN) HandleLogin(s, m);
            else if (!s.LoggedIn) Log("ignored " + a + " from " + s.Name + ": not logged in");
            else if (a == Wire.JOIN) HandleJoin(s, m);
            else if (a == Wire.FIND) HandleFind(s, m);
            else if (a == Wire.EXT) HandleExtension(s, m);
            else Log("ignored unknown message " + a + " from " + s.Name);
        }

        private void HandleLogin(Session s, ISFSObject m)
        {
            string user = m.GetUtfString("u");
            s.Name = string.IsNullOrEmpty(user) ? "Guest#" + s.Id : user;
            s.MainCode = m_Random.Next(1, 256) << 12;
            s.LoggedIn = true;

            ISFSObject pay = SFSObject.NewInstance();
            pay.PutUtfString("PayURL", Options.PayUrl);
            ISFSObject info = SFSObject.NewInstance();
            info.PutUtfString("Website", Options.Website);
            info.PutSFSObject("PayInfo", pay);
            info.PutUtfString("AnimalPartyTrumpet", Options.Trumpet);
            ISFSObject data = SFSObject.NewInstance();
            data.PutInt("MainCode", s.MainCode);
            data.PutBool("ChangeLine", false);
            data.PutSFSObject("SystemInfo", info);

            ISFSObject r = Wire.Message(Wire.LOGIN);
            r.PutSFSObject("d", data);
            s.Send(r);
            Log("login " + s.Name + " zone " + m.GetUtfString("z"));
        }

        /// <summary>
        /// Unwraps NetworkListener's {cmd_from, cmd_data, cmd_code}: the code is recomputed over the
        /// cmd_data bytes (MD5; even index adds the byte, odd adds (b%8)*(b%5)) OR the session's MainCode.
        /// </summary>
        private void HandleExtension(Session s, ISFSObject m)
        {
            string cmd = m.GetUtfString("c");
            ISFSObject p = m.GetSFSObject("p");
            Room room = null;
            int roomId = m.GetInt("r");
            if (roomId >= 0)
            {
                room = s.Room;
                if (room == null || room.Id != roomId)
                {
                    Log("refused " + cmd + " from " + s.Name + ": not in room " + roomId);
                    return;
                }
            }
            if (!p.ContainsKey("cmd_data") || p.GetType("cmd_data") != SFSDataType.BYTE_ARRAY || !p.ContainsKey("cmd_code"))
            {
                Log("refused " + cmd + " from " + s.Name + ": no cmd_data/cmd_code");
                return;
            }
            byte[] bytes = p.GetByteArray("cmd_data").Bytes;
            int expected = CheckCode(bytes) | s.MainCode;
            int code = p.GetInt("cmd_code");
            if (code != expected)
            {
                Log("refused " + cmd + " from " + s.Name + ": cmd_code " + code + " != " + expected);
                return;
            }
            Action<Session, ISFSObject, Room> handler;
            if (!m_Handlers.TryGetValue(cmd, out handler))
            {
                Log("no handler for " + cmd + " from " + s.Name);
                return;
            }
            ISFSObject data = SFSObject.NewFromBinaryData(new Sfs2X.Util.ByteArray(bytes));
            Log(cmd + " from " + s.Name + (room != null ? " in " + room.Name : ""));
            try
            {
                handler(s, data, room);
            }
            catch (Exception e)
            {
                Log(cmd + " failed: " + e);
            }
        }

        public static int CheckCode(byte[] data)
        {
            byte[] md5 = MD5.HashData(data);
            int code = 0;
            for (int i = 0; i < md5.Length; i++)
            {
                if (i % 2 == 0) code += md5[i];
                else code += (md5[i] % 8) * (md5[i] % 5);
            }
            return code;
        }

        private void OnApplicationVersion(Session s, ISFSObject data, Room room)
        {
            ISFSObject r = SFSObject.NewInstance();
            r.PutUtfString("VERSION_CODE", Options.VersionCode);
            r.PutUtfString("VERSION_URL", Options.VersionUrl);
            r.PutInt("VERSION_STATE", Options.VersionState);
            r.PutInt("VERSION_FORCE", Options.VersionForce);
            r.PutUtfString("VERSION_TIME", Options.VersionTime);
            Reply(s, "APPLICATION_VERSION", r);
        }
    }
}

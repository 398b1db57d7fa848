// Replacement of the SmartFox C# client: the SmartFox connection object (TCP to the server stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    /// <summary>
    /// A reader thread turns server messages into events. They wait in a queue until ProcessEvents,
    /// which applies them (LastJoinedRoom, room variables) and calls the listeners in registration
    /// order on the caller's thread.
    /// </summary>
    public class SmartFox
    {
        private readonly Dictionary<string, List<EventListenerDelegate>> m_Listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Queue<Action> m_Queue = new Queue<Action>();
        private readonly Dictionary<int, Room> m_Rooms = new Dictionary<int, Room>();
        private readonly object m_SendLock = new object();
        private TcpClient m_Client;
        private NetworkStream m_Stream;
        private volatile bool m_Connected;
        private int m_Generation;

        public SmartFox(bool debug)
        {
            Debug = debug;
        }

        public bool Debug { get; set; }
        public bool IsConnected { get { return m_Connected; } }
        public Room LastJoinedRoom { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (m_Listeners)
            {
                List<EventListenerDelegate> list;
                if (!m_Listeners.TryGetValue(eventType, out list)) m_Listeners[eventType] = list = new List<EventListenerDelegate>();
                list.Add(listener);
            }
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (m_Listeners)
            {
                List<EventListenerDelegate> list;
                if (m_Listeners.TryGetValue(eventType, out list)) list.Remove(listener);
            }
        }

        /// <summary>Connects in the background; CONNECTION {success} tells the outcome.</summary>
        public void Connect(string host, int port)
        {
            if (m_Connected)
            {
                Log("Connect ignored: already connected");
                return;
            }
            int gen = Interlocked.Increment(ref m_Generation);
            Thread t = new Thread(() => Run(gen, host, port));
            t.IsBackground = true;
            t.Name = "SmartFox reader";
            t.Start();
        }

        /// <summary>Closes the connection; CONNECTION_LOST {reason: "manual"} follows.</summary>
        public void Disconnect()
        {
            lock (m_SendLock)
            {
                if (!m_Connected) return;
                Interlocked.Increment(ref m_Generation);
                CloseSocket();
            }
            Post(() => Lost("manual"));
        }

        public void Send(IRequest request)
        {
            if (!m_Connected)
            {
                Log("Send ignored: not connected");
                return;
            }
            byte[] frame = Wire.Frame(request.GetMessage());
            int gen = m_Generation;
            try
            {
                lock (m_SendLock) m_Stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                if (e is IOException || e is ObjectDisposedException || e is NullReferenceException) ConnectionBroken(gen, "unknown");
                else throw;
            }
        }

        /// <summary>Applies and dispatches the events queued so far.</summary>
        public void ProcessEvents()
        {
            while (true)
            {
                Action a;
                lock (m_Queue)
                {
                    if (m_Queue.Count == 0) return;
                    a = m_Queue.Dequeue();
                }
                a();
            }
        }

        private void Post(Action a)
        {
            lock (m_Queue) m_Queue.Enqueue(a);
        }

        private void Dispatch(string type, Dictionary<string, object> args)
        {
            EventListenerDelegate[] list;
            lock (m_Listeners)
            {
                List<EventListenerDelegate> l;
                if (!m_Listeners.TryGetValue(type, out l) || l.Count == 0) return;
                list = l.ToArray();
            }
            SFSEvent evt = new SFSEvent(type, args);
            foreach (EventListenerDelegate d in list) d(evt);
        }

        private void Log(string text)
        {
            if (Debug) Console.WriteLine("[SFS2X] " + text);
        }

        private void CloseSocket()
        {
            m_Connected = false;
            if (m_Client != null) m_Client.Close();
            m_Client = null;
            m_Stream = null;
        }

        private void ConnectionBroken(int gen, string reason)
        {
            lock (m_SendLock)
            {
                if (gen != m_Generation || !m_Connected) return;
                CloseSocket();
            }
            Post(() => Lost(reason));
        }

        private void Lost(string reason)
        {
            LastJoinedRoom = null;
            m_Rooms.Clear();
            Dispatch(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", reason } });
        }

        private void Run(int gen, string host, int port)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.NoDelay = true;
                client.Connect(host, port);
            }
            catch (Exception e)
            {
                client.Close();
                Log("Connection failed: " + e.Message);
                Post(() => Dispatch(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false } }));
                return;
            }
            NetworkStream stream;
            lock (m_SendLock)
            {
                if (gen != m_Generation)
                {
                    client.Close();
                    return;
                }
                m_Client = client;
                m_Stream = stream = client.GetStream();
                m_Connected = true;
            }
            Post(() => Dispatch(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } }));

            string reason = "unknown";
            try
            {
                ISFSObject msg;
                while ((msg = Wire.ReadFrame(stream)) != null)
                {
                    if (msg.GetUtfString("a") == Wire.BYE) reason = msg.GetUtfString("reason");
                    else Received(msg);
                }
            }
            catch (Exception e)
            {
                if (!(e is IOException || e is ObjectDisposedException || e is InvalidDataException)) Log("Reader error: " + e);
            }
            ConnectionBroken(gen, reason);
        }

        private Room KnownRoom(ISFSObject roomObj)
        {
            Room r;
            m_Rooms.TryGetValue(roomObj.GetInt("id"), out r);
            r = Wire.RoomFromObject(roomObj, r);
            m_Rooms[r.Id] = r;
            return r;
        }

        /// <summary>Called on the reader thread; the state changes run with the dispatch.</summary>
        private void Received(ISFSObject m)
        {
            string a = m.GetUtfString("a");
            if (a == Wire.LOGIN)
            {
                // The LOGIN event carries only "data" here; the SmartFox client also passes the
                // logged-in User under "user".
                Post(() => Dispatch(SFSEvent.LOGIN, new Dictionary<string, object> { { "data", m.GetSFSObject("d") } }));
            }
            else if (a == Wire.JOIN)
            {
                if (m.GetBool("ok"))
                    Post(() =>
                    {
                        LastJoinedRoom = KnownRoom(m.GetSFSObject("room"));
                        Dispatch(SFSEvent.ROOM_JOIN, new Dictionary<string, object> { { "room", LastJoinedRoom } });
                    });
                else
                    Post(() => Dispatch(SFSEvent.ROOM_JOIN_ERROR, new Dictionary<string, object> { { "errorMessage", m.GetUtfString("e") } }));
            }
            else if (a == Wire.FIND)
            {
                Post(() =>
                {
                    List<Room> rooms = new List<Room>();
                    ISFSArray arr = m.GetSFSArray("rooms");
                    for (int i = 0; i < arr.Size(); i++) rooms.Add(KnownRoom(arr.GetSFSObject(i)));
                    Dispatch(SFSEvent.ROOM_FIND_RESULT, new Dictionary<string, object> { { "rooms", rooms } });
                });
            }
            else if (a == Wire.VARS)
            {
                // Room variable updates are applied to the known room without any event: no
                // ROOM_VARIABLES_UPDATE is dispatched, unlike the SmartFox client, which fires one
                // when a room's variables change.
                Post(() =>
                {
                    Room r;
                    if (m_Rooms.TryGetValue(m.GetInt("r"), out r)) Wire.ReadVariables(m.GetSFSObject("v"), r);
                });
            }
            else if (a == Wire.EXT)
            {
                Post(() => Dispatch(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", m.GetUtfString("c") }, { "params", m.GetSFSObject("p") } }));
            }
            else Log("Unknown message: " + m);
        }
    }
}

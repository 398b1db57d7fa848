// Stand-in for the game server: one connected client (a SmartFoxServer user session).
using System;
using System.Net.Sockets;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Session
    {
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;

        internal Session(int id, TcpClient client)
        {
            Id = id;
            Name = "#" + id;
            m_Client = client;
            m_Stream = client.GetStream();
        }

        public int Id { get; private set; }
        /// <summary>The zone user name ("Guest#N" for a guest login).</summary>
        public string Name { get; internal set; }
        public bool LoggedIn { get; internal set; }
        /// <summary>Sent in the login data; OR-ed into every request's check code.</summary>
        public int MainCode { get; internal set; }
        /// <summary>The room the user is in, or null.</summary>
        public Room Room { get; internal set; }
        public bool Closed { get; private set; }

        /// <summary>Slot for the command sets: the logged-in player's account (owner: Lobby.cs).</summary>
        public object Account;

        internal void Send(ISFSObject msg)
        {
            if (Closed) return;
            byte[] frame = Wire.Frame(msg);
            try
            {
                lock (m_Stream) m_Stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                Close();
            }
        }

        internal NetworkStream Stream { get { return m_Stream; } }

        /// <summary>No more sends; the connection ends gracefully once the client closes it.</summary>
        internal void Shutdown()
        {
            if (Closed) return;
            Closed = true;
            try { m_Client.Client.Shutdown(SocketShutdown.Send); }
            catch (Exception) { }
        }

        internal void Close()
        {
            Closed = true;
            m_Client.Close();
        }

        public override string ToString() { return Name; }
    }
}

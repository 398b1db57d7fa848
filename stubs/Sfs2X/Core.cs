// Replacement of the SmartFox C# client: events and the wire protocol shared with the server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; set; }

        public override string ToString() { return Type; }
    }

    public class SFSEvent : BaseEvent
    {
        public static readonly string CONNECTION = "connection";
        public static readonly string CONNECTION_LOST = "connectionLost";
        public static readonly string CONNECTION_RETRY = "connectionRetry";
        public static readonly string CONNECTION_RESUME = "connectionResume";
        public static readonly string LOGIN = "login";
        public static readonly string ROOM_JOIN = "roomJoin";
        public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
        public static readonly string ROOM_FIND_RESULT = "roomFindResult";
        public static readonly string EXTENSION_RESPONSE = "extensionResponse";

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
    }

    /// <summary>
    /// The wire protocol between this client and the server stand-in: each frame is a 4-byte big-endian
    /// length followed by an SFSObject's binary form {a: action, ...}.
    /// Client to server: login {u, p, z}; join {n, p}; find {e: match array, g?, l}; ext {c, p, r: room id or -1}.
    /// Server to client: login {d}; join {ok, room | e}; find {rooms}; vars {r, v}; ext {c, p};
    /// bye {reason} just before the server closes the connection.
    /// </summary>
    public static class Wire
    {
        public const string LOGIN = "login", JOIN = "join", FIND = "find", EXT = "ext", VARS = "vars", BYE = "bye";
        private const int MaxFrame = 16 * 1024 * 1024;

        public static byte[] Frame(ISFSObject msg)
        {
            byte[] body = msg.ToBinary().Bytes;
            byte[] f = new byte[body.Length + 4];
            f[0] = (byte)(body.Length >> 24); f[1] = (byte)(body.Length >> 16); f[2] = (byte)(body.Length >> 8); f[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, f, 4, body.Length);
            return f;
        }

        /// <summary>Reads one message; null at the end of the stream.</summary>
        public static ISFSObject ReadFrame(Stream s)
        {
            byte[] head = new byte[4];
            if (!ReadFully(s, head)) return null;
            int n = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (n < 0 || n > MaxFrame) throw new InvalidDataException("bad frame length " + n);
            byte[] body = new byte[n];
            if (!ReadFully(s, body)) return null;
            return SFSObject.NewFromBinaryData(new Sfs2X.Util.ByteArray(body));
        }

        private static bool ReadFully(Stream s, byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = s.Read(buf, got, buf.Length - got);
                if (n <= 0) return false;
                got += n;
            }
            return true;
        }

        public static ISFSObject Message(string action)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutUtfString("a", action);
            return o;
        }

        /// <summary>A room with its variables {id, n, g, ig, v: {name: value}}.</summary>
        public static ISFSObject RoomToObject(Room room)
        {
            ISFSObject o = SFSObject.NewInstance();
            o.PutInt("id", room.Id);
            o.PutUtfString("n", room.Name);
            o.PutUtfString("g", room.GroupId);
            o.PutBool("ig", room.IsGame);
            ISFSObject vars = SFSObject.NewInstance();
            foreach (RoomVariable v in room.GetVariables()) PutVariable(vars, v.Name, v.Value);
            o.PutSFSObject("v", vars);
            return o;
        }

        /// <summary>Fills room (or a new one when null) from RoomToObject's form.</summary>
        public static Room RoomFromObject(ISFSObject o, Room room)
        {
            if (room == null) room = new Room(o.GetInt("id"), o.GetUtfString("n"), o.GetUtfString("g"));
            room.Name = o.GetUtfString("n");
            room.GroupId = o.GetUtfString("g");
            room.IsGame = o.GetBool("ig");
            ReadVariables(o.GetSFSObject("v"), room);
            return room;
        }

        /// <summary>Room variables are int or double.</summary>
        public static void PutVariable(ISFSObject vars, string name, object val)
        {
            if (val is int) vars.PutInt(name, (int)val);
            else vars.PutDouble(name, (double)val);
        }

        /// <summary>Sets the variables of vars on room.</summary>
        public static void ReadVariables(ISFSObject vars, Room room)
        {
            foreach (string k in vars.GetKeys()) room.SetVariable(new SFSRoomVariable(k, vars.GetValue(k)));
        }
    }
}

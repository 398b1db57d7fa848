// Stand-in for the game server: the zone's rooms ("Lobby" and the "3D动物" game rooms), joining, finding
// rooms by match expression, and room variables pushed to the room's users.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Match;
using Sfs2X.Entities.Variables;

namespace GameServer
{
    public partial class Server
    {
        private readonly List<Room> m_Rooms = new List<Room>();
        private readonly Dictionary<Room, string> m_Passwords = new Dictionary<Room, string>();

        public List<Room> Rooms { get { return m_Rooms; } }

        private void CreateRooms()
        {
            CreateRoom("Lobby", "default", false, 1000, "LOBBY_ROOM_PASSWORD");
            // name, MinBet, MaxBet, LimitGold, IsUseGold (0: test gold), CAI_JIN
            object[][] games =
            {
                new object[] { "新手房", 10, 1000, 0, 0, 50000.0 },
                new object[] { "初级房", 10, 5000, 1000, 1, 100000.0 },
                new object[] { "中级房", 100, 20000, 10000, 1, 500000.0 },
                new object[] { "高级房", 1000, 50000, 100000, 1, 1000000.0 },
            };
            foreach (object[] g in games)
            {
                Room r = CreateRoom("3D动物-" + g[0], "3D动物", true, 100, "8899775");
                r.SetVariable(new SFSRoomVariable("MinBet", g[1]));
                r.SetVariable(new SFSRoomVariable("MaxBet", g[2]));
                r.SetVariable(new SFSRoomVariable("LimitGold", g[3]));
                r.SetVariable(new SFSRoomVariable("IsUseGold", g[4]));
                r.SetVariable(new SFSRoomVariable("PointIndex", 0));
                r.SetVariable(new SFSRoomVariable("PointAnimal", 0));
                r.SetVariable(new SFSRoomVariable("PointZXH", 0));
                r.SetVariable(new SFSRoomVariable("CAI_JIN", g[5]));
            }
        }

        /// <summary>Adds a room (password null or empty: none).</summary>
        public Room CreateRoom(string name, string group, bool isGame, int maxUsers, string password)
        {
            Room r = new Room(m_Rooms.Count + 1, name, group);
            r.IsGame = isGame;
            r.MaxUsers = maxUsers;
            r.IsPasswordProtected = !string.IsNullOrEmpty(password);
            m_Rooms.Add(r);
            m_Passwords[r] = password ?? "";
            return r;
        }

        public Room GetRoom(string name)
        {
            return m_Rooms.Find(r => r.Name == name);
        }

        public List<Session> UsersIn(Room room)
        {
            return m_Sessions.FindAll(s => s.LoggedIn && s.Room == room);
        }

        /// <summary>Sets a room variable (int, double, string, bool; null removes it) and pushes it to the room's users.</summary>
        public void SetRoomVariable(Room room, string name, object value)
        {
            lock (Sync)
            {
                room.SetVariable(new SFSRoomVariable(name, value));
                ISFSObject m = Wire.Message(Wire.VARS);
                m.PutInt("r", room.Id);
                ISFSObject vars = SFSObject.NewInstance();
                Wire.PutVariable(vars, name, value);
                m.PutSFSObject("v", vars);
                foreach (Session s in UsersIn(room)) s.Send(m);
            }
        }

        /// <summary>Moves the user into the room (leaving its previous one) and sends it ROOM_JOIN.</summary>
        public void JoinRoom(Session s, Room room)
        {
            lock (Sync)
            {
                if (s.Room != room)
                {
                    LeaveRoom(s);
                    s.Room = room;
                    room.UserCount++;
                    if (UserJoinedRoom != null) UserJoinedRoom(s, room);
                }
                ISFSObject r = Wire.Message(Wire.JOIN);
                r.PutBool("ok", true);
                r.PutSFSObject("room", Wire.RoomToObject(room));
                s.Send(r);
            }
        }

        public void LeaveRoom(Session s)
        {
            lock (Sync)
            {
                Room room = s.Room;
                if (room == null) return;
                s.Room = null;
                room.UserCount--;
                if (UserLeftRoom != null) UserLeftRoom(s, room);
            }
        }

        private void HandleJoin(Session s, ISFSObject m)
        {
            string name = m.GetUtfString("n");
            Room room = GetRoom(name);
            string error = null;
            if (room == null) error = "Room not found: " + name;
            else if (m_Passwords[room] != "" && m_Passwords[room] != m.GetUtfString("p")) error = "Wrong password for room " + name;
            else if (s.Room != room && room.UserCount >= room.MaxUsers) error = "Room is full: " + name;
            if (error != null)
            {
                ISFSObject r = Wire.Message(Wire.JOIN);
                r.PutBool("ok", false);
                r.PutUtfString("e", error);
                s.Send(r);
                Log("join refused " + s.Name + ": " + error);
                return;
            }
            JoinRoom(s, room);
            Log("join " + s.Name + " -> " + room.Name);
        }

        private void HandleFind(Session s, ISFSObject m)
        {
            string group = m.ContainsKey("g") ? m.GetUtfString("g") : null;
            int limit = m.GetInt("l");
            ISFSArray expr = m.GetSFSArray("e");
            ISFSArray found = SFSArray.NewInstance();
            foreach (Room room in m_Rooms)
            {
                if (limit > 0 && found.Size() >= limit) break;
                if (group != null && room.GroupId != group) continue;
                if (Matches(room, expr)) found.AddSFSObject(Wire.RoomToObject(room));
            }
            ISFSObject r = Wire.Message(Wire.FIND);
            r.PutSFSArray("rooms", found);
            s.Send(r);
            Log("find rooms for " + s.Name + ": " + found.Size());
        }

        /// <summary>Evaluates MatchExpression.ToSFSArray's chain left to right.</summary>
        private static bool Matches(Room room, ISFSArray expr)
        {
            bool result = true;
            for (int i = 0; i < expr.Size(); i++)
            {
                ISFSObject e = expr.GetSFSObject(i);
                bool one = Test(Property(room, e.GetUtfString("v")), e);
                if (i == 0) result = one;
                else if (e.GetUtfString("l") == "OR") result = result || one;
                else result = result && one;
            }
            return result;
        }

        private static object Property(Room room, string name)
        {
            if (name == RoomProperties.NAME) return room.Name;
            if (name == RoomProperties.GROUP_ID) return room.GroupId;
            if (name == RoomProperties.IS_GAME) return room.IsGame;
            RoomVariable v = room.GetVariable(name);
            return v != null ? v.Value : null;
        }

        private static bool Test(object value, ISFSObject e)
        {
            string op = e.GetUtfString("c");
            switch (e.GetInt("t"))
            {
                case 0:
                    if (!(value is bool)) return false;
                    return op == "==" ? (bool)value == e.GetBool("x") : (bool)value != e.GetBool("x");
                default:
                    string str = value as string, y = e.GetUtfString("x");
                    if (str == null) return false;
                    switch (op)
                    {
                        case "==": return str == y;
                        case "!=": return str != y;
                        case "contains": return str.Contains(y);
                        case "startsWith": return str.StartsWith(y, StringComparison.Ordinal);
                        case "endsWith": return str.EndsWith(y, StringComparison.Ordinal);
                    }
                    return false;
            }
        }
    }
}

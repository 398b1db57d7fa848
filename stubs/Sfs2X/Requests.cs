// Replacement of the SmartFox C# client: the requests src sends (each becomes one wire message).
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Match;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        /// <summary>The wire message (see Sfs2X.Core.Wire).</summary>
        ISFSObject GetMessage();
    }

    /// <summary>An empty user name logs in as a guest.</summary>
    public class LoginRequest : IRequest
    {
        private readonly string m_User, m_Password, m_Zone;

        public LoginRequest(string userName, string password, string zoneName)
        {
            m_User = userName;
            m_Password = password;
            m_Zone = zoneName;
        }

        public ISFSObject GetMessage()
        {
            ISFSObject m = Wire.Message(Wire.LOGIN);
            m.PutUtfString("u", m_User);
            m.PutUtfString("p", m_Password);
            m.PutUtfString("z", m_Zone);
            return m;
        }
    }

    /// <summary>Joins a room by name (leaving the room joined before).</summary>
    public class JoinRoomRequest : IRequest
    {
        private readonly string m_Name, m_Password;

        public JoinRoomRequest(string name, string password)
        {
            m_Name = name;
            m_Password = password;
        }

        public ISFSObject GetMessage()
        {
            ISFSObject m = Wire.Message(Wire.JOIN);
            m.PutUtfString("n", m_Name);
            m.PutUtfString("p", m_Password);
            return m;
        }
    }

    /// <summary>Finds rooms matching the expression, in a group if given, at most limit (0 = all).</summary>
    public class FindRoomsRequest : IRequest
    {
        private readonly MatchExpression m_Expr;
        private readonly string m_Group;
        private readonly int m_Limit;

        public FindRoomsRequest(MatchExpression expr, string groupId = null, int limit = 0)
        {
            m_Expr = expr;
            m_Group = groupId;
            m_Limit = limit;
        }

        public ISFSObject GetMessage()
        {
            ISFSObject m = Wire.Message(Wire.FIND);
            m.PutSFSArray("e", m_Expr.ToSFSArray());
            if (m_Group != null) m.PutUtfString("g", m_Group);
            m.PutInt("l", m_Limit);
            return m;
        }
    }

    /// <summary>A command for the server's extension, zone-level or (with a room) room-level.</summary>
    public class ExtensionRequest : IRequest
    {
        private readonly string m_Cmd;
        private readonly ISFSObject m_Params;
        private readonly Room m_Room;

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            m_Cmd = extCmd;
            m_Params = parameters;
            m_Room = room;
        }

        public ISFSObject GetMessage()
        {
            ISFSObject m = Wire.Message(Wire.EXT);
            m.PutUtfString("c", m_Cmd);
            m.PutSFSObject("p", m_Params);
            m.PutInt("r", m_Room != null ? m_Room.Id : -1);
            return m;
        }
    }
}

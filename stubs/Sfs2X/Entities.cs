// Replacement of the SmartFox C# client: User, Room and room variables.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities.Variables
{
    /// <summary>
    /// The SmartFox client's interface also has bool, string and SFSObject getters and a Type; this
    /// stub keeps only the int and double ones.
    /// </summary>
    public interface UserVariable
    {
        string Name { get; }
        object Value { get; }
        int GetIntValue();
        double GetDoubleValue();
    }

    public interface RoomVariable : UserVariable
    {
    }

    /// <summary>A named value; a typed getter of another type throws InvalidCastException.</summary>
    public class SFSUserVariable : UserVariable
    {
        protected string m_Name;
        protected object m_Value;

        public SFSUserVariable(string name, object val)
        {
            m_Name = name;
            m_Value = val;
        }

        public string Name { get { return m_Name; } }
        public object Value { get { return m_Value; } }
        public int GetIntValue() { return (int)m_Value; }
        public double GetDoubleValue() { return (double)m_Value; }

        public override string ToString() { return m_Name + "=" + m_Value; }
    }

    public class SFSRoomVariable : SFSUserVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }
}

namespace Sfs2X.Entities
{
    /// <summary>A room as the client knows it; SetVariable changes this copy only.</summary>
    public class Room
    {
        private readonly Dictionary<string, RoomVariable> m_Variables = new Dictionary<string, RoomVariable>();
        private readonly List<string> m_Order = new List<string>();

        /// <summary>
        /// In the SmartFox client Room is an interface implemented by SFSRoom; here it is a class
        /// built directly.
        /// </summary>
        public Room(int id, string name, string groupId)
        {
            Id = id;
            Name = name;
            GroupId = groupId;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public string GroupId { get; set; }
        public bool IsGame { get; set; }

        public RoomVariable GetVariable(string name)
        {
            RoomVariable v;
            return m_Variables.TryGetValue(name, out v) ? v : null;
        }

        public List<RoomVariable> GetVariables()
        {
            List<RoomVariable> list = new List<RoomVariable>();
            foreach (string n in m_Order) list.Add(m_Variables[n]);
            return list;
        }

        /// <summary>Sets or replaces a variable.</summary>
        public void SetVariable(RoomVariable v)
        {
            if (!m_Variables.ContainsKey(v.Name)) m_Order.Add(v.Name);
            m_Variables[v.Name] = v;
        }

        public override string ToString() { return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]"; }
    }
}

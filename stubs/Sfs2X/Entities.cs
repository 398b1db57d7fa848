// Replacement of the SmartFox C# client: User, Room and room variables.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities.Variables
{
    public enum VariableType { NULL, BOOL, INT, DOUBLE, STRING, OBJECT, ARRAY }

    public interface UserVariable
    {
        string Name { get; }
        VariableType Type { get; }
        object Value { get; }
        bool IsNull();
        bool GetBoolValue();
        int GetIntValue();
        double GetDoubleValue();
        string GetStringValue();
        ISFSObject GetSFSObjectValue();
        ISFSArray GetSFSArrayValue();
    }

    public interface RoomVariable : UserVariable
    {
    }

    /// <summary>A named value; a typed getter of another type throws InvalidCastException.</summary>
    public class SFSUserVariable : UserVariable
    {
        protected string m_Name;
        protected object m_Value;
        protected VariableType m_Type;

        public SFSUserVariable(string name, object val)
        {
            m_Name = name;
            m_Value = val;
            if (val == null) m_Type = VariableType.NULL;
            else if (val is bool) m_Type = VariableType.BOOL;
            else if (val is int) m_Type = VariableType.INT;
            else if (val is double) m_Type = VariableType.DOUBLE;
            else if (val is string) m_Type = VariableType.STRING;
            else if (val is ISFSObject) m_Type = VariableType.OBJECT;
            else if (val is ISFSArray) m_Type = VariableType.ARRAY;
            else throw new ArgumentException("Unsupported variable type: " + val.GetType());
        }

        public string Name { get { return m_Name; } }
        public VariableType Type { get { return m_Type; } }
        public object Value { get { return m_Value; } }
        public bool IsNull() { return m_Type == VariableType.NULL; }
        public bool GetBoolValue() { return (bool)m_Value; }
        public int GetIntValue() { return (int)m_Value; }
        public double GetDoubleValue() { return (double)m_Value; }
        public string GetStringValue() { return (string)m_Value; }
        public ISFSObject GetSFSObjectValue() { return (ISFSObject)m_Value; }
        public ISFSArray GetSFSArrayValue() { return (ISFSArray)m_Value; }

        public override string ToString() { return m_Name + "=" + m_Value; }
    }

    public class SFSRoomVariable : SFSUserVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }
}

namespace Sfs2X.Entities
{
    public class User
    {
        public User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsItMe { get; private set; }

        public override string ToString() { return "[User: " + Name + ", Id: " + Id + "]"; }
    }

    /// <summary>A room as the client knows it; SetVariable changes this copy only.</summary>
    public class Room
    {
        private readonly Dictionary<string, RoomVariable> m_Variables = new Dictionary<string, RoomVariable>();
        private readonly List<string> m_Order = new List<string>();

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
        public bool IsPasswordProtected { get; set; }
        public int UserCount { get; set; }
        public int MaxUsers { get; set; }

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

        public bool ContainsVariable(string name) { return m_Variables.ContainsKey(name); }

        /// <summary>Sets or replaces a variable; one with a null value removes it.</summary>
        public void SetVariable(RoomVariable v)
        {
            if (v.IsNull())
            {
                if (m_Variables.Remove(v.Name)) m_Order.Remove(v.Name);
                return;
            }
            if (!m_Variables.ContainsKey(v.Name)) m_Order.Add(v.Name);
            m_Variables[v.Name] = v;
        }

        public void SetVariables(ICollection<RoomVariable> vars)
        {
            foreach (RoomVariable v in vars) SetVariable(v);
        }

        public override string ToString() { return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]"; }
    }
}

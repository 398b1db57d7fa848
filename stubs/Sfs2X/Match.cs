// Replacement of the SmartFox C# client: match expressions for FindRoomsRequest (evaluated by the server).
using System;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Match
{
    public interface IMatcher
    {
        string Symbol { get; }
    }

    public class BoolMatch : IMatcher
    {
        public static readonly BoolMatch EQUALS = new BoolMatch("==");
        private BoolMatch(string symbol) { Symbol = symbol; }
        public string Symbol { get; private set; }
    }

    public class StringMatch : IMatcher
    {
        public static readonly StringMatch CONTAINS = new StringMatch("contains");
        public static readonly StringMatch ENDS_WITH = new StringMatch("endsWith");
        private StringMatch(string symbol) { Symbol = symbol; }
        public string Symbol { get; private set; }
    }

    /// <summary>Room properties a match can test.</summary>
    public class RoomProperties
    {
        public static readonly string NAME = "${N}";
        public static readonly string IS_GAME = "${ISG}";
    }

    /// <summary>
    /// One condition; And appends a condition to the end of the chain (the expression is changed)
    /// and returns the new link. All conditions of the chain must hold.
    /// </summary>
    public class MatchExpression
    {
        public MatchExpression(string varName, IMatcher condition, object value)
        {
            VarName = varName;
            Condition = condition;
            Value = value;
        }

        public string VarName { get; private set; }
        public IMatcher Condition { get; private set; }
        public object Value { get; private set; }
        public MatchExpression Next { get; private set; }

        public MatchExpression And(string varName, IMatcher condition, object value)
        {
            MatchExpression last = this;
            while (last.Next != null) last = last.Next;
            last.Next = new MatchExpression(varName, condition, value);
            return last.Next;
        }

        /// <summary>Wire form: one object per link {v: name, c: symbol, x: value (bool or string)}.</summary>
        public ISFSArray ToSFSArray()
        {
            SFSArray arr = new SFSArray();
            for (MatchExpression e = this; e != null; e = e.Next)
            {
                SFSObject o = new SFSObject();
                o.PutUtfString("v", e.VarName);
                o.PutUtfString("c", e.Condition.Symbol);
                if (e.Value is bool) o.PutBool("x", (bool)e.Value);
                else o.PutUtfString("x", Convert.ToString(e.Value));
                arr.AddSFSObject(o);
            }
            return arr;
        }
    }
}

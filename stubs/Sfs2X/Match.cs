// Replacement of the SmartFox C# client: match expressions for FindRoomsRequest (evaluated by the server).
using System;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Match
{
    public interface IMatcher
    {
        string Symbol { get; }
        /// <summary>0 bool, 2 string.</summary>
        int Type { get; }
    }

    public class BoolMatch : IMatcher
    {
        public static readonly BoolMatch EQUALS = new BoolMatch("==");
        public static readonly BoolMatch NOT_EQUALS = new BoolMatch("!=");
        private BoolMatch(string symbol) { Symbol = symbol; }
        public string Symbol { get; private set; }
        public int Type { get { return 0; } }
    }

    public class StringMatch : IMatcher
    {
        public static readonly StringMatch EQUALS = new StringMatch("==");
        public static readonly StringMatch NOT_EQUALS = new StringMatch("!=");
        public static readonly StringMatch CONTAINS = new StringMatch("contains");
        public static readonly StringMatch STARTS_WITH = new StringMatch("startsWith");
        public static readonly StringMatch ENDS_WITH = new StringMatch("endsWith");
        private StringMatch(string symbol) { Symbol = symbol; }
        public string Symbol { get; private set; }
        public int Type { get { return 2; } }
    }

    public class LogicOperator
    {
        public static readonly LogicOperator AND = new LogicOperator("AND");
        public static readonly LogicOperator OR = new LogicOperator("OR");
        private LogicOperator(string id) { Id = id; }
        public string Id { get; private set; }
    }

    /// <summary>Room properties a match can test; any other name is a room variable.</summary>
    public class RoomProperties
    {
        public static readonly string NAME = "${N}";
        public static readonly string GROUP_ID = "${G}";
        public static readonly string IS_GAME = "${ISG}";
    }

    /// <summary>
    /// One condition; And/Or append a condition to the end of the chain (the expression is changed)
    /// and return the new link. The chain is evaluated left to right.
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
        public LogicOperator LogicOp { get; private set; }
        public MatchExpression Next { get; private set; }

        public MatchExpression And(string varName, IMatcher condition, object value) { return Append(LogicOperator.AND, varName, condition, value); }
        public MatchExpression Or(string varName, IMatcher condition, object value) { return Append(LogicOperator.OR, varName, condition, value); }

        private MatchExpression Append(LogicOperator op, string varName, IMatcher condition, object value)
        {
            MatchExpression last = this;
            while (last.Next != null) last = last.Next;
            MatchExpression e = new MatchExpression(varName, condition, value);
            e.LogicOp = op;
            last.Next = e;
            return e;
        }

        /// <summary>Wire form: one object per link {v: name, c: symbol, t: matcher type, x: value, l: "AND"/"OR"}.</summary>
        public ISFSArray ToSFSArray()
        {
            SFSArray arr = new SFSArray();
            for (MatchExpression e = this; e != null; e = e.Next)
            {
                SFSObject o = new SFSObject();
                o.PutUtfString("v", e.VarName);
                o.PutUtfString("c", e.Condition.Symbol);
                o.PutInt("t", e.Condition.Type);
                if (e.Condition.Type == 0) o.PutBool("x", Convert.ToBoolean(e.Value));
                else o.PutUtfString("x", Convert.ToString(e.Value));
                if (e.LogicOp != null) o.PutUtfString("l", e.LogicOp.Id);
                arr.AddSFSObject(o);
            }
            return arr;
        }

        public override string ToString()
        {
            string s = "(" + VarName + " " + Condition.Symbol + " " + Value + ")";
            return Next == null ? s : s + " " + Next.LogicOp.Id + " " + Next.ToString();
        }
    }
}

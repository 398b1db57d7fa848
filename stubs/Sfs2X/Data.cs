// Replacement of the SmartFox C# client: SFSObject/SFSArray (typed key-value data) and their binary form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Util
{
    /// <summary>Raw bytes, as ToBinary returns them and PutByteArray stores them.</summary>
    public class ByteArray
    {
        private byte[] m_Bytes;

        public ByteArray(byte[] bytes) { m_Bytes = bytes; }

        public byte[] Bytes { get { return m_Bytes; } }
        public int Length { get { return m_Bytes.Length; } }
    }
}

namespace Sfs2X.Entities.Data
{
    /// <summary>Type tags of the binary form.</summary>
    public enum SFSDataType
    {
        /// <summary>
        /// The SmartFox client also has BYTE, SHORT, FLOAT, more array types, CLASS and TEXT; this
        /// stub lacks them, so its tag numbers differ from those of the real protocol.
        /// </summary>
        NULL, BOOL, INT, LONG, DOUBLE, UTF_STRING, BYTE_ARRAY, INT_ARRAY, LONG_ARRAY, SFS_ARRAY, SFS_OBJECT
    }

    /// <summary>
    /// The SmartFox ISFSObject also has getters and putters such as GetByte, GetShort and GetFloat,
    /// plus IsNull and RemoveElement, which this stub leaves out.
    /// </summary>
    public interface ISFSObject
    {
        int Size();
        bool ContainsKey(string key);
        string[] GetKeys();
        SFSDataType GetType(string key);
        object GetValue(string key);
        ByteArray ToBinary();

        bool GetBool(string key);
        int GetInt(string key);
        long GetLong(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        ByteArray GetByteArray(string key);
        int[] GetIntArray(string key);
        long[] GetLongArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);

        void PutBool(string key, bool val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutDouble(string key, double val);
        void PutUtfString(string key, string val);
        void PutByteArray(string key, ByteArray val);
        void PutIntArray(string key, int[] val);
        void PutLongArray(string key, long[] val);
        void PutSFSArray(string key, ISFSArray val);
        void PutSFSObject(string key, ISFSObject val);
    }

    /// <summary>
    /// The SmartFox ISFSArray has typed Add and Get methods for each data type by index; this stub
    /// offers only SFSObject entries.
    /// </summary>
    public interface ISFSArray
    {
        int Size();
        ISFSObject GetSFSObject(int index);
        void AddSFSObject(ISFSObject val);
    }

    /// <summary>A typed value: the tag it was put with and the value.</summary>
    internal struct SFSDataWrapper
    {
        public SFSDataType Type;
        public object Data;
        public SFSDataWrapper(SFSDataType type, object data) { Type = data == null ? SFSDataType.NULL : type; Data = data; }
    }

    /// <summary>
    /// Keys keep their insertion order, so ToBinary gives the same bytes for the same puts.
    /// A Get of a type other than the one put throws InvalidCastException; a missing key gives the default.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> m_Data = new Dictionary<string, SFSDataWrapper>();
        private readonly List<string> m_Keys = new List<string>();

        public static SFSObject NewInstance() { return new SFSObject(); }

        public static ISFSObject NewFromBinaryData(ByteArray ba)
        {
            return SFSCodec.ReadObject(new BinaryReader(new MemoryStream(ba.Bytes)));
        }

        public int Size() { return m_Keys.Count; }
        public bool ContainsKey(string key) { return m_Data.ContainsKey(key); }
        public string[] GetKeys() { return m_Keys.ToArray(); }
        public SFSDataType GetType(string key) { return m_Data[key].Type; }
        public object GetValue(string key) { SFSDataWrapper w; return m_Data.TryGetValue(key, out w) ? w.Data : null; }
        public ByteArray ToBinary()
        {
            MemoryStream ms = new MemoryStream();
            SFSCodec.WriteObject(new BinaryWriter(ms), this);
            return new ByteArray(ms.ToArray());
        }

        internal IEnumerable<KeyValuePair<string, SFSDataWrapper>> Entries()
        {
            foreach (string k in m_Keys) yield return new KeyValuePair<string, SFSDataWrapper>(k, m_Data[k]);
        }

        internal void Put(string key, SFSDataType type, object val)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (!m_Data.ContainsKey(key)) m_Keys.Add(key);
            m_Data[key] = new SFSDataWrapper(type, val);
        }

        private T Get<T>(string key)
        {
            SFSDataWrapper w;
            if (!m_Data.TryGetValue(key, out w)) return default(T);
            return (T)w.Data;
        }

        public bool GetBool(string key) { return Get<bool>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public double GetDouble(string key) { return Get<double>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public ByteArray GetByteArray(string key) { return Get<ByteArray>(key); }
        public int[] GetIntArray(string key) { return Get<int[]>(key); }
        public long[] GetLongArray(string key) { return Get<long[]>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }

        public void PutBool(string key, bool val) { Put(key, SFSDataType.BOOL, val); }
        public void PutInt(string key, int val) { Put(key, SFSDataType.INT, val); }
        public void PutLong(string key, long val) { Put(key, SFSDataType.LONG, val); }
        public void PutDouble(string key, double val) { Put(key, SFSDataType.DOUBLE, val); }
        public void PutUtfString(string key, string val) { Put(key, SFSDataType.UTF_STRING, val); }
        public void PutByteArray(string key, ByteArray val) { Put(key, SFSDataType.BYTE_ARRAY, val); }
        public void PutIntArray(string key, int[] val) { Put(key, SFSDataType.INT_ARRAY, val); }
        public void PutLongArray(string key, long[] val) { Put(key, SFSDataType.LONG_ARRAY, val); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, SFSDataType.SFS_ARRAY, val); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, SFSDataType.SFS_OBJECT, val); }

        public override string ToString() { return SFSCodec.Dump(this); }
    }

    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> m_Data = new List<SFSDataWrapper>();

        public static SFSArray NewInstance() { return new SFSArray(); }

        public int Size() { return m_Data.Count; }

        internal List<SFSDataWrapper> Items { get { return m_Data; } }
        internal void Add(SFSDataType type, object val) { m_Data.Add(new SFSDataWrapper(type, val)); }

        public ISFSObject GetSFSObject(int index) { return (ISFSObject)m_Data[index].Data; }

        public void AddSFSObject(ISFSObject val) { Add(SFSDataType.SFS_OBJECT, val); }

        public override string ToString() { return SFSCodec.Dump(this); }
    }

    /// <summary>
    /// Binary form: big-endian; an object is its tag, a 2-byte entry count, then per entry a 2-byte-length
    /// UTF-8 key and a typed value (tag byte, then the value; strings and arrays carry a 4-byte length).
    /// </summary>
    internal static class SFSCodec
    {
        public static void WriteObject(BinaryWriter w, ISFSObject obj)
        {
            SFSObject o = (SFSObject)obj;
            w.Write((byte)SFSDataType.SFS_OBJECT);
            WriteU16(w, o.Size());
            foreach (KeyValuePair<string, SFSDataWrapper> e in o.Entries())
            {
                byte[] k = Encoding.UTF8.GetBytes(e.Key);
                WriteU16(w, k.Length);
                w.Write(k);
                WriteValue(w, e.Value);
            }
        }

        public static void WriteArray(BinaryWriter w, ISFSArray arr)
        {
            SFSArray a = (SFSArray)arr;
            w.Write((byte)SFSDataType.SFS_ARRAY);
            WriteI32(w, a.Size());
            foreach (SFSDataWrapper v in a.Items) WriteValue(w, v);
        }

        private static void WriteU16(BinaryWriter w, int v)
        {
            if (v > ushort.MaxValue) throw new InvalidOperationException("SFSObject: too many entries or key too long");
            w.Write((byte)(v >> 8)); w.Write((byte)v);
        }
        private static void WriteI32(BinaryWriter w, int v) { w.Write((byte)(v >> 24)); w.Write((byte)(v >> 16)); w.Write((byte)(v >> 8)); w.Write((byte)v); }
        private static void WriteI64(BinaryWriter w, long v) { WriteI32(w, (int)(v >> 32)); WriteI32(w, (int)v); }
        /// <summary>
        /// Strings carry a 4-byte length here, while the SmartFox protocol gives UTF_STRING a
        /// 2-byte length and uses TEXT for longer strings.
        /// </summary>
        private static void WriteStr(BinaryWriter w, string s) { byte[] b = Encoding.UTF8.GetBytes(s); WriteI32(w, b.Length); w.Write(b); }

        private static void WriteValue(BinaryWriter w, SFSDataWrapper v)
        {
            switch (v.Type)
            {
                case SFSDataType.SFS_OBJECT: WriteObject(w, (ISFSObject)v.Data); return;
                case SFSDataType.SFS_ARRAY: WriteArray(w, (ISFSArray)v.Data); return;
            }
            w.Write((byte)v.Type);
            switch (v.Type)
            {
                case SFSDataType.NULL: break;
                case SFSDataType.BOOL: w.Write((byte)((bool)v.Data ? 1 : 0)); break;
                case SFSDataType.INT: WriteI32(w, (int)v.Data); break;
                case SFSDataType.LONG: WriteI64(w, (long)v.Data); break;
                case SFSDataType.DOUBLE: WriteI64(w, BitConverter.DoubleToInt64Bits((double)v.Data)); break;
                case SFSDataType.UTF_STRING: WriteStr(w, (string)v.Data); break;
                case SFSDataType.BYTE_ARRAY: { byte[] a = ((ByteArray)v.Data).Bytes; WriteI32(w, a.Length); w.Write(a); break; }
                case SFSDataType.INT_ARRAY: { int[] a = (int[])v.Data; WriteI32(w, a.Length); foreach (int x in a) WriteI32(w, x); break; }
                case SFSDataType.LONG_ARRAY: { long[] a = (long[])v.Data; WriteI32(w, a.Length); foreach (long x in a) WriteI64(w, x); break; }
                default: throw new InvalidOperationException("SFSObject: unsupported type " + v.Type);
            }
        }

        private static int ReadU16(BinaryReader r) { return (r.ReadByte() << 8) | r.ReadByte(); }
        private static int ReadI32(BinaryReader r) { return (r.ReadByte() << 24) | (r.ReadByte() << 16) | (r.ReadByte() << 8) | r.ReadByte(); }
        private static long ReadI64(BinaryReader r) { long hi = (uint)ReadI32(r); long lo = (uint)ReadI32(r); return (hi << 32) | lo; }
        private static string ReadStr(BinaryReader r) { int n = ReadI32(r); return Encoding.UTF8.GetString(r.ReadBytes(n)); }

        public static ISFSObject ReadObject(BinaryReader r)
        {
            if (r.ReadByte() != (byte)SFSDataType.SFS_OBJECT) throw new InvalidDataException("SFSObject expected");
            return ReadObjectBody(r);
        }

        private static SFSObject ReadObjectBody(BinaryReader r)
        {
            SFSObject o = new SFSObject();
            int n = ReadU16(r);
            for (int i = 0; i < n; i++)
            {
                string key = Encoding.UTF8.GetString(r.ReadBytes(ReadU16(r)));
                SFSDataType t;
                object v = ReadValue(r, out t);
                o.Put(key, t, v);
            }
            return o;
        }

        private static SFSArray ReadArrayBody(BinaryReader r)
        {
            SFSArray a = new SFSArray();
            int n = ReadI32(r);
            for (int i = 0; i < n; i++)
            {
                SFSDataType t;
                object v = ReadValue(r, out t);
                a.Add(t, v);
            }
            return a;
        }

        private static object ReadValue(BinaryReader r, out SFSDataType t)
        {
            t = (SFSDataType)r.ReadByte();
            int n;
            switch (t)
            {
                case SFSDataType.NULL: return null;
                case SFSDataType.BOOL: return r.ReadByte() != 0;
                case SFSDataType.INT: return ReadI32(r);
                case SFSDataType.LONG: return ReadI64(r);
                case SFSDataType.DOUBLE: return BitConverter.Int64BitsToDouble(ReadI64(r));
                case SFSDataType.UTF_STRING: return ReadStr(r);
                case SFSDataType.BYTE_ARRAY: return new ByteArray(r.ReadBytes(ReadI32(r)));
                case SFSDataType.INT_ARRAY: { n = ReadI32(r); int[] a = new int[n]; for (int i = 0; i < n; i++) a[i] = ReadI32(r); return a; }
                case SFSDataType.LONG_ARRAY: { n = ReadI32(r); long[] a = new long[n]; for (int i = 0; i < n; i++) a[i] = ReadI64(r); return a; }
                case SFSDataType.SFS_ARRAY: return ReadArrayBody(r);
                case SFSDataType.SFS_OBJECT: return ReadObjectBody(r);
                default: throw new InvalidDataException("SFSObject: unknown type " + t);
            }
        }

        /// <summary>Readable one-line form, for logs.</summary>
        public static string Dump(object v)
        {
            SFSObject o = v as SFSObject;
            if (o != null)
            {
                StringBuilder sb = new StringBuilder("{");
                foreach (KeyValuePair<string, SFSDataWrapper> e in o.Entries())
                    sb.Append(sb.Length > 1 ? ", " : "").Append(e.Key).Append(':').Append(Dump(e.Value.Data));
                return sb.Append('}').ToString();
            }
            SFSArray a = v as SFSArray;
            if (a != null)
            {
                List<string> parts = new List<string>();
                foreach (SFSDataWrapper x in a.Items) parts.Add(Dump(x.Data));
                return "[" + string.Join(", ", parts) + "]";
            }
            ByteArray b = v as ByteArray;
            if (b != null) return "<" + b.Length + " bytes>";
            Array arr = v as Array;
            if (arr != null)
            {
                List<string> parts = new List<string>();
                foreach (object x in arr) parts.Add(Dump(x));
                return "[" + string.Join(", ", parts) + "]";
            }
            if (v == null) return "null";
            if (v is double) return ((double)v).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return v.ToString();
        }
    }
}

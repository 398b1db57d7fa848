// Stand-in for the game server: its settings (each settable on the command line, see Parse).
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// Partial, so a command set can add its own settings (e.g. round durations) in its file;
    /// every public property gets a command-line option `--kebab-case-name value`.
    /// </summary>
    public partial class ServerOptions
    {
        /// <summary>0 = a free port.</summary>
        public int Port { get; set; } = 9933;
        public string VersionCode { get; set; } = "1.0.0.0";
        public string VersionUrl { get; set; } = "http://127.0.0.1/download/";
        /// <summary>0 open, 1 maintenance until VersionTime, 2 maintenance.</summary>
        public int VersionState { get; set; } = 0;
        /// <summary>&gt;0: the update is forced.</summary>
        public int VersionForce { get; set; } = 0;
        public string VersionTime { get; set; } = "2026-01-01 08:00";
        public string Website { get; set; } = "http://127.0.0.1/";
        public string PayUrl { get; set; } = "http://127.0.0.1/pay/";
        public string Trumpet { get; set; } = "欢迎来到动物派对，祝您游戏愉快！";

        /// <summary>`--port 9933 --version-code 1.0.0.1 ...`; throws ArgumentException on an unknown option or bad value.</summary>
        public static ServerOptions Parse(string[] args)
        {
            ServerOptions o = new ServerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (!a.StartsWith("--") || i + 1 >= args.Length) throw new ArgumentException("expected --option value at: " + a);
                StringBuilder name = new StringBuilder();
                foreach (string part in a.Substring(2).Split('-'))
                    if (part.Length > 0) name.Append(char.ToUpperInvariant(part[0])).Append(part.Substring(1));
                PropertyInfo p = typeof(ServerOptions).GetProperty(name.ToString(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (p == null || !p.CanWrite) throw new ArgumentException("unknown option: " + a);
                try
                {
                    p.SetValue(o, Convert.ChangeType(args[++i], p.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    throw new ArgumentException("bad value for " + a + ": " + args[i]);
                }
            }
            return o;
        }

        /// <summary>The options and their values, for the usage text.</summary>
        public static string Usage()
        {
            ServerOptions o = new ServerOptions();
            StringBuilder sb = new StringBuilder("options:");
            foreach (PropertyInfo p in typeof(ServerOptions).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                StringBuilder name = new StringBuilder();
                foreach (char c in p.Name)
                {
                    if (char.IsUpper(c) && name.Length > 0) name.Append('-');
                    name.Append(char.ToLowerInvariant(c));
                }
                sb.Append("\n  --").Append(name).Append(" (default ").Append(p.GetValue(o)).Append(')');
            }
            return sb.ToString();
        }
    }
}

/*
 * Loads Key=Value lines grouped under [Section] headers into a dictionary of sections when the
 * file exists. Callers read and set values by section and key, and SaveSettings rewrites the whole
 * file at the same path from that dictionary. Blank lines and comment lines are dropped on load,
 * so a save never writes them back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads an INI file ([Section] and Key=Value lines), keeps its settings and writes them back.
/// </summary>
public class IniParser
{
	private string m_Path;
	/// <summary>
	/// Maps section name to key to value; the empty string holds the keys read before the first
	/// header.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> m_Sections = new Dictionary<string, Dictionary<string, string>>();

	public IniParser(string _path)
	{
		m_Path = _path;
		if (!File.Exists(_path))
		{
			return;
		}
		string section = string.Empty;
		foreach (string raw in File.ReadAllLines(_path, Encoding.UTF8))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
			{
				continue;
			}
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				section = line.Substring(1, line.Length - 2).Trim();
				continue;
			}
			int eq = line.IndexOf('=');
			// Splits on the first '=' only, so "Url=a=b" gives key "Url" and value "a=b"; a line
			// with no '=' or with an empty key is skipped.
			if (eq > 0)
			{
				AddSetting(section, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
			}
		}
	}

	public void AddSetting(string _section, string _key, string _value)
	{
		Dictionary<string, string> keys;
		if (!m_Sections.TryGetValue(_section, out keys))
		{
			keys = new Dictionary<string, string>();
			m_Sections[_section] = keys;
		}
		keys[_key] = _value;
	}

	/// <summary>
	/// The value of the key in the section, or null when there is none.
	/// </summary>
	public string GetSetting(string _section, string _key)
	{
		Dictionary<string, string> keys;
		string value;
		if (m_Sections.TryGetValue(_section, out keys) && keys.TryGetValue(_key, out value))
		{
			return value;
		}
		return null;
	}

	public void SaveSettings()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, Dictionary<string, string>> section in m_Sections)
		{
			if (section.Key.Length > 0)
			{
				sb.Append("[").Append(section.Key).Append("]\r\n");
			}
			foreach (KeyValuePair<string, string> kv in section.Value)
			{
				sb.Append(kv.Key).Append("=").Append(kv.Value).Append("\r\n");
			}
			sb.Append("\r\n");
		}
		File.WriteAllText(m_Path, sb.ToString(), Encoding.UTF8);
	}
}

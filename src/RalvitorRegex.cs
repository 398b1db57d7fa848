using System.Text.RegularExpressions;

/// <summary>
/// Regular expression checks for host strings.
/// </summary>
public class RalvitorRegex
{
	private static Regex m_IPv4 = new Regex(@"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$");

	/// <summary>
	/// True for a dotted IPv4 address such as "127.0.0.1".
	/// </summary>
	public static bool IsIPv4(string _value)
	{
		return _value != null && m_IPv4.IsMatch(_value);
	}
}

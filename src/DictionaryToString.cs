using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns dictionaries into one string for PlayerPrefs and back. The form is "key=value,key=value";
/// a '\', '=' or ',' inside a key or value is written with a '\' before it.
/// </summary>
public static class DictionaryToString
{
	public static string ToString(Dictionary<string, string> dict)
	{
		StringBuilder sb = new StringBuilder();
		if (dict == null) return string.Empty;
		foreach (KeyValuePair<string, string> pair in dict) {
			if (sb.Length > 0) sb.Append(',');
			sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value));
		}
		return sb.ToString();
	}
	
	public static string ToString(Dictionary<int, int> dict)
	{
		StringBuilder sb = new StringBuilder();
		if (dict == null) return string.Empty;
		foreach (KeyValuePair<int, int> pair in dict) {
			if (sb.Length > 0) sb.Append(',');
			sb.Append(pair.Key.ToString(CultureInfo.InvariantCulture)).Append('=').Append(pair.Value.ToString(CultureInfo.InvariantCulture));
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// An empty or null string (an unset PlayerPrefs key) gives an empty dictionary, never null.
	/// Entries without '=' are skipped.
	/// </summary>
	public static Dictionary<string, string> Parse(string s)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> pair in Split(s)) {
			dict[pair.Key] = pair.Value;
		}
		return dict;
	}
	
	/// <summary>
	/// As Parse, for int keys and values; entries that are not two whole numbers are skipped.
	/// </summary>
	public static Dictionary<int, int> ParseAsIntInt(string s)
	{
		Dictionary<int, int> dict = new Dictionary<int, int>();
		foreach (KeyValuePair<string, string> pair in Split(s)) {
			int key, value;
			if (int.TryParse(pair.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out key) &&
			    int.TryParse(pair.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
				dict[key] = value;
			} else {
				Debug.Log("DictionaryToString: skipping bad entry " + pair.Key + "=" + pair.Value);
			}
		}
		return dict;
	}
	
	static string Escape(string s)
	{
		if (s == null) return string.Empty;
		return s.Replace("\\", "\\\\").Replace("=", "\\=").Replace(",", "\\,");
	}
	
	static List<KeyValuePair<string, string>> Split(string s)
	{
		List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
		if (string.IsNullOrEmpty(s)) return pairs;
		
		StringBuilder key = new StringBuilder();
		StringBuilder value = new StringBuilder();
		bool inValue = false;
		for (int i = 0; i <= s.Length; i++) {
			if (i == s.Length || s[i] == ',') {
				if (inValue) pairs.Add(new KeyValuePair<string, string>(key.ToString(), value.ToString()));
				key.Length = 0;
				value.Length = 0;
				inValue = false;
				continue;
			}
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length) {
				c = s[++i];
			} else if (c == '=' && !inValue) {
				inValue = true;
				continue;
			}
			if (inValue) value.Append(c); else key.Append(c);
		}
		return pairs;
	}
}

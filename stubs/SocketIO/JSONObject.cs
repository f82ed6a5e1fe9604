// Stands in for the JSONObject class (global namespace) of the Unity Socket.IO asset, with the game's own additions GetParsingString and GetChannel.
using System.Collections.Generic;
using System.Text;

// Strings are kept as they stand between the quotes, escapes and all: they are written back without
// escaping and read without unescaping (the chat escapes a message's quotes itself before AddField,
// and reads the relayed datas with LitJson, which unescapes them).
public class JSONObject
{
	enum Type { Null, String, Number, Bool, Object, Array }

	Type type;
	string text;  // a string's raw text, a number's or bool's literal
	public List<JSONObject> list;
	public List<string> keys;

	public JSONObject()
	{
		type = Type.Object;
		list = new List<JSONObject>();
		keys = new List<string>();
	}

	public JSONObject(Dictionary<string, string> fields) : this()
	{
		foreach (KeyValuePair<string, string> field in fields)
		{
			AddField(field.Key, field.Value);
		}
	}

	JSONObject(Type type, string text)
	{
		this.type = type;
		this.text = text;
		if (type == Type.Object || type == Type.Array)
		{
			list = new List<JSONObject>();
			keys = new List<string>();
		}
	}

	public void AddField(string name, string value)
	{
		AddField(name, value == null ? new JSONObject(Type.Null, null) : new JSONObject(Type.String, value));
	}

	public void AddField(string name, int value)
	{
		AddField(name, new JSONObject(Type.Number, value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
	}

	public void AddField(string name, JSONObject value)
	{
		keys.Add(name);
		list.Add(value);
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		Write(builder);
		return builder.ToString();
	}

	void Write(StringBuilder builder)
	{
		switch (type)
		{
			case Type.Null:
				builder.Append("null");
				break;
			case Type.String:
				builder.Append('"').Append(text).Append('"');
				break;
			case Type.Number:
			case Type.Bool:
				builder.Append(text);
				break;
			case Type.Array:
				builder.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
					{
						builder.Append(',');
					}
					list[i].Write(builder);
				}
				builder.Append(']');
				break;
			case Type.Object:
				builder.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
					{
						builder.Append(',');
					}
					builder.Append('"').Append(keys[i]).Append("\":");
					list[i].Write(builder);
				}
				builder.Append('}');
				break;
		}
	}

	// The game's addition: reads a flat JSON object's text into name → plain value (a string without its quotes,
	// a number or bool as written, an inner object or array as its JSON text).
	public static void GetParsingString(string json, Dictionary<string, string> fields)
	{
		JSONObject obj = Parse(json);
		if (obj.type != Type.Object)
		{
			return;
		}
		for (int i = 0; i < obj.list.Count; i++)
		{
			JSONObject item = obj.list[i];
			fields[obj.keys[i]] = item.type == Type.String || item.type == Type.Number || item.type == Type.Bool ? item.text : item.ToString();
		}
	}

	// The game's addition: the channel number in a room name ("room_3" → "3", "3" → "3"); the name itself when it has no digits.
	public static string GetChannel(string roomName)
	{
		StringBuilder digits = new StringBuilder();
		foreach (char c in roomName)
		{
			if (c >= '0' && c <= '9')
			{
				digits.Append(c);
			}
		}
		return digits.Length > 0 ? digits.ToString() : roomName;
	}

	internal static JSONObject Parse(string json)
	{
		int pos = 0;
		return Read(json, ref pos);
	}

	static void SkipSpace(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos]))
		{
			pos++;
		}
	}

	static JSONObject Read(string s, ref int pos)
	{
		SkipSpace(s, ref pos);
		if (pos >= s.Length)
		{
			throw new System.FormatException("JSON ends early");
		}
		char c = s[pos];
		if (c == '{' || c == '[')
		{
			char close = c == '{' ? '}' : ']';
			JSONObject container = new JSONObject(c == '{' ? Type.Object : Type.Array, null);
			pos++;
			SkipSpace(s, ref pos);
			if (pos < s.Length && s[pos] == close)
			{
				pos++;
				return container;
			}
			while (true)
			{
				string key = null;
				if (container.type == Type.Object)
				{
					SkipSpace(s, ref pos);
					key = ReadString(s, ref pos);
					SkipSpace(s, ref pos);
					if (pos >= s.Length || s[pos] != ':')
					{
						throw new System.FormatException("JSON: ':' expected at " + pos);
					}
					pos++;
				}
				container.keys.Add(key);
				container.list.Add(Read(s, ref pos));
				SkipSpace(s, ref pos);
				if (pos >= s.Length)
				{
					throw new System.FormatException("JSON ends early");
				}
				c = s[pos++];
				if (c == close)
				{
					return container;
				}
				if (c != ',')
				{
					throw new System.FormatException("JSON: ',' expected at " + pos);
				}
			}
		}
		if (c == '"')
		{
			return new JSONObject(Type.String, ReadString(s, ref pos));
		}
		int start = pos;
		while (pos < s.Length && ",}] \t\r\n".IndexOf(s[pos]) < 0)
		{
			pos++;
		}
		string literal = s.Substring(start, pos - start);
		if (literal == "null")
		{
			return new JSONObject(Type.Null, null);
		}
		if (literal == "true" || literal == "false")
		{
			return new JSONObject(Type.Bool, literal);
		}
		double number;
		if (!double.TryParse(literal, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
		{
			throw new System.FormatException("JSON: bad value '" + literal + "'");
		}
		return new JSONObject(Type.Number, literal);
	}

	// The raw text between the quotes (escapes kept as written).
	static string ReadString(string s, ref int pos)
	{
		if (pos >= s.Length || s[pos] != '"')
		{
			throw new System.FormatException("JSON: string expected at " + pos);
		}
		int start = ++pos;
		while (pos < s.Length && s[pos] != '"')
		{
			pos += s[pos] == '\\' ? 2 : 1;
		}
		if (pos >= s.Length)
		{
			throw new System.FormatException("JSON: unterminated string");
		}
		return s.Substring(start, pos++ - start);
	}
}

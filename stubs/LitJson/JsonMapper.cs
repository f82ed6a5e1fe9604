// Stands in for LitJson's JsonMapper: JSON text to JsonData (ToObject) and back (ToJson).
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace LitJson
{
	public static class JsonMapper
	{
		// Numbers become int when they fit, long when bigger, double when they have a fraction or exponent.
		public static JsonData ToObject(string json)
		{
			Parser parser = new Parser(json);
			JsonData data = parser.ReadValue();
			parser.SkipSpace();
			if (!parser.AtEnd)
			{
				throw parser.Error("text after the value");
			}
			return data;
		}

		public static string ToJson(object obj)
		{
			StringBuilder builder = new StringBuilder();
			Write(builder, obj);
			return builder.ToString();
		}

		internal static void Write(StringBuilder builder, object obj)
		{
			if (obj == null)
			{
				builder.Append("null");
			}
			else if (obj is JsonData)
			{
				((JsonData)obj).WriteTo(builder);
			}
			else if (obj is string)
			{
				WriteString(builder, (string)obj);
			}
			else if (obj is bool)
			{
				builder.Append((bool)obj ? "true" : "false");
			}
			else if (obj is double)
			{
				builder.Append(((double)obj).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (obj is int || obj is long)
			{
				builder.Append(Convert.ToString(obj, CultureInfo.InvariantCulture));
			}
			else
			{
				// Only null, JsonData, string, bool, double, int and long are written, and any
				// other value, such as a list, array or dictionary, throws here. This is unlike
				// LitJson, which writes those and writes other objects by their public fields and
				// properties.
				throw new ArgumentException("Can't write a " + obj.GetType() + " as JSON");
			}
		}

		static void WriteString(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}

		class Parser
		{
			readonly string text;
			int pos;

			public Parser(string text)
			{
				this.text = text ?? string.Empty;
			}

			public bool AtEnd
			{
				get { return pos >= text.Length; }
			}

			public Exception Error(string what)
			{
				return new JsonException("Invalid JSON at " + pos + ": " + what);
			}

			public void SkipSpace()
			{
				while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				{
					pos++;
				}
			}

			char Next()
			{
				SkipSpace();
				if (AtEnd)
				{
					throw Error("unexpected end");
				}
				return text[pos];
			}

			void Expect(char c)
			{
				if (Next() != c)
				{
					throw Error("expected '" + c + "'");
				}
				pos++;
			}

			public JsonData ReadValue()
			{
				char c = Next();
				if (c == '{')
				{
					pos++;
					JsonData obj = JsonData.NewObject();
					if (Next() == '}')
					{
						pos++;
						return obj;
					}
					while (true)
					{
						if (Next() != '"')
						{
							throw Error("expected a key");
						}
						string key = ReadString();
						Expect(':');
						obj.Set(key, ReadValue());
						c = Next();
						pos++;
						if (c == '}')
						{
							return obj;
						}
						if (c != ',')
						{
							throw Error("expected ',' or '}'");
						}
					}
				}
				if (c == '[')
				{
					pos++;
					JsonData list = JsonData.NewArray();
					if (Next() == ']')
					{
						pos++;
						return list;
					}
					while (true)
					{
						list.Append(ReadValue());
						c = Next();
						pos++;
						if (c == ']')
						{
							return list;
						}
						if (c != ',')
						{
							throw Error("expected ',' or ']'");
						}
					}
				}
				if (c == '"')
				{
					return new JsonData(ReadString());
				}
				if (Word("true"))
				{
					return new JsonData(true);
				}
				if (Word("false"))
				{
					return new JsonData(false);
				}
				if (Word("null"))
				{
					return null;
				}
				return ReadNumber();
			}

			bool Word(string word)
			{
				if (string.CompareOrdinal(text, pos, word, 0, word.Length) == 0)
				{
					pos += word.Length;
					return true;
				}
				return false;
			}

			JsonData ReadNumber()
			{
				int start = pos;
				bool isReal = false;
				while (pos < text.Length && "+-0123456789.eE".IndexOf(text[pos]) >= 0)
				{
					isReal |= text[pos] == '.' || text[pos] == 'e' || text[pos] == 'E';
					pos++;
				}
				string number = text.Substring(start, pos - start);
				int i;
				long l;
				double d;
				if (!isReal && int.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i))
				{
					return new JsonData(i);
				}
				if (!isReal && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
				{
					return new JsonData(l);
				}
				if (number.Length > 0 && double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					return new JsonData(d);
				}
				throw Error("unexpected character");
			}

			string ReadString()
			{
				pos++;
				StringBuilder builder = new StringBuilder();
				while (true)
				{
					if (AtEnd)
					{
						throw Error("unterminated string");
					}
					char c = text[pos++];
					if (c == '"')
					{
						return builder.ToString();
					}
					if (c != '\\')
					{
						builder.Append(c);
						continue;
					}
					if (AtEnd)
					{
						throw Error("unterminated string");
					}
					c = text[pos++];
					switch (c)
					{
						case 'n': builder.Append('\n'); break;
						case 'r': builder.Append('\r'); break;
						case 't': builder.Append('\t'); break;
						case 'b': builder.Append('\b'); break;
						case 'f': builder.Append('\f'); break;
						case 'u':
							if (pos + 4 > text.Length)
							{
								throw Error("bad \\u escape");
							}
							builder.Append((char)int.Parse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
							pos += 4;
							break;
						default: builder.Append(c); break;
					}
				}
			}
		}
	}

	public class JsonException : Exception
	{
		public JsonException(string message) : base(message)
		{
		}
	}
}

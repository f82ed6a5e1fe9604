// The game-server stand-in: reads the form fields of a POST from the client's WWWForm (url-encoded or multipart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace GameServerStandIn
{
	public static class FormReader
	{
		public static Dictionary<string, string> Read(HttpListenerRequest request)
		{
			string body = string.Empty;
			if (request.HasEntityBody)
			{
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
			}
			Dictionary<string, string> form = Parse(request.ContentType, body);
			foreach (KeyValuePair<string, string> pair in ParseUrlEncoded(request.Url.Query.TrimStart('?')))
			{
				if (!form.ContainsKey(pair.Key))
					form[pair.Key] = pair.Value;
			}
			return form;
		}

		public static Dictionary<string, string> Parse(string contentType, string body)
		{
			if (contentType != null && contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				return ParseMultipart(contentType, body);
			return ParseUrlEncoded(body);
		}

		public static Dictionary<string, string> ParseUrlEncoded(string text)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = Decode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : Decode(pair.Substring(eq + 1));
				form[key] = key.EndsWith("[]") && form.ContainsKey(key) ? form[key] + "," + value : value;
			}
			return form;
		}

		static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}

		static Dictionary<string, string> ParseMultipart(string contentType, string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0)
				return form;
			string boundary = "--" + contentType.Substring(at + 9).Trim('"', ' ');
			foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
			{
				int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (headerEnd < 0)
					continue;
				string headers = part.Substring(0, headerEnd);
				int nameAt = headers.IndexOf("name=\"", StringComparison.Ordinal);
				if (nameAt < 0)
					continue;
				nameAt += 6;
				string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
				string value = part.Substring(headerEnd + 4);
				if (value.EndsWith("\r\n"))
					value = value.Substring(0, value.Length - 2);
				form[name] = name.EndsWith("[]") && form.ContainsKey(name) ? form[name] + "," + value : value;
			}
			return form;
		}
	}
}

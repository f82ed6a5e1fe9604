// The game-server stand-in: Server.php. Each proc is one method marked [Proc(number)] in the partial class Procs
// (more procs go in more files of the same class); it returns the "contents" object, and the answer is
// {"error_code":"0","contents":{"result_code":0, ...}}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ProcAttribute : Attribute
	{
		public readonly int Number;
		public readonly bool NeedsAccount;

		public ProcAttribute(int number, bool needsAccount = true)
		{
			Number = number;
			NeedsAccount = needsAccount;
		}
	}

	// One Server.php request: its form fields, the caller's account (by user_id) and the server's state.
	public partial class ProcRequest
	{
		public Dictionary<string, string> Form;
		public Account Account;
		public ServerState State;
		public GameData Data;
		public string Root;

		public string Str(string key)
		{
			string value;
			return Form.TryGetValue(key, out value) ? value : null;
		}

		public int Int(string key, int fallback = 0)
		{
			int value;
			return int.TryParse(Str(key), out value) ? value : fallback;
		}

		public bool Has(string key)
		{
			return Form.ContainsKey(key);
		}
	}

	public static partial class Procs
	{
		static Dictionary<int, KeyValuePair<ProcAttribute, Func<ProcRequest, JObject>>> _table;

		static Dictionary<int, KeyValuePair<ProcAttribute, Func<ProcRequest, JObject>>> Table
		{
			get
			{
				if (_table == null)
				{
					var table = new Dictionary<int, KeyValuePair<ProcAttribute, Func<ProcRequest, JObject>>>();
					foreach (MethodInfo method in typeof(Procs).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						ProcAttribute proc = method.GetCustomAttribute<ProcAttribute>();
						if (proc != null)
							table.Add(proc.Number, new KeyValuePair<ProcAttribute, Func<ProcRequest, JObject>>(proc,
								(Func<ProcRequest, JObject>)Delegate.CreateDelegate(typeof(Func<ProcRequest, JObject>), method)));
					}
					_table = table;
				}
				return _table;
			}
		}

		public static IEnumerable<int> Answered
		{
			get { return Table.Keys.OrderBy(k => k); }
		}

		public static string Answer(Dictionary<string, string> form, ServerState state, GameData data, string root = "")
		{
			ProcRequest request = new ProcRequest { Form = form, State = state, Data = data, Root = root };
			request.Account = state.Find(request.Str("user_id"));

			JObject answer = new JObject();
			int number = request.Int("proc", -1);
			KeyValuePair<ProcAttribute, Func<ProcRequest, JObject>> proc;
			if (!Table.TryGetValue(number, out proc))
			{
				Console.Error.WriteLine("[GameServer] Server.php: no answer for proc " + number);
				answer["error_code"] = "1";
				answer["contents"] = new JObject { { "result_code", 5 } };
			}
			else if (proc.Key.NeedsAccount && request.Account == null)
			{
				Console.Error.WriteLine("[GameServer] Server.php: proc " + number + " for unknown user_id '" + request.Str("user_id") + "'");
				answer["error_code"] = "1";
				answer["contents"] = new JObject { { "result_code", 5 } };
			}
			else
			{
				JObject contents = proc.Value(request);
				if (contents["result_code"] == null)
					contents.AddFirst(new JProperty("result_code", 0));
				answer["error_code"] = "0";
				answer["contents"] = contents;
			}
			return answer.ToString(Formatting.None);
		}

		static JObject Result(int code)
		{
			return new JObject { { "result_code", code } };
		}
	}
}

// The game-server stand-in: the six game-data tables (data/data_0..5.json, plain JSON as DataController.LoadGameData
// parses them) and the server's own tables (data/server.json: enemy stats, stage rounds, starter kit, products ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameData
	{
		public const int FileCount = 6;
		public const string DataKey = "DATA_KEY_PART_1" + "DATA_KEY_PART_2";

		readonly string[] _texts = new string[FileCount];
		readonly byte[][] _encrypted = new byte[FileCount][];
		readonly int[] _versions = new int[FileCount];

		public string Directory { get; private set; }
		public JObject[] Tables { get; private set; }
		public JObject Server { get; private set; }

		public static string DefaultDirectory()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			if (!string.IsNullOrEmpty(dir))
				return dir;
			return Path.Combine(Path.GetDirectoryName(typeof(GameData).Assembly.Location), "data");
		}

		public GameData(string directory)
		{
			Directory = directory;
			Tables = new JObject[FileCount];
			for (int i = 0; i < FileCount; i++)
			{
				_texts[i] = File.ReadAllText(Path.Combine(directory, "data_" + i + ".json"), Encoding.UTF8);
				Tables[i] = JObject.Parse(_texts[i]);
				_versions[i] = Checksum(_texts[i]);
			}
			Server = JObject.Parse(File.ReadAllText(Path.Combine(directory, "server.json"), Encoding.UTF8));
		}

		// The version changes with the file's text, so a client holding an older copy downloads it again.
		public int Version(int index)
		{
			return _versions[index];
		}

		public byte[] EncryptedFile(int index)
		{
			lock (_encrypted)
			{
				if (_encrypted[index] == null)
				{
					// Minified, as the game's data files are one line; the parser doesn't mind either way.
					string text = Tables[index].ToString(Newtonsoft.Json.Formatting.None);
					_encrypted[index] = DataCipher.Encrypt(Encoding.UTF8.GetBytes(text), DataKey);
				}
				return _encrypted[index];
			}
		}

		static int Checksum(string text)
		{
			uint hash = 2166136261;
			foreach (char c in text)
			{
				hash ^= c;
				hash *= 16777619;
			}
			return (int)(hash % 900000) + 100000;
		}

		// Lookups the procs use.
		public JObject Character(int index)
		{
			return (JObject)Tables[0]["character"].FirstOrDefault(c => (int)c["character_index"] == index);
		}

		public JObject Stage(string stageId)
		{
			foreach (JArray act in Tables[4]["stage"])
			{
				foreach (JObject stage in act)
				{
					if ((string)stage["stage_id"] == stageId)
						return stage;
				}
			}
			return null;
		}

		public IEnumerable<JObject> Stages()
		{
			foreach (JArray act in Tables[4]["stage"])
			{
				foreach (JObject stage in act)
					yield return stage;
			}
		}
	}
}

// The game-server stand-in: an HTTP server on 127.0.0.1 that serves urls.txt, server.info, the patch version files,
// the six game-data files and Server.php, as the game client's WWW requests read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class GameServer
	{
		static HttpListener _listener;
		static Thread _thread;
		static readonly object _gate = new object();

		public static int Port { get; private set; }
		public static ServerState State { get; private set; }
		public static GameData Data { get; private set; }

		// Maintenance: on when this is set, when GAME_SERVER_MAINTENANCE=1, or when the file GAME_SERVER_MAINTENANCE_FILE
		// (default: "maintenance.on" in the data folder) exists.
		public static bool Maintenance { get; set; }
		public static string MaintenanceMessage = "The server is under maintenance.";

		public static bool IsRunning
		{
			get { return _listener != null; }
		}

		public static int PortFromEnvironment()
		{
			int port;
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 5080;
		}

		// The chat-server stand-in's port: the running one's, else CHAT_SERVER_PORT (default 5081; 0 takes a free port).
		public static int ChatPort
		{
			get
			{
				int port;
				if (ChatServer.IsRunning)
					return ChatServer.Port;
				return int.TryParse(Environment.GetEnvironmentVariable("CHAT_SERVER_PORT"), out port) ? port : 5081;
			}
		}

		public static void Start(int port)
		{
			Start(port, null);
		}

		public static void Start(int port, string dataDirectory)
		{
			if (_listener != null)
				Stop();

			Data = new GameData(dataDirectory ?? GameData.DefaultDirectory());
			State = new ServerState(Data);
			State.SeedFromEnvironment();
			Maintenance = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE") == "1";

			Port = port;
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();

			HttpListener listener = _listener;
			_thread = new Thread(() => Loop(listener));
			_thread.IsBackground = true;
			_thread.Start();

			try
			{
				ChatServer.Start(ChatPort);
			}
			catch (System.Net.Sockets.SocketException e)
			{
				Console.Error.WriteLine("[GameServer] chat server not started on port " + ChatPort + ": " + e.Message);
			}
		}

		public static void Stop()
		{
			ChatServer.Stop();
			HttpListener listener = _listener;
			_listener = null;
			if (listener == null)
				return;
			try
			{
				listener.Stop();
				listener.Close();
			}
			catch (Exception)
			{
			}
			if (_thread != null)
				_thread.Join(2000);
			_thread = null;
		}

		static void Loop(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					break;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		static bool InMaintenance()
		{
			if (Maintenance)
				return true;
			string file = Environment.GetEnvironmentVariable("GAME_SERVER_MAINTENANCE_FILE");
			if (string.IsNullOrEmpty(file))
				file = Path.Combine(Data.Directory, "maintenance.on");
			return File.Exists(file);
		}

		static void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				string path = request.Url.AbsolutePath;
				string host = request.Url.Authority;
				byte[] body;
				string contentType = "text/plain; charset=utf-8";
				int status = 200;

				bool candy = path.EndsWith("/shop/shop.buy_candy.php") && (path = path.Replace("shop/shop.buy_candy.php", "Server.php")) != null;   // the candy page: Procs.CandyPage
				if (path.EndsWith("Server.php", StringComparison.OrdinalIgnoreCase))
				{
					Dictionary<string, string> form = FormReader.Read(request);
					if (candy) form["proc"] = Procs.CandyPage.ToString();
					string dir = path.Substring(0, path.Length - "Server.php".Length);
					string root = "http://" + host + (dir == "/" ? "/live/" : dir);
					string answer;
					lock (_gate)
					{
						answer = InMaintenance() ? MaintenanceAnswer() : Procs.Answer(form, State, Data, root);
					}
					body = Encoding.UTF8.GetBytes(answer);
					contentType = "application/json; charset=utf-8";
				}
				else
				{
					body = Download(path, host, ref contentType);
					if (body == null)
					{
						status = 404;
						body = Encoding.UTF8.GetBytes("404 Not Found: " + path);
					}
				}

				Console.Error.WriteLine("[GameServer] " + request.HttpMethod + " " + path + " -> " + status);
				response.StatusCode = status;
				response.ContentType = contentType;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[GameServer] " + request.Url + " failed: " + e);
				try
				{
					response.StatusCode = 500;
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				try
				{
					response.OutputStream.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		static string MaintenanceAnswer()
		{
			JObject answer = new JObject();
			answer["error_code"] = "0";
			answer["server_message"] = MaintenanceMessage;
			answer["server_message_eng"] = MaintenanceMessage;
			answer["contents"] = new JObject { { "result_code", 1000 } };
			return answer.ToString(Newtonsoft.Json.Formatting.None);
		}

		// The files that the client GETs: /{live|qa|dev_balance}/urls/urls.txt, .../server.info, the patch lists,
		// .../patch/<download_path>data_N.bytes, the asset zip and the banner images.
		static byte[] Download(string path, string host, ref string contentType)
		{
			string[] parts = path.Trim('/').Split('/');
			string env = parts.Length > 1 ? parts[0] : "live";
			string root = "http://" + host + "/" + env + "/";
			string file = parts[parts.Length - 1];

			if (path.EndsWith("/urls/urls.txt"))
				return Utf8(UrlsTxt(root, host));
			if (file == "server.info")
				return Utf8(ServerInfo());
			if (file == "patch_ver.txt")
				return Utf8(PatchVersion(root));
			if (file == "patch_ver_data.txt")
				return Utf8(PatchVersionData());
			if (path.Contains("/patch/") && file.StartsWith("data_") && file.EndsWith(".bytes"))
			{
				int index;
				if (!int.TryParse(file.Substring(5, file.Length - 11), out index) || index < 0 || index >= GameData.FileCount)
					return null;
				contentType = "application/octet-stream";
				return Data.EncryptedFile(index);
			}
			if (path.Contains("/patch/") && file.EndsWith(".unity3d"))
			{
				contentType = "application/octet-stream";
				return Bundle(parts[parts.Length - 2], file.Substring(0, file.Length - ".unity3d".Length));
			}
			if (path.Contains("/patch/") && file.EndsWith(".zip"))
			{
				contentType = "application/zip";
				return EmptyZip();
			}
			if (path.Contains("/banner/") && file.EndsWith(".png"))
			{
				contentType = "image/png";
				return Convert.FromBase64String(OnePixelPng);
			}
			return null;
		}

		static string UrlsTxt(string root, string host)
		{
			JObject urls = new JObject();
			urls["assetsUrl"] = root;
			urls["serverInfo"] = root + "server.info";
			urls["patch_ver"] = root + "patch/patch_ver.txt";
			urls["charUrl"] = "ws://127.0.0.1:" + ChatPort + "/socket.io/?EIO=4&transport=websocket";
			urls["serverUrl"] = root;
			urls["patch_ver_data"] = root + "patch/patch_ver_data.txt";
			urls["patch_ver_data_dev"] = root + "patch/patch_ver_data.txt";
			return urls.ToString();
		}

		static string ServerInfo()
		{
			bool maintenance = InMaintenance();
			JObject info = new JObject();
			info["server_on"] = maintenance ? "0" : "1";
			info["maintenance"] = maintenance ? "1" : "0";
			info["message"] = maintenance ? MaintenanceMessage : "";
			info["link"] = "";
			info["and_min_ver"] = "16";
			info["and_latest_ver"] = "16";
			info["and_url"] = "";
			return info.ToString();
		}

		// The asset-bundle lists, by ResourceMainCategory (as IntroLogic.DownloadStart reads them): XmlDialog and Effect
		// each [{download_path, asset_bundle_name_prefix, files[] of file_name, file_version}] as CheckAssetBundleVersion and
		// CheckEffectBundleVersion read them; Texture [{assetsHUrl, asset_file_name}] as DlownloadZips reads it (+ ".zip").
		// A bundle is a folder data/bundles/<category>/<name>/ (the story dialogs: data_story_N, data_storytext_N), served zipped.
		static string PatchVersion(string root)
		{
			JObject list = new JObject();
			foreach (string category in new[] { "XmlDialog", "Effect" })
			{
				JArray files = new JArray();
				string dir = Path.Combine(Data.Directory, "bundles", category.ToLowerInvariant());
				if (System.IO.Directory.Exists(dir))
				{
					foreach (string bundle in System.IO.Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal))
						files.Add(new JObject { { "file_name", category == "Effect" ? Path.GetFileName(bundle) : int.Parse(Path.GetFileName(bundle)).ToString() }, { "file_version", 1 } });
				}
				JObject entry = new JObject();
				entry["download_path"] = category.ToLowerInvariant() + "/";
				entry["asset_bundle_name_prefix"] = "";
				entry["files"] = files;
				list[category] = new JArray(entry);
			}
			list["Texture"] = new JArray(new JObject { { "assetsHUrl", root + "patch/textures/" }, { "asset_file_name", "textures" } });
			return list.ToString();
		}

		static byte[] Bundle(string category, string name)
		{
			string dir = Path.Combine(Data.Directory, "bundles", category, name);
			if (!System.IO.Directory.Exists(dir))
				return null;
			using (MemoryStream output = new MemoryStream())
			{
				using (ZipArchive zip = new ZipArchive(output, ZipArchiveMode.Create, true))
				{
					foreach (string file in System.IO.Directory.GetFiles(dir))
					{
						using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
						{
							byte[] bytes = File.ReadAllBytes(file);
							entry.Write(bytes, 0, bytes.Length);
						}
					}
				}
				return output.ToArray();
			}
		}

		// The game-data list: data[0].files[i].file_version for data_i, and data[0].download_path.
		static string PatchVersionData()
		{
			JArray files = new JArray();
			for (int i = 0; i < GameData.FileCount; i++)
				files.Add(new JObject { { "file_name", "data_" + i }, { "file_version", Data.Version(i) } });
			JObject entry = new JObject();
			entry["download_path"] = "data/";
			entry["files"] = files;
			return new JObject { { "data", new JArray(entry) } }.ToString();
		}

		static byte[] Utf8(string text)
		{
			return Encoding.UTF8.GetBytes(text);
		}

		static byte[] EmptyZip()
		{
			byte[] zip = new byte[22];
			zip[0] = 0x50;
			zip[1] = 0x4b;
			zip[2] = 0x05;
			zip[3] = 0x06;
			return zip;
		}

		const string OnePixelPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==";
	}
}

// Stands in for the Unity Socket.IO asset's SocketIOComponent and SocketIOEvent: named events with JSON data, to and from a chat server.
//
// Transport (this replacement's own, not Socket.IO's): a TCP connection to the host and port of the url given
// to Init (scheme and path are ignored: "ws://127.0.0.1:3000/socket.io/" connects to 127.0.0.1:3000).
// Each event is one line of UTF-8 text holding a JSON array of the event name and its data, both ways:
//     ["message",{"messageType":"login","datas":{"nickname":"abc","user_id":"1","character_index":"3"}}]
// Received events are queued by a reader thread and handed to the On handlers in Update, on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name;
		public JSONObject data;

		public SocketIOEvent(string name, JSONObject data)
		{
			this.name = name;
			this.data = data;
		}
	}

	public class SocketIOComponent : MonoBehaviour
	{
		static SocketIOComponent _instance;

		public string url;

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly Queue<SocketIOEvent> received = new Queue<SocketIOEvent>();
		readonly Queue<string> warnings = new Queue<string>();  // from the reader thread, logged on the main thread
		LineSocket _socket;

		// The one component; made on first use (kept across scenes) when no scene holds one.
		public static SocketIOComponent Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("SocketIO");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<SocketIOComponent>();
				}
				return _instance;
			}
		}

		public LineSocket socket
		{
			get
			{
				if (_socket == null)
				{
					_socket = new LineSocket(this);
				}
				return _socket;
			}
		}

		public bool IsConnected
		{
			get { return socket.IsConnected; }
		}

		void Awake()
		{
			if (_instance == null)
			{
				_instance = this;
			}
		}

		// Sets the server's url (urls.txt's charUrl) and connects.
		public void Init(string url)
		{
			this.url = url;
			Connect();
		}

		public void Connect()
		{
			socket.Connect(url);
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!handlers.ContainsKey(ev))
			{
				handlers[ev] = new List<Action<SocketIOEvent>>();
			}
			handlers[ev].Add(callback);
		}

		public void Emit(string ev, JSONObject data)
		{
			if (!socket.Send("[\"" + ev + "\"," + data + "]"))
			{
				Debug.LogWarning("SocketIO: not connected, \"" + ev + "\" not sent");
			}
		}

		void Update()
		{
			lock (received)
			{
				while (warnings.Count > 0)
				{
					Debug.LogWarning(warnings.Dequeue());
				}
			}
			while (true)
			{
				SocketIOEvent e;
				lock (received)
				{
					if (received.Count == 0)
					{
						return;
					}
					e = received.Dequeue();
				}
				List<Action<SocketIOEvent>> list;
				if (handlers.TryGetValue(e.name, out list))
				{
					foreach (Action<SocketIOEvent> handler in list.ToArray())
					{
						handler(e);
					}
				}
			}
		}

		void OnDestroy()
		{
			if (_socket != null)
			{
				_socket.Close();
			}
			if (_instance == this)
			{
				_instance = null;
			}
		}

		internal void Report(string warning)
		{
			lock (received)
			{
				warnings.Enqueue(warning);
			}
		}

		internal void Receive(string line)
		{
			JSONObject packet;
			try
			{
				packet = JSONObject.Parse(line);
			}
			catch (FormatException ex)
			{
				Report("SocketIO: bad line from server: " + ex.Message);
				return;
			}
			if (packet.list == null || packet.list.Count == 0)
			{
				return;
			}
			string name = packet.list[0].ToString().Trim('"');
			JSONObject data = packet.list.Count > 1 ? packet.list[1] : new JSONObject();
			lock (received)
			{
				received.Enqueue(new SocketIOEvent(name, data));
			}
		}
	}

	// The connection under SocketIOComponent (see the protocol at the top of this file).
	public class LineSocket
	{
		readonly SocketIOComponent owner;
		readonly object sync = new object();
		TcpClient client;
		StreamWriter writer;
		volatile bool connected;
		volatile bool connecting;

		internal LineSocket(SocketIOComponent owner)
		{
			this.owner = owner;
		}

		public bool IsConnected
		{
			get { return connected; }
		}

		// Connects in the background; IsConnected turns true once the server has accepted.
		internal void Connect(string url)
		{
			if (connected || connecting || string.IsNullOrEmpty(url))
			{
				return;
			}
			Uri uri = new Uri(url);
			connecting = true;
			Thread thread = new Thread(() => Run(uri.Host, uri.Port));
			thread.IsBackground = true;
			thread.Start();
		}

		void Run(string host, int port)
		{
			TcpClient tcp = new TcpClient();
			try
			{
				tcp.Connect(host, port);
				StreamReader reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
				lock (sync)
				{
					client = tcp;
					writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
					writer.NewLine = "\n";
					connected = true;
				}
				connecting = false;
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					owner.Receive(line);
				}
			}
			catch (Exception ex)
			{
				if (connecting || connected)
				{
					owner.Report("SocketIO: " + ex.Message);
				}
			}
			finally
			{
				lock (sync)
				{
					connecting = false;
					connected = false;
					writer = null;
					client = null;
				}
				tcp.Close();
			}
		}

		internal bool Send(string line)
		{
			lock (sync)
			{
				if (!connected)
				{
					return false;
				}
				try
				{
					writer.WriteLine(line);
					writer.Flush();
					return true;
				}
				catch (IOException)
				{
					return false;
				}
			}
		}

		internal void Close()
		{
			lock (sync)
			{
				connected = false;
				if (client != null)
				{
					client.Close();
				}
			}
		}
	}
}

// The chat-server stand-in: stands in for the game's Socket.IO chat server, beside the game-server stand-in.
// A TCP server on 127.0.0.1 speaking the SocketIO replacement's transport (stubs/SocketIO/SocketIOComponent.cs):
// each event is one UTF-8 line ["eventName",{data}]. The client sends and receives only the event "message" with
// {"messageType":..., "datas":{...}}:
//   login {nickname,user_id,character_index}  -> result {result:"0", roomName}; the player enters room "1"
//   roomMove {roomName}                       -> result {result:"3", roomName}  (an empty name: result "1")
//   guildLogin {...,guildName} / leave {guildName}   the player enters / leaves the guild's chat
//   sendMessage {sendmessage,destination}     -> sendMessage {destination,nickname,sendmessage,character_index,user_id}
//                                                to everyone in the sender's room (destination 0) or guild (1)
//   gacha {nickname,character_index,user_id}  -> gacha {the same} to every logged-in player
// A message from a connection that has not logged in is answered result {result:"2"} (the client then logs in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class ChatServer
	{
		public const string FirstRoom = "1";

		static TcpListener _listener;
		static readonly object _gate = new object();
		static readonly List<Session> _sessions = new List<Session>();

		public static int Port { get; private set; }

		public static bool IsRunning
		{
			get { return _listener != null; }
		}

		// One connected client.
		public class Session
		{
			internal TcpClient Client;
			internal StreamWriter Writer;
			public bool LoggedIn;
			public string Nickname;
			public string UserId;
			public string CharacterIndex;
			public string Room;
			public string Guild;
		}

		// Port 0 takes a free port (Port then holds it).
		public static void Start(int port)
		{
			if (_listener != null)
				Stop();
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			_listener = listener;
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread thread = new Thread(() => Accept(listener));
			thread.IsBackground = true;
			thread.Start();
		}

		public static void Stop()
		{
			TcpListener listener = _listener;
			_listener = null;
			if (listener == null)
				return;
			listener.Stop();
			lock (_gate)
			{
				foreach (Session session in _sessions)
					session.Client.Close();
				_sessions.Clear();
			}
		}

		// The logged-in players (a copy).
		public static List<Session> Sessions
		{
			get
			{
				lock (_gate)
					return _sessions.FindAll(s => s.LoggedIn);
			}
		}

		static void Accept(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				Thread thread = new Thread(() => Serve(client));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		static void Serve(TcpClient client)
		{
			Session session = new Session { Client = client };
			session.Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n" };
			lock (_gate)
				_sessions.Add(session);
			Console.Error.WriteLine("[ChatServer] connected " + client.Client.RemoteEndPoint);
			try
			{
				StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JArray packet;
					try
					{
						packet = JArray.Parse(line);
					}
					catch (JsonException e)
					{
						Console.Error.WriteLine("[ChatServer] bad line: " + e.Message);
						continue;
					}
					if (packet.Count > 1 && (string)packet[0] == "message" && packet[1] is JObject)
					{
						lock (_gate)
							Handle(session, (JObject)packet[1]);
					}
				}
			}
			catch (Exception)
			{
				// the connection broke or was closed (Stop)
			}
			finally
			{
				lock (_gate)
					_sessions.Remove(session);
				client.Close();
				Console.Error.WriteLine("[ChatServer] " + (session.Nickname ?? "a client") + " disconnected");
			}
		}

		static void Handle(Session session, JObject message)
		{
			string type = (string)message["messageType"];
			JObject datas = message["datas"] as JObject ?? new JObject();
			Console.Error.WriteLine("[ChatServer] " + (session.Nickname ?? "?") + ": " + type + " " + datas.ToString(Formatting.None));

			if (type == "login")
			{
				session.Nickname = (string)datas["nickname"];
				session.UserId = (string)datas["user_id"];
				session.CharacterIndex = (string)datas["character_index"];
				session.Room = FirstRoom;
				session.LoggedIn = true;
				Send(session, "result", new JObject { { "result", "0" }, { "roomName", session.Room } });
				return;
			}
			if (!session.LoggedIn)
			{
				Send(session, "result", new JObject { { "result", "2" } });
				return;
			}
			switch (type)
			{
				case "roomMove":
					string room = (string)datas["roomName"];
					if (string.IsNullOrEmpty(room))
					{
						Send(session, "result", new JObject { { "result", "1" } });
						break;
					}
					session.Room = room;
					Send(session, "result", new JObject { { "result", "3" }, { "roomName", room } });
					break;
				case "guildLogin":
					session.Guild = (string)datas["guildName"];
					break;
				case "leave":
					if (session.Guild == (string)datas["guildName"])
						session.Guild = null;
					break;
				case "sendMessage":
					int destination = (int?)datas["destination"] ?? 0;
					if (destination == 1 && session.Guild == null)
						break;
					JObject relay = new JObject
					{
						{ "destination", destination },
						{ "nickname", session.Nickname },
						{ "sendmessage", (string)datas["sendmessage"] },
						{ "character_index", session.CharacterIndex },
						{ "user_id", session.UserId }
					};
					foreach (Session other in _sessions)
					{
						if (other.LoggedIn && (destination == 1 ? other.Guild == session.Guild : other.Room == session.Room))
							Send(other, "sendMessage", relay);
					}
					break;
				case "gacha":
					JObject announcement = new JObject
					{
						{ "nickname", (string)datas["nickname"] },
						{ "character_index", (string)datas["character_index"] },
						{ "user_id", (string)datas["user_id"] }
					};
					foreach (Session other in _sessions)
					{
						if (other.LoggedIn)
							Send(other, "gacha", announcement);
					}
					break;
			}
		}

		static void Send(Session session, string messageType, JObject datas)
		{
			JObject message = new JObject { { "messageType", messageType }, { "datas", datas } };
			try
			{
				session.Writer.WriteLine(new JArray("message", message).ToString(Formatting.None));
				session.Writer.Flush();
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}

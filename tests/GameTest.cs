// The setup the game's test classes share: each test is a fresh device (its own prefs folder) with the game-server
// stand-in (and the chat-server stand-in beside it) in-process on free ports; the player (PlayerHost) runs Scenes.txt
// from scene 0 to the tap (Intro) or on to MenuHome (Home).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// The data folder and Scenes.txt are looked up beside the test assembly, so both must be
	/// copied to the build output.
	/// </summary>
	protected static string Dir { get { return Path.GetDirectoryName(new Uri(typeof(GameTest).Assembly.CodeBase).LocalPath); } }
	/// <summary>
	/// A new folder name for each test instance, so one test's prefs never reach another test;
	/// Dispose deletes it.
	/// </summary>
	readonly string device = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly Account me;   // seed: the server knows this device as "Tester", past the tutorial

	protected GameTest(bool seed = true)
	{
		// Reset comes before the variables and the server, so whatever the last test left in the
		// player is cleared before the new device is set up.
		PlayerHost.Reset();
		UnityEngine.Debug.consoleWriter = null;
		int port = FreePort();
		// These point the player's requests at the in-process server and its prefs at this
		// device's folder; the server is started on the same port right after.
		Environment.SetEnvironmentVariable("UNITY_HOST_REDIRECT", "127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("CHAT_SERVER_PORT", "0");   // the chat server takes a free port
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", Path.Combine(device, "prefs"));
		GameServer.Start(port, Path.Combine(Dir, "data"));
		if (seed)
			me = GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", true);
	}

	public virtual void Dispose()
	{
		PlayerHost.Reset();
		GameServer.Stop();
		if (Directory.Exists(device))
			Directory.Delete(device, true);
	}

	/// <summary>
	/// Port 0 makes the OS pick a free loopback port; the listener is stopped at once, so only the
	/// number is kept.
	/// </summary>
	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// Frames run in simulated time, but the data files are decrypted on threads and the requests are real HTTP: run
	// frames (and real time) until the condition holds.
	protected static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			// 400 rounds of 0.25 s is 100 simulated seconds, and at least 4 real seconds of
			// sleeps; after that the test fails with the screen as its message.
			if (i == 400)
				Assert.Fail(PlayerHost.Show());
			PlayerHost.RunSeconds(0.25f);
			System.Threading.Thread.Sleep(10);
		}
	}

	// Each command, then frames until no request has been under way for a while; returns the screen.
	protected static string Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			PlayerHost.Execute(c);
			int idle = 0;
			// The counter goes back to 0 whenever a request is under way, and a missing
			// NetworkController counts as idle; four polls in a row without a request (at least
			// 0.75 simulated seconds) end the wait.
			Until(() => (NetworkController.Instance != null && NetworkController.Instance.OnNetwork ? idle = 0 : ++idle) > 3);
		}
		return PlayerHost.Show();
	}

	// The start has logged in and shown its banner, whose closing makes the character ready to tap.
	protected static bool Ready()
	{
		// Ready is polled by Until, so the banner's close event is sent on every poll until
		// loadComplete turns on.
		if (IntroLogic.Instance == null || !IntroLogic.Instance.loadComplete.enabled)
			PlayerHost.Execute("send PlugInManager OnCloseEvent closed");
		return IntroLogic.Instance != null && IntroLogic.Instance.loadComplete.enabled;
	}

	// Scene 0, run until the condition holds (by default: ready to tap).
	protected static void Intro(Func<bool> until = null)
	{
		PlayerHost.Load(Path.Combine(Dir, "Scenes.txt"));
		PlayerHost.LoadScene("0");
		Until(until ?? Ready);
	}

	// Then the tap, to MenuHome; today's attendance popup (22), if it opens, is closed unless asked to leave it.
	protected static void Home(bool attendance = false)
	{
		Intro();
		Do("click UI/Character");
		// OnWait must also be false, so the home's own requests are done before the attendance
		// popup is looked for.
		Until(() => HomeMenuLogic.Instance != null && MenuLogic.Instance.CurrentMain == MainMenu.Home && !DataController.Instance.OnWait);
		Do("wait 1");
		// The popup may be missing or inactive; only a shown one is closed.
		GameObject popup = PlayerHost.FindObject("MenuBase/PopUp/AttendancePopUp(Clone)");
		if (!attendance && popup != null && popup.activeInHierarchy)
			Do("click MenuBase/PopUp/AttendancePopUp(Clone)/Close");
	}
}

// The game's start, each job from scene 0 through the game's own classes: the player (PlayerHost) runs
// Scenes.txt, the game-server stand-in runs in-process; every test is a fresh device (its own prefs folder).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class GameStartTests : GameTest
{
	/// <summary>
	/// Passes false to GameTest's constructor; the tests that need a known device seed their own
	/// account in GameServer.State.
	/// </summary>
	public GameStartTests() : base(false) { }

	// Boots scene 0 and runs until the start waits for the player (a popup, or the banner after the login); then the commands.
	static string Boot(params string[] commands)
	{
		// Intro runs until this holds: PopUpLogic exists and either a popup index is set (0 or
		// above) or the plug-in banner is showing. Do then runs the commands and returns the
		// screen text.
		Intro(() => PopUpLogic.Instance != null && (PopUpLogic.Instance._currentPopUp >= 0 || PlugInManager.Instance.isShowPopUp));
		return Do(commands);
	}

	/// <summary>
	/// Reads the expected wording from the loaded language table, so assertions match whatever
	/// language the game chose.
	/// </summary>
	static string Text(string key) { return LangaugeController.Instance.GetText(key); }

	/// <summary>
	/// The Guest button of the login popup, which a device with no account sees.
	/// </summary>
	const string Join = "click UI/PopUp/LoginPopUp(Clone)/Guest";
	/// <summary>
	/// Banner closes the plug-in banner by sending its close event; Tap is the touch on the title
	/// character that starts the game.
	/// </summary>
	const string Banner = "send PlugInManager OnCloseEvent closed", Tap = "click UI/Character";

	[Fact]
	public void StartChecksTheServerDownloadsTheDataAndWaitsForTheTap()
	{
		// The device id makes this device known to the server; true seeds an account past the
		// tutorial (the tutorial test passes false).
		GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", true);
		Assert.DoesNotContain("UI/Loading/Status", Boot(Banner));
		Assert.True(IntroLogic.Instance.loadComplete.enabled);
		// Each of the six stored version keys "data_0" to "data_5" must equal the server's
		// version; a missing key reads as 0.
		Assert.Equal(Enumerable.Range(0, 6).Select(i => GameServer.Data.Version(i)), Enumerable.Range(0, 6).Select(i => S2PlayerPrefs.GetInt("data_" + i, 0)));
		Assert.Equal(GameServer.Data.Tables[0]["character"].Count(), DataController.Instance.Monsters.Count);
		Assert.Equal("Tester", DataController.Instance.Player.Nickname);
	}

	[Fact]
	public void UnderACommaDecimalCultureTheStartStillReadsTheServersDecimals()
	{
		GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", true).TeamExperience = 335;   // team level 3, "42.5" percent
		CultureInfo culture = CultureInfo.CurrentCulture;
		// fr-FR writes decimals with a comma, so a parse that followed the current culture would
		// not read the server's "42.5".
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");   // the player runs the game on the test's thread
		try
		{
			Assert.DoesNotContain("UI/Loading/Status", Boot(Banner));
			Assert.Equal(42.5f, DataController.Instance.Player.ExpPercentage);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void ACorruptDataFileShowsTheNetworkErrorAndRestartDownloadsItAgain()
	{
		GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", true);
		// The first boot downloads and stores every data file with its version key.
		Boot();
		PlayerHost.Reset();   // the app is closed; one stored data file is damaged, its version key kept
		// The version still matches the server's, so only reading the file can show the damage.
		File.WriteAllText(FileController.GetPathDependOnPlatform("data_2"), "junk");
		string screen = Boot();
		// The screen dump writes each label as its path, two spaces, then UILabel.text and the
		// quoted text.
		Assert.Contains("NormalMessagePopUp(Clone)/Content  UILabel.text=\"" + Text("NetworkBadContent") + "\"", screen);
		Do("click UI/PopUp/NormalMessagePopUp(Clone)/Buttons/First");   // Restart
		Until(Ready);
		Assert.Equal(GameServer.Data.Version(2), S2PlayerPrefs.GetInt("data_2", 0));
		Assert.Equal(GameServer.Data.Tables[0]["character"].Count(), DataController.Instance.Monsters.Count);
	}

	[Fact]
	public void MaintenanceShowsTheServersMessageAndStops()
	{
		GameServer.Maintenance = true;
		try
		{
			string screen = Boot();
			Assert.Contains("NormalMessagePopUp(Clone)/Content  UILabel.text=\"" + GameServer.MaintenanceMessage + "\"", screen);
			// Monsters is null when the start stops before any data loads; null counts as 0.
			Assert.Equal(0, DataController.Instance.Monsters == null ? 0 : DataController.Instance.Monsters.Count);
			// Execute is called directly so its own output can be checked for the quit.
			Assert.Contains("application quit", PlayerHost.Execute("click UI/PopUp/NormalMessagePopUp(Clone)/Buttons/First"));
		}
		finally { GameServer.Maintenance = false; }
	}

	[Fact]
	public void ANewDeviceCreatesAnAccountWithTheTypedNickname()
	{
		// No account is seeded, so the login popup appears and the guest path creates the account.
		Boot(Join, "type UI/PopUp/JoinPopUp(Clone)/Nickname Hero", "click UI/PopUp/JoinPopUp(Clone)/Join");
		Until(() => PlugInManager.Instance.isShowPopUp);
		string screen = PlayerHost.Show();
		// The indexer throws if no account named "Hero" was made.
		Account account = GameServer.State.ByNickname["Hero"];
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, account.DeviceId);
		Assert.Equal(account.Id, DataController.Instance.Player.Id);
		Assert.Contains("UI/Loading/Status  UILabel.text=\"Loading player data...(5/5)\"", screen);
	}

	[Fact]
	public void AnEmptyNicknameIsRejectedByTheClientAndATakenOneByTheServer()
	{
		// Another device owns "Hero", so the name is taken while this device stays unknown.
		GameServer.State.Seed("another device", "Hero", true);
		// Join with an empty field; the client answers with the "nicknameagain" message.
		string screen = Boot(Join, "click UI/PopUp/JoinPopUp(Clone)/Join");
		Assert.Contains("Content  UILabel.text=\"" + Text("nicknameagain") + "\"", screen);
		screen = Do("click UI/PopUp/NormalMessagePopUp(Clone)/Buttons/First", "type UI/PopUp/JoinPopUp(Clone)/Nickname Hero", "click UI/PopUp/JoinPopUp(Clone)/Join");
		Assert.Contains("Content  UILabel.text=\"" + Text("ContentSameNickName") + "\"", screen);
		// After the message closes, the join popup is still there for another try.
		Assert.Contains("UI/PopUp/JoinPopUp(Clone)/Nickname", Do("click UI/PopUp/NormalMessagePopUp(Clone)/Buttons/First"));
		// Neither attempt created an account: only the seeded one exists.
		Assert.Single(GameServer.State.ById);
	}

	[Theory, InlineData(true), InlineData(false)]
	public void AKnownDeviceTapsToStartAndReachesTheHomeMenuWithItsTopUI(bool banners)
	{
		Account a = GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", true);
		if (!banners)
			GameServer.Data.Server["banner_schedules"] = new Newtonsoft.Json.Linq.JArray();   // no top or left banner today
		Boot(Banner, Tap);
		Until(() => HomeMenuLogic.Instance != null && MenuLogic.Instance.CurrentMain == MainMenu.Home);
		string screen = PlayerHost.Show();
		Assert.Equal(MainMenu.Home, MenuLogic.Instance.CurrentMain);
		Assert.Contains("MenuBase/TopUI/Profile/Nickname  UILabel.text=\"Tester\"", screen);
		Assert.Contains("MenuBase/TopUI/Profile/Level  UILabel.text=\"" + a.TeamLevel + "\"", screen);
		// N0 groups digits with the current culture's separator, as the top UI shows them.
		Assert.Contains("MenuBase/TopUI/Gold  UILabel.text=\"" + a.Gold.ToString("N0") + "\"", screen);
		Assert.Contains("MenuBase/TopUI/SoulStone  UILabel.text=\"" + a.SoulStone.ToString("N0") + "\"", screen);
		Assert.Contains("\nMenuHome/HomeMain\n", screen);
	}

	[Fact]
	public void BeforeTheTutorialTheTapPlaysTheIntroStoryThenEntersTheTutorialBattle()
	{
		GameServer.State.Seed(SystemInfo.deviceUniqueIdentifier, "Tester", false);
		// Only the start of the label is checked; any story line proves the intro story is
		// playing.
		Assert.Contains("Container/Labels/UILabel  UILabel.text=\"", Boot(Banner, Tap, "wait 2"));
		Until(() => SceneController.Instance.CurrentScene == Scene.Battle);
		Assert.Equal("2000001", DataController.Instance.CurrentBattleInfo.StageId);
		Assert.Equal(Scene.Battle, SceneController.Instance.CurrentScene);
	}
}

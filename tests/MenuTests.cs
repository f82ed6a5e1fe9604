// Menus, options, language, account links, story dialogs and the daily refresh, from scene 0 through the
// game's own classes: the player (PlayerHost) runs Scenes.txt, the game-server stand-in runs in-process.
using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests reach MenuHome with Home. Their checks read both the server's Account (me) and the
/// client's DataController copy, so a change is shown to have reached both sides.
/// </summary>
public class MenuTests : GameTest
{
	const string Pop = "MenuBase/PopUp/", Option = Pop + "OptionPopUp(Clone)/", Message = Pop + "NormalMessagePopUp(Clone)/";

	public MenuTests() { me.LastAttend = DateTime.Now; }   // today's attendance is done: no popup 22 over the home

	/// <summary>
	/// Clears both sign-in variables and signs both services out before the base stops the server,
	/// so a link set by one test is not seen by the next.
	/// </summary>
	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
		Environment.SetEnvironmentVariable("GOOGLE_PLAYER_ID", null);
		FB.Logout();
		PlayGameServices.signOut();
		base.Dispose();
	}

	static string Text(string key) { return LangaugeController.Instance.GetText(key); }

	/// <summary>
	/// Builds one line in the form PlayerHost.Show prints: path, two spaces, component field,
	/// quoted value.
	/// </summary>
	static string Label(string path, string text) { return path + "  UILabel.text=\"" + text + "\""; }

	static string Sprite(string path, string name) { return path + "  UISprite.spriteName=\"" + name + "\""; }

	[Fact]
	public void TheBottomButtonsChangeMenusAndTheBackKeyClosesPopUpsThenGoesHome()
	{
		Home();
		// Opening the Monster menu sets the top bar label to the localized MainMonster text.
		Assert.Contains(Label("MenuBase/TopUI/MenuBar/Label", Text("MainMonster")), Do("click MenuBase/Bottom/Monster", "wait 3"));
		Assert.Equal(MainMenu.Monster, MenuLogic.Instance.CurrentMain);
		Do("key Escape", "wait 3");
		Assert.Equal(MainMenu.Home, MenuLogic.Instance.CurrentMain);
		Assert.Contains("\nMenuHome/HomeMain\n", PlayerHost.Show());

		// The back key closes a popup first; from game help (21) it goes back to the options (29).
		Do("click MenuBase/TopUI/preferencesButton", "wait 1", "click " + Option + "Help", "wait 1");
		// The enum is cast because CurrentPopUpIndex is an int.
		Assert.Equal((int)PopUpMenu.GameHelp, PopUpLogic.Instance.CurrentPopUpIndex);
		Do("key Escape", "wait 1");
		Assert.Equal((int)PopUpMenu.Option, PopUpLogic.Instance.CurrentPopUpIndex);
		Do("key Escape", "wait 1");
		// -1 is the index with no popup open; a second back key closes the options and stays on
		// the home.
		Assert.Equal(-1, PopUpLogic.Instance.CurrentPopUpIndex);
		Assert.Equal(MainMenu.Home, MenuLogic.Instance.CurrentMain);
	}

	[Fact]
	public void TheOptionsSwitchSoundsInPlayerPrefsAndPushOnTheServer()
	{
		Home();
		string screen = Do("click MenuBase/TopUI/preferencesButton", "wait 1");
		// The options show the account's Id as the unique code.
		Assert.Contains(Label(Option + "UniqueCode", me.Id), screen);
		Assert.Contains(Label(Option + "TeamName", "Tester"), screen);
		Assert.Contains(Sprite(Option + "EffectSound", "onButton"), screen);

		// Each click toggles one setting; wait 1 then lets the push change reach the server.
		screen = Do("click " + Option + "EffectSound", "click " + Option + "BackGroundSound", "click " + Option + "Push", "wait 1");
		// The default 3 makes a missing key fail, so 0 must actually have been stored.
		Assert.Equal(0, S2PlayerPrefs.GetInt("EffectSound", 3));
		Assert.Equal(0, S2PlayerPrefs.GetInt("BackGroundSound", 3));
		Assert.Equal(0, AudioController._instance.OnPlayEffectSound);
		Assert.True(AudioController._instance._bgmAudioSoruce.mute);
		Assert.False(me.IsPush);
		Assert.False(DataController.Instance.Player.IsPush);
		Assert.Contains(Sprite(Option + "Push", "offButton"), screen);

		// Toggling effect sound and push a second time turns them back on, while background sound
		// stays off.
		Do("click " + Option + "EffectSound", "click " + Option + "Push", "wait 1");
		Assert.Equal(1, S2PlayerPrefs.GetInt("EffectSound", 3));
		Assert.True(me.IsPush);
	}

	[Fact]
	public void GameHelpListsTheHelpRowsOfTheGameData()
	{
		Home();
		string screen = Do("click MenuBase/TopUI/preferencesButton", "wait 1", "click " + Option + "Help", "wait 1");
		// Every help row loaded from the data has its title on a row of the help grid.
		foreach (HelperInfo help in DataController.Instance.Helps)
			Assert.Contains(Label(Pop + "GameHelpPopUp(Clone)/Titles/Grid/Help(Clone)/Title", help._title), screen);
		// The client's help list is exactly table 3's help rows, with nothing dropped or added.
		Assert.Equal(GameServer.Data.Tables[3]["help"].Count(), DataController.Instance.Helps.Count);
	}

	[Fact]
	public void TheLanguageIsKoreanAndTheSelectScreensConfirmChangesNothing()
	{
		Home();
		Assert.Equal(LangaugeType.Kor, LangaugeController.Instance._langaugeType);
		string screen = Do("click MenuBase/TopUI/preferencesButton", "wait 1");
		Assert.Contains(Label(Option + "Facebook/Label", "연결"), screen);
		Assert.Contains(Label(Option + "Title", "설정"), screen);
		Assert.Contains(Sprite(Option + "Language/Icon", "Language_KOR"), screen);
		// Choosing the language already in use opens no message popup.
		Assert.DoesNotContain("NormalMessagePopUp(Clone)\n", Do("click " + Option + "Language/Kor", "wait 1"));

		screen = Do("click " + Option + "Language/Eng", "wait 1");
		Assert.Contains(Label(Message + "Title", Text("TitleChangeLanguage")), screen);
		// After First, the popup index is 0 and the language is still Korean; Second then closes
		// every popup.
		Do("click " + Message + "Buttons/First", "wait 1");
		Assert.Equal(0, PopUpLogic.Instance.CurrentPopUpIndex);
		Assert.Equal(LangaugeType.Kor, LangaugeController.Instance._langaugeType);
		Do("click " + Message + "Buttons/Second", "wait 1");
		Assert.Equal(-1, PopUpLogic.Instance.CurrentPopUpIndex);
	}

	[Fact]
	public void FacebookAndGoogleNeverSignInSoNothingIsLinked()
	{
		Home();
		// With no sign-in IDs set, neither service signs in, so both links stay empty and the
		// options stay open.
		Do("click MenuBase/TopUI/preferencesButton", "wait 1", "click " + Option + "Facebook", "wait 1", "click " + Option + "Google", "wait 1");
		Assert.Equal("", me.FacebookAccount);
		Assert.Equal("", me.GoogleAccount);
		Assert.Equal((int)PopUpMenu.Option, PopUpLogic.Instance.CurrentPopUpIndex);
	}

	[Fact]
	public void ALinkOwnedByAnotherPlayerOffersTheAccountsAndSwitchingRestartsAsTheOther()
	{
		Account other = GameServer.State.CreateAccount("Other", "other-device");
		other.FacebookAccount = "fb-42";
		Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "fb-42");   // the Facebook stand-in signs in as fb-42
		Home();
		// Signing in as fb-42 finds the link already owned by Other, so the account choice popup
		// opens.
		string screen = Do("click MenuBase/TopUI/preferencesButton", "wait 1", "click " + Option + "Facebook", "wait 1");
		Assert.Equal((int)PopUpMenu.ChangeAcount, PopUpLogic.Instance.CurrentPopUpIndex);
		// Last shows the link's owner and Past shows this device's player.
		Assert.Contains(Label(Pop + "ChangeAcountPopUp(Clone)/Last/TeamName", Text("TeamName") + " :Other"), screen);
		Assert.Contains(Label(Pop + "ChangeAcountPopUp(Clone)/Past/TeamName", Text("TeamName") + " :Tester"), screen);

		Do("click " + Pop + "ChangeAcountPopUp(Clone)/Last", "click " + Pop + "ChangeAcountPopUp(Clone)/OK", "wait 1");
		Assert.Contains(Label(Message + "Content", Text("Doyouwanttouseanoldaccount")), PlayerHost.Show());
		Do("click " + Message + "Buttons/First", "wait 1");
		// Same, not Equal: the device now maps to the other account's own object on the server.
		Assert.Same(other, GameServer.State.ByDevice[SystemInfo.deviceUniqueIdentifier]);
		// The switch sends the game back through the start, which Ready waits for.
		Until(Ready);
		Assert.Equal("Other", DataController.Instance.Player.Nickname);
	}

	[Fact]
	public void KeepingThisPlayerMovesTheLinkHere()
	{
		Account other = GameServer.State.CreateAccount("Other", "other-device");
		other.GoogleAccount = "g-7";
		Environment.SetEnvironmentVariable("GOOGLE_PLAYER_ID", "g-7");
		Home();
		// No side is clicked before OK, and this player is kept: the g-7 link moves from other to
		// me.
		Do("click MenuBase/TopUI/preferencesButton", "wait 1", "click " + Option + "Google", "wait 1", "click " + Pop + "ChangeAcountPopUp(Clone)/OK", "wait 1", "click " + Message + "Buttons/First", "wait 1");
		Assert.Equal("g-7", me.GoogleAccount);
		Assert.Equal("", other.GoogleAccount);
		Assert.Equal(-1, PopUpLogic.Instance.CurrentPopUpIndex);
		Assert.Equal(MainMenu.Home, MenuLogic.Instance.CurrentMain);
	}

	[Fact]
	public void AfterFiveMinutesWithoutASignInTheMenuOffersToLinkAnAccount()
	{
		Home();
		// 285 seconds are not yet enough for the offer.
		Do("wait 285");
		Assert.Equal(-1, PopUpLogic.Instance.CurrentPopUpIndex);
		// After 305 seconds in all the offer has opened. Its Facebook button, with no ID set,
		// links nothing and leaves the popup open.
		Do("wait 20", "click " + Pop + "AuthSignPopUp(Clone)/Facebook", "wait 1");
		Assert.Equal((int)PopUpMenu.AuthSign, PopUpLogic.Instance.CurrentPopUpIndex);
		Assert.Equal("", me.FacebookAccount);
		Do("click " + Pop + "AuthSignPopUp(Clone)/Close", "wait 1");
		Assert.Equal(-1, PopUpLogic.Instance.CurrentPopUpIndex);
	}

	[Fact]
	public void AQueuedStoryDialogPlaysInTheMenuThenLeadsToTheNextTutorialBattle()
	{
		Home();
		// Queuing dialog 1 makes the menu play it on the next frames.
		DataController.Instance.NextDialogIds.Enqueue(1);
		string screen = Do("wait 1");
		Assert.True(CutInDialogController.Instance.onDialog);
		Assert.Contains("XmlDialogPrefab(Clone)/Container/Labels/UILabel  UILabel.text=\"", screen);
		// wait 15 lets the dialog finish and move on to the next tutorial battle.
		Do("wait 15");
		Assert.False(CutInDialogController.Instance.onDialog);
		Assert.Equal("2000002", DataController.Instance.CurrentBattleInfo.StageId);
		Assert.Equal(Scene.Battle, SceneController.Instance.CurrentScene);
	}

	[Fact]
	public void AQuestWaitingForItsRewardGuidesTheFingerToTheQuestMenuThenToTheQuest()
	{
		me.QuestStatus[3000110] = 3;   // a tutorial quest with its reward waiting: HowToGetQuestReward at the home
		Home();
		// The finger guide is placed under the Quest button after the home opens, so the test
		// waits for it to exist.
		Until(() => PlayerHost.FindObject("MenuBase/Bottom/Quest/FingerGuide_0(Clone)") != null);
		Do("touch 900 40", "click SceneController/ScreenBlock", "touch", "wait 3");   // on the Quest button (at 260,-320)
		Until(() => PlayerHost.FindObject("Quest/Main/MainQuestsRoot/Root/StageBar_1/FingerGuide_0(Clone)") != null);
		Do("touch 640 460", "click SceneController/ScreenBlock", "touch");   // on the quest's row (at 0,100)
		// The second touch ends the tutorial and removes the finger from the quest row.
		Assert.False(TutorialController.Instance.OnTutorial);
		Assert.Null(PlayerHost.FindObject("Quest/Main/MainQuestsRoot/Root/StageBar_1/FingerGuide_0(Clone)"));
		Do("wait 1", "click CutInDialogController/JsonDialogPrefab(Clone)");   // the touch opened the quest's after-dialog
		Assert.Equal(4, me.QuestStatus[3000110]);   // and its reward was taken (601)
	}

	[Fact]
	public void AJsonDialogShowsItsLinesOneTouchEachThenCallsBack()
	{
		Home();
		bool ended = false;
		// The callback sets ended, so the test can see that the dialog finished.
		CutInDialogController.Instance.StartDialog(DialogDataType.Json, 1, 0, () => ended = true);
		const string Json = "CutInDialogController/JsonDialogPrefab(Clone)";
		// The first line shows after a frame; each click on the dialog then moves to the next
		// line.
		Assert.Contains(Label(Json + "/Text", "Welcome, summoner!"), Do("wait 1"));
		Assert.Contains(Label(Json + "/Name", "Healer"), Do("click " + Json));
		Do("click " + Json, "wait 1");
		Assert.True(ended);
		Assert.False(CutInDialogController.Instance.onDialog);
	}

	[Fact]
	public void ANewDayAsksToRefreshAndRestartsFromTheIntro()
	{
		Home();
		// Moving LoginAt back a day makes the menu see a new day on its next check.
		DataController.Instance.Player.LoginAt = DateTime.Now.AddDays(-1);
		Assert.Contains(Label(Message + "Content", Text("RefreshGameData")), Do("wait 3"));
		Do("click " + Message + "Buttons/First");
		Until(Ready);
		// A null MenuLogic shows the menu scene was left for the start.
		Assert.Null(MenuLogic.Instance);
		Assert.True(DataController.Instance.Player.LoginAt.Date == DateTime.Now.Date);
	}

	[Fact]
	public void TheLoadingSceneSendsTheDueRefreshesAndTakesTheirMails()
	{
		// Only Intro runs, stopping at the tap, so the schedules can be changed before the loading
		// scene sends them.
		Intro();
		foreach (RefreshScheduleInfo schedule in DataController.Instance.RefreshSchedules)
			schedule.RecentRefreshAt = DateTime.Now.AddDays(-1);   // the last refresh was yesterday
		// Sums the target types of the due schedules. For example, types 1 and 4 give 5, and bits
		// 1 and 4 then expect two reward mails.
		int due = DataController.Instance.RefreshSchedules.Where(s => s.IsPossible(DataController.Instance.ServerNow)).Sum(s => (int)s.TargetRefreshDataType);
		Do("click UI/Character");
		Until(() => MenuLogic.Instance != null && MenuLogic.Instance.CurrentMain == MainMenu.Home);
		// Each bit set in due must produce one mail whose title ends in "reward".
		Assert.Equal(new[] { 1, 2, 4 }.Count(b => (due & b) != 0), me.Mails.Count(m => m.Title.EndsWith("reward")));
		Assert.Equal(me.Mails.Count, DataController.Instance.Player.Mails.Count);
		// After the loading scene, no schedule is still due.
		Assert.False(DataController.Instance.RefreshSchedules.Any(s => s.IsPossible(DataController.Instance.ServerNow)));
	}

	// The server's rules that the jobs rest on.
	[Fact]
	public void TheServerRefusesAnEmptyLinkAnUnlinkOfNothingAndABadPushValue()
	{
		// Sends a form straight to Procs.Answer with no HTTP and reads contents.result_code. Split
		// keeps an empty value as "", so "facebook_account=" gives "".
		Func<string, int> proc = form => (int)Newtonsoft.Json.Linq.JObject.Parse(Procs.Answer(
			form.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]), GameServer.State, GameServer.Data))["contents"]["result_code"];
		// A link request with both accounts empty gets 3.
		Assert.Equal(3, proc("proc=800&user_id=" + me.Id + "&type=1&facebook_account=&google_account="));
		// Unlinking Google with nothing linked gets 1, and so does a push value of 2.
		Assert.Equal(1, proc("proc=802&user_id=" + me.Id + "&type=2"));
		Assert.Equal(1, proc("proc=810&user_id=" + me.Id + "&is_push=2"));
		// Linking g1 gets 0, the same link again gets 1, and unlinking it then gets 0 and leaves
		// the account empty.
		Assert.Equal(0, proc("proc=800&user_id=" + me.Id + "&type=2&facebook_account=&google_account=g1"));
		Assert.Equal(1, proc("proc=800&user_id=" + me.Id + "&type=2&facebook_account=&google_account=g1"));
		Assert.Equal(0, proc("proc=802&user_id=" + me.Id + "&type=2"));
		Assert.Equal("", me.GoogleAccount);
	}
}

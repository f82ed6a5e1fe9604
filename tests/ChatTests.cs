// The chat, each job from scene 0 through the game's own classes: the player (PlayerHost) runs Scenes.txt,
// the game-server stand-in and the chat-server stand-in beside it run in-process. "Other" is a second chat client
// (the replacement's line protocol over TCP) standing for another player in the same room or guild.
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using GameServerStandIn;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ChatTests : GameTest
{
	/// <summary>
	/// `other` is the second client's connection, and `otherIn` reads its replies one line at a
	/// time.
	/// </summary>
	TcpClient other;
	StreamReader otherIn;

	/// <summary>
	/// `Popup` is the chat window's object path, and `Open` is the command that opens it from the
	/// top bar.
	/// </summary>
	const string Popup = "DataController/Chat", Open = "click MenuBase/TopUI/TopChat/_openChatButton";

	public ChatTests()
	{
		me.LastAttend = DateTime.Now;

		// From scene 0 to the home menu; the chat logs in when MenuBase starts (MenuLogic.InitScene).
		Home();
		// The chat is ready once its current channel is "1채널".
		Until(() => ChatController.Instance._currentChannel == "1채널");

		other = new TcpClient("127.0.0.1", ChatServer.Port);
		otherIn = new StreamReader(other.GetStream(), Encoding.UTF8);
		// The 5-second receive timeout makes ReadLine fail instead of hang when no line comes.
		other.ReceiveTimeout = 5000;
		Say("login", new JObject { { "nickname", "Other" }, { "user_id", "20001" }, { "character_index", "3" } });
		// The first reply to the login must carry result "0".
		Assert.Contains("\"result\":\"0\"", otherIn.ReadLine());
	}

	public override void Dispose()
	{
		// The second client is closed before the base disposes the game and servers.
		other.Close();
		base.Dispose();
	}

	void Say(string messageType, JObject datas)
	{
		// Each message is the array ["message", {messageType, datas}], written unindented and
		// ended by a newline, since the protocol reads one line per message.
		byte[] line = Encoding.UTF8.GetBytes(new JArray("message", new JObject { { "messageType", messageType }, { "datas", datas } }).ToString(Newtonsoft.Json.Formatting.None) + "\n");
		other.GetStream().Write(line, 0, line.Length);
	}

	void SayTo(int destination, string text)
	{
		// Destination 0 goes to the room; 1 goes to the guild, as the guild test shows.
		Say("sendMessage", new JObject { { "sendmessage", text }, { "destination", destination } });
	}

	// The chat items under the channel's grid (guild: the guild's), shown or not (the chat may be closed).
	static string[] Items(bool guild = false)
	{
		Chat chat = DataController.Instance.chat;
		// Inactive items are included, so the list does not depend on the chat window being open.
		// Each item reads as nickname, then "|", then message.
		return (guild ? chat._guildGrid : chat._chatGrid).GetComponentsInChildren<ChatItem>(true).Select(i => i._nickName.text + "|" + i._msg.text).ToArray();
	}

	[Fact]
	public void AMessageToTheChannelComesBackAsAChatItemAndAnEmptyOneIsNotSent()
	{
		Do(Open, "type " + Popup + "/Input Hello \"all\"", "send " + Popup + "/Input Submit");
		Until(() => Items().Length == 1);
		// The player's own message has an empty nickname part.
		Assert.Equal("|[36393d] Hello \"all\"[-]", Items()[0]);
		Assert.Equal("", DataController.Instance.chat._chatInput.value);
		// The relayed copy that the second client reads carries the sender's nickname, text,
		// destination 0 and character index.
		JObject relayed = (JObject)JArray.Parse(otherIn.ReadLine())[1]["datas"];
		Assert.Equal("Tester Hello \"all\" 0 8", string.Join(" ", relayed["nickname"], relayed["sendmessage"], relayed["destination"], relayed["character_index"]));

		// Empty: ChatOnSubmit sends nothing; the other player's next line is their own message, shown with their name.
		Do("send " + Popup + "/Input Submit");
		SayTo(0, "Hi Tester");
		Assert.Contains("Hi Tester", otherIn.ReadLine());
		Until(() => Items().Length == 2);
		Assert.Equal("[36393d]Other[-]|[36393d] Hi Tester[-]", Items()[1]);
		// The top chat line shows the other player's message too.
		Assert.Contains("UILabel.text=\"[0cff00][Other][-]  Hi Tester\"", PlayerHost.Show());
	}

	[Fact]
	public void MovingToAnotherRoomTakesThePlayerOutOfTheFirstRoomsTalk()
	{
		string screen = Do(Open, "type " + Popup + "/Channel 7", "send " + Popup + "/Channel Submit");
		Until(() => ChatController.Instance._currentChannel == "7채널");
		Assert.Contains(Popup + "/Channel/Label  UILabel.text=\"7채널\"", screen = PlayerHost.Show());
		Assert.Contains("_msg  UILabel.text=\"[5879c0]7채널에 입장하였습니다.[-]\"", screen);

		// This message is sent while both are still in different rooms, so it never reaches the
		// player in room 7.
		SayTo(0, "in room 1");
		Say("roomMove", new JObject { { "roomName", "7" } });
		SayTo(0, "in room 7");
		Until(() => Items().Length == 1);
		// The extra second checks that no later item arrives.
		PlayerHost.RunSeconds(1);
		Assert.Equal(new[] { "[36393d]Other[-]|[36393d] in room 7[-]" }, Items());
	}

	[Fact]
	public void GuildChatReachesTheGuildAfterJoiningAndStopsAfterQuitting()
	{
		const string Pop = "MenuBase/PopUp/";
		Do("click MenuBase/Bottom/Battle", "wait 3", "click Battle/Main/Icons/7/Button", "wait 2", "click " + Pop + "GuildIntroPopUp(Clone)/Search", "wait 2",
			"click " + Pop + "GuildSearchPopUp(Clone)/Recommend/item0", "click " + Pop + "GuildSearchPopUp(Clone)/Mini/Join", "wait 3");
		// The player's chat session joins the guild after the join; only then does the second
		// client log into the same guild.
		Until(() => ChatServer.Sessions.Any(s => s.Guild == "Dragons"));
		Say("guildLogin", new JObject { { "guildName", "Dragons" } });
		Until(() => ChatServer.Sessions.Count(s => s.Guild == "Dragons") == 2);
		Do(Open, "click " + Popup + "/Tabs/Guild", "type " + Popup + "/Input Guild hello", "send " + Popup + "/Input Submit");
		Until(() => Items(true).Length == 1);
		// A guild message fills the guild grid only, and it is relayed with destination 1.
		Assert.Empty(Items());
		Assert.Contains("\"destination\":1", otherIn.ReadLine());

		Do("click " + Popup + "/_closeButton", "click Guild/Main/Quit", "click " + Pop + "NormalMessagePopUp(Clone)/Buttons/First", "wait 2");
		// Quitting takes the player's session out of the guild on the chat server.
		Until(() => ChatServer.Sessions.All(s => s.Nickname != "Tester" || s.Guild == null));
		Assert.Null(DataController.Instance.Player.MyGuild);
		SayTo(1, "guild only");
		SayTo(0, "to the room");
		Until(() => Items().Length == 1);
		// After quitting, the guild-only message does not arrive, while the room message does.
		Assert.Single(Items(true));
	}

	[Fact]
	public void AFiveStarGachaIsAnnouncedAsASystemItemAndOnTheTopChatLine()
	{
		// The premium pool is narrowed to one monster, 17, so the draw is known.
		GameServer.Data.Shop["gacha"]["60"]["pool"] = new JArray(17);   // the premium draw gives the 5-star Ancient Dragon
		Do("click MenuBase/Bottom/Gacha", "wait 3", "click Gacha/Main/PremiumGacha", "wait 2", "click MenuBase/PopUp/NormalMessagePopUp(Clone)/Buttons/First");
		Until(() => DataController.Instance.chat._systemGrid.GetComponentsInChildren<SystemItem>(true).Length == 1);
		// The draw is announced to the other client as a "gacha" message with the nickname and the
		// monster's index.
		JObject announced = (JObject)JArray.Parse(otherIn.ReadLine())[1];
		Assert.Equal("gacha Tester 17", string.Join(" ", announced["messageType"], announced["datas"]["nickname"], announced["datas"]["character_index"]));

		string screen = Do("wait 1");
		Assert.Contains("Message  UILabel.text=\"[ffffff]Tester 님이 [ed3232]★5Ancient Dragon[ffffff]을 뽑기로 영입했습니다.!\"", screen);
		Assert.Contains("_msg  UILabel.text=\"[5879c0]Tester님이 [ed3232]★5Ancient Dragon[5879c0]을 뽑기로 영입했습니다.![-]\"", Do(Open));
	}
}

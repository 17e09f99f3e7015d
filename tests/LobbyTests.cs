// Jobs 20 and 21: the menu's multiplayer lobby and the multiplayer test harness scene.
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class LobbyTests : SceneTest
{
	static void OtherPlayerCreates(string room)
	{
		new Client().Multiplayer.CreateRoom(room, "GameRoom", true, null, id => { }, e => { });
	}

	static MultiplayerManager Lobby { get { return One<MultiplayerManager>(); } }

	[Fact] // Job 20: the lobby connects and lists rooms; a name under 4 characters is refused, a longer one creates and joins.
	public void Lobby_ListCreateAndJoin()
	{
		Boot(1, "wait 5");
		OtherPlayerCreates("Alpha");
		Assert.Contains("Connecting...", Run("click Multiplayer", "wait 0.02", "screen"));
		string s = Run("wait 0.5", "screen");
		Assert.Contains("Room List (Click to join an open room.)", s);
		Assert.Contains("button Alpha 193,298", s);
		s = Run("click 680 332", "type abc", "click 665 441", "screen");
		Assert.Contains("Error : Room name must be 4 or more characters.", s);
		Assert.False(Lobby.joinedRoom);
		s = Run("type d", "click 665 441", "wait 0.5", "screen");
		Assert.True(Lobby.joinedRoom);
		Assert.Contains("[log] Welcome(1)", s);
		Assert.Contains(Multiplayer.rooms, r => r.Id == "abcd");
		Assert.DoesNotContain("Room List", s);
	}

	[Theory] // Job 20: clicking a listed room joins it; if the room is gone the error reaches the lobby's error line.
	[InlineData(true)]
	[InlineData(false)]
	public void Lobby_JoinListedRoom(bool stillThere)
	{
		Boot(1, "wait 5");
		OtherPlayerCreates("Alpha");
		Run("click Multiplayer", "wait 0.5");
		if (!stillThere) Multiplayer.rooms.Clear();
		string s = Run("click Alpha", "wait 0.1", "screen");
		Assert.Equal(stillThere, Lobby.joinedRoom);
		Assert.Equal(!stillThere, s.Contains("Error : Unknown room 'Alpha'."));
	}

	[Theory] // Job 21: the harness connects, joins the first listed room or creates one, and shows the welcome.
	[InlineData(true)]
	[InlineData(false)]
	public void Harness_JoinsOrCreatesAndWelcomes(bool roomListed)
	{
		Boot(2);
		if (roomListed) OtherPlayerCreates("Other");
		string s = Run("wait 3.5", "screen");
		Assert.Contains("Connected to PlayerIO\\nPolling room list...\\n", s);
		Assert.Contains(roomListed ? "Found Room Other\\nJoining room..." : "Room count=0\\nCreating room...", s);
		Assert.Contains("Joined room \\nYou joined with ID 1.\\n", s);
		Assert.True(One<MultiplayerTest>().joinedRoom);
		Assert.Equal(roomListed ? "Other" : "SampleRoom", Multiplayer.rooms.Find(r => r.users.Count == 1).Id);
	}
}

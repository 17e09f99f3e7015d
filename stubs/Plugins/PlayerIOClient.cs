// Stand-in for the PlayerIO multiplayer client library: an in-process room list shared by every client of the process; nothing touches the network, callbacks arrive on the main loop.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Tests")]

namespace PlayerIOClient
{
	public delegate void Callback<T>(T value);
	public delegate void MessageReceivedEventHandler(object sender, Message e);

	public static class PlayerIO
	{
		public static void UnityInit(MonoBehaviour behaviour) { }

		public static void Connect(string gameId, string connectionId, string userId, string auth, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			// Connect here always calls successCallback with a new Client and never errorCallback,
			// whatever the ids or auth; the real PlayerIO client logs in with the server and can
			// fail.
			Engine.Post(() => successCallback(new Client()));
		}

		// Clears the rooms and user ids (the host calls it between runs).
		internal static void Reset()
		{
			Multiplayer.rooms.Clear();
			Multiplayer.lastUserId = 0;
		}
	}

	public class Client
	{
		public Multiplayer Multiplayer = new Multiplayer();
	}

	public class ServerEndpoint
	{
		public ServerEndpoint(string address, int port) { }
	}

	public class RoomInfo
	{
		public string Id;
		internal string roomType;
		internal List<Connection> users = new List<Connection>();
	}

	public class Multiplayer
	{
		internal static List<RoomInfo> rooms = new List<RoomInfo>();
		internal static int lastUserId;
		public ServerEndpoint DevelopmentServer;

		public void ListRooms(string roomType, Dictionary<string, string> searchCriteria, int resultLimit, int resultOffset, Callback<RoomInfo[]> successCallback)
		{
			// searchCriteria, resultLimit and resultOffset are ignored, so every room of the type
			// comes back; the real ListRooms filters and pages with them.
			RoomInfo[] found = rooms.FindAll(r => r.roomType == roomType).ToArray();
			Engine.Post(() => successCallback(found));
		}

		public void CreateRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Callback<string> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (Find(roomId) != null)
			{
				Fail(errorCallback, "Room '" + roomId + "' already exists.");
				return;
			}
			rooms.Add(new RoomInfo { Id = roomId, roomType = roomType });
			Engine.Post(() => successCallback(roomId));
		}

		public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (Find(roomId) == null) rooms.Add(new RoomInfo { Id = roomId, roomType = roomType });
			JoinRoom(roomId, joinData, successCallback, errorCallback);
		}

		// The joiner gets "Welcome" with its id, everyone already in the room "UserJoined" with it.
		public void JoinRoom(string roomId, Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
		{
			RoomInfo room = Find(roomId);
			if (room == null)
			{
				Fail(errorCallback, "Unknown room '" + roomId + "'.");
				return;
			}
			int id = ++lastUserId;
			foreach (Connection other in room.users) other.Send(new Message("UserJoined", id));
			Connection c = new Connection();
			room.users.Add(c);
			Engine.Post(() => successCallback(c));
			c.Send(new Message("Welcome", id));
		}

		static RoomInfo Find(string roomId) { return rooms.Find(r => r.Id == roomId); }

		static void Fail(Callback<PlayerIOError> errorCallback, string message)
		{
			Engine.Post(() => errorCallback(new PlayerIOError(message)));
		}
	}

	public class Connection
	{
		public event MessageReceivedEventHandler OnMessage;

		// Delivers a message from the room to this connection on the main loop.
		internal void Send(Message m)
		{
			Engine.Post(() => { if (OnMessage != null) OnMessage(this, m); });
		}
	}

	public class Message
	{
		public string Type;
		object[] values;

		internal Message(string type, params object[] values) { Type = type; this.values = values; }

		public int GetInt(int index) { return (int)values[index]; }

		public override string ToString() { return Type + "(" + string.Join(", ", values) + ")"; }
	}

	public class PlayerIOError
	{
		public string Message;

		internal PlayerIOError(string message) { Message = message; }

		public override string ToString() { return Message; }
	}
}

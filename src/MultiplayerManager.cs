/*
 * Connects to Player.IO as a random guest, polls the room list every three seconds until a room is
 * joined, and forwards lists, errors and mode changes to MultiplayerGUI. Creating and joining a
 * room both end in OnJoinedRoom, which sets joinedRoom; that flag stops the polling loop and lets
 * Update switch the GUI to Joined.
 */
using UnityEngine;

using PlayerIOClient;

public class MultiplayerManager : MonoBehaviour {
	
	public 	MultiplayerGUI gui;
	
	private Client client;
	private RoomInfo[] rooms;
	
	private Connection connection;
	
	public bool joinedRoom;
	private bool guiChangedToJoinRoom;

	// Use this for initialization
	void Start () {
		
		PlayerIO.UnityInit( this );
		
		// Random.Range with int bounds excludes the maximum, so names run from Guest0 to
		// Guest9999.
		string guest_name = "Guest"+Random.Range(0,10000);
		
		PlayerIO.Connect ( 
			"YOUR_GAME_ID",						//Game id
			"public",												//connection id, use any value for this.                    
			guest_name,                                                                     //username to connect as
			null,                                                                   //auth argument, should be null when username is not null.
			new Callback<Client>(OnConnectSuccess),			//callback when connection is succesfull                      
			new Callback<PlayerIOError>(OnError) );			//callback when connection failed                      
	}
	
	void OnError( PlayerIOError error ) {
        gui.ShowError(error.ToString());
    }
	
	void OnConnectSuccess(Client newClient)
	{
		client = newClient;
		client.Multiplayer.DevelopmentServer = new ServerEndpoint("192.168.0.2", 8184);
		
		// Polling starts only once the client is stored, because each poll goes through
		// client.Multiplayer.
		StartCoroutine(PollRoomList());
		
		gui.Init(MultiplayerGUI.Mode.InLobby);
	}
	
	System.Collections.IEnumerator PollRoomList()
    {
		
		// The first request goes out at once; joinedRoom is checked again only after each
		// three-second wait.
		while(!joinedRoom)
		{
			client.Multiplayer.ListRooms( "GameRoom", null, 0, 0, new Callback<RoomInfo[]>( OnRoomList ) );
			yield return new WaitForSeconds(3);
		}
	}
	
	private void OnRoomList( RoomInfo[] rooms )
	{
		this.rooms = rooms;
		gui.UpdateRoomList(rooms);
		
	}
	
	public void JoinRoom(string roomId) {
        client.Multiplayer.JoinRoom( roomId, null, new Callback<Connection>( OnJoinedRoom ), new Callback<PlayerIOError>( OnError ) );
    }	
	
	public void Update()
	{
		if(!guiChangedToJoinRoom && joinedRoom)
		{
			// Set before Init, so the Joined screen is built once and not on every later frame.
			guiChangedToJoinRoom = true;
			gui.Init(MultiplayerGUI.Mode.Joined);
		}
		
	}
	
	public void CreateNewRoom(string roomName, string roomPassword) {
        // The success callback is JoinRoom, which receives the new room's id, so a created room is
        // then joined.
        client.Multiplayer.CreateRoom(roomName, "GameRoom", true, null, new Callback<string>(JoinRoom), new Callback<PlayerIOError>(OnError));
	}
	
	private void OnJoinedRoom( Connection newConnection ) {
		
		connection = newConnection;
        connection.OnMessage += new MessageReceivedEventHandler(HandleMessage); 
		
		joinedRoom = true;
		
	}
	
	
	
	void HandleMessage(object sender, PlayerIOClient.Message m) {
		Debug.Log(m);
	}
		
}

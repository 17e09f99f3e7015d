/*
 * Connects as a fixed guest user and joins a room on its own: every three seconds it lists rooms,
 * then joins the first one or creates and joins one if none exist, until joinedRoom is set.
 * Progress is appended to mStatusMsg, which OnGUI draws as a label, and Welcome and UserJoined
 * messages add the ID they carry.
 */
using UnityEngine;
using PlayerIOClient;
using System;
using System.Collections.Generic;

public class MultiplayerTest : MonoBehaviour {
	
	public bool joinedRoom;
	
	private static Dictionary<string, int> bn;	
	
	private Client mClient;
	private string mStatusMsg = "Waiting...";
	
	// Use this for initialization
	System.Collections.IEnumerator Start () {
	
		// initialize the unity api
        PlayerIO.UnityInit( this );
		
		
		// Authenticate as guest
		try {
		    // Connection errors arrive through the error callback, which logs them; the catch only
		    // sees exceptions thrown synchronously by Connect.
		    PlayerIO.Connect ( 
		        "YOUR_GAME_ID",						//Game id
		        "Public",												//connection id, use any value for this.                    
		        "GuestUser",                                                                     //username to connect as
		        null,                                                                   //auth argument, should be null when username is not null.
		        delegate(Client client) {								//callback when connection is succesfull
					
					Debug.Log("SUCCESS!");
					
		            mStatusMsg += "Connected to PlayerIO\n";
					mClient = client;
					mClient.Multiplayer.DevelopmentServer = new ServerEndpoint("192.168.0.2", 8184);
		            // Polling begins only after the client is stored, because each poll uses
		            // mClient.
		            StartCoroutine(PollRoomList());
		        },                      
		        delegate(PlayerIOError error) { 							//callback when connection failed
		            OnError(error);
		        }                      
		    );
		} catch (Exception e){
		    Debug.Log ( "ERROR: " + e.ToString() );
		}
		
		yield return new WaitForSeconds(0);
	}
	
	 System.Collections.IEnumerator PollRoomList()
    {
		mStatusMsg += "Polling room list...\n";
		
		while(!joinedRoom)
		{
			// Waiting first delays the first request by three seconds after connecting, and the
			// second check skips a request if a join finished during the wait.
			yield return new WaitForSeconds(3);
			if(!joinedRoom)
			{
				mClient.Multiplayer.ListRooms( "GameRoom", null, 0, 0, new Callback<RoomInfo[]>( OnRoomList ) );
			}
		}
	}
	
	private void OnRoomList( RoomInfo[] rooms )
	{
		mStatusMsg += "Room count=" + rooms.Length.ToString() + "\n";
		
		Debug.Log("Room count=" + rooms.Length.ToString());
		
		for (int loop = 0; loop < rooms.Length; loop++)
        {
			Debug.Log(rooms[loop].Id);
			mStatusMsg += "Found Room " + rooms[loop].Id + "\n";
		}
				
		// An empty list creates and joins SampleRoom; otherwise the first room listed is joined.
		if (rooms.Length == 0) {
			mStatusMsg += "Creating room...\n";
           	CreateNewRoom("SampleRoom", string.Empty);
        }
        else {
			mStatusMsg += "Joining room...\n";
			JoinRoom(rooms[0].Id);
        }
	}
	
	public void JoinRoom(string roomId) {
        mClient.Multiplayer.JoinRoom( roomId, null, new Callback<Connection>( OnJoinedRoom ), new Callback<PlayerIOError>( OnError ) );
    }
	
	public void CreateNewRoom(string roomName, string roomPassword) {
        // CreateJoinRoom hands back the Connection itself, so OnJoinedRoom runs without a separate
        // join call.
        mClient.Multiplayer.CreateJoinRoom(roomName, "GameRoom", true, null, null, new Callback<Connection>(OnJoinedRoom), new Callback<PlayerIOError>(OnError));
	}
	
	void OnError( PlayerIOError error ) {
        Debug.Log("ERROR: " + error.ToString());
    }

	private void OnJoinedRoom( Connection newConnection ) {
		
		mStatusMsg += "Joined room \n";
		
		Debug.Log("Joined room!");
		
		newConnection.OnMessage += delegate(object sender, PlayerIOClient.Message m ) {
			
			Debug.Log("Message:" + m.Type);
			
            switch( m.Type )
            {
			
				case "Welcome":
					Debug.Log("Welcome Message");
					// GetInt(0) reads the message's first value, shown as the player's ID.
					mStatusMsg += "You joined with ID " + m.GetInt(0) + ".\n";
				break;
				
				case "UserJoined":
					mStatusMsg += "User with ID " + m.GetInt(0) + " is in the room.\n";
				break;
            }
        };
		
		// Setting this ends the PollRoomList loop after its current wait.
		joinedRoom = true;
	}
		 
	
	void OnGUI () {
        GUI.Label( new Rect(10,10,600,600), mStatusMsg);
    }
	
	
	
	
}

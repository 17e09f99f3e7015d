/*
 * Builds the multiplayer lobby screen from sprite and text elements and passes lobby actions on to
 * a MultiplayerManager. Init resets the sprite UI and clears every text, then rebuilds the shared
 * panel and the layout for one Mode, so each mode change starts empty. In InLobby mode, OnGUI
 * draws the name and password fields each frame, and UpdateRoomList replaces the room rows
 * whenever a new list arrives. Clicking a row asks the manager to join that room, and the Create
 * Room button checks the typed name before asking the manager to create a room.
 */
using UnityEngine;
using PlayerIOClient;

public class MultiplayerGUI : MonoBehaviour {

	
	public enum Mode
	{
		Connecting,
		InLobby,
		Waiting,
		Joined,
	}
	
	private Mode mode;
	public MultiplayerManager manager;
	private Vector2 tSize;
	
	//Lobby items
	private GUIText connecting;
	private GUIText errorField;
	
	//lobby room list items
	private GUISprite[] roomBgs;
	private GUISpriteButton[] roomButtons;
	private GUIText[] roomTexts;
	/// <summary>
	/// Last list shown; while it is non-null, the next UpdateRoomList first removes the rows built
	/// for it.
	/// </summary>
	private RoomInfo[] rooms;
	private GUIText roomEmpty;
	
	//create room items
	private string roomName;
	/// <summary>
	/// OnGUI edits both and CreateRoom reads them; Start sets them to empty strings so the fields
	/// begin blank.
	/// </summary>
	private string roomPassword;
	
	
	// Use this for initialization
	void Start () {
		roomName = string.Empty;
		roomPassword = string.Empty;
		
		tSize = GUISpriteUI.instance.textureSize;
		Init(Mode.Connecting);
	}
	
	public void Init(Mode newMode)
	{
		GUISpriteUI.instance.Reset();
		GUIManager.Instance.ClearAllTexts();
		
		mode = newMode;
		Debug.Log("initialising gui mode :"+newMode);
				
		//the header
		GUISpriteUI.instance.addSprite(new Rect(Screen.width*.5f-(650*.5f),Screen.height*.5f-260f,650f,156f),new UVRect(0,485,650,156,tSize),5);
		
		//the bg to everything;
		GUISpriteUI.instance.add9SliceBox(new Rect(0,153,3,3),new Rect( Screen.width*.5f-(624*.5f-1),Screen.height*.5f-42,624,255 ),1,5);
		//the header border
		GUISpriteUI.instance.addSprite(new Rect( Screen.width*.5f-(624*.5f-1),Screen.height*.5f-80,191,38 ), new UVRect(0,225,191,38,tSize),5);
		
		GUIManager.Instance.CreateText("Lobby",GUIManager.Instance.dustHome18,Screen.width*.5f-(624*.5f-1)+31,Screen.height*.5f-80+10);
		
		
		switch(mode) 
		{
			case Mode.Connecting:
				connecting = GUIManager.Instance.CreateText("Connecting...",GUIManager.Instance.dustHome14,Screen.width*.5f,Screen.height*.5f,TextAlignment.Center);
				connecting.anchor = TextAnchor.MiddleCenter;
			break;
			case Mode.InLobby:
		
				
				errorField = GUIManager.Instance.CreateText(string.Empty,GUIManager.Instance.dustHome12,Screen.width*.5f,Screen.height*.5f+189,TextAlignment.Center);
				errorField.anchor = TextAnchor.UpperCenter;
				
				roomEmpty = GUIManager.Instance.CreateText(string.Empty,GUIManager.Instance.dustHome12,Screen.width*.5f-133f,Screen.height*.5f+24,TextAlignment.Center);
				roomEmpty.anchor = TextAnchor.UpperCenter;
				
				//the middle divider
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*.5f+69f,Screen.height*.5f-11,1,190),new UVRect(291,153,3,3,tSize),4);
		
				// room ui prompts
				GUIManager.Instance.CreateText("Room List (Click to join an open room.)",GUIManager.Instance.dustHome12,Screen.width*.5f-282,Screen.height*.5f-28);
				GUIManager.Instance.CreateText("Create Room",GUIManager.Instance.dustHome12,Screen.width*.5f+95,Screen.height*.5f-28);
				GUIManager.Instance.CreateText("Room Name",GUIManager.Instance.dustHome12,Screen.width*.5f+95,Screen.height*.5f);
				GUIManager.Instance.CreateText("Password (Optional)",GUIManager.Instance.dustHome12,Screen.width*.5f+95,Screen.height*.5f+53);
		
				//create room input bgs
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*.5f+95,Screen.height*.5f+19,193,24),new UVRect(292,157,1,1,tSize),3);
				GUISpriteUI.instance.addSprite(new Rect(Screen.width*.5f+95,Screen.height*.5f+74,193,24),new UVRect(292,157,1,1,tSize),3);

				// The highlighted frame sits 30 texture pixels below the normal frame, and a click
				// runs CreateRoom.
				GUISpriteButton btn = GUISpriteUI.instance.addSpriteButton(new Rect(Screen.width*.5f+137,Screen.height*.5f+127,97,29),2,new UVRect(921,812,97,29,tSize));
				btn.highlightedUVframe = new UVRect(921,842,97,29,tSize);
				btn.action = CreateRoom;
						
			break;
				
			case Mode.Joined:
			break;
		}
		
		
	}
	
	public void ShowError(string msg)
	{
		// While the Connecting text exists, errors replace it; otherwise they go to the lobby
		// error line below the panel.
		if(connecting != null)
		{
			connecting.text = GUIManager.Instance.LineBreaks("Error : "+msg,95);
		}
		else
		{
			errorField.text = GUIManager.Instance.LineBreaks("Error : "+msg,95);
		}
		
	}
	
	private void CreateRoom(GUISpriteButton sender)
	{	
		// Names shorter than four characters, such as "abc", get a message and no request is sent.
		if(roomName.Length < 4)
		{
			ShowError("Room name must be 4 or more characters.");
			return;
		}
		
		manager.CreateNewRoom(roomName,roomPassword);
		
	}
	


	public void OnGUI() {
		GUI.skin = GUIManager.Instance.skin;
		if(mode == Mode.InLobby)
		{
			// Each field sits 4 pixels right of and 2 pixels below its input background drawn in
			// Init; GUI.TextField returns the edited text, which is stored back every frame.
			roomName = GUI.TextField(new Rect(Screen.width*.5f+99,Screen.height*.5f+21,190,21),roomName);
			roomPassword = GUI.TextField(new Rect(Screen.width*.5f+99,Screen.height*.5f+76,190,21),roomPassword);
		}
	}
	
	public void UpdateRoomList(RoomInfo[] rooms)
	{
		if(this.rooms != null)
		{
			// Rows from the previous list are removed before new ones are built, so repeated polls
			// do not stack rows.
			ClearRoomList();	
		}
		int fStartX;
		int fStartY;
		this.rooms = rooms;
					
		if(rooms.Length > 0)
		{
			roomEmpty.text = string.Empty;
			roomTexts = new GUIText[rooms.Length];
			// One background strip per pair of rooms: 5 rooms give CeilToInt(2.5) = 3 strips,
			// drawn on rows 0, 2 and 4.
			roomBgs = new GUISprite[Mathf.CeilToInt(rooms.Length*.5f)];
			roomButtons = new GUISpriteButton[rooms.Length];
			
			 fStartX = Mathf.FloorToInt(Screen.width*.5f-287);
			
			for(int i = 0; i < rooms.Length; i++)
			{
				fStartY = Mathf.FloorToInt(Screen.height*.5f-2) + (24*i);
				
				// True only for even i, e.g. i = 2 gives 1.0 == 1, so every other row gets a strip
				// stored at index i/2.
				if(i/2f == Mathf.Floor(i/2f))
				{
					roomBgs[Mathf.FloorToInt(i/2f)] = GUISpriteUI.instance.addSprite(new Rect(fStartX,fStartY,315,24),new UVRect(292,160,1,1,tSize),3);
				}
				
				roomTexts[i] = GUIManager.Instance.CreateText(rooms[i].Id,GUIManager.Instance.dustHome12,fStartX+6,fStartY+3);
			
				// A full-width button over the row carries the room id in its name, which
				// SelectRoom passes to the manager.
				roomButtons[i] = GUISpriteUI.instance.addSpriteButton(new Rect(fStartX,fStartY,315,24),1,new UVRect(0,0,1,1,tSize));
				roomButtons[i].name = rooms[i].Id;
				roomButtons[i].action = SelectRoom;
				roomButtons[i].highlightedUVframe = new UVRect(292,157,1,1,tSize);	
			}
			
		}
		else
		{
			roomEmpty.text = "No rooms available.";
		}
	}
		
	private void SelectRoom(GUISpriteButton sender)
	{
		manager.JoinRoom(sender.name);
	}
	
	private void ClearRoomList()
	{
		for(int i = 0; i < rooms.Length; i++)
		{
			GameObject.Destroy(roomTexts[i].gameObject);
			GUISpriteUI.instance.removeElement(roomButtons[i]);	

			// roomBgs has at most as many entries as rooms, so removing roomBgs[i] only while i is
			// in range removes each strip exactly once.
			if(i < roomBgs.Length)
			{
				GUISpriteUI.instance.removeElement(roomBgs[i]);	
			}
		}
	
	}
	 
}

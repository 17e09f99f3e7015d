/*
 * Drives the game's flow: on start it shows a fading logo and opens the menus, or, with skipMenus
 * set, loads a level at once. LoadLevel clears the scene, then rebuilds it from a text resource
 * whose '*'-separated sections hold trees, scenery, spawn points and terrain size. After that it
 * reads a raw 16-bit heightmap into the terrain and a radar texture, then paints splat textures
 * from slope and height. StartGame runs last: it spawns players from the PlayerStart objects and
 * starts the tutorial messages and the timer. Respawns reuse the start transforms recorded during
 * spawning, and settings and scores go to and from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so if more than one GameManager wakes, the last one wins.
	/// </summary>
	private static GameManager instance;
	public bool skipMenus = false;
	//Delay before logo displays
	public float logoHold;
	/// <summary>
	/// Number format shared by every float.Parse in the level loaders, so level files use '.' as
	/// the decimal separator whatever the user's locale is.
	/// </summary>
	private NumberFormatInfo nfi;
	
	
	public Radar radar;
	
	//Height table for loading heightmaps in
    public static float[] heightTable;

	/// <summary>
	/// Stays null until Awake has run.
	/// </summary>
	public static GameManager Instance{
		get{
			return instance;
		}
	}
	
	
	/// <summary>
	/// Assigned in Awake rather than Start so other objects can reach Instance from their own
	/// Start.
	/// </summary>
	public void Awake(){
		instance = this;
	}
	
	void Start(){
		//Rounding currency format organiser
		nfi = new CultureInfo(string.Empty, false).NumberFormat;
		// CultureInfo(string.Empty) is the invariant culture, so "12.5" parses as twelve and a
		// half even where the system locale uses a comma.
		nfi.NumberDecimalSeparator = ".";
		// firstTime is reset on each start; StartGame clears it for every level except 0, so only
		// level 0 reaches the tutorial branch in Messages.
		PlayerData.Instance.firstTime = true;
		if(skipMenus){
			// Passing null for textDisplay makes every progress-text line in LoadLevelCoroutine do
			// nothing.
			LoadLevel(PlayerData.Instance.levelLoaded, null);
		}else{
			Debug.Log("GameManager start");
			StartCoroutine(FirstLoad());
		}
	}
	
	
	//Plays all the cutscene stuff and goes to menus
	IEnumerator FirstLoad(){
		Debug.Log("First Load running");
		// Waiting for the end of the first frame means LoadData and the music call reach the other
		// managers only after they have been through a frame.
		yield return new WaitForEndOfFrame();
		LoadData();
		MusicManager.Instance.PlayMusic(MusicManager.Music.Menu);//Plays menu music
		//Get GUI view area and bring UI to front
		
        GUISpriteUI.instance.getUICamera().depth = 101;
        // The 213 by 284 sprite is centred by taking half its size off the screen centre: 106.5
        // and 142.
        GUISprite qfLogo = GUISpriteUI.instance.addSprite(new Rect(Screen.width * 0.5f - 106.5f, Screen.height * 0.5f - 142, 213, 284), new UVRect(384, 173, 213, 284, GUISpriteUI.instance.textureSize), 1);
		qfLogo.color = new Color(1, 1, 1, 0);
		float logoAlpha = 0.0f;
		// Alpha rises by the frame time, so the fade-in lasts about one second. It can end a
		// little above 1, and the fade-out below can end a little below 0.
		while(logoAlpha < 1.0f){
			logoAlpha += Time.deltaTime;
			qfLogo.color = new Color(1, 1, 1, logoAlpha);
			yield return new WaitForEndOfFrame();
		}
		
		// The logo stays fully visible for logoHold seconds before it fades out.
		yield return new WaitForSeconds(logoHold);
		
		while(logoAlpha > 0.0f){
			logoAlpha -= Time.deltaTime;
			qfLogo.color = new Color(1, 1, 1, logoAlpha);
			yield return new WaitForEndOfFrame();
		}
		// Depth 101 kept the UI camera drawing over everything while the logo showed; 5 returns it
		// to its normal order before the menus open.
		GUISpriteUI.instance.getUICamera().depth = 5;
		Blackout.Instance.Fade(0);
		GUIManager.Instance.Init(GUIManager.Mode.Menu);
	}
	
	
	
	/// <summary>
	/// Called at the end of LoadLevelCoroutine, once the terrain, scenery and spawn points exist,
	/// because it looks up the PlayerStart objects that AddSpawnPoints created.
	/// </summary>
	public void StartGame(){
		if(PlayerData.Instance.levelLoaded != 0){
			//Tutorial Flag
			PlayerData.Instance.firstTime = false;
		}
		// Clone gives a fresh copy of the int array, so the per-level counts that Respawn checks
		// start from vehicleCounts without changing it.
		PlayerData.Instance.currentVehicleCounts = (int[])PlayerData.Instance.vehicleCounts.Clone();
		GUIManager.Instance.Init(GUIManager.Mode.InGame);
		// levelTODs is indexed by level number, so it needs an entry for each level that can be
		// loaded.
		TimeOfDayManager.Instance.type = PlayerData.Instance.levelTODs[PlayerData.Instance.levelLoaded];
		MusicManager.Instance.PlayMusic(MusicManager.Music.InGame);
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.intoLevel);
		SoundManager.Instance.AmbienceMute(false);
		CameraManager.Instance.InitGameCamera();
		CameraManager.Instance.IntoGame();	
		PlayerData.Instance.gameOver = false;
		PlayerData.Instance.gamePaused = false;
		
		//Spawn the players
		PlayerStart[] spawnPoints = (PlayerStart[])FindObjectsOfType(typeof(PlayerStart));
		// Team 1 starts become player vehicles and record their transform for RespawnCoroutine. On
		// other teams, only OnFoot starts spawn anything, an AI soldier.
		foreach(PlayerStart start in spawnPoints){
			if(start.team == 1){ //Player spawn point
				PlayerData.Instance.SetPlayerStarts((int)start.vehicle, start.transform);
				GameObject player = (GameObject)Instantiate(PrefabFactory.Instance.playerPrefabs[(int)start.vehicle], start.transform.position, start.transform.rotation);
				// Only the on-foot player becomes the camera target; vehicles spawned here do not.
				if(start.vehicle == PlayerData.Vehicles.OnFoot)CameraManager.Instance.NewTarget(player.transform);
			}else if(start.vehicle == PlayerData.Vehicles.OnFoot){ //Enemy Patrols for Testing
				Instantiate(PrefabFactory.Instance.aiSoldier, start.transform.position, start.transform.rotation);
			}
			//Set to not render the player/enemy spawn points and mines
			foreach(Renderer childRenderer in start.gameObject.GetComponentsInChildren<Renderer>()){
					// Markers stay in the scene, since respawns read their recorded transforms,
					// but none of their renderers draw.
					childRenderer.enabled = false;
			}
		}
		//Display tutorial messages if first time playing level
		if(PlayerData.Instance.firstTime){
			// Messages runs as a coroutine, so StartGame carries on to the welcome display and
			// timer without waiting for the tutorial text.
			StartCoroutine(Messages());
		}else{
			//Destory Tutorial Triggers
			GameObject[] tutorialTriggers = GameObject.FindGameObjectsWithTag("TutorialTrigger");
			foreach(GameObject trigger in tutorialTriggers){
				// With no tutorial to show, trigger objects tagged TutorialTrigger are removed so
				// they cannot fire.
				Destroy(trigger);
			}
		}
		
		//Setting game settings
		PlayerData.Instance.hqCount = FindObjectsOfType(typeof(Base)).Length;
		GUIManager.Instance.DisplayLevelWelcome();
		TimeManager.Instance.StartTimer();
	}
	

	
	
	/// <summary>
	/// Timeline from the start: the tutorial panel can appear at 6 s, then the control hints at 7
	/// s, 15 s and 23 s.
	/// </summary>
	IEnumerator Messages(){ //Displays tutorial messages after 6 seconds
		yield return new WaitForSeconds(6);
		// firstTime is checked again after the wait because it may have changed during those 6
		// seconds.
		if(PlayerData.Instance.firstTime){
			if(PlayerData.Instance.levelLoaded == 0){
				//First level first time load
				DisplayTutorial();
			}
		}
		yield return new WaitForSeconds(1);
		MessageManager.Instance.AddMessage("Use WASD keys to move.");
		yield return new WaitForSeconds(8);
		MessageManager.Instance.AddMessage("Mouse to Aim & Fire.");
		yield return new WaitForSeconds(8);
		MessageManager.Instance.AddMessage("Refer to how to play screen for detailed controls.");
	}
	
		
	//Put level data here
	private void DisplayTutorial(){
		//Backstory infomation
		MessageManager.Instance.ShowTutorialMessage("Welcome to Surrender.", 
			"This map is designed to let you get aquainted with the game without enemy interference\n\n"
			+"Play around in the 4 main vehicles and when your ready head north up the road towards the enemy base.");
	}
	
	////LEVEL LOADING FROM TEXT FILES/////
	public void LoadLevel(int levelSelected, GUIText textDisplay){	
		// Returns at once; the load itself runs over several frames inside the coroutine.
		StartCoroutine(LoadLevelCoroutine(levelSelected, textDisplay));
	}
	
	
	//Perpare the map... load a new map data file
	IEnumerator LoadLevelCoroutine(int levelSelected, GUIText textDisplay){
		// Each step appends a line to textDisplay and then yields a frame, so the loading screen
		// shows progress as it happens.
		if(textDisplay)textDisplay.text = "Clearing current level...";
		// Old player start records are cleared first, because AddSpawnPoints and StartGame will
		// record the new level's starts.
		PlayerData.Instance.ClearLevelStarts();
		//Clear any scene objects
		PrefabProperties[] prefabs = (PrefabProperties[])FindObjectsOfType(typeof(PrefabProperties));
		// DestroyImmediate rather than Destroy, so the old objects are gone before the new level
		// adds objects of the same types. Otherwise later FindObjectsOfType calls could find old
		// and new ones together.
		foreach(PrefabProperties p in prefabs){
			DestroyImmediate(p.gameObject);
		}
		//Clear all players that there might be
		Player[] players = (Player[])FindObjectsOfType(typeof(Player));
		foreach(Player player in players){
			DestroyImmediate(player.gameObject);
		}
		//Clear shores
		ShoreCreator[] shores = (ShoreCreator[])FindObjectsOfType(typeof(ShoreCreator));
		foreach(ShoreCreator shore in shores){
			DestroyImmediate(shore.gameObject);
		}
		//Clear all the  old spawn points
		PlayerStart[] spawnPoints = (PlayerStart[])FindObjectsOfType(typeof(PlayerStart));
		foreach(PlayerStart player in spawnPoints){
			DestroyImmediate(player.gameObject);
		}
		// An empty array removes every tree from the previous level before AddTrees adds the new
		// ones.
		Terrain.activeTerrain.terrainData.treeInstances = new TreeInstance[0];
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nLoading new level data...";
		//Load the new level file from the resources folder
		TextAsset textAsset = (TextAsset)Resources.Load("LevelData/level" + levelSelected, typeof(TextAsset));
		// The sections read are 0 for trees, 1 for scenery prefabs, 3 for spawn points and 4 for
		// terrain size as "x,y,z".
		string[] datas = textAsset.text.Split('*');
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nAdding trees...";
		string[] terrainSize = datas[4].Split(',');
		// The size must be set before the trees are added and the heights are applied.
		// TextureTerrain's tilt limits also use size.x and size.y.
		Terrain.activeTerrain.terrainData.size = new Vector3(float.Parse(terrainSize[0], nfi), float.Parse(terrainSize[1], nfi), float.Parse(terrainSize[2], nfi));
		//Add the trees for the map
		
		AddTrees(datas[0]);
		// Refreshing prototypes and flushing push the new tree instances into the terrain before
		// the next step.
		Terrain.activeTerrain.terrainData.RefreshPrototypes();
		Terrain.activeTerrain.Flush();
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nBuilding objects...";
			
		//Add the game prefabs
		AddPrefabs(datas[1]);
		//Add spawn points
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nCreating players...";
		// Spawn points go in after the scenery, under the same "Level Objects" parent.
		AddSpawnPoints(datas[3]);
		//Set terrain info
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nTerraforming...";
		
		//Generate terrain from raw data
		
		TextAsset textAPI = (TextAsset)Resources.Load("Terrains/level" + levelSelected);
		// The heights must be set before TextureTerrain runs, because the painting reads them back
		// from the terrain.
		GenerateTerrainFromRaw(textAPI.bytes);
		yield return new WaitForEndOfFrame();
		//Texture the terrain
		if(textDisplay)textDisplay.text += "\nPainting terrain...";
		TextureTerrain();
		Terrain.activeTerrain.Flush();
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nGenerating water...";
		
		yield return new WaitForEndOfFrame();
		if(textDisplay)textDisplay.text += "\nLoad complete.";
		//Flush the changes to the terrain
		Terrain.activeTerrain.terrainData.SetHeights(0, 0, new float[1, 0]);
		yield return new WaitForSeconds(2);	
		// The screen fades in only after a two-second pause on "Load complete.", and StartGame
		// then spawns the players.
		Blackout.Instance.Fade(0);
		StartGame();
	}
	
	//Texture the terrain mathematically
	private void TextureTerrain()
	{
	    // Layer 0 of the alphamap holds the steepness blend; each later layer covers a band of
	    // height, reduced wherever the ground is steep.
	    Terrain t = Terrain.activeTerrain;
	    if (t == null) return;
	
	    TerrainData terrain = t.terrainData;
	
	    SplatPrototype[] texture = terrain.splatPrototypes;
	
	    int textureLength = texture.Length;
	
	    // At least two textures are needed: layer 0 for slopes and at least one height layer.
	    if(textureLength < 2){
	        Debug.LogError("Error: You must assign at least 2 textures.");
	        return;
	    }
	
	    int hmWidth = terrain.heightmapWidth;
	    int hmHeight = terrain.heightmapHeight;
	
	    float[,] heights = new float[hmWidth, hmHeight];
	    float[,] edges = new float[hmWidth, hmHeight];
	    // The alphamap resolution is set to the heightmap width, so one alphamap cell stands for
	    // one height sample.
	    terrain.alphamapResolution = hmWidth;
	    float[,,] map = terrain.GetAlphamaps(0, 0, hmWidth, hmWidth);
	    
	    float minTiltDeg = 20.0f;
	    float maxTiltDeg = 25.0f;
		// Pairs of lower and upper height bounds for the bands between layers. The four entries
		// serve at most four textures; with five, layer 3 would read past the table and end in the
		// catch block.
		float[] textureSlopes = new float[]{0.3f, 0.5f, 0.52f, 0.55f};
	    
	    Vector3 size = terrain.size;
	
	    // Converts a slope angle to a height difference per sample, in normalised terrain height.
	    // With size.x 1000, hmWidth 513 and size.y 100, a sample is 1.949 units wide, so 20° gives
	    // 1.949·tan20°/100 ≈ 0.0071 and 25° gives ≈ 0.0091.
	    float minTilt = ((size.x / hmWidth) * Mathf.Tan(minTiltDeg * Mathf.Deg2Rad)) / size.y;
	    float maxTilt = ((size.x / hmWidth) * Mathf.Tan(maxTiltDeg * Mathf.Deg2Rad)) / size.y;
	
	    try {
	        float soilLevel = 0;
	        
	        
	        int fromTop, fromVeryTop, moveNegativeX, moveNegativeY, moveUsedX, moveUsedY;
	        
	        // The neighbour offsets below keep each 3×3 window inside the array. The first row or
	        // column looks only forward, the last only back, and the rest look both ways.
	        float[,] oldHeights = terrain.GetHeights(0, 0, hmWidth, hmHeight);
	        for(int y = 0; y < hmHeight; y++)
	        {
	            if(y==0){
	                fromTop = 2;
	                moveNegativeY = 0;
	                moveUsedY = 0;
	            }else if(y==hmHeight-1){
	                fromTop = 2;
	                moveNegativeY = -1;
	                moveUsedY = 1;
	            }else{
	                fromTop = 3;
	                moveNegativeY = -1;
	                moveUsedY = 1;
	            }
	            for(int x = 0; x < hmWidth; x++)
	            {
	                if(x==0){
	                    fromVeryTop = 2;
	                    moveUsedX=0;
	                    moveNegativeX = 0;
	                }else if(x==hmWidth-1){
	                    fromVeryTop = 2;
	                    moveNegativeX = -1;
	                    moveUsedX=1;
	                }else{
	                    fromVeryTop = 3;
	                    moveNegativeX = -1;
	                    moveUsedX=1;
	                }
	                // For every branch the offsets cancel (0+0 at the first sample, +1−1
	                // elsewhere), so this always reads the sample at x, y itself.
	                float height = oldHeights[x+moveUsedX+moveNegativeX,y+moveUsedY+moveNegativeY];
				if(height > soilLevel) soilLevel = height;
	                heights[x,y] = height;
	                float totalDis = 0;
	
					// The number of neighbours in the window: 8 inside the map, 5 on an edge, 3 in
					// a corner.
					float maxDis =  ((fromVeryTop*fromTop) - 1);
	                for(int ty = 0;ty < fromTop; ty++){
	                    for(int tx = 0; tx < fromVeryTop; tx++){
	                        if(!(tx==moveUsedX&&ty==moveUsedY)) {
	
	                            // Skipping the window's own cell leaves only real neighbours, so
	                            // dividing by maxDis gives the mean absolute height difference
	                            // around the sample.
	                            float dis = (Mathf.Abs(height-oldHeights[x+tx+moveNegativeX,y+ty+moveNegativeY]));
	                            totalDis += dis;
	
	                        }
	                    }    
	                }
	                // Example: an interior sample at 0.50 with neighbours summing 0.064 of
	                // difference has edges = 0.064/8 = 0.008.
	                float perpDis = totalDis/maxDis;
	                edges[x,y] = perpDis;
						
	            }
	        }
	        
	        float tilt;
	        
			for(int y = 0; y < hmHeight; y++)
	        {
	            for(int x = 0; x < hmWidth; x++)
	            {
	                tilt = edges[x,y];
	                
	                // Mean differences below minTilt paint no slope texture, those above maxTilt
	                // paint it fully, and between them the weight is linear. With the figures
	                // above, 0.008 gives (0.008−0.0071)/(0.0091−0.0071) ≈ 0.45.
	                if(tilt < minTilt) {
	                    tilt = 0f;
	                } else if(tilt < maxTilt) {
	                    tilt = (tilt - minTilt) / (maxTilt - minTilt);
	                } else if(tilt > maxTilt) {
	                    tilt = 1f;
	                }
	                edges[x,y] = tilt;
	                // Layer 0 takes the slope weight directly, and edges now holds the same 0 to 1
	                // value for the height layers to subtract.
	                map[x, y, 0] = tilt;
	            }
	        }
	        
	        // Layer i fades in over the previous layer's bounds and fades out over its own. Layer
	        // 1 has no fade-in, and the last layer, with bounds of 1, never fades out.
	        for(int i = 1; i < textureLength; i++)
	        {
	            for(int y = 0; y < hmHeight; y++)
	            {
	                for(int x = 0; x < hmWidth; x++)
	                {
					float previousUpperBound = 0;
					float previousLowerBound = 0;
	                    float height = heights[x, y];
	
					float lowerBound = 1;
					float upperBound = 1;
					float terrainStrengthFromHeight = 0;
	
					// Layer 1 keeps previous bounds of 0, so it is fully on from height 0 up to
					// its lower bound.
					if(i > 1){
						previousLowerBound = textureSlopes[i * 2 - 4];
						previousUpperBound = textureSlopes[i * 2 - 3];
					}
	
					// The last texture keeps bounds of 1, so it covers everything above where the
					// previous layer finished.
					if(i < textureLength - 1){
						lowerBound = textureSlopes[i * 2 - 2];
						upperBound = textureSlopes[i * 2 - 1];
					}
	
					// Example with four textures at height 0.4: layer 1 fades out over 0.3–0.5 to
					// 1−0.1/0.2 = 0.5, and layer 2 fades in to (0.4−0.3)/0.2 = 0.5, so the two sum
					// to 1.
					if(height >= previousUpperBound && height <= lowerBound){
						terrainStrengthFromHeight = 1;
					} else if(height >= previousLowerBound && height < previousUpperBound){
						terrainStrengthFromHeight = (height - previousLowerBound) / (previousUpperBound - previousLowerBound);
					} else if(height > lowerBound && height <= upperBound){
						terrainStrengthFromHeight = 1 - ((height - lowerBound) / (upperBound - lowerBound));
					}
	
					float terrainStrength = edges[x, y];
	
					// The slope weight is taken off the height weight, clamped at 0, so a fully
					// steep sample shows only layer 0.
					terrainStrengthFromHeight -= terrainStrength;
	                    if(terrainStrengthFromHeight < 0) terrainStrengthFromHeight = 0;
	                    
	                    map[x, y, i] = terrainStrengthFromHeight;
	                }
	            }
	        }
	        // The alphamap is written once, after all layers are filled; an exception before this
	        // point leaves the old splat weights and only logs.
	        terrain.SetAlphamaps(0, 0, map);
	        heights = null;
	        edges = null;
	        map = null;
	    } catch (Exception e){
	        heights = null;
	        edges = null;
	        map = null;
	        Debug.LogError("An error occurred: " + e);
	    }
	}
	
	/// <summary>
	/// Each tree takes five comma-separated fields: height scale, prototype index, then x, y and z,
	/// passed to TreeInstance.position as they appear in the file.
	/// </summary>
	private void AddTrees(string trees){
		//Setup Terrain
		Terrain.activeTerrain.terrainData.RefreshPrototypes ();
		//Add each instnce into the correct positions
		string[] datas = trees.Split(',');
		for(int i = 0; i < datas.Length; i+=5){
			// Empty fields are skipped, which covers an empty tree section ("".Split gives one
			// empty string) and a trailing comma after the last tree.
			if(datas[i] != string.Empty){
				TreeInstance tree = new TreeInstance();
				tree.heightScale = float.Parse(datas[i], nfi);
				tree.widthScale = 1;
				tree.color = Color.white;
				tree.lightmapColor = Color.white;
				// The prototype index must name a tree prototype already on the terrain, since
				// this only refreshes the existing prototypes.
				tree.prototypeIndex = int.Parse(datas[i+1]);
				tree.position = new Vector3(float.Parse(datas[i+2], nfi), float.Parse(datas[i+3], nfi), float.Parse(datas[i+4], nfi));
				Terrain.activeTerrain.AddTreeInstance(tree);
			}	
		}	
		// TerrainTreeManager gets the terrain's full tree list after all instances are added.
		TerrainTreeManager.Instance.SetTrees(Terrain.activeTerrain.terrainData.treeInstances);
	}
	
	//Attatches the objects to a object and adds it to the level
	//This reads the prefab list file and converts it into usable prefabs
	private void AddPrefabs(string prefabs){
		// Scenery is parented under one "Level Objects" object, which is reused if it exists and
		// created if not.
		GameObject levelObjects = GameObject.Find("Level Objects");
		if(!levelObjects)levelObjects = new GameObject("Level Objects");
		
		//brake string into chunks of 8
		string[] datas = prefabs.Split(',');
		// Each record has eight fields: scenery prefab index, team, position x y z, rotation x y z
		// in Euler degrees; a section whose length is not a multiple of eight fails to parse.
		for(int i = 0; i < datas.Length; i+=8){
			//Add position
			Vector3 pos = new Vector3(float.Parse(datas[i+2], nfi), float.Parse(datas[i+3], nfi), float.Parse(datas[i+4], nfi));
			//convert the rotation
			Vector3 rot = new Vector3(float.Parse(datas[i+5], nfi), float.Parse(datas[i+6], nfi), float.Parse(datas[i+7], nfi));
			//Record the prefab index
			int index = int.Parse(datas[i]);
			// The index selects from PrefabFactory.sceneryPrefabs, so it has to be within that
			// array.
			GameObject go = (GameObject)Instantiate(PrefabFactory.Instance.sceneryPrefabs[index], pos, Quaternion.Euler(rot));
			go.transform.parent = levelObjects.transform;
			int team = int.Parse(datas[i+1]);
			// Team 0 sends nothing. Any other team is sent to the object and each of its child
			// transforms, with no error if a receiver lacks SetTeam.
			if(team != 0){
				go.SendMessage("SetTeam", team, SendMessageOptions.DontRequireReceiver);
				foreach(Transform child in go.GetComponentsInChildren<Transform>()){
					child.gameObject.SendMessage("SetTeam", team, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	private void AddShores(string shores){
        //Add shores: not functioning correctly in current version
        
		GameObject shoreHolder = GameObject.Find("Shores");
		if(!shoreHolder)shoreHolder = new GameObject("Shores");
		string[] datas = shores.Split(',');
		for(int i = 0; i < datas.Length; i+=8){
			GameObject shore = (GameObject)Instantiate(PrefabFactory.Instance.foam);
			shore.transform.position = new Vector3(float.Parse(datas[i], nfi), float.Parse(datas[i+1], nfi), float.Parse(datas[i+2], nfi));
			shore.transform.localScale = new Vector3(float.Parse(datas[i+3], nfi), 1, float.Parse(datas[i+4], nfi));
			shore.transform.eulerAngles = new Vector3(float.Parse(datas[i+5], nfi), float.Parse(datas[i+6], nfi), float.Parse(datas[i+7], nfi));
			shore.transform.parent = shoreHolder.transform;
			shore.GetComponent<ShoreCreator>().mainTerrain = Terrain.activeTerrain.gameObject;
		}
	}
	
	
	//Atach the spawn points to the scene objects and record the team each calls
	private void AddSpawnPoints(string spawnPoints){
		//Breal it into chunks of 8
		GameObject levelObjects = GameObject.Find("Level Objects");
		// Reuses the holder AddPrefabs made, so spawn points sit beside the scenery.
		if(!levelObjects)levelObjects = new GameObject("Level Objects");
		string[] datas = spawnPoints.Split(',');
		// Same eight-field layout as the scenery, but the first field selects from
		// PrefabFactory.spawnPoints.
		for(int i = 0; i < datas.Length; i+=8){
			//Add position
			Vector3 pos = new Vector3(float.Parse(datas[i+2], nfi), float.Parse(datas[i+3], nfi), float.Parse(datas[i+4], nfi));
			//convert the rotation
			Vector3 rot = new Vector3(float.Parse(datas[i+5], nfi), float.Parse(datas[i+6], nfi), float.Parse(datas[i+7], nfi));
			//Record the prefab index
			GameObject go = (GameObject)Instantiate(PrefabFactory.Instance.spawnPoints[int.Parse(datas[i])]);
			//Add the spawn properties to the object
			go.transform.position = pos;
			go.transform.eulerAngles = rot;
			go.transform.parent = levelObjects.transform;
			// StartGame reads this team value: 1 makes a player spawn, anything else an enemy
			// spawn.
			go.GetComponent<PlayerStart>().team = int.Parse(datas[i+1]);
		}
	}
    
    ////// TERRAIN GENERATION FORM RAW HEIGHTMAPS //////
     
    private void GenerateTerrainFromRaw(byte[] byteArray){
        // false marks the raw file as big-endian, so GetHeights swaps the two bytes of each sample
        // on little-endian machines.
        float[, ] heights = GetHeights(byteArray, false);
        Terrain.activeTerrain.terrainData.SetHeights(0, 0, heights);
        // The radar image is 256 by 256 and copies the first 256 rows and columns of heights, so
        // the heightmap needs at least 256 samples per side.
        GUIManager.Instance.radarImage = new Texture2D(256, 256, TextureFormat.ARGB32, false);
		for(int x =0; x < 256; x++){
			for(int y = 0; y < 256; y++){
				// heights is indexed [row, column] and SetPixel takes (column, row), so the image
				// keeps the heightmap's layout; height drives grey level and alpha alike.
				GUIManager.Instance.radarImage.SetPixel(y, x, new Color(heights[x, y], heights[x, y], heights[x, y], heights[x, y]));
			}
		}
		GUIManager.Instance.radarImage.Apply();
	}
     
     
    /// <summary>
    /// Lookup table built once and shared as a static, so converting a sample is an array read.
    /// </summary>
    public static void GenerateHeightTable() {
        heightTable = new float[65536];
        for(int i = 0; i < 65536; i++) {
            // Maps the full ushort range onto 0 to 1: 0 gives 0, 65535 gives 1, and 32768 gives
            // about 0.50001.
            heightTable[i] = (float)i / 65535;
        }
    }
    
    /// <summary>
    /// Reads a square raw heightmap of unsigned 16-bit samples, row by row, into [row, column]
    /// heights from 0 to 1.
    /// </summary>
    public static float[,] GetHeights(byte[] bytes, bool isLittleEndian) {
        if(heightTable == null) {
            GenerateHeightTable();
        }
        
        // Two bytes per sample, and the side is the square root of the count. A 513×513 file has
        // 526338 bytes, giving 263169 samples and a side of 513.
        int resolution = Mathf.RoundToInt(Mathf.Sqrt((float)(bytes.Length / 2)));
        float[, ] output = new float[resolution, resolution];
        int byteCount = 0;
        
        // When the file's byte order matches the machine's, BitConverter reads the samples in
        // place with no copying.
        if(isLittleEndian == BitConverter.IsLittleEndian) {
            for(int z = 0; z < resolution; z++) {
                for(int x = 0; x < resolution; x++) {
                    output[z, x] = heightTable[BitConverter.ToUInt16(bytes, byteCount)];
                    byteCount += 2;
                }
            }
        }
        else {
            // Otherwise the two bytes are swapped into a buffer first. Big-endian 0x01 0x02
            // becomes 258, which the table maps to 258/65535.
            byte[] buffer = new byte[2];
            for(int z = 0; z < resolution; z++) {
                for(int x = 0; x < resolution; x++) {
                    buffer[0] = bytes[byteCount + 1];
                    buffer[1] = bytes[byteCount];
                    output[z, x] = heightTable[BitConverter.ToUInt16(buffer, 0)];
                    byteCount += 2;
                }
            }
        }
        
        return output;
    }
       
	private void GenerateTerrain(Texture2D heightmap){
		TerrainData terrainData = Terrain.activeTerrain.terrainData;
		
		int heightmapImageWidth = heightmap.width;
		int heightmapImageHeight = heightmap.height;
		
		int terrainResolution = terrainData.heightmapWidth;
		float[, ] heights = terrainData.GetHeights(0, 0, terrainResolution, terrainResolution);
		
		Color[] heightmapPixels = heightmap.GetPixels();
		
		Color[] scaledHeights = new Color[terrainResolution * terrainResolution];
		if(terrainResolution != heightmapImageWidth || heightmapImageHeight != heightmapImageWidth) {
			if(heightmap.filterMode == FilterMode.Point) {
				float dx = (float)heightmapImageWidth / (float)terrainResolution;
				float dy = (float)heightmapImageHeight / (float)terrainResolution;
			    for(int y = 0; y < terrainResolution; y++) {
					int thisY = Mathf.FloorToInt(dy * y) * heightmapImageWidth;
					int yx = y * terrainResolution;
					for(int x = 0; x < terrainResolution; x++) {						
						scaledHeights[yx + x] = heightmapPixels[Mathf.FloorToInt(thisY + dx * x)];
					}
			    }
			} else {
			    float mapWidthFactor = 1.0f / ((float)terrainResolution / (heightmapImageWidth - 1));
			    float mapHeightFactor = 1.0f / ((float)terrainResolution / (heightmapImageHeight - 1));
			    for(int y = 0; y < terrainResolution; y++) {
					int atY = Mathf.FloorToInt(y * mapHeightFactor);
					int aY = atY * heightmapImageWidth;
					int bY = (atY + 1) * heightmapImageWidth;
					int yy = y * terrainResolution;
					for(int x = 0; x < terrainResolution; x++) {
						int atX = Mathf.FloorToInt(x * mapWidthFactor);
						Color a = heightmapPixels[aY + atX];
						Color b = heightmapPixels[aY + atX + 1];
						Color c = heightmapPixels[bY + atX];
						Color d = heightmapPixels[bY + atX + 1];
						float xfactor = x * mapWidthFactor - atX;
						float yfactor = y * mapHeightFactor - atY;
						scaledHeights[yy + x] = Color.Lerp(Color.Lerp(a, b, xfactor), Color.Lerp(c, d, xfactor), yfactor);
					}				
			    }
			}
		} else {
			scaledHeights = heightmapPixels;
		}
		for(int y = 0; y < terrainResolution; y++) {
			for(int x = 0; x < terrainResolution; x++) {
				heights[y, x] = scaledHeights[y * terrainResolution + x].grayscale;
			}
		}
		terrainData.SetHeights(0, 0, heights);
	}
	
	//Players Dies: For a multiplayer game
	public void GameOver(){
		Debug.Log("GAME OVER!");
	}
	
	public void Respawn(PlayerData.Vehicles vehicle){
		// A respawn starts only while currentVehicleCounts for that vehicle is above zero. GameOver
		// happens only when the player on foot has none left.
		if(PlayerData.Instance.currentVehicleCounts[(int)vehicle] > 0) StartCoroutine(RespawnCoroutine(vehicle));
		else if(vehicle == PlayerData.Vehicles.OnFoot) GameOver();
	}
	
	/// <summary>
	/// The vehicle comes back after a fixed 10 seconds, at the position and rotation
	/// SetPlayerStarts recorded during StartGame.
	/// </summary>
	IEnumerator RespawnCoroutine(PlayerData.Vehicles vehicle){
		//Yield respawn length of time here
		yield return new WaitForSeconds(10);
		MessageManager.Instance.AddMessage(vehicle.ToString() + " respawned.");
		SoundManager.Instance.PlayOneShot(SoundManager.Instance.respawnVehicle);
		// playerPrefabs is indexed by the vehicle's enum value, the same mapping StartGame uses.
		Instantiate(PrefabFactory.Instance.playerPrefabs[(int)vehicle], PlayerData.Instance.playerStartPositions[(int)vehicle], PlayerData.Instance.playerStartRotations[(int)vehicle]);
	}
	
	/// <summary>
	/// The presence of audioVolume is taken to mean musicVolume and qualityLevel were saved too, as
	/// SaveData writes all three together.
	/// </summary>
	public void LoadData(){
		//Load the settings data
		if(PlayerPrefs.HasKey("audioVolume")){
			AudioListener.volume = PlayerPrefs.GetFloat("audioVolume");
			MusicManager.Instance.audio.volume = PlayerPrefs.GetFloat("musicVolume");
			QualityManager.Instance.ChangeQuality(PlayerPrefs.GetInt("qualityLevel"));
			GUIManager.Instance.qualityLevel = PlayerPrefs.GetInt("qualityLevel");
			CameraManager.Instance.UpdatedQualitySetting();
		}
		//Load the player level data
		if(PlayerPrefs.HasKey("levelScore0")){
			// levelScore0 guards the whole loop. Any other missing levelScore key reads as
			// PlayerPrefs' default of 0.
			for(int i = 0; i < PlayerData.Instance.levelScores.Length; i++){
				PlayerData.Instance.levelScores[i] = PlayerPrefs.GetFloat("levelScore" + i);
			}
		}
	}
	
	//Save any usefull data into player prefs
	public void SaveData(){
	
		// Uses the same "levelScore" plus index keys that LoadData reads, one per entry of
		// levelScores.
		for(int i = 0; i < PlayerData.Instance.levelScores.Length; i++){
			PlayerPrefs.SetFloat("levelScore" + i, PlayerData.Instance.levelScores[i]);
		}
		
		PlayerPrefs.SetInt("qualityLevel", QualityManager.Instance.CurrentQuality());
		PlayerPrefs.SetFloat("audioVolume", AudioListener.volume);
		PlayerPrefs.SetFloat("musicVolume", MusicManager.Instance.audio.volume);
	}
}

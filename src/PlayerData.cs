/*
 * Holds level and player state shared across scripts through the Instance set in Awake, including
 * start positions per vehicle id, team colours, level scores and the death height.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour {
	static PlayerData instance;
	public string buildNumber;
	public float currentWaterLevel = 2;
	/// <summary>
	/// Objects below this height are treated as fallen out of the level, as the flag's Update
	/// shows.
	/// </summary>
	public float deathYZone = -20;
	
	public enum Vehicles {
		Jeep, Helicopter, Tank, MSV, Lifter, OnFoot
	};
	public enum Weapons {
		Grenade, Rifle, Shell, Cannon, LandMine, Rocket
	};
	
	public bool gamePaused;
	
	public Vector3[] playerStartPositions;
	public Quaternion[] playerStartRotations;
	public int[] vehicleCounts;
	[HideInInspector]
	public int[] currentVehicleCounts;
	public int vehicleId;
	public int score;
	public float[] levelScores;
	public string[] levelNames;
	public int[] levelGood;
	public int[] levelBest;
	public int hqCount;
	
	public Transform activePlayerTransform;
	public int levelLoaded;
	public Color[] teamColors;
	
	public float currentPlayerTrooperHealth = 10;
	
	public float flightHeight;
	public float[] droneSpawnTimes;
	public int[] maxDroneCounters;
	[HideInInspector]
	public int droneCount;
	
	public float edgeBorder;
	public TimeOfDayManager.Type[] levelTODs;
	public bool gameOver;
	public Transform mousePosTransform;
	
	public GameObject targetCursor;
	
	public bool firstTime;
	
	public static PlayerData Instance {
		get { 
			return instance;
		}
	}

	public void Awake() {
		instance = this;
	}
	
	public void SetPlayerStarts(int vehicleId, Transform vehicleTransform) {
		// A zero vector marks an unset slot, so only the first start recorded for each vehicle id
		// since the last clear is kept.
		if(playerStartPositions[vehicleId] != Vector3.zero) return;
		playerStartPositions[vehicleId] = vehicleTransform.position;
		playerStartRotations[vehicleId] = vehicleTransform.rotation;
	}
	
	public void ClearLevelStarts() {
		// Only positions are reset; rotations are overwritten when the next start is recorded.
		for(int i = 0; i < playerStartPositions.Length; i++) {
			playerStartPositions[i] = Vector3.zero;
		}
	}
}

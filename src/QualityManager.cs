/*
 * Applies a quality index from 0 to 5 through the qualities table and sets a matching water mode
 * on every Water3 under the object tagged Water. Start reapplies the current level so the water
 * matches it.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {

	private QualityLevel[] qualities = new QualityLevel[]{QualityLevel.Fastest, QualityLevel.Fast, QualityLevel.Simple, QualityLevel.Good, QualityLevel.Beautiful, QualityLevel.Fantastic};
	
	private static QualityManager instance;
	public static QualityManager Instance {get{return instance;}}
	
	public void Awake() {
		instance = this;
	}
	
	private void Start() {
		ChangeQuality((int)QualitySettings.currentLevel);
	}
	
	public void ChangeQuality(int level) {
		
		QualitySettings.currentLevel = qualities[level];
		
		Water3[] waters = GameObject.FindGameObjectWithTag("Water").transform.GetComponentsInChildren<Water3>();
		
		foreach(Water3 water in waters) {
			// Levels 0–1 give Simple water, 2–3 Reflective and 4–5 Refractive.
			if (level < 2) {
				water.m_WaterMode = Water3.WaterMode.Simple;
			}
			else if (level < 4) {
				water.m_WaterMode = Water3.WaterMode.Reflective;
			}
			else {
				water.m_WaterMode = Water3.WaterMode.Refractive;
			}
		}
		
	}
	
	public int CurrentQuality() {
		return (int)QualitySettings.currentLevel;
	}
	
	
}

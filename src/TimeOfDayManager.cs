/*
 * Applies a Day, Sunset or Night look to the sun light, skybox, ambient light, GUI text, wave
 * foam, radar and GUI sprites. Each setting comes from an array indexed by the type's value, 0, 1
 * or 2. Start applies the inspector's type, and Update reapplies it whenever the public type field
 * changes. The getters return the current type's foam, trail and font colors.
 */
using UnityEngine;

public class TimeOfDayManager : MonoBehaviour {
	
	private static TimeOfDayManager instance;
	public static TimeOfDayManager Instance {get{return instance;}}
	
	public enum Type {Day, Sunset, Night};
	public Type type;
	
	//Light settings
	public Vector3[] sunAngles;
	public Color[] sunColors;
	public float[] sunIntensities;
	public Color[] ambientColors;
	
	public Color[] foamColors;
	public Color[] trailColors;
	
	//Skyboxes
	public Material[] skyboxes;
	
	//GUI
	public Color[] fontColors;
	public Color[] guiColors;
	
	//Radar
	public Color[] radarColors;
	
	private Type currentType;
	
	public void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		SwitchTimeOfDay(type, true);
	}
	
	public void SwitchTimeOfDay(Type newType, bool initialize) {
		// initialize forces the apply even when the type is unchanged. Start needs it because
		// currentType begins as Day, so a Day setting would otherwise never be applied.
		if (currentType != newType || initialize) {
			
			// The field follows, so Update does not switch straight back.
			type = currentType = newType;
			
			//lighting
			int typeInt = (int)currentType;
			
			transform.eulerAngles = sunAngles[typeInt];		
			light.color = sunColors[typeInt];
			light.intensity = sunIntensities[typeInt];
			// At Night the sun light is switched off, so its color and intensity only show for Day
			// and Sunset.
			light.enabled = (currentType != Type.Night);
			
			//skyboxes
			RenderSettings.skybox = skyboxes[typeInt];
			RenderSettings.ambientLight = ambientColors[typeInt];
			
			//GUI Text
			GameObject[] guitexts = GameObject.FindGameObjectsWithTag("GUIText");
			foreach (GameObject guiText in guitexts) {
				guiText.guiText.material.SetColor("_Color", GetMainFontColor());
			}
			
			//foam texture
			WaveAnimation[] waveAnims = (WaveAnimation[])FindObjectsOfType(typeof(WaveAnimation));
			foreach(WaveAnimation waveAnim in waveAnims) {
				waveAnim.SetColor(foamColors[(int)currentType]);
			}
			
			//radar
			GameObject.Find("Radar").renderer.material.SetColor("_Color", radarColors[(int)currentType]);
			
			//and GUI textures
			GUISpriteUI.instance.gameObject.renderer.material.SetColor("_Color", guiColors[(int)currentType]);
			
		}
	}
	
	public Color GetFoamColor() {
		return foamColors[(int)currentType];
	}
	
	public Color GetTrailColor() {
		return trailColors[(int)currentType];
	}
	
	// Update is called once per frame
	void Update () {
		if (type != currentType) {
			SwitchTimeOfDay(type, false);
		}
	}
	
	public Color GetMainFontColor() {
		return fontColors[(int)currentType];
	}
	
}

/*
 * Holds the game's sound clips and the ambience source as a singleton. Awake sets Instance, so
 * other code can fetch clips and play them through PlayOneShot on this object's audio source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	private static SoundManager instance;
	public static SoundManager Instance {get{return instance;}}
	
	public AudioClip buttonClick;
	public AudioClip intoLevel;
	public AudioClip pickupFlag;
	public AudioClip foundFlag;
	public AudioClip victory;
	public AudioClip defeat;
	public AudioClip death;
	public AudioClip lowFuel;
	public AudioClip lowArmor;
	public AudioClip lowAmmo;
	
	public AudioClip[] explosions;
	public AudioClip[] impacts;
	public AudioClip[] screams;
	public AudioClip[] waterSplashes;
	public AudioClip[] bulletWater;
	public AudioClip[] bulletMetal;
	public AudioClip[] bulletConcrete;
	public AudioClip[] bulletDirt;
	public AudioClip[] structureDestroyed;
	public AudioClip[] crashBig;
	public AudioClip[] crashSmall;
	public AudioClip intoVehicle;
	public AudioClip refueling;
	public AudioClip reloading;
	public AudioClip respawnPlayer;
	public AudioClip respawnVehicle;
	
	public AudioSource ambience;	
	public AudioClip selfDestruct;
	
	public AudioClip chime;
	public AudioClip messageBeep;
	
	public void Awake() {
		instance = this;
	}
	
	public void Start() {		
		// Ambience starts muted until AmbienceMute(false) is called.
		ambience.mute = true;
	}
	
	public void AmbienceMute(bool mute) {
		ambience.mute = mute;
	}
	
	public void PlayOneShot(AudioClip clip) {
		// PlayOneShot lets clips overlap on this one source, so rapid calls do not cut each other
		// off.
		audio.PlayOneShot(clip);
	}
	
}

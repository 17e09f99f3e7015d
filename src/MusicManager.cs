using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	private static MusicManager instance;
	public static MusicManager Instance {get{return instance;}}
	
	public enum Music {Menu, InGame}
	
	public AudioClip menuLoop;
	public AudioClip gameLoop;
	
	public void Awake() {
		instance = this;
	}
	
	public void PlayMusic(Music music) {
		
		// Menu music restarts only if another clip is loaded or it was stopped, so calling this
		// again does not restart a playing menu loop.
		if (music == Music.Menu && (audio.clip != menuLoop || !audio.isPlaying)) {
			audio.clip = menuLoop;
			audio.Play();
		}
		
		if (music == Music.InGame) {
			
			// When switching straight from a playing menu loop, the game loop resumes at the same
			// playback time so the change sounds seamless; in every other case it starts from the
			// beginning.
			if (audio.clip == menuLoop && audio.isPlaying) {
				float time = audio.time;
				audio.clip = gameLoop;
				audio.Play();
				audio.time = time;
			}			
			else {
				audio.clip = gameLoop;
				audio.Play();
			}
			
		}
	}
	
	public void StopMusic() {
		audio.Stop();
	}
}

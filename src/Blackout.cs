using UnityEngine;
using System.Collections;

public class Blackout : MonoBehaviour {
	static Blackout instance;
	bool fading = false;
	public Renderer blackoutRenderer;
	public delegate void OnFadeFinished();
	OnFadeFinished callback;

	public static Blackout Instance {
		get {
			return instance;
		}
	}

	// Use this for initialization
	public void Awake () {
		//singleton
		instance = this;

	}

	public void Fade(float blackLevel) {
		//can't trigger two fades at once
		if(fading == false){
			StartCoroutine(FadeBlack(blackLevel));
		}
	}

	IEnumerator FadeBlack(float newAlpha) {
		// Fade ignores new requests until this is reset.
		fading = true;
		float currentAlpha = blackoutRenderer.material.color.a;
		// Alpha moves 1.0 per second towards the target, e.g. 0 to 0.6 takes about 0.6 seconds,
		// and is clamped on the last step so the equality test ends the loop.
		while(currentAlpha != newAlpha) {
			int dir = 1;
			if(currentAlpha > newAlpha){
				dir = -1;
			}
			currentAlpha += dir * Time.deltaTime;
			if(dir == 1 && currentAlpha > newAlpha){
				//overshot
				currentAlpha = newAlpha;
			}
			if(dir == -1 && currentAlpha < newAlpha){
				//undershot
				currentAlpha = newAlpha;
			}

			blackoutRenderer.material.color = new Color(0.0f, 0.0f, 0.0f, currentAlpha);
			yield return new WaitForEndOfFrame();
		}
		fading = false;
		// The handler is cleared before running, so each SetCallback fires at most once and the
		// handler may set the next one.
		if(callback != null){
			OnFadeFinished done = callback;
			callback = null;
			done();
		}
	}

	public bool IsFading() {
		return fading;
	}
	public void SetCallback(OnFadeFinished value){
		callback = value;
	}

}

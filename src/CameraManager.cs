/*
 * Drives one camera object through menu, gameplay, death and satellite views by switching its
 * follow, orbit and image effect components on and off. Start caches these components from the
 * same object, and the other methods rely on them being there. Height and distance changes run as
 * one-second tweens whose callbacks write into the follow component. Death and victory also
 * rescale game time.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so Instance is valid only after this object has woken; a later instance
	/// replaces it.
	/// </summary>
	static CameraManager instance;
	
	public enum Mode {
		Menu, Game, Death, Idle
	};
	Mode mode;
	
	GrayscaleEffect grayscale;
	NoiseEffect noise;
	Vignetting vignetting;
	BlurEffect blur;
	SmoothFollow sm;
	MenuCamera menuCam;
	AntialiasingAsPostEffect antiAliasing;
	Bloom bloom;
	SmoothLookAt sl;
	SSAOEffect ssao;
	
	public float lowHeight;
	public float lowDistance;
	
	public float highHeight;
	public float highDistance;
	bool zoomedOut;
	bool manualCam;
	
	[HideInInspector]
	public bool satelliteView;
	float satelliteTilt;
	int satelliteTiltDir;
	
	public static CameraManager Instance {
		get { 
			return instance;
		}
	}

	void Awake() {
		instance = this;
	}
	
	void Start () {
		sl = gameObject.GetComponent<SmoothLookAt>();
		sm = gameObject.GetComponent<SmoothFollow>();
		grayscale = gameObject.GetComponent<GrayscaleEffect>();
		noise = gameObject.GetComponent<NoiseEffect>();
		vignetting = gameObject.GetComponent<Vignetting>();
		antiAliasing = gameObject.GetComponent<AntialiasingAsPostEffect>();
		ssao = gameObject.GetComponent<SSAOEffect>();
		bloom = gameObject.GetComponent<Bloom>();
		blur = gameObject.GetComponent<BlurEffect>();
		menuCam = gameObject.GetComponent<MenuCamera>();
		
		// Applied once here, after the effect components are cached; call UpdatedQualitySetting
		// again whenever the quality level changes.
		UpdatedQualitySetting();
	}
	
	public void InitMenuCamera() {
		mode = CameraManager.Mode.Menu;
		sm.enabled = false;
		menuCam.enabled = true;
		blur.enabled = true;
		grayscale.enabled = false;
		noise.enabled = false;
		
		menuCam.Init();
	}
	
	public void InitGameCamera() {
		Time.timeScale = 1;
		mode = CameraManager.Mode.Game;
		
		NewHeight(lowHeight);
		NewDistance(lowDistance);
		
		// Pitches the camera down 52 degrees and then uses no rotation damping and a height
		// damping of 2, the same values ClearDeathEffect restores.
		transform.eulerAngles = new Vector3(52, 0, 0);
		sm.enabled = true;
		noise.enabled = false;
		grayscale.enabled = false;
		
		sm.rotationDamping = 0f;
		sm.heightDamping = 2f;
		
		menuCam.enabled = false;
		blur.enabled = false;
	}
	
	public void ClearDeathEffect() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		grayscale.enabled = false;
		noise.enabled = false;
		sm.rotationDamping = 0f;
		sm.heightDamping = 2f;
		// Keeps the current pitch and zeroes yaw and roll.
		transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 0, 0);
		
		// Without manualCam the zoom is not restored and the mode is left unchanged.
		if(!manualCam) return;
		
		if(zoomedOut) {
			NewHeight(highHeight);
			NewDistance(highDistance);
		} else {
			NewHeight(lowHeight);
			NewDistance(lowDistance);
		}
		
		mode = CameraManager.Mode.Game;
	}
	
	public void BlurCam(bool value) {
		blur.enabled = value;
	}
	
	public void DeathEffect() {
		mode = CameraManager.Mode.Death;
		Time.timeScale = 0.5f;
		// Scaling the fixed step with time keeps physics steps per real second constant: 0.5 times
		// 0.02 gives 0.01.
		Time.fixedDeltaTime = Time.timeScale * 0.02f;
		grayscale.enabled = true;
		noise.enabled = true;
		satelliteView = false;
		
		sm.rotationDamping = 0.5f;
		sm.heightDamping = 0.5f;

		// Pulls in to height 5 and distance 2 over one second, with the slower 0.5 dampings set
		// above.
		NewHeight(5);
		NewDistance(2);
	}
	
	// Getting in a vehicle.
	public void GetInVehicle() {
		// When already zoomed out, the camera is at the high view, so there is nothing to change.
		if(zoomedOut) return;
		
		NewHeight(highHeight);
		NewDistance(highDistance);
	}
	
	public void ChangeView() {
		// Toggles between the low and high presets, each reached by a one-second tween.
		zoomedOut = !zoomedOut;
		
		if(!zoomedOut) {
			NewHeight(lowHeight);
			NewDistance(lowDistance);
		} else {
			NewHeight(highHeight);
			NewDistance(highDistance);
		}
	}
	
	/// <summary>
	/// Called by name through the tween's onupdate in NewHeight, so its name and public access must
	/// stay.
	/// </summary>
	public void UpdateHeight(float newHeight) {
		sm.height = newHeight;
	}
	
	public void UpdateDistance(float newDistance) {
		sm.distance = newDistance;
	}
	
	public void NewTarget(Transform newTarget) {
		sm.target = newTarget;
	}
	
	public void Damping (float heightDamping, float rotationDamping) {
		// A value of -1 leaves that damping unchanged, e.g. Damping(-1, 3) sets only rotation
		// damping.
		if(heightDamping != -1) sm.heightDamping = heightDamping;
		if(rotationDamping != -1) sm.rotationDamping = rotationDamping;
	}
	
	public void NewHeight (float newHeight) {
		// Tweens from the current follow height to the new one over one second, passing each value
		// to UpdateHeight.
		iTween.ValueTo(gameObject, iTween.Hash("from", sm.height, "to", newHeight, "time", 1f, "onupdate", "UpdateHeight"));
	}
	
	public void NewDistance (float newDistance) {
		iTween.ValueTo(gameObject, iTween.Hash("from", sm.distance, "to", newDistance, "time", 1f, "onupdate", "UpdateDistance"));
	}
	
	// Getting out of vehicle.
	public void GetOutVehicle() {
		if(zoomedOut) return;
		
		NewHeight(lowHeight);
		NewDistance(lowDistance);
	}
	
	public void UpdatedQualitySetting() {
		// Levels follow Unity's QualityLevel order: 5 enables all four effects, 4 drops vignetting
		// and SSAO, 3 keeps only bloom, and 2 or any other level turns all of them off.
		switch((int)QualitySettings.currentLevel){
			case 5:
				antiAliasing.enabled = true;
				bloom.enabled = true;
				vignetting.enabled = true;
				ssao.enabled = true;
				break;
			case 4:
				antiAliasing.enabled = true;
				bloom.enabled = true;
				vignetting.enabled = false;
				ssao.enabled = false;
				break;
			case 3:
				antiAliasing.enabled = false;
				bloom.enabled = true;
				vignetting.enabled = false;
				ssao.enabled = false;
				break;
			case 2:
			default:
				antiAliasing.enabled = false;
				bloom.enabled = false;
				vignetting.enabled = false;
				ssao.enabled = false;
				break;
		}
		
		// Forward or deferred
		camera.renderingPath = (QualitySettings.currentLevel < QualityLevel.Good?RenderingPath.Forward:RenderingPath.DeferredLighting);
	}
	
	public void PauseGame (bool isPaused) {
		blur.enabled = isPaused;
	}
	
	public void IntoGame() {
		transform.position += Vector3.up*50;
	}
	
	public void EnableSatelliteView() {
		satelliteView = true;
		// Clears the follow target before the tweens below move the camera to the SatelliteTarget
		// found in the scene.
		sm.target = null;
		noise.enabled = true;
		satelliteTilt = 0;
		satelliteTiltDir = 1;
		
		SatelliteTarget target = (SatelliteTarget)FindObjectOfType(typeof(SatelliteTarget));
		iTween.MoveTo(gameObject, target.transform.position, 1f);
		iTween.RotateTo(gameObject, target.transform.eulerAngles, 1f);
	}
	
	public void DisableSatelliteView() {
		satelliteView = false;
		noise.enabled = false;
		transform.position = PlayerData.Instance.activePlayerTransform.position;
		// Snaps back over the active player, looking straight down, before following resumes.
		transform.eulerAngles = new Vector3(90, 0, 0);
		sm.target = PlayerData.Instance.activePlayerTransform;
	}
	
	public void Update() {
		if(satelliteView) {
			// Rolls one degree per second of game time; the direction flips at plus or minus 10,
			// so a sweep from one side to the other takes about 20 seconds.
			satelliteTilt += Time.deltaTime*satelliteTiltDir;
			transform.Rotate(0, 0, Time.deltaTime*satelliteTiltDir);
			
			if(satelliteTilt >= 10) satelliteTiltDir = -1;
			if(satelliteTilt <= -10) satelliteTiltDir = 1;
		}
	}
}

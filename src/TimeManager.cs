/*
 * Counts seconds from StartTimer, adding frame time each Update and passing the total to
 * GUIManager. Calling StartTimer again resets it to 0.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
	
	private static TimeManager instance;
	public static TimeManager Instance {get{return instance;}}
	
	private bool timerOn = false;
	public float timer = 0f;
	
	private void Awake() {
		instance = this;
	}
	
	void Start () {
	
	}
	
	public void StartTimer() {
		timerOn = true;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (timerOn) {
			timer += Time.deltaTime;
			GUIManager.Instance.UpdateTimer(timer);
		}
	}
}

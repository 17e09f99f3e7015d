/*
 * Receives the Kongregate user details from the hosting page and submits level times as Kongregate
 * stats; outside Kongregate, submitting does nothing.
 */
using UnityEngine;

public class KongregateAPI : MonoBehaviour {
	public bool isKongregate;
	public string userName = "Guest";
	public string gameAuthToken = string.Empty;
	public int userId;
	public static KongregateAPI instance;

	//Called by a javascript message
	void OnKongregateAPILoaded (string pUserInfoString) {
		isKongregate = true;
		
		// Expects the id, name and token separated by pipes, in that order.
		string[] infos = pUserInfoString.Split('|');
		userId = int.Parse(infos[0]);
		userName = infos[1];
		gameAuthToken = infos[2];
	}
	
	public void SubmitScoreToKong (int level, int value) {
		if(!isKongregate) return;
		// Stat names take the form level3time for level 3.
		Application.ExternalCall("kongregate.stats.submit","level"+level+"time", value);
	}
	
	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');}");
	}
}

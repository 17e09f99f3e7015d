/*
 * Destroys a vehicle only once, however often Die is called. It spawns an optional explosion and
 * wreck, and a ragdoll when the player was inside. For team 1 it updates vehicle counts, then
 * either respawns a vehicle or ends the game in defeat.
 */
using UnityEngine;

public class KillSwitch : MonoBehaviour {
	public Object gib;
	bool dead = false;
	
	public PlayerData.Vehicles vehicle;
	
	public void Die(bool activated, bool gibs) {
		if (!dead) {
			dead = true;
			if (gibs && gib != null) {
				Instantiate(ParticleFactory.Instance.vehicleExplosion,transform.position,Quaternion.identity);
				Object.Instantiate(gib, transform.position, transform.rotation);
			}
			if (activated) {
				// The ragdoll spawns 1.5 units up, and every body takes the vehicle's velocity;
				// the camera follows its pelvis.
				GameObject ragdoll = Instantiate(PrefabFactory.Instance.playerRagdoll, transform.position + Vector3.up * 1.5f, transform.rotation) as GameObject;
				ragdoll.GetComponentInChildren<Rigidbody>().AddForce(rigidbody.velocity,ForceMode.Impulse);
				ragdoll.audio.PlayOneShot(SoundManager.Instance.screams[Random.Range(0, SoundManager.Instance.screams.Length)]);
				
				Rigidbody[] rigidBodies = ragdoll.GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody rb in rigidBodies) {
					rb.velocity = rigidbody.velocity;
					rb.interpolation = RigidbodyInterpolation.None;
				}
				
				CameraManager.Instance.NewTarget(ragdoll.transform.FindChild("Bip/Bip_Pelvis"));
				CameraManager.Instance.DeathEffect();
				SoundManager.Instance.PlayOneShot(SoundManager.Instance.death);
				CameraManager.Instance.Damping(0.5f,0.5f);
			}
			// Losing the last team-1 jeep is defeat; otherwise counters update and a vehicle of
			// the same type respawns while any remain.
			if (gameObject.GetComponent<Player>().team == 1) {
				PlayerData.Instance.currentVehicleCounts[(int)vehicle]--;
				if (vehicle == PlayerData.Vehicles.Jeep && PlayerData.Instance.currentVehicleCounts[(int)vehicle] == 0) {
					if (PlayerData.Instance.activePlayerTransform) {
						PlayerData.Instance.activePlayerTransform.SendMessage("GameFinished",SendMessageOptions.DontRequireReceiver);
					}
					SoundManager.Instance.PlayOneShot(SoundManager.Instance.defeat);
					CameraManager.Instance.DeathEffect();
					Time.timeScale = 0.04f;
					// Scaling the fixed step with the time scale keeps physics steps per scaled
					// second unchanged: 0.04 × 0.02 = 0.0008.
					Time.fixedDeltaTime = Time.timeScale*0.02f;
					CameraManager.Instance.BlurCam(true);
					MusicManager.Instance.StopMusic();
					PlayerData.Instance.gameOver = true;
					GUIManager.Instance.Init(GUIManager.Mode.Defeat);
				} else {
					GUIManager.Instance.UpdateVehicleCounters();
					if (PlayerData.Instance.currentVehicleCounts[(int)vehicle] > 0) {
						GameManager.Instance.Respawn(vehicle);
					}
				}
			}
			Destroy(gameObject);
		}
	}
}

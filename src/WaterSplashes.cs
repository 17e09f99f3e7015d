/*
 * When a collider enters this trigger, spawns a splash prefab at the collider's horizontal
 * position, just above the current water level, and plays a random splash clip on it.
 */
using UnityEngine;

public class WaterSplashes : MonoBehaviour
{

    public Object waterSplash;

    void Start()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        // The 0.01 lift places the splash just above the water surface.
        GameObject splash = (GameObject)Instantiate(waterSplash, new Vector3(collider.transform.position.x, PlayerData.Instance.currentWaterLevel + 0.01f, collider.transform.position.z), Quaternion.identity);
        splash.audio.PlayOneShot(SoundManager.Instance.waterSplashes[Random.Range(0, SoundManager.Instance.waterSplashes.Length)]);

    }

    void Update()
    {

    }
}

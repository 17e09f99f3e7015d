/*
 * Holds prefab references for players, scenery, foam, spawn points, pickups, AI units and trees.
 * They are reached through a static instance that Awake sets to the most recently awakened
 * component.
 */
using UnityEngine;

public class PrefabFactory : MonoBehaviour
{

    private static PrefabFactory instance;
    
    public Object playerRagdoll;
    public Object[] playerPrefabs;
    public Object[] sceneryPrefabs;
    public Object foam;
    public Object[] spawnPoints;
    public Object flagPickup;
    public Object aiDrone;
    public Object aiSoldier;
    public Object[] trees;

    public static PrefabFactory Instance
    {
        get
        {
            // If no factory has woken yet, this builds a new, empty factory whose prefab fields
            // are unset.
            if (instance == null)
            {
                GameObject go = new GameObject("MySingleton");
                instance = go.AddComponent(typeof(PrefabFactory)) as PrefabFactory;
            }
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
    }
}

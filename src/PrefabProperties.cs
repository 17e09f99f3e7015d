/*
 * Stores a prefab identifier and a team number, which SetTeam overwrites.
 */
using UnityEngine;

public class PrefabProperties : MonoBehaviour
{
    public int prefabId;
    public int team;

    public void SetTeam(int newTeam)
    {
        team = newTeam;
    }
}

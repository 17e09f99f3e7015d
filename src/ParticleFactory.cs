/*
 * Holds prefab references for impact effects, muzzle flashes and explosions behind a static
 * instance that Awake sets. GetPrefab maps a surface type to its bullet impact prefab.
 */
using UnityEngine;

public class ParticleFactory : MonoBehaviour
{

    public enum ParticleType { Dirt, Concrete, Water, Metal };


    private static ParticleFactory instance;
    public Object oneShotMuzzle;
    public Object dirtHit;
    public Object concreteHit;
    public Object waterHit;
    public Object metalHit;
    public Object explosion;
    public Object vehicleExplosion;
    public Object buildingExplosion;
    public Object fuelDepotExplosion;

    public static ParticleFactory Instance
    {
        get
        {
            // If the instance is read before any factory has woken, a bare object with a new
            // factory is created, and its prefab fields stay unset.
            if (instance == null)
            {
                GameObject go = new GameObject("MySingleton");
                instance = go.AddComponent(typeof(ParticleFactory)) as ParticleFactory;
            }
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
    }

    public Object GetPrefab(ParticleType particleType)
    {
        // The array order must match the enum order: Dirt, Concrete, Water and Metal map to
        // indices 0 to 3, so Water gives waterHit.
        Object[] bulletParticleObjects = new Object[]{dirtHit,concreteHit, waterHit, metalHit};
        return bulletParticleObjects[(int)particleType];
    }
}

/*
 * At start, picks a random bullet impact clip that matches the surface type from the sound
 * manager. It then plays that clip once with slightly randomised volume and pitch.
 */
using UnityEngine;

public class HitSound : MonoBehaviour
{

    public ParticleFactory.ParticleType type;

    void Start()
    {

        switch (type)
        {
            case ParticleFactory.ParticleType.Dirt:
                // Random.Range with int bounds excludes the upper bound, so every index in the
                // clip array can be picked.
                audio.clip = SoundManager.Instance.bulletDirt[Random.Range(0, SoundManager.Instance.bulletDirt.Length)];
                break;
            case ParticleFactory.ParticleType.Water:
                audio.clip = SoundManager.Instance.bulletWater[Random.Range(0, SoundManager.Instance.bulletWater.Length)];
                break;
            case ParticleFactory.ParticleType.Metal:
                audio.clip = SoundManager.Instance.bulletMetal[Random.Range(0, SoundManager.Instance.bulletMetal.Length)];
                break;
            case ParticleFactory.ParticleType.Concrete:
                audio.clip = SoundManager.Instance.bulletConcrete[Random.Range(0, SoundManager.Instance.bulletConcrete.Length)];
                break;
        }
        // Volume falls between 0.7 and 1 and pitch between 0.9 and 1.1, so repeated hits vary in
        // sound.
        audio.volume = Random.Range(0.7f, 1f);
        audio.pitch = Random.Range(0.9f, 1.1f);
        audio.Play();
    }

    void Update()
    {

    }
}

/*
 * Waits delay seconds, then dims the attached light linearly toward zero over fadeTime seconds.
 * The component removes itself at start if no light is attached.
 */
using UnityEngine;

public class FadeLight : MonoBehaviour
{

    public float delay;
    public float fadeTime;
    private float fadeSpeed;
    private float intensity;

    void Start()
    {

        if (light == null)
        {
            Destroy(this);
            return;
        }
        intensity = light.intensity;
        fadeTime = Mathf.Abs(fadeTime);
        if (fadeTime > 0)
        {
            // Example: an intensity of 2 and a fadeTime of 0.5 give a fade speed of 4 units per
            // second.
            fadeSpeed = intensity / fadeTime;
        }
        else
        {
            // A zero fade time makes the light fade out over about one second.
            fadeSpeed = intensity;
        }
    }

    void Update()
    {

        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
        else
        {


            if (intensity > 0)
            {
                intensity -= fadeSpeed * Time.deltaTime;
                light.intensity = intensity;
            }
        }
    }
}

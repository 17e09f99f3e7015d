/*
 * After delay seconds, fades every renderer under this object to zero alpha with iTween over
 * fadeTime seconds, then destroys the object. Materials are first switched to transparentShader,
 * either at start or, when shaderWaitForFade is set, once the delay ends. Particle renderers keep
 * their shaders.
 */
using UnityEngine;
using System.Collections;

public class FadeOutAfter : MonoBehaviour
{

    public Shader transparentShader;
    public float delay;
    public float fadeTime;
    public bool shaderWaitForFade;

    void Start()
    {
        if (!shaderWaitForFade)
        {
            foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
            {
                if (renderer is ParticleRenderer)
                {
                    continue;
                }
                TransShader(renderer);
            }
        }
        // The coroutine runs the delay, the fade and the destruction in that order.
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        yield return new WaitForSeconds(delay);
        if (shaderWaitForFade)
        {
            foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
            {
                if (renderer is ParticleRenderer)
                {
                    continue;
                }
                TransShader(renderer);
            }
        }
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
        {
            // ParticleRenderer objects are skipped only for the shader swap; they still get the
            // alpha tween here.
            iTween.ColorTo(renderer.gameObject, iTween.Hash("a", 0, "time", fadeTime));
        }
        yield return new WaitForSeconds(fadeTime);
        Destroy(gameObject);
    }

    private void TransShader(Renderer renderer)
    {
        // Renderer.materials hands back this renderer's own material instances, so shared
        // materials are not changed.
        foreach (Material mat in renderer.materials)
        {
            mat.shader = transparentShader;
        }
    }
}

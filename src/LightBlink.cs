/*
 * Keeps the light off, then after a random wait of up to one second switches it on and off
 * forever, using blinkOnTime and blinkOffTime.
 */
using UnityEngine;
using System.Collections;

public class LightBlink : MonoBehaviour
{

    public float blinkOnTime;
    public float blinkOffTime;

    void Start()
    {
        light.enabled = false;
        StartCoroutine(Begin());
    }

    IEnumerator Begin()
    {
        // The random start offset puts lights that start together out of step.
        yield return new WaitForSeconds(Random.Range(0, 1f));
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        while (true)
        {
            light.enabled = true;
            yield return new WaitForSeconds(blinkOnTime);
            light.enabled = false;
            yield return new WaitForSeconds(blinkOffTime);

        }
    }
}

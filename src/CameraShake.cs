/*
 * Jiggles the object's local position at random around where it stood at Awake, each frame for
 * duration seconds, then puts it back.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour 
{
    public float duration = 0.3f;
    public float magnitude = 0.2f;

    protected Vector3 origin;

    private void Awake()
    {
        origin = transform.localPosition;
    }

    public void Shake()
    {
        StartCoroutine(shake());
    }

    private IEnumerator shake()
    {
        float end = Time.time + duration;

        while (Time.time < end)
        {
            // Random.value - 0.5 lies within ±0.5, so with a magnitude of 0.2 each axis moves by
            // at most 0.1.
            transform.localPosition = origin + new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * magnitude;
            yield return null;
        }

        transform.localPosition = origin;
    }
}

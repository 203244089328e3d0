/*
 * Makes the object pulse repeatedly: it tweens the scale up by 1.2 over one second, back down over
 * the next, then restarts the coroutine.
 */
using UnityEngine;

public class LoadPulse : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        StartCoroutine("Pulse");
    }

    System.Collections.IEnumerator Pulse()
    {
        TweenScale.Begin(gameObject, 1f, gameObject.transform.localScale*1.2f);
        yield return new WaitForSeconds(1f);
        TweenScale.Begin(gameObject, 1f, gameObject.transform.localScale/1.2f);
        yield return new WaitForSeconds(1f);
        StartCoroutine("Pulse");
    }
}

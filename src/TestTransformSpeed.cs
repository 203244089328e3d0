/*
 * At start, times 10,000 reads of position, then 10,000 of localPosition, and logs each time.
 * Dividing the ticks by ten million gives seconds only at a ten-megahertz Stopwatch frequency.
 */
using UnityEngine;
using System.Diagnostics;

public class TestTransformSpeed : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        for (int i = 0; i < 10000; i++) {
            var x = transform.position;
        }
        sw.Stop();
        UnityEngine.Debug.Log(sw.ElapsedTicks / 10000000.0f);
        sw.Reset();
        sw.Start();
        for (int i = 0; i < 10000; i++)
        {
            var x = transform.localPosition;
        }
        sw.Stop();
        UnityEngine.Debug.Log(sw.ElapsedTicks / 10000000.0f);
    }
}

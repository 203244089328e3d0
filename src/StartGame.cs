/*
 * On click, runs the start scene's slide-out-and-load sequence as a coroutine on this object.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public void OnClick()
    {
        StartCoroutine(StartScene.CurrentStartScene.SlideLoadingLabel());
    }
}

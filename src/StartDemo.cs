/*
 * On click, loads the scene named Demo in place of the current one.
 */
using UnityEngine;

public class StartDemo : MonoBehaviour
{
    public void OnClick()
    {
        Application.LoadLevel("Demo");
    }
}

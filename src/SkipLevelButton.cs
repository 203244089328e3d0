/*
 * On click, asks the current level to skip itself.
 */
using UnityEngine;

public class SkipLevelButton : MonoBehaviour
{
    public void OnClick()
    {
        Level.CurrentLevel.SkipLevel();
    }
}

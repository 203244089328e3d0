/*
 * On click, asks the current level to show a letter.
 */
using UnityEngine;
public class ShowALetterButton : MonoBehaviour
{
    public void OnClick()
    {
        Level.CurrentLevel.ShowALetter();
    }
}

/*
 * Flips the saved sound setting, storing 0 when sound was on and 1 otherwise, then reapplies it.
 */
using UnityEngine;
public class SetSound : MonoBehaviour
{
    public void OnClick()
    {
        Debug.Log(string.Format("Sound set to {0}",StartScene.CurrentStartScene.SoundOn?0:1));
        PlayerPrefs.SetInt("Sound", StartScene.CurrentStartScene.SoundOn ? 0 : 1);
        StartScene.CurrentStartScene.SetSound();
    }

}

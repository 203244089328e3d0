/*
 * Drives the start screen. On start it applies the saved sound setting and slides the start and
 * demo buttons to x=0. When asked, it slides all three buttons off to x=1000, brings in the
 * loading label and loads the FlatUI scene. Other scripts reach it through CurrentStartScene.
 */
using System.Collections;
using UnityEngine;

public class StartScene : MonoBehaviour
{
    public GameObject StartButton;
    public GameObject DemoButton;
    public GameObject SoundButton;
    public GameObject LoadingLabel;
    public bool SoundOn = true;

    /// <summary>
    /// Searches for the object named UIRoot on every access; if that object is missing, the
    /// GetComponent call throws.
    /// </summary>
    public static StartScene CurrentStartScene
    {
        get { return GameObject.Find("UIRoot").GetComponent<StartScene>(); }
    }

    void Start()
    {
        SetSound();
        StartCoroutine(SlideInLabels());
    }

    public void SetSound()
    {
        // Sound is off only when the Sound key exists and holds 0; a missing key or any other
        // value means on.
        if (PlayerPrefs.HasKey("Sound") && PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundOn = false;
            SoundButton.GetComponentInChildren<UISprite>().spriteName = "sound_off";
        } else
        {
            SoundOn = true;
            SoundButton.GetComponentInChildren<UISprite>().spriteName = "sound_on";
        }
    }
    public IEnumerator SlideInLabels() 
    {
        StartButton.GetComponentInChildren<UILabel>().text = string.Format("Start Level {0}",Game.CurrentGame.CurrentLevel+1);
        TweenPosition.Begin (StartButton, 0.4f, new Vector3(0,StartButton.transform.localPosition.y,StartButton.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin (DemoButton, 0.6f, new Vector3(0,DemoButton.transform.localPosition.y,DemoButton.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(2f);
    }
    public IEnumerator SlideLoadingLabel() 
    {
        // Stops coroutines running on this component, such as SlideInLabels. When StartGame starts
        // this sequence, it runs on StartGame's object, so this call does not stop it.
        StopAllCoroutines();
        TweenPosition.Begin (StartButton, 0.4f, new Vector3(1000,StartButton.transform.localPosition.y,StartButton.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin (DemoButton, 0.4f, new Vector3(1000,DemoButton.transform.localPosition.y,DemoButton.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        TweenPosition.Begin (SoundButton, 0.4f, new Vector3(1000,SoundButton.transform.localPosition.y,SoundButton.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        // Waits out the 0.4-second slide-out before the loading label comes in.
        yield return new WaitForSeconds(0.4f);
        TweenPosition.Begin (LoadingLabel, 0.4f, new Vector3(0,LoadingLabel.transform.localPosition.y,LoadingLabel.transform.localPosition.z)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(2f);
        Application.LoadLevel("FlatUI");
    }
}

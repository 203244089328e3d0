/*
 * Saves a screenshot, then asks the current level to show help.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour {

	public void OnClick() 
	{
		Application.CaptureScreenshot(Level.CurrentLevel.ScreenshotFile);
		Level.CurrentLevel.CheckShowHelpMenu();
	}
}

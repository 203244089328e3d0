using UnityEngine;

public class RateMePluginExample : MonoBehaviour
{
	/// <summary>
	/// Passed as the first argument of every rating prompt.
	/// </summary>
	private static string APP_ID = "APP_ID_PLACEHOLDER"; // id of the application
	
	void Start()
	{
		// listen for Events from the natives to know which button is clicked.
		RateMeListener.OnRateClickedEvent += OnRateClicked;
		RateMeListener.OnRemindMeClickedEvent += OnRemindMeClicked;
		RateMeListener.OnCancelClickedEvent += OnCancelClicked;

		// set the remind me delay. I set it to 30 seconds just so you can see it in action after running it once.
		RateMe.setRemindMeDelay( new System.TimeSpan( 0, 0, 0, 30 ) ); // Days, Hours, Minutes, Seconds
	}
	
	void OnDestroy()
	{
		// stop listening, so a reloaded scene doesn't leave this component's handlers behind.
		RateMeListener.OnRateClickedEvent -= OnRateClicked;
		RateMeListener.OnRemindMeClickedEvent -= OnRemindMeClicked;
		RateMeListener.OnCancelClickedEvent -= OnCancelClicked;
	}
	
	void OnGUI()
	{
		// Immediate-mode button; the prompt opens on the frame it is clicked.
		if( GUI.Button( new Rect( 10, 10, 200, 200 ), "Ask the user to rate" ) )
		{
			// show the RateMe prompt!
			RateMe.askToRate( APP_ID, "Rate this app!", "If you enjoy it, rate it!", "Rate", "Remind Me Later", "Don't ask again" );
		}
	}
	
	#region Event Listeners
	
	void OnRateClicked()
	{
		Debug.Log( "RateMePluginExample - Rate button clicked" );
	}
	
	
	void OnRemindMeClicked()
	{
		Debug.Log( "RateMePluginExample - RemindMe button clicked" );
	}
	
	
	void OnCancelClicked()
	{
		Debug.Log( "RateMePluginExample - Cancel button clicked" );
	}
	
	#endregion
}

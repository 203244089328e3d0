// Stand-in for the RateMe plug-in, a native rating dialog on the device: the prompt is printed
// and kept open for the host to show and answer.
using System;

public static class RateMe
{
	public static string prompt;
	public static TimeSpan remindMeDelay;

	public static void askToRate(string appId, string title, string message, string rate, string remindMe, string cancel)
	{
		prompt = string.Format("{0} {1} [{2}] [{3}] [{4}]", title, message, rate, remindMe, cancel);
		Console.WriteLine("Rating prompt: " + prompt);
	}

	public static void setRemindMeDelay(TimeSpan delay) { remindMeDelay = delay; }
}

public static class RateMeListener
{
	public static event Action OnRateClickedEvent, OnRemindMeClickedEvent, OnCancelClickedEvent;

	// The host's answer to the open prompt: "rate", "remind" or "cancel".
	public static void Answer(string button)
	{
		RateMe.prompt = null;
		(button == "rate" ? OnRateClickedEvent : button == "remind" ? OnRemindMeClickedEvent : OnCancelClickedEvent)?.Invoke();
	}
}

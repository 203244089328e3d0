/*
 * A tappable letter tile that moves between its starting spot and the answer through the current
 * Level. A tile that is not placed moves in only while the level can take more letters, a placed
 * tile moves back, and a Suggested tile ignores taps. Each move plays its sound at volume 0.3.
 */
using UnityEngine;

public class LetterButton : MonoBehaviour {

	public string Letter;
	public AudioClip PlacedAudioClip;
	public AudioClip UnPlacedAudioClip;
	public bool Moving;
	public Vector3 InitialPosition
	{
		get; set;
	}

	public LetterButtonState LetterSelectedState = LetterButtonState.NotPlaced;

	public enum LetterButtonState
	{
		Placed, NotPlaced, Suggested
	}

	public void OnClick()
	{
		if (LetterSelectedState == LetterButtonState.Suggested)
		{
			return;
		}
		if (LetterSelectedState == LetterButtonState.NotPlaced)
		{
			if (Level.CurrentLevel.CanTakeMoreLetters())
			{
				// The state changes before MoveLetter runs, so the level sees the tile as placed.
				LetterSelectedState = LetterButtonState.Placed;
				Level.CurrentLevel.MoveLetter(gameObject, false);
				NGUITools.PlaySound(PlacedAudioClip, 0.3f);
			}
		}
		else
		{
			LetterSelectedState = LetterButtonState.NotPlaced;
			Level.CurrentLevel.MoveLetterBack(gameObject);
			NGUITools.PlaySound(UnPlacedAudioClip, 0.3f);
		}
	}

	public override string ToString()
	{
		return string.Format("{0} {1}", Letter, LetterSelectedState);
	}
}

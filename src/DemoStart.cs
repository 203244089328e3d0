/*
 * Plays a scripted tutorial by chaining HOTween sequences, where each step's completion callback
 * starts the next: Start, PopRedButtons, GuessPicture, MoveLettersRevealName, ShowCorrect,
 * ShowHelperInfo, Finished, then LoadStartScreen. Most steps slide a label in to x = 280, hold it
 * there, and slide it out to x = 1000. The NumRevels counter and the resting label positions saved
 * in Start are shared by the block-removal callbacks and SlideDown.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class DemoStart : MonoBehaviour {

	public GameObject UIRoot;
	public GameObject DemoLabel;
	public GameObject HelperDemoLabel;
	public UILabel RevealsLabel;
	public UILabel DiamondsLabel;
	public GameObject LettersPanel;
	public GameObject AnswerPanel;
	public GameObject TitlePanel;

	public GameObject[] BlockExitPoints;
	public GameObject[] BlocksToPop;
	public GameObject[] LettersToMove;
	public GameObject[] MoveLettersTo;
	
	private System.Random random;
	
	private Vector3 revealsLabelInitialPosition;
	private Vector3 diamondsLabelInitialPosition;

	/// <summary>
	/// Starts at 7 and drops by one as each block begins to fly off. RevealsLabel shows the new
	/// value.
	/// </summary>
	private int NumRevels = 7;
	// Use this for initialization
	void Start () {
		UIRoot.transform.localScale = UIRoot.transform.localScale * .5f;

		HandleScreenResolution();

		// SlideDown returns labels to these saved positions, not to wherever they are at the time,
		// so a slide that starts while another is running still ends at the resting spot.
		revealsLabelInitialPosition = RevealsLabel.transform.localPosition;
		diamondsLabelInitialPosition = DiamondsLabel.transform.localPosition;
		
		random = new System.Random();
		
		Sequence demoSequence = new Sequence();
		
		DemoLabel.GetComponentInChildren<UILabel>().text = "Tap on the red blocks to reveal the picture";
		
		demoSequence.Append(
			HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		// Its target is the same x = 280 the label has just reached, so this tween only holds the
		// label on screen for 4 seconds. The y and z values are read when the tween is built.
		demoSequence.Append(
			HOTween.To( DemoLabel.transform, 4f, new TweenParms().Prop( "localPosition", new Vector3( 280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
		);
		// This tween's OnComplete, not the sequence, starts the next step, so PopRedButtons runs
		// once the label has left the screen.
		demoSequence.Append(
			HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(1000, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)).OnComplete(PopRedButtons))
			);
		
		demoSequence.Play();
	}
	
	public void HandleScreenResolution() {
		// For example, a height of 1136 gives 176, which moves the title up by 176 / 2 + 1 = 89. A
		// height of 960 moves it up by only 1.
		float heightDiff = Screen.height - 960;
		Debug.Log(string.Format("screen height {0}. heightDiff {1}", Screen.height, heightDiff));
		TitlePanel.transform.localPosition = new Vector3(TitlePanel.transform.localPosition.x, TitlePanel.transform.localPosition.y + heightDiff / 2f + 1, TitlePanel.transform.localPosition.z);
	}
	
	public void PopRedButtons() {
		Sequence s = new Sequence(
			new SequenceParms()
			.OnComplete(GuessPicture)
		);
		
		foreach( GameObject r in BlocksToPop ) {
			// The upper bound of Next is exclusive, so any exit point can be picked, and several
			// blocks may share one.
			Vector3 exitPoint = BlockExitPoints[random.Next( 0, BlockExitPoints.Length)].transform.localPosition;
			// Appended tweens run one after another, so each block leaves 0.75 s after the one
			// before it. RemoveBLock casts its parameter to Transform and WipeBlock casts its
			// parameter to GameObject, so these arguments must keep those types.
			s.Append( HOTween.To( r.transform, 0.75f, new TweenParms().Prop( "localPosition", exitPoint ).OnStart( RemoveBLock, r.transform ).OnComplete( WipeBlock, r )));
		}
		
		s.Play();
	}
	
	public void RemoveBLock( TweenEvent data ) {
		NumRevels--;
		UpdateReveals();
		Transform r = (Transform)( ( object[] )data.parms )[ 0 ];
		// Raises the block's background sprite depth by one so it draws above its neighbours while
		// it moves.
		r.transform.Find("Background").gameObject.GetComponent<UISprite>().depth++;
		r.GetComponent<Spin>().enabled = true;
	}
	
	public void WipeBlock( TweenEvent data ) {
		GameObject.Destroy( ( GameObject )( ( object[] )data.parms )[ 0 ] );
	}
	

	private void UpdateReveals() {
		SlideDown(RevealsLabel.gameObject, revealsLabelInitialPosition, UpdateRevealsLabel);
	}
	
	public void UpdateRevealsLabel() {
		RevealsLabel.text = string.Format("{0}", NumRevels);
	}
	
	public void UpdateDiamondsLabel() {
		DiamondsLabel.text = string.Format("{0}", 55);
	}
	
	/// <summary>
	/// The first tween lasts zero time: it jumps the label 100 units up and swaps its text in its
	/// OnComplete. The second tween then slides the label back over 0.5 s. For example, a label
	/// resting at y = 0 jumps to 100, gets its new text, then slides back to 0.
	/// </summary>
	private void SlideDown( GameObject toTween, Vector3 initialPosition, TweenDelegate.TweenCallback onTransition) {
		Sequence updateReveals = new Sequence();
		updateReveals.Append(
			HOTween.To( toTween.transform, 0f, new TweenParms().Prop( "localPosition", new Vector3( toTween.transform.localPosition.x, toTween.transform.localPosition.y + 100, 
			                                                                                          toTween.transform.localPosition.z )).OnComplete( onTransition ))
		);
		
		updateReveals.Append(
			HOTween.To( toTween.transform, 0.5f, new TweenParms().Prop( "localPosition", initialPosition ))
		);
		
		updateReveals.Play();
	}
	
	public void GuessPicture() {
		Sequence demoSequence2 = new Sequence(
			new SequenceParms()
			.OnComplete(MoveLettersRevealName)
		);
		
		DemoLabel.GetComponentInChildren<UILabel>().text = "Guess the word by tapping on the letters";

		demoSequence2.Append(
			HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		demoSequence2.Append(
			HOTween.To( DemoLabel.transform, 4f, new TweenParms().Prop( "localPosition", new Vector3( 280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		demoSequence2.Append(
			HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(1000, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		
		demoSequence2.Play();
	}
	
	public void MoveLettersRevealName() {
		// Converts target positions from AnswerPanel space to LettersPanel space. This works when
		// both panels share a parent and have no scale or rotation. For example, LettersPanel at
		// (0, -200) and AnswerPanel at (0, 0) give (0, -200), so a slot at (50, 0) becomes (50,
		// 200).
		Vector3 parentDifference = LettersPanel.transform.localPosition - AnswerPanel.transform.localPosition;
		Sequence s = new Sequence( new SequenceParms().OnComplete( ShowCorrect ) );
		for( int i = 0; i < LettersToMove.Length; i++) {
			GameObject letter = LettersToMove[i];
			// MoveLettersTo needs at least as many entries as LettersToMove, matched by index.
			s.Append(HOTween.To( letter.transform, .4f, new TweenParms().Prop( "localPosition",MoveLettersTo[i].transform.localPosition - parentDifference ) ) );
		}
		s.Play ();
	}
	
	public void ShowCorrect() {
		Sequence s = new Sequence( new SequenceParms().OnComplete ( ShowHelperInfo ) );
		DemoLabel.GetComponentInChildren<UILabel>().text = "Correct! You won 5 diamonds!";
		
		s.Append(HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z))));
		s.Append(HOTween.To(DemoLabel.transform, 1f, new TweenParms().Prop("localPosition", new Vector3(280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z))));
		s.Append(HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(1000, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z))));
		
		s.Play();
	}
	
	public void ShowHelperInfo() {
		// Not part of the sequence below, so the diamonds label updates while the helper label
		// slides in.
		SlideDown(DiamondsLabel.gameObject, diamondsLabelInitialPosition, UpdateDiamondsLabel);
		Sequence demoSequence2 = new Sequence(
			new SequenceParms()
			.OnComplete(Finished)
		);
		
		demoSequence2.Append(
			HOTween.To(HelperDemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(280, HelperDemoLabel.transform.localPosition.y, HelperDemoLabel.transform.localPosition.z)))
			);
		demoSequence2.Append(
			HOTween.To( HelperDemoLabel.transform, 3f, new TweenParms().Prop( "localPosition", new Vector3( 280, HelperDemoLabel.transform.localPosition.y, HelperDemoLabel.transform.localPosition.z)))
			);
		demoSequence2.Append(
			HOTween.To(HelperDemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(1000, HelperDemoLabel.transform.localPosition.y, HelperDemoLabel.transform.localPosition.z)))
			);
		
		demoSequence2.Play();
	}
	
	public void Finished() {
		Sequence demoSequence2 = new Sequence(
			new SequenceParms()
			.OnComplete(LoadStartScreen)
		);
		
		DemoLabel.GetComponentInChildren<UILabel>().text = "OK! Lets play!";
		
		demoSequence2.Append(
			HOTween.To(DemoLabel.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		// There is no slide-out tween; after the 2-second hold the Start scene loads with the
		// label still on screen.
		demoSequence2.Append(
			HOTween.To( DemoLabel.transform, 2f, new TweenParms().Prop( "localPosition", new Vector3( 280, DemoLabel.transform.localPosition.y, DemoLabel.transform.localPosition.z)))
			);
		
		demoSequence2.Play();
	}
	
	public void LoadStartScreen() {
		Application.LoadLevel( "Start" );
	}
}

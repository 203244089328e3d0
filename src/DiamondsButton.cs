using UnityEngine;

public class DiamondsButton : MonoBehaviour {

	public void OnClick()
	{
		// Passing false hides the more-diamonds menu.
		Level.CurrentLevel.ShowHideMoreDiamondsMenu(false);
	}
}

using UnityEngine;

public class DiamondsButton : MonoBehaviour {

	public void OnClick()
	{
		// The argument says whether the menu is showing now, so false brings it in.
		Level.CurrentLevel.ShowHideMoreDiamondsMenu(false);
	}
}

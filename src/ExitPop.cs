/*
 * A popup whose exit button quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPop : PopupWindow
{
	public void OnClickExit ()
	{
		Application.Quit ();
	}
}

/*
 * A load-confirmation popup. OK closes through the base class and reports true; any other close
 * reports false.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadPop : PopupWindow
{
	public void OnClickOK ()
	{
		base.Close ();
		Manager<SaveNLoader>.Instance.OnResultLoadPopup (true);
	}
	
	public override void Close ()
	{
		base.Close ();
		Manager<SaveNLoader>.Instance.OnResultLoadPopup (false);
	}
}

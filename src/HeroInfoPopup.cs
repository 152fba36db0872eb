/*
 * Hero information popup. It shows the summed attack of all heroes, fills each status slot from
 * the hero at the same index, and shows stat descriptions on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroInfoPopup : PopupWindow
{
	public UIHeroStatus[] heroStatus;
	public Text txtTotalATK;
	public HeroInfoStDescription stDescription;

	public override void Init ()
	{
		base.Init ();
		stDescription.Init ();

		for (int i = 0; i < heroStatus.Length; i++) {
			heroStatus [i].Init (i, this);
		}
	}


	public override void Pop ()
	{
		stDescription.Off ();
		// The sum starts from hero 0, so the hero list must not be empty.
		LargeFloat total = UserData.heroses.list[0].GetAtk ();
		for (int i = 1; i < UserData.heroses.list.Length; i++) {
			total += UserData.heroses.list[i].GetAtk ();
		}
		txtTotalATK.text = total.ToString ();

		base.Pop ();
		for (int i = 0; i < heroStatus.Length; i++) {
			heroStatus [i].SetData (UserData.heroses.list [i]);
		}
	}

	public void PopStDescription (Vector3 position, string str)
	{
		stDescription.Pop (str, position);
	}
}

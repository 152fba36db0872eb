using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the achievement that was just unlocked; index is the AchievementKey value.
/// </summary>
public class AchievePop : PopupWindow
{
	public Text txtTitle;
	public Text txtContent;

	public void SetData(int index)
	{
		txtTitle.text = StrMgr.Instance.GetAchieveTitle(index);
		txtContent.text = StrMgr.Instance.GetAchieveContent(index);
	}
}

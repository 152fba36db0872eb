/*
 * Confirmation popup for changing mines. It stores a stage number, changes job on OK, and closes
 * itself after sixty seconds if still open.
 */
using UnityEngine;
using System.Collections;

public class CageChangePop : PopupWindow
{
    const float auto_close_time = 60f;

    int stageNumber;
   
   	public override void Pop()
	{
		base.Pop();

		StartCoroutine(AutoCloseAction());
	}

    public void SetStageNumber(int sNumber)
    {
        stageNumber = sNumber;
    }

    public void OnClickOK()
    {
        // The job index is stageNumber minus 31, and the same index picks the job passed to
        // Refresh. The popup closes whether or not the change succeeded.
        if (UserData.job.ChangeJob(stageNumber - 31, stageNumber))
        {
            Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Home);
            HomeMenu.Instance.Refresh(UserData.job.allList[stageNumber - 31]);
            HomeMenu.Instance.AutoShopRefresh();
            Manager<AchieveMgr>.Instance.UnlockAchievement(AchievementKey.CHANGE_MINE_1);
        }

        Close();
    }

    IEnumerator AutoCloseAction()
	{
		yield return new WaitForSeconds(auto_close_time);
		// Skips Close when the player has already closed the popup.
		if(myObj.activeSelf)
		{
			Close();
		}
	}
}

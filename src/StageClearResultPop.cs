/*
 * Stage-clear reward popup. When the ad multiplier exceeds 1, SetData multiplies gold and cash by
 * it and shows the extra part as a bonus. Each Pop starts a 10 second auto-close tagged with a new
 * id. Closing shows an ad and, once the close finishes, loads the stage and checks tutorials and
 * mine achievements. Depending on the stored flags, it then opens the home menu, pops the change
 * popup or refreshes the map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class StageClearResultPop : PopupWindow
{
	const string BONUS_FORMAT = "(+{0})";
	public const float AUTO_CLOSE_TIME = 10f;

	public Text txtGold;
	public Text txtCash;
	public Text txtGoldBonus;
	public Text txtCashBonus;

	public CageChangePop changePop;

	GameObject objGoldBonus;
	GameObject objCashBonus;

	bool isAdBonus = true;

	bool isBuyJob;
	bool isChangeJob;
	int floorNum;
	int popID;


	public override void Init ()
	{
		objGoldBonus = txtGoldBonus.gameObject;
		objCashBonus = txtCashBonus.gameObject;
        base.Init();
    }

	public bool IsADBonus {
		get {
			return isAdBonus;
		}
		set {
			isAdBonus = value;
			objGoldBonus.SetActive (value);
			objCashBonus.SetActive (value);
		}
	}

	public LargeFloat Gold {
		set {
			txtGold.text = value.ToIntString ();
		}
	}

	public LargeFloat Cash {
		set {
			txtCash.text = value.ToIntString ();
		}
	}

	public LargeFloat GoldBonus {
		set {
			txtGoldBonus.text = GetBonusString (value);
		}
	}

	public LargeFloat CashBonus {
		set {
			txtCashBonus.text = GetBonusString (value);
		}
	}

	public void SetData (LargeFloat gold, LargeFloat cash, int multiplier, bool isBuyJob, bool isChangeJob, int floorNum)
	{
		// Example: multiplier 3 with 100 gold shows 300 and a bonus of (+200), while multiplier 1
		// hides both bonus texts.
		IsADBonus = multiplier > 1;

		this.isBuyJob = isBuyJob;
		this.isChangeJob = isChangeJob;
		this.floorNum = floorNum;

		if (IsADBonus) {
			int bonusMultiplier = multiplier - 1; 
			GoldBonus = gold * bonusMultiplier;
			Gold = gold * multiplier;
			CashBonus = cash * bonusMultiplier;
			Cash = cash * multiplier;
		}else {
			Gold = gold;
			Cash = cash;
		}
	}

	public override void Pop ()
	{
        base.Pop ();
		// Incrementing popID outdates timers from earlier pops, so only the latest one may close
		// the popup.
		StartCoroutine (AutoCloser (++popID));
	}
    
	
	public string GetBonusString (LargeFloat val)
	{
		return string.Format (BONUS_FORMAT, val.ToIntString ());
	}

	public override void Close ()
	{
		Manager<ADPlayMgr>.Instance.AdmobDisplay ();
		Close (CloseOnFinish);
	}

	void CloseOnFinish ()
	{
		Manager<GameMgr>.Instance.LoadStage ();

		Manager<TutorialMgr>.Instance.MenuOpenTutorialCheck ();

		MineAchieveCheck ();

		// These menu follow-ups are skipped while any tutorial key is set.
		if (Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.None) {

			if (isBuyJob) {
				Manager<MenuMgr>.Instance.ActiveMenu (MenuMgr.MenuType.Home);
				Manager<MenuMgr>.Instance.RefreshHomeMenu ();
			} else {
				if (isChangeJob) {
                    changePop.SetStageNumber (floorNum);
					changePop.Pop ();
				}

				if (Manager<MenuMgr>.Instance.IsActive (MenuMgr.MenuType.DungeonMap)) {
					Manager<MapMgr>.Instance.Refresh ();
				}
			}
		}
	}

	void MineAchieveCheck ()
	{
		//3층, 12, 15, 18, 21, 24, 28, 30
		int[] check = new int[] { 3, 12, 15, 18, 21, 24, 28, 30 };
		int mineCount = UserData.job.Count;
		for (int i = 0; i < check.Length; i++) {
			if (mineCount >= check [i]) {
				// The thresholds ascend, so the loop stops at the first one not reached: with 13
				// jobs, OPEN_MINE_3 and OPEN_MINE_12 unlock. Each threshold needs a matching key
				// or Enum.Parse throws.
				AchievementKey key = (AchievementKey)System.Enum.Parse (typeof (AchievementKey), string.Format ("OPEN_MINE_{0}", check [i]));
				Manager<AchieveMgr>.Instance.UnlockAchievement (key);
			} else {
				break;
			}
		}
	}

	IEnumerator AutoCloser (int id)
	{
		int myID = id;
		yield return new WaitForSeconds (AUTO_CLOSE_TIME);

		// Closes only if no newer pop happened and the window is still popped.
		if (myID == popID && state == PopupWindow.State.Pop) {
			Close ();
		}
	}
}

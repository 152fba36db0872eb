/*
 * Fills every statistics label from UserData, the record, the first hero and the relic list, then
 * hands over to PopupWindow.Pop. All values are read again on each Pop, so the window shows the
 * state at the moment it opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The statistics window (PopupType.Record, opened from the Menu window): one text per label,
/// read from UserData each time it opens.
/// </summary>
public class RecordPop : PopupWindow
{
	public Text txtCriMultiplier;
	public Text txtCriChance;
	public Text txtGoldGained;
	public Text txtTotalGold;
	public Text txtMonsterKills;
	public Text txtBossKills;
	public Text txtTopLevel;
	public Text txtTotalLevel;
	public Text txtTopAtk;
	public Text txtRebornCount;
	public Text txtHeroSouls;
	public Text txtRelicCount;
	public Text txtPlayTime;
	public Text txtBoxes;
	public Text txtRecentMonsters;

	public override void Pop()
	{
		RecordData record = UserData.record;
		// The "0.##" format drops trailing zeros, so a ratio of 2.5 shows "x2.5" and 3 shows "x3".
		txtCriMultiplier.text = "x" + HeroCtrl.CriticalDmgRatio.ToString("0.##");
		// The chance is a fraction taken from the first hero only: 0.125 times 100 with "0.#"
		// shows "12.5%".
		txtCriChance.text = string.Format("{0}%", (Manager<HeroMgr>.Instance.heroses[0].CriticalChance * 100).ToString("0.#"));
		txtGoldGained.text = UserData.money.MaxGold.ToIntString();
		txtTotalGold.text = UserData.money.TotalGold.ToIntString();
		txtMonsterKills.text = ((LargeFloat)record.totalMonsterKillCount).ToIntString();
		txtBossKills.text = ((LargeFloat)record.totalBossKillCount).ToIntString();
		txtTopLevel.text = ((int)record.maximumFloor).ToString();
		txtTotalLevel.text = UserData.heroses.GetTotalLevel().ToString();
		txtTopAtk.text = UserData.heroses.topAtk.ToIntString();
		txtRebornCount.text = ((int)record.rebornCount).ToString();
		txtHeroSouls.text = UserData.money.TotalStar.ToIntString();
		txtRelicCount.text = UserData.relic.Count.ToString();
		// Hours come from TotalHours, so long play keeps counting past a day: 26 h 5 min 3 s shows
		// "26:05:03".
		txtPlayTime.text = string.Format("{0}:{1:D2}:{2:D2}", (int)record.playTime.TotalHours, record.playTime.Minutes, record.playTime.Seconds);
		txtBoxes.text = ((LargeFloat)record.cumulativeBoxCnt).ToIntString();
		// ToArray keeps the queue's order, front first.
		txtRecentMonsters.text = string.Join(", ", record.lastKillMonster.ToArray());
		base.Pop();
	}
}

using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight as it runs: a room's monsters die and pay coins, a tap picks the target, a cleared room
/// leads to the next one, a boss pays its bonus and raises the floor, or sends the heroes back when its timer runs out.
/// </summary>
public class BattleTests
{
	static bool Victory() { return GameMgr.Instance.victoryView.gameObject.activeSelf; }

	[Fact]
	public void HeroesKillTheRoomAndItsCoinsRaiseTheGold()
	{
		Play.NewGame();
		MonsterData[] mons = UserData.record.monData;
		LargeFloat drop = 0;
		foreach (MonsterData m in mons) { Assert.True(m.hp == m.maxHp); drop += m.goldAmout; }

		Play.WaitFor(() => UserData.record.monData == null);		// the last one died
		foreach (MonsterData m in mons) Assert.True(m.hp <= 0f);
		Assert.Equal((LargeFloat)3, (LargeFloat)UserData.record.totalMonsterKillCount);
		Host.Exec("wait 3");								// the coins fly to the counter
		Assert.Equal(drop, UserData.money.Gold);
		Assert.Contains("GameMgr/goldCounter/txt: + " + drop.ToIntString(), Host.Exec("show"));

		for (int i = 0; i < 11; i++) CoinMgr.Instance.Spwan(Vector3.zero, 30);	// more drops at once than the 30 coins hold
		Host.Exec("wait 3");
		Assert.Equal(drop + 330, UserData.money.Gold);
	}

	[Fact]
	public void TappedMonsterBecomesTheHeroesTarget()
	{
		Play.Ready(r => { r.currentFloor = 10; r.monData = null; });	// monsters that take many hits
		MonsterCtrl[] mons = UnityEngine.Object.FindObjectsOfType<MonsterCtrl>();
		Assert.Equal("ok: touched MonsterMgr/monsterSet/" + mons[2].name + "/collider", Host.Exec("tap MonsterCtrl#2"));
		Assert.Equal(mons[2].transform.localPosition, MonsterMgr.Instance.selectImg.transform.localPosition);
		Host.Exec("wait 4");
		Assert.True(mons[2].GetData().hp < mons[2].GetData().maxHp);
		Assert.True(mons[0].GetData().hp == mons[0].GetData().maxHp);

		Host.Exec("tap MonsterCtrl#0");
		Host.Exec("wait 4");
		Assert.True(mons[0].GetData().hp < mons[0].GetData().maxHp);
		Assert.True(mons[1].GetData().hp == mons[1].GetData().maxHp);
	}

	[Fact]
	public void ClearedRoomLeadsThroughTheChosenDoorAndSaves()
	{
		RecordData r = Play.Ready(rec => rec.treasures[0] = new TreasureBox(new MapPoint(4, 3)) { type = 3 });	// the first floor: boss three rooms right
		StageSelectView view = GameMgr.Instance.stageSelectView;
		Assert.False(view.gameObject.activeSelf);
		Play.WaitFor(() => view.gameObject.activeSelf);

		Host.Exec("call StageSelectView OnClickDirBtn " + (int)Direction.Right);
		Host.Exec("call StageSelectView OnClickDirBtn " + (int)Direction.Up);	// one move a room
		Assert.Equal(new MapPoint(4, 3), r.playerPosition);
		Assert.Equal(MapState.Open, r.map[4, 3].state);
		Assert.Equal(r.map[4, 3].stageNumber, (int)r.currentStage);
		Assert.Equal((LargeFloat)10, UserData.money.Cash);	// the box on that tile, taken
		Assert.Null(r.treasures[0]);
		Assert.True(Play.IsOpen(PopupType.Treasure));
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Contains("\"playerPosition\":{\"x\":4,\"y\":3}", PlayerPrefs.GetString("SAVE_DATA"));

		Play.WaitFor(() => view.gameObject.activeSelf);
		Host.Exec("call StageSelectView OnClickAutoRoute");	// on: goes toward the boss
		Assert.True(r.isAutoRoute);
		Assert.Equal(new MapPoint(5, 3), r.playerPosition);
		Play.WaitFor(() => r.playerPosition == r.bossPosition);	// and on by itself
	}

	[Fact]
	public void BossClearPaysTheBonusRaisesTheFloorAndOpensAMine()
	{
		RecordData r = Play.Boss(1);
		Assert.True(StageMgr.Instance.timer.gameObject.activeSelf);
		Assert.Equal("KingSlime", r.monData[0].name);
		Play.WaitFor(Victory);
		Assert.Equal(2, (int)r.currentFloor);
		Assert.True(UserData.collection.boss.isComplete[0]);
		Assert.Equal(1, UserData.job.Count);
		Host.Exec("wait 2");
		Assert.Contains("VictoryView/goldCounter/txt: + 300", Host.Exec("show"));
		LargeFloat gold = UserData.money.Gold;

		Host.Exec("call VictoryView OnTouch");
		Assert.StartsWith("error: no active", Host.Exec("call VictoryView OnTouch"));	// paid once
		Assert.Equal(gold + 300, UserData.money.Gold);
		Assert.Equal((LargeFloat)5, UserData.money.Cash);
		Assert.Contains("PopupMgr/StageClearResult/txtGold: 300", Host.Exec("show"));
		Assert.False(((StageClearResultPop)PopupMgr.Instance.popupWindows[(int)PopupType.StageClearResult]).IsADBonus);

		Host.Exec("call StageClearResultPop Close");
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Contains("StageMgr/txtStageNumber: 2 F", Host.Exec("show"));
		Assert.True(MenuMgr.Instance.IsActive(MenuMgr.MenuType.Home));	// the new mine
	}

	[Fact]
	public void AVideoTriplesTheBossBonus()
	{
		Play.Boss(1);
		Play.WaitFor(Victory);
		Host.Exec("call VictoryView OnClicAdBtn");
		Assert.Equal((LargeFloat)15, UserData.money.Cash);
		Assert.Equal(1L, UserData.record.adCountBoss);
		Assert.Contains("PopupMgr/StageClearResult/txtCashBonus: (+10)", Host.Exec("show"));
	}

	[Fact]
	public void DeepBossCursesAHeroUnlessARuneBlocksIt()
	{
		string rune = MixInfo.GetInformation(5).GetItemKey();	// against sleep
		Play.Boss(21, r => UserData.itemData.AddItem(rune, 1));
		Host.Exec("wait 4");
		Assert.Equal(0, UserData.itemData.GetItemCount(rune));
		Assert.False(HeroMgr.Instance.heroses[1].IsSleep);
		Assert.Contains(StrMgr.Instance.GetStr(StrKey.SYS_MIX_IMMUNE_SLEEP), Host.Exec("show"));

		Play.Restart();										// the same boss, no rune left
		Host.Exec("wait 4");
		Assert.True(HeroMgr.Instance.heroses[1].IsSleep);
		Assert.False(HeroMgr.Instance.heroses[0].IsSleep);
	}

	[Fact]
	public void TopFloorBossOffersAMineSwap()
	{
		Play.Boss(31, r => {
			r.monData = MonsterInfo.GetStageMonsterData(31, 10);
			r.monData[0].hp = 1;							// worn down before the save
			UserData.job.BuyJob(1);
		});
		Play.WaitFor(Victory);
		Assert.Equal(1, UserData.job.Count);				// no mine beyond floor 30
		Host.Exec("call VictoryView OnTouch");
		Host.Exec("call StageClearResultPop Close");
		Host.Exec("wait 1");
		Assert.True(Play.IsOpen(PopupType.ChangeCage));
		Host.Exec("call CageChangePop OnClickOK");
		Host.Exec("wait 1");
		Assert.Equal(31, UserData.job.allList[0].id);
		Assert.False(Play.IsOpen(PopupType.ChangeCage));
		Assert.True(MenuMgr.Instance.IsActive(MenuMgr.MenuType.Home));
	}

	[Fact]
	public void BossFailsWhenTheTimerRunsOutAndTheRoomStartsAgain()
	{
		RecordData r = Play.Boss(3);
		Host.Exec("wait 3");
		Host.Exec("tap MonsterCtrl#0");						// the boss is the target when the time runs out
		r.bossTime = TimeSpan.Zero;							// the boss's time has passed
		Play.WaitFor(() => StageMgr.Instance.fxBossFail.btnConfirm.activeSelf);
		Assert.Equal(GameState.StageFail, GameMgr.Instance.state);
		Assert.False(r.IsBossStage);
		Assert.Equal(1, (int)r.currentStage);
		Assert.Equal(MapState.Boss, r.map[r.bossPosition.x, r.bossPosition.y].state);

		Host.Exec("call BossStageFail OnClickOK");
		Assert.True(MenuMgr.Instance.IsActive(MenuMgr.MenuType.DungeonMap));
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.False(StageMgr.Instance.fxBossFail.objBg.activeInHierarchy);
		Assert.Equal(3, (int)r.currentFloor);
		Assert.Equal(3, r.monData.Length);
		Host.Exec("tap MonsterCtrl#1");
		Assert.True(MonsterMgr.Instance.selectImg.gameObject.activeSelf);
		Host.Exec("call GameMgr TimerOver");				// no boss here: nothing happens
		Assert.Equal(GameState.Play, GameMgr.Instance.state);
	}
}

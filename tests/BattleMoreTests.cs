using System;
using UnityEngine;
using Xunit;

/// <summary>
/// More of the fight: running away from a boss, warps by a mixture or a gate, the heroes' skills
/// and the hero info shown by a tap.
/// </summary>
public class BattleMoreTests
{
	[Fact]
	public void RunningAwayFromTheBossStepsBackToTheLastRoomAndSaves()
	{
		Play.Boss(1, r => r.lastPlayerPosition = new MapPoint(r.bossPosition.x - 1, r.bossPosition.y));
		MapPoint back = UserData.record.lastPlayerPosition;
		Host.Exec("wait 3");
		Assert.True(StageMgr.Instance.objBackBtn.activeSelf);
		Host.Exec("call StageMgr OnClickBacButton");
		Assert.Equal(GameState.Runaway, GameMgr.Instance.state);
		Assert.False(StageMgr.Instance.objBackBtn.activeSelf);

		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Equal(back, UserData.record.playerPosition);
		Assert.False(StageMgr.Instance.timer.gameObject.activeSelf);
		Assert.Equal(back, Play.Saved().record.playerPosition);
		Host.Exec("call StageMgr OnClickBacButton");		// no boss here: nothing happens
		Assert.Equal(GameState.Play, GameMgr.Instance.state);
		Assert.Equal(back, UserData.record.playerPosition);
	}

	[Fact]
	public void MixedWarpsMoveThePlayerAndOneMadeDuringAWarpWaitsItsTurn()
	{
		// The parts of the random warp (12, 17, 31) and of the boss warp (9, 10, 20).
		Play.Ready(r => { foreach (int id in new[] { 12, 17, 31, 9, 10, 20 }) UserData.collection.etc.count[id - 1] = 1; });
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Relic);
		Host.Exec("call RelicNMixtureMenu OnClickToggle");
		Func<int, string> mix = id => Host.Exec("call " + Play.Spec<MixItem>(m => m.Index == id - 1) + " OnClickMix");
		MapPoint start = UserData.record.playerPosition;

		mix(3);						// the event warp lacks part 26: nothing happens
		Assert.Equal(GameState.Play, GameMgr.Instance.state);
		Assert.Equal((LargeFloat)1, UserData.collection.etc.GetItemCount(12));

		mix(1);
		Assert.Equal(GameState.Warp, GameMgr.Instance.state);
		MapPoint random = UserData.record.playerPosition;
		Assert.NotEqual(start, random);
		mix(2);						// queued until the random warp's room starts
		Assert.Equal(random, UserData.record.playerPosition);
		foreach (int id in new[] { 12, 17, 31, 9, 10, 20 }) Assert.Equal((LargeFloat)0, UserData.collection.etc.GetItemCount(id));

		Play.WaitFor(() => UserData.record.IsBossStage && GameMgr.Instance.state == GameState.Play);
		Assert.Equal(UserData.record.bossPosition, Play.Saved().record.playerPosition);
	}

	[Fact]
	public void ADoorOntoAWarpGateLeadsToItsExitAndUsesItUp()
	{
		Play.Ready(r => r.warpGates = new[] { new WarpGate { enter = new MapPoint(r.playerPosition.x, r.playerPosition.y + 1), exit = new MapPoint(9, 5) } });
		Play.WaitFor(() => GameMgr.Instance.stageSelectView.gameObject.activeSelf);
		Host.Exec("call StageSelectView OnClickDirBtn " + (int)Direction.Up);
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Equal(new MapPoint(9, 5), UserData.record.playerPosition);
		Assert.Null(UserData.record.warpGates[0]);
		Assert.Equal(UserData.record.map[9, 5].stageNumber, (int)UserData.record.currentStage);
	}

	[Fact]
	public void SkillsHitOrBuffAndCoolDownLessByTheRelic()
	{
		Play.Ready(r => {
			var relic = new RelicData.Relic(RelicInfo.GetRelicData(1));	// bash cooldown -10 % at level 6
			relic.level = 6;
			UserData.relic.list.Add(relic);
			r.currentFloor = 10;		// monsters that take many hits
			r.monData = null;
		});
		HeroData[] heroes = UserData.heroses.list;
		MonsterCtrl target = MonsterMgr.Instance.GetAttackTarget();
		LargeFloat hp = target.GetData().hp;
		Host.Exec("call SkillButton#0 OnClick");
		Assert.Equal(SkillState.CoolDown, heroes[0].skill.state);
		Assert.InRange((heroes[0].skill.reloadTime - DateTime.Now).TotalSeconds, 17, 18);	// 20 s less 10 %
		Assert.Contains("SkillButtonMgr/SkillButton0/txtTime: 18", Host.Exec("show"));
		Host.Exec("wait 1.5");
		Assert.True(target.GetData().hp < hp);

		Host.Exec("call SkillButton#1 OnClick");
		Host.Exec("call SkillButton#3 OnClick");
		Assert.Equal(SkillState.Active, heroes[1].skill.state);
		Assert.InRange(HeroMgr.Instance.AtkRatio, 1.19f, 1.21f);
		Assert.InRange(HeroMgr.Instance.CriticalChance, 0.19f, 0.21f);
	}

	[Fact]
	public void ASilencedOrSleepingHeroCannotUseItsSkill()
	{
		Play.Ready(r => { r.currentFloor = 10; r.monData = null; });
		HeroMgr.Instance.Slienced(0, TimeSpan.FromMinutes(1));		// as a monster's spell does
		HeroMgr.Instance.Sleep(1, TimeSpan.FromMinutes(1));
		Host.Exec("call SkillButton#0 OnClick");
		Host.Exec("call SkillButton#1 OnClick");
		string shown = Host.Exec("show");
		Assert.Contains(Play.Msg(StrKey.SYS_NOT_USE_SKILL_SILENCED), shown);
		Assert.Contains(Play.Msg(StrKey.SYS_NOT_USE_SKILL_SLEEP), shown);
		Assert.Equal(SkillState.Ready, UserData.heroses.list[0].skill.state);
		Assert.Equal(SkillState.Ready, UserData.heroses.list[1].skill.state);
		Assert.Equal(1f, HeroMgr.Instance.AtkRatio);
	}

	[Fact]
	public void WhileTheAutoSkillBuffRunsEverySkillFiresByItself()
	{
		Play.Ready(r => { r.buffAutoSkill.Buy(0, TimeSpan.FromHours(1)); r.currentFloor = 10; r.monData = null; });
		Host.Exec("wait 1");
		foreach (HeroData hero in UserData.heroses.list) Assert.NotEqual(SkillState.Ready, hero.skill.state);
		Assert.InRange(HeroMgr.Instance.CriticalChance, 0.19f, 0.21f);
	}

	[Fact]
	public void TappingAHeroShowsTheAttackAndTheDebuffsButNotOverTheShop()
	{
		Play.Ready(r => UserData.relic.list.Add(new RelicData.Relic(RelicInfo.GetRelicData(8))));	// hero 0's attack +20 %
		HeroMgr.Instance.Slienced(1, TimeSpan.FromMinutes(1));
		Assert.Equal("ok: touched HeroMgr/heroses1", Host.Exec("tap HeroCtrl#1"));
		LargeFloat total = 0;
		foreach (HeroData hero in UserData.heroses.list) total += hero.GetAtk();
		string shown = Host.Exec("show");
		Assert.Contains("PopupMgr/HeroInfo/txtTotalATK: " + total, shown);
		Assert.Contains("PopupMgr/HeroInfo/heroStatus0/txtReclicBonus: 20", shown);
		Assert.Contains("PopupMgr/HeroInfo/heroStatus0/txtTotalAtk: " + UserData.heroses.list[0].GetAtk().ToIntString(), shown);
		Assert.Equal("ok", Host.Exec("call DebuffIconBtn#0 OnClick"));		// the one icon on screen
		Assert.Contains("PopupMgr/HeroInfo/stDescription/txt: " + Play.Msg(StrKey.SYS_DEBUFF_BALLOON_SILENCED), Host.Exec("show"));

		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Shop);
		Host.Exec("tap HeroCtrl#1");
		Assert.False(Play.IsOpen(PopupType.HeroInfo));
	}
}

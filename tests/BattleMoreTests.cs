/*
 * Checks the fight through the same Host.Exec commands. Each fight is built with Play.Ready or
 * Play.Boss, which change the record before the game starts. Results are read back from UserData,
 * from the save via Play.Saved, and from the shown text. Play.WaitFor runs the game until a
 * condition holds, so a test can get through a warp, a runaway or a room change without fixed
 * waits. Several tests set floor 10 and clear monData so that a monster outlives the skills used
 * on it.
 */
using System;
using System.Linq;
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
		// The boss room is entered with the room to its left as the last position, which is where
		// running away must return.
		Play.Boss(1, r => r.lastPlayerPosition = new MapPoint(r.bossPosition.x - 1, r.bossPosition.y));
		MapPoint back = UserData.record.lastPlayerPosition;
		Host.Exec("wait 3");
		Assert.True(StageMgr.Instance.objBackBtn.activeSelf);
		Host.Exec("call StageMgr OnClickBacButton");
		Assert.Equal(GameState.Runaway, GameMgr.Instance.state);
		Assert.False(StageMgr.Instance.objBackBtn.activeSelf);

		// The runaway ends when play resumes; the position, the hidden timer and the save must
		// then all match the room left behind.
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Equal(back, UserData.record.playerPosition);
		Assert.False(StageMgr.Instance.timer.gameObject.activeSelf);
		Assert.Equal(back, Play.Saved().record.playerPosition);
		Assert.Null(Play.Saved().record.monData);			// the boss stays behind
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
		// mix takes a mixture number counted from 1 and picks the MixItem whose Index is one less,
		// so mix(1) is Index 0.
		Func<int, string> mix = id => Host.Exec("call " + Play.Spec<MixItem>(m => m.Index == id - 1) + " OnClickMix");
		MapPoint start = UserData.record.playerPosition;

		mix(3);						// the event warp lacks part 26: nothing happens
		Assert.Equal(GameState.Play, GameMgr.Instance.state);
		// Part 12 still counts 1, so the failed mix spent nothing.
		Assert.Equal((LargeFloat)1, UserData.collection.etc.GetItemCount(12));

		mix(1);
		Assert.Equal(GameState.Warp, GameMgr.Instance.state);
		MapPoint random = UserData.record.playerPosition;
		Assert.NotEqual(start, random);
		mix(2);						// queued until the random warp's room starts
		Assert.Equal(random, UserData.record.playerPosition);
		// All six parts are already spent, so the queued boss warp was paid for at once even
		// though it has not moved the player yet.
		foreach (int id in new[] { 12, 17, 31, 9, 10, 20 }) Assert.Equal((LargeFloat)0, UserData.collection.etc.GetItemCount(id));

		// Once the queued warp runs, play resumes on the boss stage and the saved position is the
		// boss room.
		Play.WaitFor(() => UserData.record.IsBossStage && GameMgr.Instance.state == GameState.Play);
		Assert.Equal(UserData.record.bossPosition, Play.Saved().record.playerPosition);
	}

	[Fact]
	public void ADoorOrTheEventWarpOntoAWarpGateLeadsToItsExitAndUsesItUp()
	{
		RecordData r = Play.Ready(rec => {
			// Gate 0's entrance is the room just above the player, so the Up door leads into it
			// and out at (9,5); gate 1 leads from (11,5) to (0,0).
			rec.warpGates = new[] { new WarpGate { enter = new MapPoint(rec.playerPosition.x, rec.playerPosition.y + 1), exit = new MapPoint(9, 5) },
				new WarpGate { enter = new MapPoint(11, 5), exit = new MapPoint(0, 0) } };
			foreach (int part in MixInfo.manual[2].parts.Keys) UserData.collection.etc.count[part - 1] = 1;	// the event warp's
		});
		// The direction buttons exist only in the stage select view, so the test waits for it
		// before pressing Up.
		Play.WaitFor(() => GameMgr.Instance.stageSelectView.gameObject.activeSelf);
		Host.Exec("call StageSelectView OnClickDirBtn " + (int)Direction.Up);
		Play.WaitFor(() => GameMgr.Instance.state == GameState.Play);
		Assert.Equal(new MapPoint(9, 5), r.playerPosition);
		// A used gate is set to null in its slot rather than removed, so gate 1 keeps index 1 for
		// the check further down.
		Assert.Null(r.warpGates[0]);
		// The current stage takes the stage number of the exit room.
		Assert.Equal(r.map[9, 5].stageNumber, (int)r.currentStage);

		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Relic);
		Host.Exec("call RelicNMixtureMenu OnClickToggle");
		Host.Exec("call " + Play.Spec<MixItem>(m => m.Index == 2) + " OnClickMix");	// to the nearest gate, then through it
		Assert.Equal(new MapPoint(0, 0), r.playerPosition);
		Assert.Null(r.warpGates[1]);
		// The exit room at (0,0) is opened, and the moving route holds only that room.
		Assert.Equal(MapState.Open, r.map[0, 0].state);
		Assert.Equal(r.map[0, 0].stageNumber, (int)r.currentStage);
		Assert.Equal(new[] { new MapPoint(0, 0) }, r.movingRoute);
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
		// The range allows for the time since the tap: 20 s less 10 % is 18 s, and the label shows
		// 18 while a little under 18 s remains.
		Assert.InRange((heroes[0].skill.reloadTime - DateTime.Now).TotalSeconds, 17, 18);	// 20 s less 10 %
		Assert.Contains("SkillButtonMgr/SkillButton0/txtTime: 18", Host.Exec("show"));
		// The 1.5 s wait lets the bash land before the hp is compared.
		Host.Exec("wait 1.5");
		Assert.True(target.GetData().hp < hp);

		Host.Exec("call SkillButton#1 OnClick");
		Host.Exec("call SkillButton#3 OnClick");
		Assert.Equal(SkillState.Active, heroes[1].skill.state);
		// Skills 1 and 3 raise attack to 1.2 and critical chance to 0.2; the ranges absorb float
		// error.
		Assert.InRange(HeroMgr.Instance.AtkRatio, 1.19f, 1.21f);
		Assert.InRange(HeroMgr.Instance.CriticalChance, 0.19f, 0.21f);

		Host.Exec("call SkillButton#2 OnPointerDown");			// held: the description fades in from clear
		Host.Exec("wait 1.1");
		// After 1.1 s of holding, the name's alpha is still below 0.9, so the fade is still in
		// progress.
		Assert.InRange(UnityEngine.Object.FindObjectOfType<SkillDescPop>().txtName.color.a, 0f, 0.9f);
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
		// Refused skills stay Ready, so nothing is spent, and with no buff the attack ratio stays
		// at 1.
		Assert.Equal(SkillState.Ready, UserData.heroses.list[0].skill.state);
		Assert.Equal(SkillState.Ready, UserData.heroses.list[1].skill.state);
		Assert.Equal(1f, HeroMgr.Instance.AtkRatio);
	}

	[Fact]
	public void WhileTheAutoSkillBuffRunsEverySkillFiresByItself()
	{
		Play.Ready(r => { r.buffAutoSkill.Buy(0, TimeSpan.FromHours(1)); r.currentFloor = 10; r.monData = null; });
		Host.Exec("wait 1");
		// After one second no skill is Ready, so each one has fired without a tap.
		foreach (HeroData hero in UserData.heroses.list) Assert.NotEqual(SkillState.Ready, hero.skill.state);
		// The critical chance of 0.2 matches the value seen when the skills are fired by hand.
		Assert.InRange(HeroMgr.Instance.CriticalChance, 0.19f, 0.21f);
	}

	[Fact]
	public void TappingAHeroShowsTheAttackAndTheDebuffsButNotOverTheShop()
	{
		Play.Ready(r => {
			UserData.relic.list.Add(new RelicData.Relic(RelicInfo.GetRelicData(8)));	// hero 0's attack +20 %
			UserData.heroses.list[3].weapon.Load(80, WeaponInfo.MAX_LEVEL);
		});
		HeroMgr.Instance.Slienced(1, TimeSpan.FromMinutes(1));
		HeroMgr.Instance.AtkDown(2, TimeSpan.FromMinutes(1), 0.5f);		// as a monster's curse does
		// The reply names the object hit, so the tap reached hero 1 itself.
		Assert.Equal("ok: touched HeroMgr/heroses1", Host.Exec("tap HeroCtrl#1"));
		string shown = Host.Exec("show");
		LargeFloat parts = 0;
		// The shown total is rebuilt by adding the four heroes' shown totals, so the popup must
		// sum exactly what it displays.
		for (int i = 0; i < 4; i++)
			parts += (LargeFloat)shown.Split('\n').First(l => l.StartsWith("PopupMgr/HeroInfo/heroStatus" + i + "/txtTotalAtk: ")).Split(": ")[1];
		Assert.Contains("PopupMgr/HeroInfo/txtTotalATK: " + parts, shown);		// the sum of the parts shown
		Assert.Contains("PopupMgr/HeroInfo/heroStatus0/txtReclicBonus: 20", shown);
		// Hero 0 gets (attack + 50) times 1.2 from the relic's 20 %.
		Assert.Contains("PopupMgr/HeroInfo/heroStatus0/txtTotalAtk: " + ((UserData.heroses.list[0].atk + 50) * 1.2f).ToIntString(), shown);
		Assert.Contains("PopupMgr/HeroInfo/heroStatus3/txtWeaponATK: 49,807,360", shown);		// 19 tenths of the last grade's 26,214,400
		// Hero 2's curse halves the same sum: (attack + 50) times 0.5.
		Assert.Contains("PopupMgr/HeroInfo/heroStatus2/txtTotalAtk: " + ((UserData.heroses.list[2].atk + 50) * 0.5f).ToIntString(), shown);
		Assert.Equal("ok", Host.Exec("call DebuffIconBtn#0 OnClick"));		// the one icon on screen
		Assert.Contains("PopupMgr/HeroInfo/stDescription/txt: " + Play.Msg(StrKey.SYS_DEBUFF_BALLOON_SILENCED), Host.Exec("show"));

		Host.Exec("key Escape");
		Host.Exec("wait 1");
		// With the shop menu open, a tap on a hero must not open its info.
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Shop);
		Host.Exec("tap HeroCtrl#1");
		Assert.False(Play.IsOpen(PopupType.HeroInfo));
	}
}

using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs around the game: achievements, the collection, coupons, the options and the tutorial.
/// </summary>
public class AroundMoreTests
{
	// Plays the lessons as a player does: a tap on the hand where it shows, else a key for the cat's words.
	static void Lessons(TutorialKey until)
	{
		for (int i = 0; i < 120 && !UserData.record.tutorialCondition[(int)until]; i++)
		{
			Host.Exec("wait 1");
			if (TutorialMgr.Instance.CurrentKey == TutorialKey.None) continue;
			Host.Exec(TutorialMgr.Instance.touchObj.gameObject.activeInHierarchy ? "call TutorialMgr OnClickTouchObj" : "key Space");
		}
	}

	[Fact]
	public void AnAchievementUnlocksOncePopsIsKeptAndIsTriedAgainAtStart()
	{
		Play.NewGame();
		Lessons(TutorialKey.MineDesc);					// the basic lessons end
		int end = (int)AchievementKey.TUTORIAL_END;
		Assert.True(UserData.record.achieveData.complete[end]);
		Assert.False(UserData.record.achieveData.send[end]);		// not signed in: the report fails
		Assert.Contains("PopupMgr/Achieve/txtTitle: " + StrMgr.Instance.GetAchieveTitle(end), Host.Exec("show"));
		Host.Exec("call PopupMgr Close Achieve");
		Host.Exec("wait 1");
		Host.Exec("call AchieveMgr UnlockAchievement TUTORIAL_END");	// done already: no popup again
		Assert.DoesNotContain("PopupMgr/Achieve/", Host.Exec("show"));

		Play.Restart();								// kept; the unsent one is reported again and fails again
		Assert.True(UserData.record.achieveData.complete[end]);
		Assert.False(UserData.record.achieveData.send[end]);
		Host.Exec("call AchieveMgr UnlockAchievement FIRST_RUNAWAY");	// the failed retry let the next one through
		Assert.True(UserData.record.achieveData.complete[(int)AchievementKey.FIRST_RUNAWAY]);
		Assert.Contains("PopupMgr/Achieve/txtTitle: " + StrMgr.Instance.GetAchieveTitle((int)AchievementKey.FIRST_RUNAWAY), Host.Exec("show"));
	}

	[Fact]
	public void TheCollectionCountsWhatWasFoundAndTellsOfEachPiece()
	{
		Play.NewGame();
		UserData.collection.boss.Complete(0);
		UserData.collection.etc.count[0] = 3;
		Play.Open(TutorialKey.Collection, MenuMgr.MenuType.Collection);
		Host.Exec("wait 5");								// the grids are built a cell a frame
		string s = Host.Exec("show");
		Assert.Contains("HeroCollection/txtStatus: 4/16", s);	// the four heroes a new game starts with
		Assert.Contains("BossCollection/txtRatio: 1/35", s);
		Assert.Contains("WeaponCollection/txtRatio: 4/80", s);
		Assert.Contains("RelicCollection/txtRatio: 0/20", s);
		Assert.Contains("EtcCollection/txtRatio: 1/50", s);

		Host.Exec("call UIWeaponFrame OnClick");				// a tap on the first weapon, relic and item
		Host.Exec("call UICollectionIconFrame#0 OnClick");
		Host.Exec("call UICollectionIconFrame#1 OnClick");
		s = Host.Exec("show");
		Assert.Contains("WeaponCollection/balloons0/txt: " + StrMgr.Instance.GetWeaponName(1), s);
		Assert.Contains("RelicCollection/balloon/txtTitle: " + StrMgr.Instance.GetRelicName(1), s);
		Assert.Contains("EtcCollection/ballooon/txtTitle: " + StrMgr.Instance.GetCollectionName(1), s);
		Assert.Contains("EtcCollection/ballooon/txtCount: 3/99", s);
	}

	static string Coupon(string code)
	{
		Host.Exec("call PopupMgr Pop Coupon");
		Host.Exec("set CouponPop inputField " + code);
		return Host.Exec("call CouponPop OnClickConfirm");
	}

	[Fact]
	public void ACouponGivesItsCashOnceAndUsedWrongOrEmptyCodesAreRefused()
	{
		Play.NewGame();
		Assert.Equal("ok", Coupon("di30-fk39-va8f"));			// dashes dropped, upper-cased
		Assert.Equal((LargeFloat)100, UserData.money.Cash);
		Assert.Contains("PopupMgr/Treasure/txtValue: 100", Host.Exec("show"));

		Play.Restart();
		foreach (string code in new[] { "DI30FK39VA8F", "NOSUCHCODE", "" }) Assert.Equal("ok", Coupon(code));
		Assert.Equal((LargeFloat)100, UserData.money.Cash);
		string s = Host.Exec("show");
		Assert.Contains(": ERROR CODE : USED", s);
		Assert.Equal(2, s.Split("ERROR CODE : WORONG ID").Length - 1);
	}

	[Fact]
	public void TheOptionsSwitchAndAreKept()
	{
		Play.NewGame();
		Assert.False(UserData.record.isAutoRoute);
		Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("ok", Host.Exec("press UIToggleBtn#0"));	// the auto route switch
		Host.Exec("press UIToggleBtn#1");						// the events switch
		Host.Exec("call AudioManager SetBGMOn false");
		Host.Exec("call AudioManager SetETCOn false");
		Assert.True(UserData.record.isAutoRoute);
		Assert.False(UserData.record.isEventOn);
		Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);

		Play.Restart();
		Assert.True(GameMgr.Instance.optionAutoBtn.IsOn && UserData.record.isAutoRoute);
		Assert.False(GameMgr.Instance.optionEventBtn.IsOn || UserData.record.isEventOn);
		Assert.False(AudioManager.Instance.IsBGMOn || AudioManager.Instance.IsEFXOn);
		Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);	// no music from the title on
	}

	[Fact]
	public void TheLessonsRunFromANewGameAndOpenTheMenusFloorByFloor()
	{
		Play.NewGame();
		Lessons(TutorialKey.MineDesc);					// skills, the map and the mine after the heroes' info
		Assert.Equal("[false,true,true,true,true,false,false,false,false,false,false]", PlayerPrefs.GetString("IS_TUTORIAL_CON"));
		Assert.True(MenuMgr.Instance.IsActive(MenuMgr.MenuType.Home));
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.DungeonMap);
		Assert.True(MenuMgr.Instance.IsActive(MenuMgr.MenuType.DungeonMap));

		var floors = new[] { (3, TutorialKey.Training, MenuMgr.MenuType.Traning), (5, TutorialKey.Weapon, MenuMgr.MenuType.WeaponNSkill),
			(7, TutorialKey.Collection, MenuMgr.MenuType.Collection), (10, TutorialKey.Reborn, MenuMgr.MenuType.Relic) };
		foreach (var (floor, lesson, menu) in floors)
		{
			UserData.record.currentFloor = floor;
			Play.Restart();								// the floor's lesson starts with the game
			Assert.Equal(lesson, TutorialMgr.Instance.CurrentKey);
			Lessons(lesson);
			Host.Exec("call MenuMgr OnClickBtn " + (int)menu);
			Assert.True(MenuMgr.Instance.IsActive(menu));
		}
	}
}

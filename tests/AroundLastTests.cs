/*
 * Drives the game through Host.Exec commands (call, set, key, wait, show) and checks the results
 * in UserData, PlayerPrefs, the save file and the text that show prints as path: text lines. Every
 * test starts from Play.NewGame or Play.Ready and uses Play.Restart to check that a change
 * survives a reload. The wait command steps game time so that popups open or close and timed saves
 * run before the next check.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs around the fight: the Facebook share, the review request, the back key and quitting,
/// the bottom menus, the record window, and saving and loading.
/// </summary>
public class AroundLastTests
{
	[Fact]
	public void SharingTheScreenPostsItOnceAndGives30Cash()
	{
		Play.NewGame();
		Assert.Equal("ok", Host.Exec("call PopupMgr Pop FBShare"));
		Host.Exec("wait 1");
		// The popup is fetched before the taps so that its active flag can still be read after it
		// closes.
		var pop = (FBSharePop)PopupMgr.Instance.GetPopupWIndow(PopupType.FBShare);
		Host.Exec("set FBSharePop inputField my heroes");

		Host.Exec("call FBSharePop OnClickShareBtn");
		Host.Exec("call FBSharePop OnClickShareBtn");	// a second tap while it closes: the post is gone
		Host.Exec("wait 1");

		// Exactly 30, not 60, shows that the reward was given once even though the button was
		// tapped twice.
		Assert.Equal((LargeFloat)30, UserData.money.Cash);
		Assert.Contains("GameMgr/cashText: 30", Host.Exec("show"));
		Assert.False(pop.gameObject.activeSelf);
	}

	[Fact]
	public void TheReviewRequestShowsOnFloor6Once()
	{
		Play.NewGame();
		// Setting the floor and then restarting makes the game begin on floor 6, where the request
		// is due; wait 5 gives it time to appear.
		UserData.record.currentFloor = 6;
		Play.Restart();
		Host.Exec("wait 5");
		Assert.True(Play.IsOpen(PopupType.Review));
		Host.Exec("key Escape");						// closed unanswered: not again on this floor
		Host.Exec("wait 1");
		// The next stage is reached without a restart, and the request must stay shut there.
		Host.Exec("call GameMgr GoNextStage");
		Host.Exec("wait 5");
		Assert.False(Play.IsOpen(PopupType.Review));

		// After a restart the unanswered request shows again, since the OK call returns ok; OK
		// stores 1 under REVIEW_CHECK_KEY, and after that a restart no longer shows it.
		Play.Restart();
		Host.Exec("wait 5");
		Assert.Equal("ok", Host.Exec("call ReviewPopup OnClickOk"));
		Host.Exec("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt(StageMgr.REVIEW_CHECK_KEY));
		Play.Restart();
		Host.Exec("wait 5");
		Assert.False(Play.IsOpen(PopupType.Review));
	}

	[Fact]
	public void TheBackKeyClosesTheNewestPopupThenAsksToExitAndQuittingSaves()
	{
		Play.NewGame();
		// The menu is opened first so that the back key has two popups to close in turn: Coupon,
		// the newest, and then Menu.
		Host.Exec("call GameMgr OnClickMenu");
		Assert.Contains("PopupMgr/Menu/GUI_RECORD: " + Play.Msg(StrKey.GUI_RECORD), Host.Exec("show"));	// labels set from their keys
		Host.Exec("call PopupMgr Pop Coupon");
		Host.Exec("wait 1");

		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.False(Play.IsOpen(PopupType.Coupon));
		Assert.True(Play.IsOpen(PopupType.Menu));
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.False(Play.IsOpen(PopupType.Menu));
		// The press that closes the last popup does not also open the exit prompt; only a press
		// with nothing open does.
		Assert.False(Play.IsOpen(PopupType.Exit));
		Host.Exec("key Escape");
		Host.Exec("wait 1");
		Assert.True(Play.IsOpen(PopupType.Exit));

		// The 77 cash is added just before quitting, so the file can hold it only if the exit
		// button saves.
		UserData.money.AddCash(77);
		Assert.Equal("ok", Host.Exec("call ExitPop OnClickExit"));
		// The save is read from disk rather than memory: PlayerPrefs are kept as text in
		// PlayerPrefs.txt under persistentDataPath.
		Assert.Contains("\"cash\":\"77\"", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
	}

	[Fact]
	public void EachBottomMenuOpensOnceUnlockedAndALockedOneShowsItsBalloon()
	{
		Play.NewGame();
		MenuMgr menu = MenuMgr.Instance;
		Host.Exec("call MenuMgr OnClickBtn 1");		// the map is locked until its lesson
		Assert.True(menu.IsActive(MenuMgr.MenuType.Home));
		// A locked button leaves Home active and shows that button's own balloon.
		Assert.True(menu.btns[1].popObj.activeSelf);

		foreach (TutorialKey key in new[] { TutorialKey.MapDesc, TutorialKey.Reborn, TutorialKey.MineDesc,
			TutorialKey.Training, TutorialKey.Weapon, TutorialKey.Collection })
			UserData.record.tutorialCondition[(int)key] = true;
		// Index i is both the button and its MenuType, so each press must make exactly that menu
		// active, each opened over the one before.
		for (int i = 6; i >= 0; i--)
		{
			Assert.Equal("ok", Host.Exec("call MenuMgr OnClickBtn " + i));
			Assert.True(menu.IsActive((MenuMgr.MenuType)i));
		}
	}

	[Fact]
	public void TheRecordWindowShowsTheStatisticsWithThePlayTimeKept()
	{
		// Play.Ready applies a change to the record before the game starts: two reborns and seven
		// boxes, checked below.
		Play.Ready(r => { r.rebornCount = 2; r.cumulativeBoxCnt = 7; });
		// One relic, for the relic count of 1.
		UserData.relic.list.Add(new RelicData.Relic(RelicInfo.GetRelicData(UserData.relic.NextRelicID)));
		UserData.record.lastUpdatePlayTime -= System.TimeSpan.FromHours(2);		// two hours of play on the clock
		Host.Exec("wait 5");
		Play.Restart();
		Host.Exec("call GameMgr OnClickMenu");
		Assert.Equal("ok", Host.Exec("call PopupMgr Pop Record"));
		Host.Exec("wait 1");

		string shown = Host.Exec("show");
		Assert.Contains("PopupMgr/Record/GUI_TOTAL_PLAY_TIME: " + Play.Msg(StrKey.GUI_TOTAL_PLAY_TIME), shown);
		// Only the hours and minutes are fixed; the seconds depend on how long the run took.
		Assert.Contains("PopupMgr/Record/txtPlayTime: 2:00:", shown);
		Assert.Contains("PopupMgr/Record/txtMonsterKills: " + ((LargeFloat)UserData.record.totalMonsterKillCount).ToIntString(), shown);
		Assert.Contains("PopupMgr/Record/txtTotalGold: " + UserData.money.TotalGold.ToIntString(), shown);
		Assert.Contains("PopupMgr/Record/txtTotalLevel: 4", shown);
		Assert.Contains("PopupMgr/Record/txtRebornCount: 2", shown);
		Assert.Contains("PopupMgr/Record/txtRelicCount: 1", shown);
		Assert.Contains("PopupMgr/Record/txtBoxes: 7", shown);
		Assert.Contains("PopupMgr/Record/txtCriChance: 5%", shown);
		Assert.Contains("PopupMgr/Record/txtRecentMonsters: " + string.Join(", ", UserData.record.lastKillMonster.ToArray()), shown);
	}

	[Fact]
	public void TheGameSavesItselfEveryFiveMinutesAndOnQuitAndARestartGoesOnFromThere()
	{
		Play.NewGame();
		Host.Exec("wait 280");						// the first lessons end; the heroes wait for the skill lesson
		UserData.money.AddGold((LargeFloat)1000000);
		Assert.True((LargeFloat)Play.Saved().gold < (LargeFloat)1000000);
		// 280 + 30 = 310 s passes the five-minute mark at 300 s, so the timed save now holds the
		// gold.
		Host.Exec("wait 30");
		Assert.True((LargeFloat)Play.Saved().gold >= (LargeFloat)1000000);

		UserData.money.AddGold((LargeFloat)1000000);
		MapPoint where = UserData.record.playerPosition;
		// No timed save falls between this gold and the restart, so the second million can reach
		// the save only when the game quits.
		Play.Restart();

		Assert.True(UserData.money.Gold >= (LargeFloat)2000000);
		Assert.Equal(where, UserData.record.playerPosition);
		// The reloaded game resumes in play rather than at the title.
		Assert.Equal(GameState.Play, GameMgr.Instance.state);
	}
}

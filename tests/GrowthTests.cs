/*
 * Each test drives a running game only through Host.Exec commands (calls, waits, scrolls) and then
 * checks the mines, heroes and money kept in UserData. The helpers set the stage: a new game is
 * held at the skill lesson, mines are bought and caught, and the Home menu is refreshed so their
 * rows exist. Rows are then found by the host's "Type#n" names. To skip real time, the tests move
 * a timer field (endTime, getExpTime, escapeTime) into the past and wait about a second so the
 * game's own loop acts on it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Mines in the Home menu (work, pay, upgrades, auto-mining, escapes and catches) and training.
/// </summary>
public class GrowthTests
{
	/// <summary>A new game held at the lesson on skills, where the fight waits and no coin comes in.</summary>
	static void QuietGame()
	{
		Play.NewGame();
		// Waits one second at a time, up to 30 seconds, for the tutorial to reach UseSkill; the
		// assert below fails the test if it never gets there.
		for (int i = 0; i < 30 && TutorialMgr.Instance.CurrentKey != TutorialKey.UseSkill; i++) Host.Exec("wait 1");
		Assert.Equal(TutorialKey.UseSkill, TutorialMgr.Instance.CurrentKey);
	}

	/// <summary>Mines 1..n opened and their monsters caught, shown in the Home menu.</summary>
	static Job[] Mines(int n)
	{
		// The index i - 1 relies on allList holding only the mines bought here, in buying order;
		// Catch makes each mine workable.
		for (int i = 1; i <= n; i++) { UserData.job.BuyJob(i); UserData.job.allList[i - 1].Catch(); }
		// Without this refresh the Home rows for the new mines would not exist, and Row could not
		// find them.
		Host.Exec("call MenuMgr RefreshHomeMenu");
		return UserData.job.allList.ToArray();
	}

	/// <summary>The host's name for the Home row that shows this mine, or for hero's training row.</summary>
	static string Row(Job job) { return Play.Spec<HomeListItem>(h => h.Data == job); }

	/// <summary>
	/// Unlike Row, which matches a row by its data, this takes hero as the position among the
	/// TrainingListItem components the host finds.
	/// </summary>
	static string Trainee(int hero) { return "TrainingListItem#" + hero; }

	[Fact]
	public void AMinePaysEachCycleTripledByTheBuffAndUpgradesByOneTenAndHundred()
	{
		QuietGame();
		Job mine = Mines(1)[0];
		// Adding the difference sets gold to exactly 100000, whatever the lesson left behind.
		UserData.money.AddGold(100000 - UserData.money.Gold);

		Host.Exec("call " + Row(mine) + " OnClick");
		Assert.True(mine.IsActive);
		mine.endTime = DateTime.Now.AddSeconds(-1);				// the 10 s cycle has run out
		// A little over a second, so the game's loop notices the finished cycle and pays.
		Host.Exec("wait 1.1");
		Assert.False(mine.IsActive);
		// At level 1 a cycle pays 1 gold: 100000 becomes 100001.
		Assert.Equal((LargeFloat)100001, UserData.money.Gold);

		UserData.money.BuyGoldMultiplier(TimeSpan.FromHours(1));
		Host.Exec("call " + Row(mine) + " OnClick");
		mine.endTime = DateTime.Now.AddSeconds(-1);
		Host.Exec("wait 1.1");
		// The same cycle under the buff pays 3: 100001 becomes 100004.
		Assert.Equal((LargeFloat)100004, UserData.money.Gold);

		Host.Exec("call " + Row(mine) + " UpgardeAccStart");		// a tap: press and release
		Host.Exec("call " + Row(mine) + " UpgradeAccEnd");
		Assert.Equal(2, mine.level);
		Host.Exec("call " + Row(mine) + " OnClickUpgrade10");
		Host.Exec("call " + Row(mine) + " OnClickUpgrade100");
		Assert.Equal(112, mine.level);
		// The steps go 1 to 2 for 50 gold, 2 to 12 for 775 and 12 to 112 for 35250.
		Assert.Equal((LargeFloat)(100004 - 50 - 775 - 35250), UserData.money.Gold);
		Assert.Contains("/levelLabel: 112", Host.Exec("show"));
	}

	[Fact]
	public void AutoMiningIsBoughtWithCashThenWithGoldAndPaysEveryCycle()
	{
		QuietGame();
		Job[] mines = Mines(2);
		UserData.money.AddCash(50);
		// Gold is set to exactly the gold price shown for the second mine, so buying it leaves 0.
		UserData.money.AddGold(12500 - UserData.money.Gold);

		Host.Exec("call AutoJobShop OnClickCash");
		Assert.True(mines[0].IsAuto && mines[0].IsActive);
		Assert.Equal((LargeFloat)0, UserData.money.Cash);
		Assert.Contains("autoShop/goldCostText: 12,500", Host.Exec("show"));	// the next mine in line

		Host.Exec("call AutoJobShop OnClickGold");
		Assert.True(mines[1].IsAuto && mines[1].IsActive);
		Assert.Equal((LargeFloat)0, UserData.money.Gold);

		// Three full cycles fit in the past 25 seconds, and each pays 1 gold, which is why the
		// balance reads 3. The mine then keeps working by itself.
		mines[0].endTime = DateTime.Now.AddSeconds(-25);			// three 10 s cycles are over
		Host.Exec("wait 1.1");
		Assert.Equal((LargeFloat)3, UserData.money.Gold);
		Assert.True(mines[0].IsActive);
	}

	[Fact]
	public void AWorkerEscapesAfterLongIdlingAndIsCaughtAndAnEmptyMineIsCaughtAnew()
	{
		Play.NewGame();
		Job mine = Mines(1)[0];
		Host.Exec("wait 1201");									// 20 minutes without a touch
		Assert.Equal(MineState.Escape, mine.state);
		Host.Exec("call " + Row(mine) + " OnClick");
		Assert.Equal(MineState.Normal, mine.state);
		Host.Exec("wait 2");									// the escape popup ends
		Assert.Contains("Achieve/txtTitle: 初めての脱走", Host.Exec("show"));

		mine.Escape(DateTime.Now);								// the working loop takes up an escaped mine as the game starts
		// The flag is cleared here so the final assert shows that the catch does not set it.
		UserData.record.achieveData.complete[(int)AchievementKey.FIRST_RUNAWAY] = false;	// a catch is no escape
		Play.Restart();
		// After the restart the job list is loaded again, so the old Job reference is stale.
		mine = UserData.job.allList[0];
		Assert.Equal(MineState.Escape, mine.state);
		mine.escapeTime = DateTime.Now.AddMinutes(-6);			// not caught within 5 minutes
		Host.Exec("wait 1.1");
		// Once the 5 minutes are over, the escaped worker is gone and the mine stands empty.
		Assert.Equal(MineState.Empty, mine.state);

		Host.Exec("call " + Row(mine) + " OnClicCatch");
		Host.Exec("wait 1");
		Assert.True(EventMgr.Instance.evtCatch.gameObject.activeSelf);
		Assert.Equal(new Vector3(-1, 1, 1), EventMgr.Instance.evtCatch.aniMon.transform.localScale);	// facing left, upright
		Host.Exec("wait 10");
		Assert.Equal(MineState.Normal, mine.state);
		Assert.False(EventMgr.Instance.evtCatch.gameObject.activeSelf);
		Assert.False(EventMgr.Instance.imgBlank.gameObject.activeSelf);	// every event is over
		Assert.False(UserData.record.achieveData.complete[(int)AchievementKey.FIRST_RUNAWAY]);
	}

	[Fact]
	public void ACatchGoesToTheMineTappedThoughItsRowIsScrolledAway()
	{
		Play.NewGame();
		// None of them is caught, so each one is shown with its catch button.
		for (int i = 1; i <= 8; i++) UserData.job.BuyJob(i);				// eight mines to be caught
		Host.Exec("call MenuMgr RefreshHomeMenu");
		Job first = UserData.job.allList[0];
		Host.Exec("call " + Row(first) + " OnClicCatch");
		Host.Exec("scroll HomeMenu 600");									// its row now shows another mine
		Host.Exec("wait 6");
		Assert.Equal(MineState.Normal, first.state);
		// Only the tapped mine is caught, not the one that scrolled into its row.
		Assert.Single(UserData.job.allList.FindAll(j => j.state == MineState.Normal));
	}

	[Fact]
	public void TrainingGivesExperienceOverTimeLevelsHeroesUpAndPromotesThem()
	{
		QuietGame();
		// 20 gold is exactly one training upgrade, so gold is 0 afterwards.
		UserData.money.AddGold(20 - UserData.money.Gold);
		Play.Open(TutorialKey.Training, MenuMgr.MenuType.Traning);
		Host.Exec("wait 2");
		HeroData hero = UserData.heroses.list[0];

		Host.Exec("call " + Trainee(0) + " TrainingStart");
		Host.Exec("call " + Trainee(0) + " OnClickUpgradeTraning");
		Assert.Equal(2, hero.training.level);
		Assert.Equal((LargeFloat)0, UserData.money.Gold);
		// Setting the time to now ends the current cycle; the short wait lets the loop give the
		// experience.
		hero.training.getExpTime = DateTime.Now;		// the cycle is over
		Host.Exec("wait 0.6");
		Assert.Equal(2, hero.level);
		Assert.False(hero.training.IsActive);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<TrainingEvent>());

		hero.level = hero.maxLevel;
		// One point short at max level: the next cycle promotes the hero to Expert and sets the
		// level back to 1.
		hero.curExp = hero.maxExp - 1;
		Host.Exec("call " + Trainee(0) + " TrainingStart");
		hero.training.getExpTime = DateTime.Now;
		Host.Exec("wait 0.6");
		Assert.Equal(HeroGrade.Expert, hero.grade);
		Assert.Equal(1, hero.level);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PromotionEvent>());
		// The promotion effect removes itself within 8 seconds.
		Host.Exec("wait 8");
		Assert.Null(UnityEngine.Object.FindObjectOfType<PromotionEvent>());
		Assert.Contains("/heroTypeName: 炎の エキスパート", Host.Exec("show"));
	}

	[Fact]
	public void HiredTrainingShowsThePrincessCheeringEachLevelUpUnderEvenlyScrollingStars()
	{
		QuietGame();
		HeroData hero = UserData.heroses.list[0];
		UserData.heroses.BuyAutoTime(TimeSpan.FromHours(1));			// the shop's product
		Play.Open(TutorialKey.Training, MenuMgr.MenuType.Traning);
		Host.Exec("wait 2");
		// One point short, so the next hired cycle levels the hero up.
		hero.curExp = hero.maxExp - 1;
		hero.training.getExpTime = DateTime.Now;
		Host.Exec("wait 2");
		Assert.Equal(2, hero.level);
		UISpriteAni princess = UnityEngine.Object.FindObjectOfType<Princess>().ani;
		Assert.Same(princess.ani01[0], princess.img.overrideSprite);	// the cheer over, her idle clip again
		ScrollStar stars = UnityEngine.Object.FindObjectOfType<ScrollStar>();
		Host.Exec("wait 150");											// each tile has gone round once
		// The precision 1 lets the tile spacing drift by up to 0.05 from xSize.
		Assert.Equal(stars.xSize, stars.bgs[1].localPosition.x - stars.bgs[0].localPosition.x, 1);
	}

	[Fact]
	public void UpgradesAndBuysRefusedForGoldCashOrMaxLevelSpendNothing()
	{
		QuietGame();
		Job mine = Mines(1)[0];
		UserData.money.AddGold(1000 - UserData.money.Gold);

		// 1000 gold is too little for a 100-level upgrade, so the upgrade is refused and nothing
		// is spent.
		Host.Exec("call " + Row(mine) + " OnClickUpgrade100");
		Host.Exec("call AutoJobShop OnClickCash");
		Assert.Equal(1, mine.level);
		Assert.False(mine.IsAuto);
		// Level 300 counts as the top, so the single upgrade below is refused.
		mine.level = 300;
		Host.Exec("call " + Row(mine) + " UpgardeAccStart");
		Host.Exec("call " + Row(mine) + " UpgradeAccEnd");
		Assert.Equal(300, mine.level);

		Play.Open(TutorialKey.Training, MenuMgr.MenuType.Traning);
		Host.Exec("wait 2");
		HeroData hero = UserData.heroses.list[0];
		hero.training.level = TrainingData.MAX_LEVEL;
		Host.Exec("call " + Trainee(0) + " OnClickUpgradeTraning");
		Assert.Equal(TrainingData.MAX_LEVEL, hero.training.level);
		Assert.Equal((LargeFloat)1000, UserData.money.Gold);
		// With gold at 0, an upgrade from level 1 is refused for lack of gold instead of for max
		// level.
		UserData.money.AddGold(-UserData.money.Gold);
		hero.training.level = 1;
		Host.Exec("call " + Trainee(0) + " OnClickUpgradeTraning");
		Assert.Equal(1, hero.training.level);

		// The text of all three refusals is still shown when this output is read.
		string shown = Host.Exec("show");
		Assert.Contains(": ゴールドが足りません", shown);
		Assert.Contains(": 宝石が足りません", shown);
		Assert.Contains(": 最大レベルです", shown);
	}
}

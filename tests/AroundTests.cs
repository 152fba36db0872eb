using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs around the fight: the start, the return after time away, reborn, the shop and video ads.
/// </summary>
public class AroundTests
{
	static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

	[Fact]
	public void ASecondRunSkipsThePrologueAndMainWithoutDataFallsBackToTheTitle()
	{
		Play.NewGame();
		Play.Restart();
		Assert.DoesNotContain("TitleMgr/prologue", Host.Exec("show"));
		Assert.Contains("StageMgr/txtStageNumber: 1 F", Host.Exec("show"));

		// The program started on the Main scene, with nothing loaded yet.
		Host.Exec("quit");
		Play.Fresh();
		UserData.SetLoadComple(false);
		Player.Reset();
		Scenes.Register();
		Player.LoadScene("Main");
		Host.Exec("wait 2");
		Assert.Equal("Title", Player.LoadedLevel);
		Assert.Equal("ok", Host.Exec("call TitleMgr TouchStart"));
		Host.Exec("wait 2");
		Assert.Contains("StageMgr/txtStageNumber: 1 F", Host.Exec("show"));
	}

	/// <summary>A caught mine working on its own and a hero training, both finished while away.</summary>
	static Job Arrange(double hoursAway)
	{
		if (UserData.job.Count == 0) UserData.job.BuyJob(1);
		Job job = UserData.job.allList[0];
		job.state = MineState.Normal;
		job.IsAuto = true;
		job.IsActive = true;
		job.endTime = DateTime.Now.AddHours(-hoursAway);
		UserData.heroses.list[0].training.Start();
		UserData.heroses.list[0].training.getExpTime = DateTime.Now.AddHours(-hoursAway);
		UserData.record.lastUpdatePlayTime = DateTime.Now.AddHours(-hoursAway);
		return job;
	}

	[Fact]
	public void ComingBackPaysTheMinesAndTrainingAndRestoresTheBuffs()
	{
		Play.NewGame();
		Job job = Arrange(3.5);
		LargeFloat pay = job.GoldOutput * (LargeFloat)(1 + 3 * 5);		// one cycle, then 5 times the output an hour
		LargeFloat exp = UserData.heroses.list[0].training.OneCycleExp;
		UserData.record.buffDoubleSpeed.Buy(1, TimeSpan.FromMinutes(10));
		UserData.money.BuyGoldMultiplier(TimeSpan.FromHours(1));
		Play.Restart();

		Assert.Equal(pay, UserData.money.Gold);
		Assert.Equal(exp, UserData.heroses.list[0].curExp);
		Assert.Contains("PopupMgr/StartEvent/txtGold: " + pay.ToIntString(), Host.Exec("show"));
		Host.Exec("wait 2");
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Equal(2, Host.Exec("show").Split('\n').Count(l => l.StartsWith("GameMgr/buffTimerMgr/")));
		Host.Exec("call SleepEventPop Close");
		Host.Exec("wait 1");
		Assert.DoesNotContain("PopupMgr/StartEvent/", Host.Exec("show"));
	}

	[Fact]
	public void LongAbsencesLetAWorkerEscapeOrEmptyAMineUnlessAnItemBoxIsSpent()
	{
		Play.NewGame();
		Job job = Arrange(9.5);
		Play.Restart();
		Assert.Equal(MineState.Escape, UserData.job.allList[0].state);

		job = Arrange(11);
		Play.Restart();
		Assert.Equal(MineState.Empty, UserData.job.allList[0].state);
		Assert.True(Find<WorkingMgr>().sEvtPop.objs[1].activeSelf);			// the loss panel

		job = Arrange(25);
		UserData.record.AddShopItemCount((int)ShopType.NoEmpty, 1);
		LargeFloat gold = UserData.money.Gold + job.GoldOutput * (LargeFloat)(1 + 9 * 5);	// a day away pays the most hours
		Play.Restart();
		Assert.Equal(MineState.Normal, UserData.job.allList[0].state);
		Assert.Equal(gold, UserData.money.Gold);
		Assert.Equal(0, (int)UserData.record.GetShopItemCount((int)ShopType.NoEmpty));
		Assert.True(Find<WorkingMgr>().sEvtPop.objs[2].activeSelf);			// the insurance panel

		// While the game runs, the time of the last play moves on: a restart is no time away.
		Arrange(3).IsActive = false;										// resting: only hours away would pay it
		Host.Exec("wait 2");
		Play.Restart();
		Assert.DoesNotContain("PopupMgr/StartEvent/", Host.Exec("show"));
	}

	[Fact]
	public void RebornTradesTheProgressForStarsAndBuildsMainAgain()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Training, MenuMgr.MenuType.Traning);
		Host.Exec("call TrainingListCtrl OnClickReborn");					// floor 1: too early
		Assert.Contains(Play.Msg(StrKey.SYS_NOT_ENOUGH_REBORN_CONDITION), Host.Exec("show"));
		UserData.record.currentFloor = 12;
		UserData.money.AddGold((LargeFloat)1000);
		UserData.heroses.list[0].weapon.Load(5, 1);						// promoted once
		string points = UserData.relic.GetTotalRebornPoint().ToIntString();
		Host.Exec("call TrainingListCtrl OnClickReborn");
		Host.Exec("wait 1");
		Assert.Contains("PopupMgr/Reborn/txtTotalBonus: " + points, Host.Exec("show"));

		Assert.Equal("ok", Host.Exec("call GameMgr Reborn"));				// the popup's confirm button
		WeaponData weapon = UserData.heroses.list[0].weapon;				// the first weapon again, with its name and cap
		Assert.Equal((1, StrMgr.Instance.GetWeaponName(1), WeaponInfo.GetData(1).maxLevel), (weapon.id, weapon.name, weapon.maxLevel));
		Assert.Contains("\"star\":\"" + points + "\"", PlayerPrefs.GetString("SAVE_DATA"));
		Host.Exec("wait 8");
		Assert.Contains("PopupMgr/RebornResult/txtPoint: " + points, Host.Exec("show"));
		MoneyData before = UserData.money;
		Host.Exec("call RebornResultPop Close");							// to Loading, then Main
		Host.Exec("wait 2");
		Assert.Equal("Main", Player.LoadedLevel);
		Assert.NotSame(before, UserData.money);							// read again from the save
		Assert.Equal(points, UserData.money.Star.ToIntString());
		Assert.Equal((LargeFloat)0, UserData.money.Gold);
		Assert.Equal(1, (int)UserData.record.currentFloor);
		Assert.Equal(1, (int)UserData.record.rebornCount);
		Assert.Contains("GameMgr/starText: " + points, Host.Exec("show"));
	}

	/// <summary>The row of that product in the shop's list, scrolled into view.</summary>
	static ShopItem Row(int id)
	{
		for (int y = 0; y < 2000; y += 360)
		{
			Host.Exec("scroll ShopMenu " + y);
			ShopItem row = UnityEngine.Object.FindObjectsOfType<ShopItem>().FirstOrDefault(r => r.GetData().productID == id);
			if (row != null) return row;
		}
		return null;
	}

	/// <summary>The row's buy button: it hands its row to the shop.</summary>
	static void Buy(int id)
	{
		ShopItem row = Row(id);
		Assert.Equal("ok", Host.Exec("call ShopMenu OnClickBuyBtn " + Play.Spec<ShopItem>(r => r == row)));
	}

	static void OpenShop()
	{
		Play.Open(TutorialKey.MineDesc, MenuMgr.MenuType.Shop);
		Host.Exec("wait 1");
	}

	[Fact]
	public void TheShopSellsABuffForCash()
	{
		Play.NewGame();
		OpenShop();
		UserData.money.AddCash(100);
		Buy(12);															// attack speed x2 (the game runs 1.5 times faster)
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Equal((LargeFloat)50, UserData.money.Cash);
		Assert.Contains("GameMgr/cashText: 50", Host.Exec("show"));
	}

	[Fact]
	public void EachProductForCashGivesItsEffect()
	{
		Play.NewGame();
		OpenShop();
		UserData.money.AddCash(1000);
		UserData.money.AddStar((LargeFloat)50);
		UserData.money.SetStar((LargeFloat)10);							// 40 stars spent on a relic
		UserData.relic.list.Add(new RelicData.Relic(RelicInfo.GetRelicData(UserData.relic.NextRelicID)));
		UserData.heroses.list[0].skill.state = SkillState.CoolDown;
		foreach (int id in new[] { 14, 6, 2, 3, 15, 1, 18 }) Buy(id);

		Assert.True(UserData.record.buffSmartPath.IsRun());
		Assert.Equal(3, UserData.money.GetGoldOutputMultiplier(DateTime.Now));
		Assert.True(UserData.heroses.list[3].training.GetAutoRemainTime() > TimeSpan.FromHours(5.9));	// 3 h, doubled
		Assert.Equal(SkillState.Ready, UserData.heroses.list[0].skill.state);
		Assert.Equal((LargeFloat)50, UserData.money.Star);
		Assert.Empty(UserData.relic.list);
		Assert.Equal(1, (int)UserData.record.GetShopItemCount(18));
		Assert.Equal((LargeFloat)(1000 - 50 - 150 - 100 - 100 - 30 - 300 - 100), UserData.money.Cash);
		Assert.Contains("\"18\":1", PlayerPrefs.GetString("SAVE_DATA"));
	}

	[Fact]
	public void ABuyIsRefusedWithoutCashOrWhileItsBuffRunsAndInAppPurchasesStayUnpaid()
	{
		Play.NewGame();
		OpenShop();
		Buy(12);															// no cash yet
		Assert.False(UserData.record.buffDoubleSpeed.IsRun());
		UserData.money.AddCash(100);
		Buy(12);
		Buy(12);															// a running buff is not sold twice
		Assert.Equal((LargeFloat)50, UserData.money.Cash);

		Buy(7);															// the store answers unpaid
		Assert.Equal((LargeFloat)50, UserData.money.Cash);
		DRARIRAInapp.PayNextPurchaseForTest();
		Buy(7);
		Assert.Equal((LargeFloat)350, UserData.money.Cash);
	}

	static void AdsSeenToday(int count, DateTime day)
	{
		PlayerPrefs.SetString("AD_PLAY_COUNT", JsonMapper.ToJson(new ADPlayMgr.ADCountData { lastPlayTime = day, adCount = count }));
		Play.Restart();
		OpenShop();
	}

	[Fact]
	public void VideoAdsGiveShopItemsUpToASavedDailyCap()
	{
		Play.NewGame();
		OpenShop();
		Buy(17);															// smart path for a video
		Assert.True(UserData.record.buffSmartPath.IsRun());
		UserData.heroses.list[0].skill.state = SkillState.CoolDown;
		Buy(16);
		Assert.Equal(SkillState.Ready, UserData.heroses.list[0].skill.state);
		UserData.heroses.list[0].skill.state = SkillState.CoolDown;
		Buy(16);															// the item's cooldown runs
		Assert.Equal(SkillState.CoolDown, UserData.heroses.list[0].skill.state);

		Assert.Equal(2, JsonMapper.ToObject<ADPlayMgr.ADCountData>(PlayerPrefs.GetString("AD_PLAY_COUNT")).adCount);
		Play.Restart();
		OpenShop();
		Assert.True(Row(16).GetData().GetRemainCoolTime(DateTime.Now) > TimeSpan.FromMinutes(29));

		AdsSeenToday(70, DateTime.Now);
		Buy(10);
		Assert.False(UserData.record.buffDoubleSpeed.IsRun());
		Assert.Contains(Play.Msg(StrKey.SYS_AD_ORING_01), Host.Exec("show"));
		AdsSeenToday(70, DateTime.Now.AddDays(-1));							// a new day
		Buy(10);
		Assert.True(UserData.record.buffDoubleSpeed.IsRun());
	}
}

using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>
/// The rules that hero growth, mines, weapons, relics and the collection rest on, read straight
/// from the player's data after UserData.SetDefault.
/// </summary>
public class PlayerDataTests
{
	public PlayerDataTests()
	{
		UserData.SetDefault();
	}

	[Fact]
	public void HeroesLevelUpPromoteAtTheLastLevelAndStopAtTheTop()
	{
		HeroData hero = UserData.heroses.list[0];
		bool isPromotion;

		Assert.Equal(1, hero.AddExp(10, out isPromotion));		// Beginner level 1 needs 10
		Assert.Equal(2, hero.level);
		Assert.False(isPromotion);

		Assert.Equal(20, hero.AddExp(1000, out isPromotion));	// 630 to leave Beginner 20, 350 for Expert 1
		Assert.True(isPromotion);
		Assert.Equal(HeroGrade.Expert, hero.grade);
		Assert.Equal(2, hero.level);
		Assert.Equal(5, hero.heroId);
		Assert.Equal(HeroInfo.GetAtk(HeroType.Flame, HeroGrade.Expert, hero.level), hero.atk);

		hero.AddExp((LargeFloat)1e12, out isPromotion);
		Assert.True(hero.IsLastMaxLevel());
		Assert.Equal(0, hero.AddExp(1000, out isPromotion));
		Assert.Equal((LargeFloat)0, hero.curExp);
		Assert.Equal(3 + 0 + 0 + 0, UserData.heroses.GetTotalGrade());

		UserData.heroses.Reborn();
		Assert.Equal(HeroGrade.Beginner, hero.grade);
		Assert.Equal(4, UserData.heroses.GetTotalLevel());
	}

	[Fact]
	public void AttackAddsTheWeaponAndFollowsRelicsAndCurses()
	{
		HeroData hero = UserData.heroses.list[1];
		LargeFloat plain = hero.atk + hero.weapon.atk;
		Assert.Equal(plain, hero.GetAtk());

		UserData.relic.heroAtkRatio[1] = 1.5f;
		Assert.Equal(plain * 1.5f, hero.GetAtk());

		hero.debuffAtkDown.SetValue(0.5f);
		hero.debuffAtkDown.Start(DateTime.Now, new TimeSpan(0, 0, 40));
		Assert.Equal(plain * 0.75f, hero.GetAtk());
		UserData.heroses.Reborn();
		Assert.Equal(plain * 1.5f, hero.GetAtk());
	}

	[Fact]
	public void WeaponsPromoteAtTheirLastLevelUntilTheLastGrade()
	{
		WeaponData weapon = UserData.heroses.list[2].weapon;		// Light: weapon 3
		bool isPromotion = false;
		for (int i = 1; i < WeaponInfo.MAX_LEVEL; i++)
			weapon.LevelUp(out isPromotion);
		Assert.False(isPromotion);
		Assert.True(weapon.LevelUp(out isPromotion));
		Assert.True(isPromotion);
		Assert.Equal(7, weapon.id);
		Assert.True(UserData.collection.weapon.isComplete[2, 1]);
		Assert.True(WeaponInfo.GetAtk(7, 1) > WeaponInfo.GetAtk(3, WeaponInfo.MAX_LEVEL));

		WeaponData last = new WeaponData(80, WeaponInfo.MAX_LEVEL);
		Assert.False(last.LevelUp(out isPromotion));
		Assert.Equal((LargeFloat)(-1), last.GetUpgradeCost());
		Assert.Equal(20, WeaponInfo.GetGrade(80));
	}

	[Fact]
	public void MinesOpenByFloorAreCaughtAndPayPerCycle()
	{
		JobData jobs = UserData.job;
		Assert.False(jobs.BuyJob(2));							// mine 1 first
		Assert.True(jobs.BuyJob(1));
		Assert.False(jobs.BuyJob(1));
		Job job = jobs.allList[0];
		Assert.Equal(MineState.Empty, job.state);

		job.Start();
		Assert.False(job.IsActive);								// nothing works before the catch
		job.Catch();
		job.Start();
		Assert.True(job.IsActive);

		DateTime later = job.endTime.AddSeconds(25);			// 10 s cycles
		Assert.Equal(1, job.CheckTime(later));					// by hand: one cycle, then idle
		Assert.False(job.IsActive);

		Assert.Same(job, jobs.GetAutoShopData());
		jobs.BuyAutoJob(job);
		Assert.Null(jobs.GetAutoShopData());
		Assert.Equal(3, job.CheckTime(job.endTime.AddSeconds(25)));
		Assert.True(job.IsActive);

		Assert.True(job.LevelUp(10));
		Assert.Equal(JobInfo.GetGoldOutput(1, 11), job.GoldOutput);
		Assert.Equal(JobInfo.MAX_LEVEL - 11, job.GetMaxLevelUpCnt());

		for (int floor = 2; floor <= 30; floor++)
			jobs.BuyJob(floor);
		Assert.False(jobs.BuyJob(31));
		Assert.True(jobs.IsChangeable(0, 31));
		Assert.True(jobs.ChangeJob(0, 31));
		Assert.False(jobs.IsChangeable(0, 31));
		Assert.Equal(31, job.id);
		Assert.Equal(11, job.level);
		Assert.False(job.IsAuto);

		jobs.Reborn();
		Assert.Equal(0, jobs.Count);
	}

	[Fact]
	public void WorkersEscapeAndOnlyFinishedWorkIsPaidOnReturn()
	{
		JobData jobs = UserData.job;
		jobs.BuyJob(1);
		jobs.BuyJob(2);
		Assert.Null(jobs.SetRandomEscape());						// no caught worker yet
		jobs.allList[0].Catch();
		jobs.allList[1].Catch();
		jobs.BuyAutoJob(jobs.allList[1]);
		jobs.allList[0].Start();

		DateTime now = DateTime.Now.AddMinutes(1);
		LargeFloat paid = jobs.CheckTimeWhenFirstLoading(now);
		Assert.Equal(jobs.allList[0].GoldOutput + jobs.allList[1].GoldOutput, paid);
		Assert.False(jobs.allList[0].IsActive);
		Assert.True(jobs.allList[1].endTime > now);
		Assert.Equal(jobs.allList[1].GoldOutput, jobs.GetTotalAutoGoldOutput());

		Job escaped = jobs.SetRandomEscape();
		Assert.Equal(MineState.Escape, escaped.state);
		Assert.Equal(new List<Job> { escaped }, jobs.GetEscapeList());
		Assert.Equal(0, escaped.CheckTime(now.AddHours(1)));
		escaped.Empty();
		Assert.Equal(1, jobs.GetEmptyCount());
	}

	[Fact]
	public void CappedRelicsNeverCutAWholeHundredPercentAndPricesRise()
	{
		foreach (int id in RelicInfo.GetIDList())
		{
			RelicInfo.Data info = RelicInfo.GetRelicData(id);
			Assert.Equal(id, info.id);
			if (info.maxLevel != -1)
				Assert.True(info.GetValue(info.maxLevel) < 100f, "relic " + id);
			Assert.True(info.GetLevelUpCost(2) > info.GetLevelUpCost(1));
		}
		for (int i = 1; i < 20; i++)
			Assert.True(RelicInfo.GetBuyCost(i) > RelicInfo.GetBuyCost(i - 1));

		RelicData.Relic relic = UserData.relic.BuyRelic();
		Assert.True(UserData.relic.NextRelicID != (int)relic.relicID);
		UserData.collection.relic.Update();
		Assert.Equal(1, UserData.collection.relic.GetCompleteCnt());
		Assert.True(UserData.collection.relic.isComplete[(int)relic.relicID - 1]);
	}

	[Fact]
	public void CollectionStartsWithTheBeginnersAndCountsWhatIsMet()
	{
		Collection.CollectionData c = UserData.collection;
		Assert.Equal(4, c.hero.GetCompleteCnt());
		Assert.Equal(4, c.weapon.GetCompleteCnt());
		c.hero.Complete(HeroType.Water, HeroGrade.Beginner, HeroGrade.Master);
		Assert.Equal(6, c.hero.GetCompleteCnt());
		c.boss.Complete(34);
		Assert.Equal(1, c.boss.GetCompleteCnt());

		var parts = new Dictionary<ObscuredInt, ObscuredInt> { { 12, 1 }, { 17, 2 } };
		c.etc.count[11] = 1;
		c.etc.count[16] = 1;
		Assert.False(c.etc.CheckItems(parts));
		c.etc.count[16] = 2;
		Assert.True(c.etc.CheckItems(parts));
		c.etc.UseItems(parts);
		Assert.Equal(0, c.etc.GetCompleteCnt());

		Assert.True(UserData.itemData.AddItem("Mixture_4", InventoryData.MAX_COUNT));
		Assert.False(UserData.itemData.AddItem("Mixture_4", 1));
		Assert.True(UserData.itemData.UseItem("Mixture_4", 1));
		Assert.False(UserData.itemData.UseItem("Mixture_5", 1));

		Assert.True(UserData.coupon.UseCoupon(3));
		Assert.False(UserData.coupon.UseCoupon(3));
	}
}

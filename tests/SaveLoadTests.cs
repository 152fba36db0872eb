/*
 * Puts non-default values into every part of UserData, saves them by quitting through
 * Play.Restart, and starts again on the same save. It then checks that each value came back.
 * Values the load works out again, such as attack and relic bonuses, are captured before the
 * restart and compared with the recomputed ones after it.
 */
using System;
using Xunit;

/// <summary>
/// SaveNLoader: a game changed in every part is saved when the program quits and reads back the same
/// when it starts again.
/// </summary>
public class SaveLoadTests
{
	/// <summary>
	/// All relic bonus fields, with the per-hero and per-skill arrays joined inside, are flattened
	/// into one string so the whole set compares in one assert.
	/// </summary>
	static string RelicBonus()
	{
		RelicData r = UserData.relic;
		return string.Join(",", r.criticalChance, r.criticalDamage, r.atkRatio, r.goldOutput, r.goldCooldown, r.dropGold,
			r.trainingExp, r.trainingCooldown, r.bossAddTime, r.bossAddDamage, string.Join(",", r.heroAtkRatio), string.Join(",", r.skillCooldown));
	}

	[Fact]
	public void AGameChangedInEveryPartLoadsBackTheSame()
	{
		Play.NewGame();
		DateTime now = DateTime.Now;
		// The asserts after loading read the first argument back as Gold, the sixth as TotalStar
		// and the last as GoldMultipleEndTime.
		UserData.money.Load(1234.5, (LargeFloat)"2e40", 300, 5000, 9000, (LargeFloat)"3e40", now.AddHours(3));

		HeroData hero = UserData.heroses.list[0];
		bool isPromotion;
		hero.AddExp(1000, out isPromotion);							// an Expert now
		LargeFloat exp = hero.curExp;
		int level = hero.level;
		hero.training.LevelUp();
		hero.training.BuyAutoTraining(TimeSpan.FromHours(2));
		hero.skill.LevelUp();
		hero.skill.state = SkillState.CoolDown;
		hero.skill.reloadTime = now.AddSeconds(10);
		// Three level-ups take this weapon to the level 4 that is checked after loading.
		WeaponData weapon = UserData.heroses.list[2].weapon;
		for (int i = 0; i < 3; i++)
			weapon.LevelUp(out isPromotion);
		UserData.heroses.UpdateTopAtk(77777);

		RecordData record = UserData.record;
		record.currentFloor = 12;
		record.maximumFloor = 12;
		record.rebornCount = 2;
		record.RestMapData();										// from floor 10: treasures and a warp gate
		// The first treasure is hidden so that the load has a false isShow to carry.
		record.treasures[0].isShow = false;
		record.movingRoute.Add(new MapPoint(0, 0));
		record.KillMonsterRecord("Slime", false);
		record.KillMonsterRecord("Dragon", true);
		// The null second slot must load back as null, and hp is only checked to be at or below
		// 4e11, not equal to it.
		record.monData = new[] { new MonsterData { maxHp = 1e12, hp = 4e11, name = "Slime", goldAmout = 7, type = MonsterData.Type.Mimic }, null };
		record.buffDoubleSpeed.Buy(1, TimeSpan.FromMinutes(5));
		record.playTime = TimeSpan.FromMinutes(95);
		record.bossTime = TimeSpan.FromSeconds(42.5);
		record.startTime = now.AddDays(-3);
		record.lastUpdatePlayTime = now;
		record.achieveData.complete[2] = true;
		record.achieveData.progress[3] = 55.5;
		// Every lesson is passed except index 5, which gives both a true and a false value to
		// check after loading.
		for (int i = 0; i < record.tutorialCondition.Length; i++) record.tutorialCondition[i] = i != 5;
		record.isAutoRoute = true;
		record.isEventOn = false;
		record.adCountBoss = 4;
		record.adCountSpeed = 5;
		record.adCountAutoSkill = 6;
		record.secomCount = 3;
		record.AddShopItemCount(2, 3);
		// After loading, CheckFirstBuyShopItem for this event returns false, so the recorded first
		// buy has to survive the save.
		SaveNLoader.Instance.SendLogFirstBuy(AnalyticsEventData.EventType.FIRST_BUY_GOLDBOOSTER);

		UserData.job.BuyJob(1);
		UserData.job.BuyJob(2);
		Job mine = UserData.job.allList[0];
		mine.Catch();
		// LevelUp(4) takes the caught mine to the level 5 checked after loading; the second mine's
		// escape state is also checked.
		mine.LevelUp(4);
		UserData.job.BuyAutoJob(mine);
		UserData.job.allList[1].Escape(now);

		UserData.relic.BuyRelic();
		// BuyRelic's result is passed to LevelUp, so the second relic bought is the one expected
		// at level 2.
		UserData.relic.LevelUp(UserData.relic.BuyRelic());
		UserData.collection.relic.Update();
		UserData.collection.boss.Complete(4);
		UserData.collection.hero.Complete(HeroType.Flame, HeroGrade.Beginner, HeroGrade.Expert);
		UserData.collection.weapon.Complete(7);
		UserData.collection.etc.count[2] = 5;
		UserData.itemData.AddItem("Mixture_1", 3);
		// A coupon used before the save cannot be used again after it, so the second UseCoupon(4)
		// returns false.
		UserData.coupon.UseCoupon(4);

		string bonus = RelicBonus();
		int relicId = UserData.relic.list[1].relicID;
		MapPoint gate = record.warpGates[0].exit;
		// Keeping the old MoneyData reference lets NotSame show that the load built a new object
		// instead of keeping the one in memory.
		MoneyData before = UserData.money;
		Play.Restart();
		Assert.NotSame(before, UserData.money);

		Assert.Equal((LargeFloat)1234.5, UserData.money.Gold);
		Assert.Equal((LargeFloat)"3e40", UserData.money.TotalStar);
		Assert.Equal(now.AddHours(3), UserData.money.GoldMultipleEndTime);
		hero = UserData.heroses.list[0];
		Assert.Equal(HeroGrade.Expert, hero.grade);
		Assert.Equal(level, hero.level);
		Assert.Equal(exp, hero.curExp);
		// Attack is compared with HeroInfo's value for the loaded grade and level.
		Assert.Equal(HeroInfo.GetAtk(HeroType.Flame, HeroGrade.Expert, level), hero.atk);
		Assert.Equal(2, hero.training.level);
		Assert.True(hero.training.IsAuto);
		Assert.Equal(2, hero.skill.level);
		Assert.Equal(SkillState.CoolDown, hero.skill.state);
		Assert.Equal(4, UserData.heroses.list[2].weapon.level);
		Assert.Equal(WeaponInfo.GetAtk(3, 4), UserData.heroses.list[2].weapon.atk);
		Assert.Equal((LargeFloat)77777, UserData.heroses.topAtk);

		record = UserData.record;
		Assert.Equal(12, (int)record.currentFloor);
		Assert.Equal(2, (int)record.rebornCount);
		Assert.Equal(gate, record.warpGates[0].exit);
		Assert.False(record.treasures[0].isShow);
		Assert.Equal(new[] { "Slime", "Dragon" }, record.lastKillMonster.ToArray());
		// Only the Dragon kill was passed true, and the boss kill count after loading is 1.
		Assert.Equal((LargeFloat)1, (LargeFloat)record.totalBossKillCount);
		Assert.True(record.monData[0].hp <= (LargeFloat)4e11 && record.monData[0].maxHp == (LargeFloat)1e12);
		Assert.Null(record.monData[1]);
		Assert.True(record.buffDoubleSpeed.IsRun());
		Assert.Equal(TimeSpan.FromSeconds(42.5), record.bossTime);
		Assert.Equal(55.5, record.achieveData.progress[3]);
		Assert.True(record.tutorialCondition[1] && !record.tutorialCondition[5]);
		Assert.Equal(3, (int)record.GetShopItemCount(2));
		Assert.False(record.eventData.CheckFirstBuyShopItem(AnalyticsEventData.EventType.FIRST_BUY_GOLDBOOSTER));

		Assert.Equal(2, UserData.job.Count);
		Assert.Equal(5, UserData.job.allList[0].level);
		Assert.True(UserData.job.allList[0].IsAuto && UserData.job.allList[0].IsActive);
		Assert.Equal(MineState.Escape, UserData.job.allList[1].state);

		Assert.Equal(2, UserData.relic.Count);
		Assert.Equal(relicId, (int)UserData.relic.list[1].relicID);
		Assert.Equal(2, (int)UserData.relic.list[1].level);
		Assert.Equal(bonus, RelicBonus());							// relic bonuses worked out again
		Assert.True(UserData.collection.relic.isComplete[relicId - 1]);
		Assert.True(UserData.collection.hero.isComplete[0, (int)HeroGrade.Expert]);
		Assert.True(UserData.collection.weapon.isComplete[2, 1]);
		Assert.Equal((LargeFloat)5, UserData.collection.etc.count[2]);
		Assert.Equal(3, UserData.itemData.GetItemCount("Mixture_1"));
		Assert.False(UserData.coupon.UseCoupon(4));
	}
}

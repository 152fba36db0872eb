/*
 * Drives the weapon, skill, relic and mixture menus the way a player does. Each test starts a
 * game, unlocks and opens the menu with Play.Open or Play.Ready, presses buttons through the
 * host's "call" command, which answers "ok" when the call ran, then checks UserData and the lines
 * that "show" prints. Refusals are checked through Said, and the mixture tests go through Mix,
 * which supplies materials before each press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Growing the heroes with what the fights bring: weapons and their promotion, skills, relics
/// bought with stars, and mixtures made from the items found.
/// </summary>
public class GrowthMoreTests
{
	/// <summary>
	/// A refusal appears as a clone of the system message sample text, so the line holds the string
	/// StrMgr gives for the key. It only has to appear somewhere in the output.
	/// </summary>
	static void Said(StrKey key)
	{
		Assert.Contains("SystemMsgMgr/sampleText(Clone): " + Play.Msg(key), Host.Exec("show"));
	}

	[Fact]
	public void TenWeaponUpgradesPromoteTheWeaponAndShowTheWeaponPopup()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Weapon, MenuMgr.MenuType.WeaponNSkill);
		UserData.money.AddGold(6000);
		LargeFloat gold = UserData.money.Gold;
		// The ten presses together cost 5500 of the 6000 added, which the gold check below
		// measures.
		for (int i = 0; i < 10; i++) Assert.Equal("ok", Host.Exec("call WeaponItem OnClickUpgrade"));	// levels 2..10, then the promotion
		WeaponData weapon = UserData.heroses.list[0].weapon;
		Assert.Equal((5, 1), (weapon.id, weapon.level));
		Assert.Equal(gold - 5500, UserData.money.Gold);
		Assert.True(UserData.collection.weapon.isComplete[0, 1]);
		Host.Exec("wait 3");
		string shown = Host.Exec("show");
		Assert.Contains("PopupMgr/Weapon/textObjs/txtAtk: 95", shown);		// level 10 of the first weapon beside level 1 of the next
		Assert.Contains("PopupMgr/Weapon/textObjs/txtAtk: 100", shown);
		Assert.Contains("weaponItemPrefab/txtName: " + StrMgr.Instance.GetWeaponName(5), shown);

		Host.Exec("call PopupMgr Close");
		UserData.money.AddGold(100000);
		Assert.Equal("ok", Host.Exec("call WeaponItem UpgradeButtonDown"));		// held down: levels go on by themselves
		Host.Exec("wait 0.7");
		Host.Exec("call WeaponItem UpgradeButtonUp");							// let go with gold left
		// The (9, 9) pair depends on how many repeats fit into the 0.7 second wait, so a change to
		// the hold repeat rate changes the expected weapon.
		Assert.Equal((9, 9), (weapon.id, weapon.level));
		Host.Exec("wait 3");
		Assert.Contains("PopupMgr/Weapon/textObjs/txtAtk: 190", Host.Exec("show"));
	}

	[Fact]
	public void ASkillUpgradeSpendsGoldAndRaisesTheLevel()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Weapon, MenuMgr.MenuType.WeaponNSkill);
		UserData.money.AddGold(1000);
		LargeFloat gold = UserData.money.Gold;
		Assert.Equal("ok", Host.Exec("call SkillItem OnClickUpgrade"));
		Assert.Equal(2, UserData.heroses.list[0].skill.level);
		// One skill upgrade from level 1 costs 100, and the row then shows 130 as the price of the
		// next one.
		Assert.Equal(gold - 100, UserData.money.Gold);
		string shown = Host.Exec("show");
		Assert.Contains("skillItemPrefab/costObj/txtCost: 130", shown);
		Assert.Matches("skillItemPrefab/txtDescription: .*320.00%", shown);		// val1 is a percent of the attack
	}

	[Fact]
	public void WeaponAndSkillUpgradesAreRefusedWithoutGoldOrAtTheLastLevel()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Weapon, MenuMgr.MenuType.WeaponNSkill);
		UserData.money.AddGold(-UserData.money.Gold);
		Host.Exec("call WeaponItem OnClickUpgrade");
		Host.Exec("call SkillItem OnClickUpgrade");
		Said(StrKey.SYS_NOT_ENOUGH_GOLD);
		Assert.Equal(1, UserData.heroses.list[0].weapon.level);
		Assert.Equal(1, UserData.heroses.list[0].skill.level);

		UserData.money.AddGold(1000000);
		UserData.heroses.list[0].weapon.Load(77, WeaponInfo.MAX_LEVEL);			// the last weapon of the first hero
		UserData.heroses.list[0].skill.level = SkillInfo.MAX_LEVEL[0];
		Host.Exec("call WeaponItem OnClickUpgrade");
		Host.Exec("call SkillItem OnClickUpgrade");
		// Gold still at 1000000 shows that neither upgrade charged anything at the last level.
		Assert.Equal((LargeFloat)1000000, UserData.money.Gold);
		Said(StrKey.SYS_MAX_LEVEL);
		Assert.Equal((77, WeaponInfo.MAX_LEVEL), (UserData.heroses.list[0].weapon.id, UserData.heroses.list[0].weapon.level));
		Assert.Equal(SkillInfo.MAX_LEVEL[0], UserData.heroses.list[0].skill.level);
	}

	[Fact]
	public void RelicsAreBoughtWithStarsSwappedForCashAndUpgraded()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Reborn, MenuMgr.MenuType.Relic);
		UserData.money.AddStar(100);
		UserData.money.AddCash(300);
		// NextRelicID is read before buying because it is the id the purchase hands out; the buy
		// costs 10 of the 100 stars.
		int first = UserData.relic.NextRelicID;
		Assert.Equal("ok", Host.Exec("call RelicMenu OnClickBuyRelic"));
		Assert.Equal(first, (int)UserData.relic.list[0].relicID);
		Assert.Equal((LargeFloat)90, UserData.money.Star);
		Assert.True(UserData.collection.relic.isComplete[first - 1]);
		Assert.Contains("PopupMgr/Relic/txtName: " + StrMgr.Instance.GetRelicName(first), Host.Exec("show"));

		int second = UserData.relic.NextRelicID;
		// The swap costs all 300 cash, replaces the relic with the next id, and moves the
		// collection mark from the old relic to the new one.
		Assert.Equal("ok", Host.Exec("call GetRelicPopup OnClickChangeRelic"));
		Assert.Equal(second, (int)UserData.relic.list[0].relicID);
		Assert.Equal((LargeFloat)0, UserData.money.Cash);
		Assert.False(UserData.collection.relic.isComplete[first - 1]);
		Assert.True(UserData.collection.relic.isComplete[second - 1]);

		Host.Exec("call PopupMgr Close");
		// The upgrade costs 5 stars, taking the 90 left after the purchase down to 85.
		Assert.Equal("ok", Host.Exec("call RelicItem OnClickUpgrade"));
		Assert.Equal(2, (int)UserData.relic.list[0].level);
		Assert.Equal((LargeFloat)85, UserData.money.Star);
		Assert.Contains("RelicMenu/sampleItem(Clone)/levelText: 2", Host.Exec("show"));
	}

	[Fact]
	public void ASwapWithTheListScrolledRefreshesTheRowsInView()
	{
		// Relics with ids 1 to 8 are owned and the next id is set to 9 before the save, so the
		// list is long enough to scroll.
		Play.Ready(r => { for (int id = 1; id <= 8; id++) UserData.relic.list.Add(new RelicData.Relic(RelicInfo.GetRelicData(id))); UserData.relic.SetNextRelicID(9); });
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Relic);
		Host.Exec("scroll RelicMenu 1000");										// rows 6 to 11 in view
		UserData.money.AddStar(1000);
		UserData.money.AddCash(300);
		Host.Exec("call RelicMenu OnClickBuyRelic");
		Assert.Equal("ok", Host.Exec("call GetRelicPopup OnClickChangeRelic"));
		// The ninth relic sits at index 8, among the rows in view, so its row shows the new name
		// only if the visible rows were refreshed.
		Assert.Contains("RelicMenu/sampleItem(Clone)/titleText: " + StrMgr.Instance.GetRelicName(UserData.relic.list[8].relicID), Host.Exec("show"));
	}

	[Fact]
	public void RelicsAreRefusedWithoutStarsOrCash()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Reborn, MenuMgr.MenuType.Relic);
		UserData.record.tutorialCondition[(int)TutorialKey.StarPoint] = true;
		Host.Exec("call RelicMenu OnClickBuyRelic");
		Said(StrKey.SYS_NOT_ENOUGH_SOUL);
		Assert.Equal(0, UserData.relic.Count);

		// Ten stars is the price of one relic, so this buy succeeds and leaves no stars for the
		// upgrade below.
		UserData.money.AddStar(10);
		Host.Exec("call RelicMenu OnClickBuyRelic");
		int id = UserData.relic.list[0].relicID;
		Host.Exec("call GetRelicPopup OnClickChangeRelic");
		Said(StrKey.SYS_NOT_ENOUGH_CASH);
		Host.Exec("call PopupMgr Close");
		Host.Exec("call RelicItem OnClickUpgrade");
		// The swap and the upgrade were both refused: the same relic is still at level 1, and its
		// collection mark is kept.
		Assert.Equal((id, 1), ((int)UserData.relic.list[0].relicID, (int)UserData.relic.list[0].level));
		Assert.True(UserData.collection.relic.isComplete[id - 1]);

		UserData.money.AddStar(100000);
		UserData.money.AddCash(300);
		for (int i = 1; i < 20; i++) Host.Exec("call RelicMenu OnClickBuyRelic");	// all twenty owned
		LargeFloat stars = UserData.money.Star;
		// With all twenty owned, the swap and another buy still answer "ok" but change nothing, as
		// the count, stars and cash show.
		Assert.Equal("ok", Host.Exec("call GetRelicPopup OnClickChangeRelic"));		// none left to change to
		Assert.Equal("ok", Host.Exec("call RelicMenu OnClickBuyRelic"));
		Assert.Equal((20, stars, (LargeFloat)300), (UserData.relic.Count, UserData.money.Star, UserData.money.Cash));
	}

	[Fact]
	public void ARelicAtItsLastLevelShowsNoPriceAndSaysMaxLevel()
	{
		Play.Ready(r => { var top = new RelicData.Relic(RelicInfo.GetRelicData(1)); top.level = 30; UserData.relic.list.Add(top); });
		Host.Exec("call MenuMgr OnClickBtn " + (int)MenuMgr.MenuType.Relic);
		Assert.DoesNotContain("RelicMenu/sampleItem(Clone)/costObj/", Host.Exec("show"));
		Host.Exec("call RelicItem OnClickUpgrade");
		Said(StrKey.SYS_MAX_LEVEL);
		Assert.Equal(30, (int)UserData.relic.list[0].level);
	}

	// Drags the mixture list to the recipe's row, gives one set of its materials, and mixes it.
	static string Mix(int id, int sets = 1)
	{
		// Rows are 120 apart, so recipe 4 scrolls by 360 to bring its row into view.
		Host.Exec("scroll MixtureMenu " + 120 * (id - 1));
		// Part ids start at 1, so part p adds to count[p - 1]; with sets 0 nothing is given.
		foreach (int part in MixInfo.manual[id - 1].parts.Keys) UserData.collection.etc.count[part - 1] += sets;
		string name = StrMgr.Instance.GetMixtureName(id);
		// The row is found by its shown name. If no active MixItem matches, FindIndex gives -1 and
		// the spec becomes "MixItem#-1".
		return Host.Exec("call " + Play.Spec<MixItem>(r => r.txtName.text == name) + " OnClickMix");
	}

	[Fact]
	public void EachKindOfMixtureUsesItsItemsAndGivesItsEffect()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Reborn, MenuMgr.MenuType.Relic);
		Assert.Equal("ok", Host.Exec("call RelicNMixtureMenu OnClickToggle"));
		Assert.DoesNotContain("RelicNMixtureMenu/RelicMenu/", Host.Exec("show"));	// the mixture tab in place of the relics
		// A hero's skill is put into cooldown so that the mixture which readies it shows as Ready
		// afterwards.
		UserData.heroses.list[1].skill.state = SkillState.CoolDown;
		for (int id = 4; id <= 12; id++) Assert.Equal("ok", Mix(id));
		Assert.Equal(1, UserData.itemData.GetItemCount("Mixture_4"));			// a rune
		Assert.True(UserData.record.buffDoubleSpeed.IsRun());
		Assert.Equal(1.5f, Time.timeScale);
		Assert.True(UserData.heroses.list[0].training.IsAuto);
		Assert.NotEqual(1, UserData.money.GetGoldOutputMultiplier(DateTime.Now));
		Assert.True(UserData.record.buffSmartPath.IsRun());
		Assert.Equal(SkillState.Ready, UserData.heroses.list[1].skill.state);
		// Every count back at zero shows that each mix used exactly the one set it was given.
		Assert.All(UserData.collection.etc.count, n => Assert.Equal((LargeFloat)0, n));

		MapPoint boss = UserData.record.bossPosition;
		Assert.Equal("ok", Mix(2));												// the warp to the boss
		Host.Exec("wait 10");
		Assert.Equal(boss, UserData.record.playerPosition);
	}

	[Fact]
	public void AMixtureIsRefusedWithoutItsItemsAtTheItemLimitOrWhileItsBuffRuns()
	{
		Play.NewGame();
		Play.Open(TutorialKey.Reborn, MenuMgr.MenuType.Relic);
		Host.Exec("call RelicNMixtureMenu OnClickToggle");
		// With no materials given, mixture 8 is refused and its speed buff does not start.
		Mix(8, 0);
		Assert.False(UserData.record.buffDoubleSpeed.IsRun());
		UserData.itemData.AddItem("Mixture_4", InventoryData.MAX_COUNT);
		// Refused, because the rune is already at the item limit. The first Mix(8) below starts
		// the buff, and the second is refused while the buff runs.
		Mix(4);
		Mix(8);
		Mix(8);
		// Recipe 4 was refused with its one set, and recipe 8 got two sets and used one, so each
		// part count stays at 1.
		Assert.Equal(InventoryData.MAX_COUNT, UserData.itemData.GetItemCount("Mixture_4"));
		foreach (int part in MixInfo.manual[3].parts.Keys) Assert.Equal((LargeFloat)1, UserData.collection.etc.count[part - 1]);
		foreach (int part in MixInfo.manual[7].parts.Keys) Assert.Equal((LargeFloat)1, UserData.collection.etc.count[part - 1]);
	}
}

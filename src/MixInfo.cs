/*
 * Holds a fixed table of mixture recipes and looks them up by id. Each recipe has an id, an icon
 * name, an item flag and a map from part id to count. Entries are built by chaining AddParts on a
 * new Information, and GetInformation turns a 1-based id into an array index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MixInfo
{
	/// <summary> Recipe ids in manual (MixData.IsUseable and MixItem.OnClickMix switch on them). </summary>
	public enum MixtureID { RuneStone_1 = 1, RuneStone_2, RuneStone_3, BubbleGun, PowerBoard, GoldenArmor, Nitro, DoubleSpeed, HolyWater, MoneyMultiplier, SmartPath, SkillCooldown }
	/// <summary> Index into MonsterCtrl.immuneItemKey: the immunity items 4..7 against Blind, Sleep, Silenced, AtkDown. </summary>
	public enum MixItemKeyType { Item_0, Item_1, Item_2, Item_3 }

	public class Information
	{
		public int id;
		public string iconName;
		/// <summary>
		/// Maps each part id to its required count; a repeated part id in one recipe makes
		/// Dictionary.Add throw.
		/// </summary>
		public Dictionary<int, int> parts;
		public bool isItem;

		public Information(int id, string iconName, bool isItem = false)
		{
			this.id = id;
			this.iconName = iconName;
			this.isItem = isItem;
			parts = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns this so that calls can be chained, and cnt defaults to 1.
		/// </summary>
		public Information AddParts(int etcID, int cnt = 1)
		{
			parts.Add(etcID, cnt);
			return this;
		}

		public string GetItemKey()
		{
			// For example, id 4 gives "Mixture_4".
			return string.Format("Mixture_{0}", id);
		}
	}

	/// <summary>
	/// Position i holds the recipe with id i+1, which GetInformation relies on.
	/// </summary>
	public static readonly Information[] manual = new Information[]
	{
		new Information(1, "01_Blink").AddParts(12).AddParts(17).AddParts(31),
		new Information(2, "02_Called_the_Devil").AddParts(9).AddParts(10).AddParts(20),
		new Information(3, "03_Attraction_of_Destiny").AddParts(12).AddParts(26).AddParts(31),
		new Information(4, "04_Thunderer_Shield", true).AddParts(18).AddParts(21),
		new Information(5, "05_stimulant", true).AddParts(6).AddParts(42),
		new Information(6, "06_Medusa_Ring", true).AddParts(5).AddParts(35),
		new Information(7, "07_gelatin", true).AddParts(13).AddParts(15),
		new Information(8, "08_Variegated_Potion").AddParts(2).AddParts(44).AddParts(47),
		new Information(9, "09_Portrait_of_Princess").AddParts(23).AddParts(39).AddParts(41),
		new Information(10, "10_Gold_bundles").AddParts(40).AddParts(46).AddParts(50),
		new Information(11, "11_Auto_boss_map").AddParts(3).AddParts(4).AddParts(19),
		new Information(12, "12_Skill_reset").AddParts(19).AddParts(22).AddParts(48),
	};

	public static Information GetInformation(int id)
	{
		// Ids start at 1, so id 1 maps to index 0, while id 0 or 13 falls outside the array and
		// returns null.
		int index = id - 1;
		if (index < 0 || index >= manual.Length)
			return null;

		return manual[id-1];
	}

}

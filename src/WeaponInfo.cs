using System;
using UnityEngine;

/// <summary>
/// Fixed weapon table: 20 grades for each of the four heroes, 80 weapons. Ids are laid out as
/// hero index + 1 + grade * 4 (the same order as HeroInfo), so weapon 1..4 are the first weapons
/// and a weapon at its last level is promoted to id + 4.
/// </summary>
public static class WeaponInfo
{
	public const int GRADE_COUNT = 20;
	/// <summary> 등급마다 최대 레벨; the next upgrade at this level is the promotion. </summary>
	public const int MAX_LEVEL = 10;

	/// <summary> 등급별 1레벨 공격력 (doubles each grade); each level adds a tenth of it. </summary>
	private readonly static LargeFloat[] gradeAtk = new LargeFloat[]
	{
		50, 100, 200, 400, 800, 1600, 3200, 6400, 12800, 25600,
		51200, 102400, 204800, 409600, 819200, 1638400, 3276800, 6553600, 13107200, 26214400,
	};

	/// <summary> 등급별 1레벨 강화 비용; level n costs n times this. </summary>
	private readonly static LargeFloat[] gradeCost = new LargeFloat[]
	{
		100, 220, 480, 1060, 2340, 5150, 11300, 24900, 54900, 120000,
		265000, 585000, 1290000, 2830000, 6230000, 13700000, 30200000, 66400000, 146000000, 321000000,
	};

	private readonly static Data[] list;

	static WeaponInfo()
	{
		list = new Data[GRADE_COUNT * 4];
		for (int i = 0; i < list.Length; i++)
		{
			int grade = i / 4;
			int id = i + 1;
			list[i] = new Data(id, MAX_LEVEL, grade + 1 < GRADE_COUNT ? id + 4 : -1,
				string.Format("Weapon_{0}_{1:00}", (HeroType)(i % 4), grade + 1), gradeAtk[grade]);
		}
	}

	/// <summary> 1..80; anything else throws. </summary>
	public static Data GetData(int id)
	{
		return list[id - 1];
	}

	/// <summary> 1등급부터 세는 등급: weapons 1..4 are grade 1, 77..80 grade 20. </summary>
	public static int GetGrade(int id)
	{
		return (id - 1) / 4 + 1;
	}

	/// <summary> atk * (1 + (level - 1) / 10): level 10 of a grade is 1.9 times its level 1. </summary>
	public static LargeFloat GetAtk(int id, int level)
	{
		LargeFloat atk = GetData(id).atk;
		return atk * (9 + level) / 10;
	}

	/// <summary> 다음 강화로 오르는 공격력 (at the last level: the promoted weapon's level 1); -1 when there is none. </summary>
	public static LargeFloat GetAddAtk(int id, int level)
	{
		Data data = GetData(id);
		if (level < data.maxLevel)
			return GetAtk(id, level + 1) - GetAtk(id, level);
		if (data.nextWeaponID != -1)
			return GetData(data.nextWeaponID).atk - GetAtk(id, level);
		return -1;
	}

	/// <summary> 강화 비용; -1 for the last grade at its last level. </summary>
	public static LargeFloat GetUpgradeCost(int id, int level)
	{
		Data data = GetData(id);
		if (level >= data.maxLevel && data.nextWeaponID == -1)
			return -1;

		return gradeCost[(id - 1) / 4] * level;
	}

	public class Data
	{
		public int id;
		public int maxLevel;
		/// <summary> 승급하면 바뀌는 무기 id, -1 if none </summary>
		public int nextWeaponID;
		public string iconName;
		/// <summary> 1레벨 공격력 </summary>
		public LargeFloat atk;

		public Data(int id, int maxLevel, int nextWeaponID, string iconName, LargeFloat atk)
		{
			this.id = id;
			this.maxLevel = maxLevel;
			this.nextWeaponID = nextWeaponID;
			this.iconName = iconName;
			this.atk = atk;
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// Fixed skill table, one row per SkillType (hero slot). val1 and val2 are percents: Bash and
/// WholeAttack deal val1% of the hero's attack, PowerUp adds val1% attack speed and val2% attack,
/// CriticalChance adds val1% critical chance. A skill without duration goes straight to cooldown.
/// </summary>
public static class SkillInfo
{
	/// <summary> SkillType 순서 </summary>
	public static readonly int[] MAX_LEVEL = { 50, 50, 50, 50 };

	private readonly static Data[] list = new Data[]
	{
		new Data(SkillType.Bash,           new TimeSpan(0, 0, 20), TimeSpan.Zero,          300, 20, 0, 0),
		new Data(SkillType.PowerUp,        new TimeSpan(0, 1, 0),  new TimeSpan(0, 0, 15), 50,  2,  20, 2),
		new Data(SkillType.WholeAttack,    new TimeSpan(0, 0, 40), TimeSpan.Zero,          200, 15, 0, 0),
		new Data(SkillType.CriticalChance, new TimeSpan(0, 1, 0),  new TimeSpan(0, 0, 15), 20,  1,  0, 0),
	};

	public static Data GetInfoData(SkillType type)
	{
		return list[(int)type];
	}

	/// <summary> val1 + val1PerLevel * (level - 1) </summary>
	public static float GetValue01(SkillType type, int level)
	{
		Data data = list[(int)type];
		return data.val1 + data.val1PerLevel * (level - 1);
	}

	public static float GetValue02(SkillType type, int level)
	{
		Data data = list[(int)type];
		return data.val2 + data.val2PerLevel * (level - 1);
	}

	/// <summary> 다음 레벨에서 늘어나는 { val1, val2 } </summary>
	public static float[] GetAddValues(SkillType type, int level)
	{
		return new float[] { GetValue01(type, level + 1) - GetValue01(type, level), GetValue02(type, level + 1) - GetValue02(type, level) };
	}

	/// <summary> level에서 다음 레벨로 올리는 골드: 100 * 1.3^(level - 1); -1 at max level. </summary>
	public static LargeFloat GetUpgradeCost(SkillType type, int level)
	{
		if (level >= MAX_LEVEL[(int)type])
			return -1;

		LargeFloat cost = 100 * Math.Pow(1.3, level - 1);
		cost.RemoveFloat();
		return cost;
	}

	public class Data
	{
		public SkillType type;
		public TimeSpan coolTime;
		public TimeSpan duration;
		/// <summary> 1레벨 수치 </summary>
		public float val1;
		public float val2;
		public float val1PerLevel;
		public float val2PerLevel;

		public Data(SkillType type, TimeSpan coolTime, TimeSpan duration, float val1, float val1PerLevel, float val2, float val2PerLevel)
		{
			this.type = type;
			this.coolTime = coolTime;
			this.duration = duration;
			this.val1 = val1;
			this.val1PerLevel = val1PerLevel;
			this.val2 = val2;
			this.val2PerLevel = val2PerLevel;
		}
	}
}
